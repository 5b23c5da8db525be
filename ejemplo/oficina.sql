-- Example office data (catalog ObdaRo): phone 7 authorised, a price update, lookups, an account and
-- a shift. Once the app has opened the catalog:
--   sqlite3 datos/sqlserver/ObdaRo.db < ejemplo/oficina.sql
INSERT INTO Empresa (IdEmpresa, Empresa, ActualizacionBDMovil) VALUES (3, 'Almacén Sur', 1);
INSERT INTO CelularesApp (IdCelular, IdEmpresa, Marca, Modelo, Terminal, Remoto) VALUES (7, 3, 'Moto', 'G8', 1, 1);
INSERT INTO Rubros (Rubro) VALUES ('Almacén');
INSERT INTO GrupoMedidas (Nombre) VALUES ('Peso');
INSERT INTO Medidas (Medida, IdGrupo) VALUES ('Kilo', 1), ('Gramo', 1);
INSERT INTO Colores (Color) VALUES ('Sin color');
INSERT INTO CTASCTES (IDCLIENTE, NROFACTURA, CentroEmisor, FECHA, PRECIOTOTAL, TOTALABONADO, FACTURA)
    VALUES (9, 11, '0001', '2026-01-10', 100, 30, 'F'), (9, 21, '0002', '2026-02-10', 200, 0, 'F');
INSERT INTO SaldosCtasCtes (IDCLIENTE, SALDOTOTAL) VALUES (9, 270);
INSERT INTO CajaInicioCierre (Usuario, Inicio, FechaInicio, HoraInicio, FECHACIERRE, HORACIERRE)
    VALUES ('ana', 100, date('now'), '08:00:00', date('now'), '16:00:00');
