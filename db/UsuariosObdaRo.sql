-- Office database UsuariosObdaRo (SQL Server): users, their permission level and the security log.
CREATE TABLE Permisos (
    IDNivel int PRIMARY KEY,
    Nivel varchar(50) NULL,
    AccesoTotal bit NOT NULL DEFAULT 0,
    AgregarRegistros bit NOT NULL DEFAULT 0,
    ModificarRegistros bit NOT NULL DEFAULT 0,
    AgregarArticulo bit NOT NULL DEFAULT 0,
    ModificarArticulo bit NOT NULL DEFAULT 0,
    FacturarCtasCtes bit NOT NULL DEFAULT 0,
    ModificarCtasCtes bit NOT NULL DEFAULT 0
);
CREATE TABLE USUARIOS (
    IDUSUARIO int IDENTITY(1,1) PRIMARY KEY,
    USUARIO varchar(50) NOT NULL,
    Contraseña varchar(50) NOT NULL,
    IDNivel int NOT NULL,
    VISIBLE bit NOT NULL DEFAULT 1
);
CREATE TABLE RegistroSeguridad (
    IdRegistroSeguridad int IDENTITY(1,1) PRIMARY KEY,
    USUARIO varchar(50) NULL,
    FECHAINGRESO datetime NOT NULL,
    OPERACION varchar(100) NOT NULL,
    HORAOPERATORIA time NOT NULL,
    RIESGO char(1) NOT NULL
);
