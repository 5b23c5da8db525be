-- Database ObdaRoSin (MySQL): requests from the phones that the office answers.
-- Estado: 1 sent, 2 received by the office, 3 answered, 4 closed.
CREATE TABLE IF NOT EXISTS consSolicitud (
    IdSolicitud INT AUTO_INCREMENT PRIMARY KEY,
    Estado INT NOT NULL,
    IdCelular INT NOT NULL,
    IdEmpresa INT NOT NULL,
    IdTipoSolicitud INT NOT NULL,
    Consulta VARCHAR(100) NULL,
    Respuesta VARCHAR(255) NULL
);
