-- Store of the web-service replacement, in the CsAdmin database beside Link and botones.
CREATE TABLE IF NOT EXISTS Empresas (
    IdEmpresa INT PRIMARY KEY,
    Empresa VARCHAR(100) NOT NULL,
    CUIT VARCHAR(20) NOT NULL,
    Contrasena VARCHAR(50) NOT NULL,
    IpPublica VARCHAR(50) NOT NULL DEFAULT '-'
);
CREATE TABLE IF NOT EXISTS Celulares (
    IdCelular INT AUTO_INCREMENT PRIMARY KEY,
    IdEmpresa INT NOT NULL,
    CodigoSincronizacion VARCHAR(50) NOT NULL,
    Marca VARCHAR(50) NOT NULL DEFAULT '-',
    Modelo VARCHAR(50) NOT NULL DEFAULT '-'
);
-- Estado: 0 en proceso, 1 pagado, 2 cancelado
CREATE TABLE IF NOT EXISTS Pagos (
    IdPago INT AUTO_INCREMENT PRIMARY KEY,
    Cliente VARCHAR(20) NOT NULL,
    Mes INT NOT NULL,
    Anio INT NOT NULL,
    Fecha DATE NULL,
    Importe DECIMAL(18,2) NOT NULL DEFAULT 0,
    Estado INT NOT NULL DEFAULT 0
);
CREATE TABLE IF NOT EXISTS Pedidos (
    IdPedido INT AUTO_INCREMENT PRIMARY KEY,
    IdEmpresa INT NOT NULL,
    IdEquipo INT NOT NULL,
    NroFactura INT NOT NULL,
    IdCliente INT NOT NULL,
    Subtotal DECIMAL(18,2) NOT NULL,
    PrecioTotal DECIMAL(18,2) NOT NULL,
    IdFormaPago INT NOT NULL,
    FE TINYINT NOT NULL,
    Usuario VARCHAR(50) NULL,
    Observacion VARCHAR(100) NULL,
    Fecha DATETIME NOT NULL,
    UNIQUE (IdEquipo, NroFactura)
);
CREATE TABLE IF NOT EXISTS DetallePedidos (
    IdPedido INT NOT NULL,
    IdArticulo INT NOT NULL,
    Cantidad DECIMAL(18,3) NOT NULL,
    PrecioUnitario DECIMAL(18,2) NOT NULL,
    Importe DECIMAL(18,2) NOT NULL,
    TipodePrecio INT NOT NULL,
    PrecioUnitarioSinDescuento DECIMAL(18,2) NOT NULL,
    PorcentajeDescuento DECIMAL(18,2) NOT NULL
);
CREATE TABLE IF NOT EXISTS FacturasElectronicas (
    IdFactura INT AUTO_INCREMENT PRIMARY KEY,
    IdEmpresa INT NOT NULL,
    IdEquipo INT NOT NULL,
    CuitCliente VARCHAR(20) NOT NULL,
    Subtotal DECIMAL(18,2) NOT NULL,
    PrecioTotal DECIMAL(18,2) NOT NULL,
    IdFormaPago INT NOT NULL,
    Usuario VARCHAR(50) NULL,
    Fecha DATETIME NOT NULL
);
CREATE TABLE IF NOT EXISTS DetalleFacturasElectronicas (
    IdFactura INT NOT NULL,
    IdArticulo INT NOT NULL,
    Cantidad DECIMAL(18,3) NOT NULL,
    PrecioUnitario DECIMAL(18,2) NOT NULL,
    Importe DECIMAL(18,2) NOT NULL,
    TipodePrecio INT NOT NULL
);
