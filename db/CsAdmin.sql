-- Administration database CsAdmin (MySQL): payment plans and each client's payment button.
CREATE TABLE IF NOT EXISTS Link (
    IdLink INT AUTO_INCREMENT PRIMARY KEY,
    Monto DECIMAL(18,2) NOT NULL,
    Link VARCHAR(255) NOT NULL
);
CREATE TABLE IF NOT EXISTS botones (
    cliente VARCHAR(20) PRIMARY KEY,
    linkpago VARCHAR(255) NOT NULL,
    importe DECIMAL(18,2) NOT NULL
);
