// Replacement of the vendor's validation web service (not the vendor's code): serves on this
// machine the web methods the app calls, SOAP 1.1 over HTTP, doing their work on its own store in
// the CsAdmin MariaDB database (ServicioCS.sql, made at start). The vendor's admin sign-in
// (SincronizacionCelular) always refuses. A method that cannot do its work answers "0", as the app
// expects. It also serves the payments site's receipt images. Settings: TELRERO_WS (its address),
// TELRERO_MYSQL (MariaDB server and user), TELRERO_COMPROBANTES (folder of the receipts).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using MySql.Data.MySqlClient;

namespace ServicioCS
{
    public static class Servidor
    {
        static readonly XNamespace soap = "http://schemas.xmlsoap.org/soap/envelope/";
        static readonly XNamespace ns = "http://tempuri.org/";
        static HttpListener oyente;

        public static void Main()
        {
            Iniciar();
            Console.WriteLine("Servicio web de validación en " + Direccion());
            Thread.Sleep(Timeout.Infinite);
        }

        static Uri Direccion() => new Uri(Environment.GetEnvironmentVariable("TELRERO_WS") ?? "http://127.0.0.1:5080/ws/wsvalidcs.asmx");

        /// <summary>Makes its tables if missing and starts serving on the address's host and port.</summary>
        public static void Iniciar()
        {
            using (MySqlConnection cn = Conectar())
                Comando(cn, File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "ServicioCS.sql"))).ExecuteNonQuery();
            Uri direccion = Direccion();
            oyente = new HttpListener();
            oyente.Prefixes.Add("http://" + direccion.Host + ":" + direccion.Port + "/");
            oyente.Start();
            new Thread(() => { while (true) Responder(oyente.GetContext()); }) { IsBackground = true }.Start();
        }

        static MySqlConnection Conectar()
        {
            MySqlConnection cn = new MySqlConnection((Environment.GetEnvironmentVariable("TELRERO_MYSQL") ?? "server=localhost;uid=telrero;pwd=telrero") + ";database=CsAdmin");
            cn.Open();
            return cn;
        }

        static MySqlCommand Comando(MySqlConnection cn, string sql, params object[] valores)
        {
            MySqlCommand comando = new MySqlCommand(sql, cn);
            for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("@p" + i, valores[i]);
            return comando;
        }

        /// <summary>The payments site's receipts: /RegistrosPagos/{company}/{file} from the folder TELRERO_COMPROBANTES.</summary>
        static void Comprobante(HttpListenerContext contexto)
        {
            string carpeta = Path.GetFullPath(Environment.GetEnvironmentVariable("TELRERO_COMPROBANTES") ?? Path.Combine("datos", "comprobantes"));
            string[] partes = contexto.Request.Url.AbsolutePath.Split('/', StringSplitOptions.RemoveEmptyEntries);
            string archivo = partes.Length == 3 && partes[0] == "RegistrosPagos" ? Path.Combine(carpeta, partes[1], partes[2]) : "";
            if (!archivo.StartsWith(carpeta + Path.DirectorySeparatorChar) || !File.Exists(archivo))
                contexto.Response.StatusCode = 404;
            else
                contexto.Response.OutputStream.Write(File.ReadAllBytes(archivo));
            contexto.Response.Close();
        }

        static void Responder(HttpListenerContext contexto)
        {
            if (contexto.Request.HttpMethod == "GET")
            {
                Comprobante(contexto);
                return;
            }
            XElement cuerpo;
            try
            {
                XElement llamada = XDocument.Load(contexto.Request.InputStream).Root.Element(soap + "Body").Elements().First();
                string metodo = llamada.Name.LocalName;
                string resultado;
                try
                {
                    resultado = Ejecutar(metodo, nombre => (string)llamada.Element(ns + nombre), llamada);
                }
                catch (Exception e) when (!(e is NotSupportedException))
                {
                    resultado = metodo == "ProbarServidor" ? "Falla en la base de datos" : "0";
                }
                cuerpo = new XElement(ns + (metodo + "Response"), new XElement(ns + (metodo + "Result"), resultado));
            }
            catch (Exception e)
            {
                contexto.Response.StatusCode = 500;
                cuerpo = new XElement(soap + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
            }
            XDocument sobre = new XDocument(new XElement(soap + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", soap), new XElement(soap + "Body", cuerpo)));
            byte[] bytes = Encoding.UTF8.GetBytes(sobre.ToString());
            contexto.Response.ContentType = "text/xml; charset=utf-8";
            contexto.Response.OutputStream.Write(bytes, 0, bytes.Length);
            contexto.Response.Close();
        }

        static string Ejecutar(string metodo, Func<string, string> P, XElement llamada)
        {
            using MySqlConnection cn = Conectar();
            switch (metodo)
            {
                case "SincronizacionCelular":
                    return "0";
                case "ValidarDescarga":
                    // CUIT de la empresa y código del celular, antes del '#'
                    return Fila(cn, "SELECT c.IdCelular, e.IdEmpresa, e.CUIT, c.Marca, c.Modelo, e.Empresa FROM Celulares c " +
                        "JOIN Empresas e ON e.IdEmpresa = c.IdEmpresa WHERE CONCAT(e.CUIT, c.CodigoSincronizacion) = @p0", P("codigo").Split('#')[0]) ?? "0";
                case "ProbarServidor":
                    return Fila(cn, "SELECT IdEmpresa FROM Empresas WHERE IdEmpresa = @p0", P("idEmpresa")) ?? "Funciona pero no encontro registro";
                case "ConsultarIpPublica":
                    // "1#CUIT con guiones#contraseña"
                    string[] ip = P("datos").Split('#');
                    return Fila(cn, "SELECT IpPublica, IdEmpresa FROM Empresas WHERE CUIT = @p0 AND Contrasena = @p1", ip[1].Replace("-", ""), ip[2]) ?? "0";
                case "ConsultaActivos":
                    // Clientes según su último pago: del último mes, de antes, o ninguno
                    return Fila(cn, "SELECT COALESCE(SUM(Ultimo >= DATE_SUB(CURDATE(), INTERVAL 1 MONTH)), 0), " +
                        "COALESCE(SUM(Ultimo < DATE_SUB(CURDATE(), INTERVAL 1 MONTH)), 0), COALESCE(SUM(Ultimo IS NULL), 0) " +
                        "FROM (SELECT (SELECT MAX(p.Fecha) FROM Pagos p WHERE p.Cliente = b.cliente AND p.Estado = 1) AS Ultimo FROM botones b) u");
                case "AgregarCliente":
                    return AgregarCliente(cn, P("datos").Split('#'));
                case "ConfirmarPago":
                    // "estado#CUIT#mes": el pago más nuevo de ese mes
                    string[] pago = P("datos").Split('#');
                    return Comando(cn, "UPDATE Pagos SET Estado = @p0 WHERE Cliente = @p1 AND Mes = @p2 ORDER BY Anio DESC, IdPago DESC LIMIT 1",
                        int.Parse(pago[0]), pago[1], int.Parse(pago[2])).ExecuteNonQuery() > 0 ? "1" : "0";
                case "ConsultarNroPedido":
                    return Fila(cn, "SELECT MAX(NroFactura) FROM Pedidos WHERE IdEquipo = @p0", int.Parse(P("idCelular"))) is string nro && nro.Length > 0 ? nro : "-1";
                case "GuardarPedido":
                    return GuardarPedido(cn, llamada.Element(ns + "pedido"));
                case "FacturaElectronica":
                    return FacturaElectronica(cn, llamada.Element(ns + "factura"), P("cuit"));
                default:
                    throw new NotSupportedException("Método desconocido: " + metodo);
            }
        }

        /// <summary>The first row's columns joined by '#', or null when there is none.</summary>
        static string Fila(MySqlConnection cn, string sql, params object[] valores)
        {
            using MySqlDataReader lector = Comando(cn, sql, valores).ExecuteReader();
            if (!lector.Read()) return null;
            return string.Join("#", Enumerable.Range(0, lector.FieldCount).Select(i => Convert.ToString(lector.GetValue(i), System.Globalization.CultureInfo.InvariantCulture)));
        }

        /// <summary>"CUIT#IdLink#mes#año": the client gets the plan's button and its first payment, in process.</summary>
        static string AgregarCliente(MySqlConnection cn, string[] datos)
        {
            string[] plan = Fila(cn, "SELECT Link, Monto FROM Link WHERE IdLink = @p0", int.Parse(datos[1]))?.Split('#');
            if (plan == null || Fila(cn, "SELECT cliente FROM botones WHERE cliente = @p0", datos[0]) != null) return "0";
            decimal monto = decimal.Parse(plan[1], System.Globalization.CultureInfo.InvariantCulture);
            int mes = int.Parse(datos[2]), anio = int.Parse(datos[3]);
            Comando(cn, "INSERT INTO botones (cliente, linkpago, importe) VALUES (@p0, @p1, @p2)", datos[0], plan[0], monto).ExecuteNonQuery();
            Comando(cn, "INSERT INTO Pagos (Cliente, Mes, Anio, Importe, Estado) VALUES (@p0, @p1, @p2, @p3, 0)",
                datos[0], mes, anio, monto).ExecuteNonQuery();
            return "1";
        }

        static bool CelularDeEmpresa(MySqlConnection cn, XElement datos) =>
            Fila(cn, "SELECT IdCelular FROM Celulares WHERE IdCelular = @p0 AND IdEmpresa = @p1", (int)datos.Element(ns + "IdEquipo"), (int)datos.Element(ns + "IdEmpresa")) != null;

        static string FechaHora() => DateTime.Now.ToString("dd/MM/yyyy") + "#" + DateTime.Now.ToString("HH:mm:ss");

        /// <summary>Kept when the phone belongs to the company and the number is new for the phone.</summary>
        static string GuardarPedido(MySqlConnection cn, XElement p)
        {
            if (!CelularDeEmpresa(cn, p) || Fila(cn, "SELECT IdPedido FROM Pedidos WHERE IdEquipo = @p0 AND NroFactura = @p1",
                (int)p.Element(ns + "IdEquipo"), (int)p.Element(ns + "NroFactura")) != null) return "0";
            using MySqlTransaction transaccion = cn.BeginTransaction();
            long id = Comando(cn, "INSERT INTO Pedidos (IdEmpresa, IdEquipo, NroFactura, IdCliente, Subtotal, PrecioTotal, IdFormaPago, FE, Usuario, Observacion, Fecha) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7, @p8, @p9, NOW()); SELECT LAST_INSERT_ID();",
                (int)p.Element(ns + "IdEmpresa"), (int)p.Element(ns + "IdEquipo"), (int)p.Element(ns + "NroFactura"), (int)p.Element(ns + "IdCliente"),
                (decimal)p.Element(ns + "Subtotal"), (decimal)p.Element(ns + "PrecioTotal"), (int)p.Element(ns + "IdFormaPago"),
                (bool)p.Element(ns + "FE"), (string)p.Element(ns + "Usuario"), (string)p.Element(ns + "Observacion")).ExecuteScalar() is ulong u ? (long)u : 0;
            foreach (XElement d in Detalle(p, "aDetallePedido"))
                Comando(cn, "INSERT INTO DetallePedidos VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, @p7)", id, (int)d.Element(ns + "iArticulo"),
                    (decimal)d.Element(ns + "Cantidad"), (decimal)d.Element(ns + "PrecioUnitario"), (decimal)d.Element(ns + "Importe"),
                    (int)d.Element(ns + "TipodePrecio"), (decimal)d.Element(ns + "PrecioUnitarioSinDescuento"), (decimal)d.Element(ns + "PorcentajeDescuento")).ExecuteNonQuery();
            transaccion.Commit();
            return FechaHora();
        }

        static string FacturaElectronica(MySqlConnection cn, XElement f, string cuit)
        {
            if (!CelularDeEmpresa(cn, f)) return "0";
            using MySqlTransaction transaccion = cn.BeginTransaction();
            long id = Comando(cn, "INSERT INTO FacturasElectronicas (IdEmpresa, IdEquipo, CuitCliente, Subtotal, PrecioTotal, IdFormaPago, Usuario, Fecha) " +
                "VALUES (@p0, @p1, @p2, @p3, @p4, @p5, @p6, NOW()); SELECT LAST_INSERT_ID();",
                (int)f.Element(ns + "IdEmpresa"), (int)f.Element(ns + "IdEquipo"), cuit, (decimal)f.Element(ns + "Subtotal"),
                (decimal)f.Element(ns + "PrecioTotal"), (int)f.Element(ns + "IdFormaPago"), (string)f.Element(ns + "Usuario")).ExecuteScalar() is ulong u ? (long)u : 0;
            foreach (XElement d in Detalle(f, "aDetalleFE"))
                Comando(cn, "INSERT INTO DetalleFacturasElectronicas VALUES (@p0, @p1, @p2, @p3, @p4, @p5)", id, (int)d.Element(ns + "iArticulo"),
                    (decimal)d.Element(ns + "Cantidad"), (decimal)d.Element(ns + "PrecioUnitario"), (decimal)d.Element(ns + "Importe"),
                    (int)d.Element(ns + "TipodePrecio")).ExecuteNonQuery();
            transaccion.Commit();
            return FechaHora();
        }

        static IEnumerable<XElement> Detalle(XElement datos, string lista) => datos.Element(ns + lista)?.Elements() ?? Enumerable.Empty<XElement>();
    }
}
