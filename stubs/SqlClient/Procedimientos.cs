// Stand-in of System.Data.SqlClient (not SQL Server): the office database's stored procedures the
// app calls, each doing what its name and its callers say, on the tables of db/ObdaRo.sql and
// db/UsuariosObdaRo.sql. Parameters are named as the columns they fill.
using System.Collections.Generic;
using System.Linq;

namespace System.Data.SqlClient
{
    static class Procedimientos
    {
        static readonly Dictionary<string, string> textos = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            // The invoice's paid amount is set to the new total the caller worked out.
            ["SaldarFacturas"] = "UPDATE CTASCTES SET TOTALABONADO = @totalabonado WHERE IdCtasCtes = @idctasctes",
            ["AgregarPagoRecibido"] = "INSERT INTO PagosRecibidos (IDCLIENTE, FECHA, MONTO, ORIGEN, Usuario, Pasaje, Hora, ORIGENDOCUMENTO, IdFormaPago, UsuarioFactura) " +
                "VALUES (@idcliente, @fecha, @monto, @origen, @usuario, @pasaje, @hora, @origendocumento, @idformapago, @usuariofactura)",
            // The customer's balance is set, whether or not the customer had one.
            ["AjustarSaldoCtaCte"] = "INSERT INTO SaldosCtasCtes (IDCLIENTE, SALDOTOTAL) VALUES (@idcliente, @saldototal) " +
                "ON CONFLICT (IDCLIENTE) DO UPDATE SET SALDOTOTAL = excluded.SALDOTOTAL",
            ["AgregarRegistroSeguridad"] = "INSERT INTO RegistroSeguridad (USUARIO, FECHAINGRESO, OPERACION, HORAOPERATORIA, RIESGO) " +
                "VALUES (@usuario, @fechaingreso, @operacion, @horaoperatoria, @riesgo)",
            ["AgregarRegistroArticulo"] = "INSERT INTO RegistroArticulos (USUARIO, FECHAINGRESO, Movimiento, HORAOPERATORIA, RIESGO, IdArticulo, Cantidad, CantidadActual, Comprobante) " +
                "VALUES (@usuario, @fechaingreso, @movimiento, @horaoperatoria, @riesgo, @idarticulo, @cantidad, @cantidadactual, @comprobante)"
        };

        /// <summary>The SQL of a procedure; the article ones write every column they are given.</summary>
        internal static string Texto(string nombre, IEnumerable<string> parametros)
        {
            if (textos.TryGetValue(nombre, out string texto)) return texto;
            List<string> columnas = parametros.ToList();
            if (nombre.Equals("AgregarArticulo", StringComparison.OrdinalIgnoreCase))
                return "INSERT INTO Articulos (" + string.Join(", ", columnas) + ") VALUES (" + string.Join(", ", columnas.Select(c => "@" + c)) + ")";
            if (nombre.Equals("ModificarArticulo", StringComparison.OrdinalIgnoreCase))
                return "UPDATE Articulos SET " + string.Join(", ", columnas.Where(c => c != "idarticulo").Select(c => c + " = @" + c)) + " WHERE IdArticulo = @idarticulo";
            throw new SqlException("Could not find stored procedure '" + nombre + "'.");
        }
    }
}
