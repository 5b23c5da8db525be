-- Example office users (catalog UsuariosObdaRo): ana/clave1 has full access; beto may change
-- articles and add records.
--   sqlite3 datos/sqlserver/UsuariosObdaRo.db < ejemplo/usuarios.sql
INSERT INTO Permisos (IDNivel, Nivel, AgregarRegistros, ModificarArticulo) VALUES (1, 'Vendedor', 1, 1);
INSERT INTO Permisos (IDNivel, Nivel, AccesoTotal) VALUES (2, 'Administrador', 1);
INSERT INTO USUARIOS (USUARIO, Contraseña, IDNivel, VISIBLE) VALUES ('ana', 'clave1', 2, 1), ('beto', 'clave2', 1, 1);
