/*
 * Writes audit entries through two SQL Server stored procedures: AgregarRegistroSeguridad in the
 * users database for general operations, and AgregarRegistroArticulo in the main database for
 * article movements. Both take the user, operation and risk from static Variables fields that the
 * caller fills before calling. The article entry adds the article id, the quantities and the
 * voucher. Every exception, including a failed connection, is swallowed, so a caller never learns
 * whether the entry was written.
 */
using System;
using System.Data.SqlClient;
using System.Data;

namespace telrero
{
    class RegistroSeguridad
    {
        /// <summary>
        /// Holds the active connection strings as they were when this object was constructed, so an
        /// instance created before the strings were built keeps the older values.
        /// </summary>
        ConexionSQL conexion = new ConexionSQL();

        public void AgregarRegistro()
        {
            // Creación de la conexión con los parámetros especificados
            try
            {
                // The using block closes the connection even when ExecuteNonQuery throws.
                using (SqlConnection cnn = new SqlConnection(conexion.cnnUsuariosActiva))
                {
                    // Abrimos la conexión
                    cnn.Open();

                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = cnn;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "AgregarRegistroSeguridad";
                    // With CommandType.StoredProcedure the parameters are matched to the procedure
                    // by name, so these names must agree with its declaration.
                    cmd.Parameters.Add("USUARIO", SqlDbType.VarChar).Value = Variables.UsuarioActual;
                    cmd.Parameters.Add("FECHAINGRESO", SqlDbType.DateTime).Value = DateTime.Now.ToString("HH:mm:ss");
                    cmd.Parameters.Add("OPERACION", SqlDbType.VarChar).Value = Variables.Operacion;
                    cmd.Parameters.Add("HORAOPERATORIA", SqlDbType.Time).Value = DateTime.Now.ToString("HH:mm:ss");
                    cmd.Parameters.Add("RIESGO", SqlDbType.Char).Value = Variables.Riesgo;
                    cmd.ExecuteNonQuery();

                }
            }
            catch
            {

            }
        }

        public void AgregarRegistroArticulo()
        {
            // Creación de la conexión con los parámetros especificados
            try
            {
                // Uses the main database's active string, not the users one used by
                // AgregarRegistro.
                using (SqlConnection cnn = new SqlConnection(conexion.cnnBaseActiva))
                {
                    // Abrimos la conexión
                    cnn.Open();

                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = cnn;
                    cmd.CommandType = CommandType.StoredProcedure;
                    cmd.CommandText = "AgregarRegistroArticulo";
                    cmd.Parameters.Add("USUARIO", SqlDbType.VarChar).Value = Variables.UsuarioActual;
                    cmd.Parameters.Add("FECHAINGRESO", SqlDbType.DateTime).Value = DateTime.Now.ToString("HH:mm:ss");
                    cmd.Parameters.Add("Movimiento", SqlDbType.VarChar).Value = Variables.Operacion;
                    cmd.Parameters.Add("HORAOPERATORIA", SqlDbType.Time).Value = DateTime.Now.ToString("HH:mm:ss");
                    cmd.Parameters.Add("RIESGO", SqlDbType.Char).Value = Variables.Riesgo;
                    cmd.Parameters.Add("IdArticulo", SqlDbType.VarChar).Value = Variables.RegistroIdArticulo;
                    cmd.Parameters.Add("Cantidad", SqlDbType.Decimal).Value = Variables.RegistroCantidad;

                    // If reading Variables.RegistroCantidadActual throws, the parameter is sent as
                    // 0 instead.
                    try
                    {
                        cmd.Parameters.Add("CantidadActual", SqlDbType.Decimal).Value = Variables.RegistroCantidadActual;
                    }
                    catch
                    {
                        cmd.Parameters.Add("CantidadActual", SqlDbType.Decimal).Value = 0;
                    }

                    cmd.Parameters.Add("Comprobante", SqlDbType.VarChar).Value = Variables.RegistroComprobante;
                    cmd.ExecuteNonQuery();

                }
            }
            catch
            {

            }
        }
    }
}
