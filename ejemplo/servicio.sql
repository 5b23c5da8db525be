-- Example data for trying the app by hand: the web-service replacement's store and the
-- administration database, in MariaDB's CsAdmin. Run from the repository's folder:
--   mysql CsAdmin < ejemplo/servicio.sql
source stubs/ServicioCS/ServicioCS.sql
INSERT IGNORE INTO Empresas (IdEmpresa, Empresa, CUIT, Contrasena, IpPublica) VALUES (3, 'Almacén Sur', '20123456789', 'secreta', '127.0.0.1');
INSERT IGNORE INTO Celulares (IdCelular, IdEmpresa, CodigoSincronizacion, Marca, Modelo) VALUES (7, 3, '55', 'Moto', 'G8');
INSERT IGNORE INTO Link (IdLink, Monto, Link) VALUES (1, 1500, 'https://pagos.example/plan/1500'), (2, 3000, 'https://pagos.example/plan/3000');
INSERT IGNORE INTO botones (cliente, linkpago, importe) VALUES ('20111111112', 'https://pagos.example/plan/1500', 1500),
    ('20222222223', 'https://pagos.example/plan/1500', 1500), ('20333333334', 'https://pagos.example/plan/3000', 3000);
INSERT INTO Pagos (Cliente, Mes, Anio, Fecha, Importe, Estado) VALUES ('20111111112', 12, 2026, CURDATE(), 1500, 0),
    ('20111111112', 11, 2026, CURDATE() - INTERVAL 20 DAY, 1500, 1),
    ('20222222223', 9, 2026, CURDATE() - INTERVAL 3 MONTH, 1500, 1);
