-- Example phone, not yet synchronised with its company (code 55 of CUIT 20123456789), with a local
-- user ana/clave1 and the office server of this machine. Once the app has started once:
--   sqlite3 datos/telefono/ObdaRoMovilPedidosInternos.db3 < ejemplo/telefono.sql
INSERT INTO Celular (IdCelular, Empresa, CodigoSincronizacion, CUIT, IdEmpresa, Usuario, Contr, Usado, Marca, Modelo)
    VALUES (0, '-', '55', '20123456789', 0, '-', '-', 0, '-', '-');
INSERT INTO Usuarios (Usuario, Contrasena, IdUsuario) VALUES ('ana', 'clave1', 1);
INSERT INTO Articulos (IdArticulo, CodigoArticulo, Articulo, PrecioVenta, PrecioPromocion, StockActual) VALUES (1, 'A100', 'Yerba', 1500, 1400, 30);
-- The office server of this machine, as "Probar red" leaves it.
UPDATE Configuracion SET IpServidor = '127.0.0.1';
