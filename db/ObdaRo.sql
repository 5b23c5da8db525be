-- Office database ObdaRo (SQL Server): the tables and columns the app's SQL names.
CREATE TABLE Empresa (
    IdEmpresa int PRIMARY KEY,
    Empresa varchar(100) NULL,
    ActualizacionBDMovil int NOT NULL DEFAULT 0
);
CREATE TABLE CelularesApp (
    IdCelular int PRIMARY KEY,
    IdEmpresa int NOT NULL,
    CodigoSincronizacion varchar(50) NULL,
    Marca varchar(50) NULL,
    Modelo varchar(50) NULL,
    Identificacion varchar(50) NULL,
    Imei varchar(50) NULL,
    Usado bit NOT NULL DEFAULT 0,
    Terminal bit NOT NULL DEFAULT 0,
    Remoto bit NOT NULL DEFAULT 0,
    LatLngFecha1 varchar(100) NULL, LatLngFecha2 varchar(100) NULL, LatLngFecha3 varchar(100) NULL,
    LatLngFecha4 varchar(100) NULL, LatLngFecha5 varchar(100) NULL, LatLngFecha6 varchar(100) NULL,
    LatLngFecha7 varchar(100) NULL, LatLngFecha8 varchar(100) NULL, LatLngFecha9 varchar(100) NULL,
    LatLngFecha10 varchar(100) NULL
);
CREATE TABLE CelularesGEO (
    IdCelularGEO int IDENTITY(1,1) PRIMARY KEY,
    IdCelular int NOT NULL,
    IdCliente int NOT NULL,
    Latitud varchar(30) NULL,
    Longitud varchar(30) NULL,
    Motivo varchar(50) NULL,
    Direccion varchar(200) NULL,
    Fecha date NOT NULL,
    Hora time NOT NULL
);
CREATE TABLE Rubros (IdRubro int IDENTITY(1,1) PRIMARY KEY, Rubro varchar(50) NOT NULL);
CREATE TABLE Familias (IdFamilia int IDENTITY(1,1) PRIMARY KEY, Familia varchar(50) NOT NULL);
CREATE TABLE Proveedores (IdProveedor int IDENTITY(1,1) PRIMARY KEY, RazonSocial varchar(100) NOT NULL);
CREATE TABLE IVA (IdIVA int PRIMARY KEY, IVA varchar(20) NOT NULL);
CREATE TABLE GrupoMedidas (IdGrupoMedidas int IDENTITY(1,1) PRIMARY KEY, Nombre varchar(50) NOT NULL);
CREATE TABLE Medidas (IdMedida int IDENTITY(1,1) PRIMARY KEY, Medida varchar(50) NOT NULL, IdGrupo int NOT NULL);
CREATE TABLE Colores (IdColor int IDENTITY(1,1) PRIMARY KEY, Color varchar(50) NOT NULL);
CREATE TABLE Articulos (
    IdArticulo bigint IDENTITY(1,1) PRIMARY KEY,
    CodigoArticulo varchar(50) NOT NULL,
    Articulo varchar(200) NOT NULL,
    ArticuloCompleto varchar(200) NULL,
    IdIVA int NULL,
    PorcentajeIVA decimal(18,2) NULL,
    IdRubro int NULL,
    IdFamilia int NULL,
    IdProveedor int NULL,
    IdColor int NULL,
    IdMedida int NULL,
    StockActual decimal(18,2) NOT NULL DEFAULT 0,
    StockMinimo decimal(18,2) NOT NULL DEFAULT 0,
    StockMaximo decimal(18,2) NOT NULL DEFAULT 0,
    PrecioCosto money NOT NULL DEFAULT 0,
    PrecioVenta money NOT NULL DEFAULT 0,
    PrecioPromocion money NOT NULL DEFAULT 0,
    PorUnidad money NULL,
    Ubicacion varchar(50) NULL,
    PorcentajeLista1 decimal(18,2) NOT NULL DEFAULT 0,
    PorcentajeLista2 decimal(18,2) NOT NULL DEFAULT 0,
    FechaModificacion date NULL,
    HoraModificacion time NULL,
    OpcionPreparado bit NULL,
    Comanda bit NULL,
    Grupo bit NULL,
    Promo int NULL,
    CantidadPromo decimal(18,2) NULL,
    Capy bit NULL,
    CapyDisponible bit NULL,
    OnlineDisponible bit NULL,
    BloquearVenta bit NULL,
    ImpuestoInterno decimal(18,2) NULL,
    OfertaOnline bit NULL,
    Visible bit NOT NULL DEFAULT 1,
    GruposSincronizacion varchar(50) NULL,
    PorcentajeComision decimal(18,2) NULL,
    CostoDolar bit NULL,
    PrecioCostoDolar money NULL
);
CREATE TABLE CodigosBarras (IdCodigoBarras int IDENTITY(1,1) PRIMARY KEY, CodigoBarras varchar(50) NOT NULL, IdArticulo bigint NOT NULL);
CREATE TABLE GrupoArticulo (IdGrupoArticulo int IDENTITY(1,1) PRIMARY KEY, CodigoGrupoArticulo varchar(50) NOT NULL);
CREATE TABLE RegistroArticulos (
    IdRegistroArticulo int IDENTITY(1,1) PRIMARY KEY,
    USUARIO varchar(50) NULL,
    FECHAINGRESO datetime NOT NULL,
    Movimiento varchar(100) NOT NULL,
    HORAOPERATORIA time NOT NULL,
    RIESGO char(1) NOT NULL,
    IdArticulo varchar(20) NOT NULL,
    Cantidad decimal(18,2) NOT NULL,
    CantidadActual decimal(18,2) NOT NULL,
    Comprobante varchar(50) NULL
);
-- Current accounts: FACTURA 'N' is a credit note, which raises the balance when paid.
CREATE TABLE CTASCTES (
    IdCtasCtes int IDENTITY(1,1) PRIMARY KEY,
    IDCLIENTE int NOT NULL,
    NROFACTURA int NOT NULL,
    CentroEmisor varchar(10) NOT NULL,
    FECHA date NOT NULL,
    PRECIOTOTAL money NOT NULL,
    TOTALABONADO money NOT NULL DEFAULT 0,
    FORMAPAGO varchar(30) NULL,
    FACTURA char(1) NOT NULL
);
CREATE TABLE SaldosCtasCtes (IDCLIENTE int PRIMARY KEY, SALDOTOTAL money NOT NULL);
CREATE TABLE PagosRecibidos (
    IdPagoRecibido int IDENTITY(1,1) PRIMARY KEY,
    IDCLIENTE bigint NOT NULL,
    FECHA date NOT NULL,
    MONTO money NOT NULL,
    ORIGEN varchar(10) NOT NULL,
    Usuario varchar(50) NULL,
    Pasaje bit NOT NULL,
    Hora time NOT NULL,
    ORIGENDOCUMENTO varchar(200) NULL,
    IdFormaPago smallint NOT NULL,
    UsuarioFactura varchar(50) NULL
);
CREATE TABLE CajaInicioCierre (
    IdInicioCierre int IDENTITY(1,1) PRIMARY KEY,
    Usuario varchar(50) NOT NULL,
    Inicio money NOT NULL DEFAULT 0,
    FechaInicio date NOT NULL,
    HoraInicio time NOT NULL,
    FECHACIERRE date NULL,
    HORACIERRE time NULL
);
-- The values the article screen selects by name.
INSERT INTO IVA (IdIVA, IVA) VALUES (1, 'No Gravado'), (2, 'Exento'), (3, '0%'), (4, '10,50%'), (5, '21%'), (6, '27%');
INSERT INTO Rubros (Rubro) VALUES ('Sin rubro');
INSERT INTO Familias (Familia) VALUES ('Sin familia');
INSERT INTO Proveedores (RazonSocial) VALUES ('Proveedor 0');
