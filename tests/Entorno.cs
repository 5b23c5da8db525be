using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using Android.Widget;
using Anfitrion;
using MySql.Data.MySqlClient;
using telrero.Clases;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace telrero.Tests
{
    /// <summary>
    /// Each test gets a new phone folder, a new office database, an emptied MariaDB store, the app's
    /// shared state as a fresh start leaves it and the device switched on. The web-service
    /// replacement runs once for all tests on a free port of this machine.
    /// </summary>
    public abstract class Entorno : IDisposable
    {
        protected static readonly string Mysql = Environment.GetEnvironmentVariable("TELRERO_MYSQL") ?? "server=localhost;uid=telrero;pwd=telrero";
        protected readonly string carpeta = Directory.CreateTempSubdirectory("telrero").FullName;

        static Entorno()
        {
            TcpListener libre = new TcpListener(IPAddress.Loopback, 0);
            libre.Start();
            int puerto = ((IPEndPoint)libre.LocalEndpoint).Port;
            libre.Stop();
            Environment.SetEnvironmentVariable("TELRERO_WS", "http://127.0.0.1:" + puerto + "/ws/wsvalidcs.asmx");
            ServicioCS.Servidor.Iniciar();
        }

        protected Entorno()
        {
            Environment.SetEnvironmentVariable("TELRERO_TELEFONO", Path.Combine(carpeta, "telefono"));
            Environment.SetEnvironmentVariable("TELRERO_SQLSERVER", Path.Combine(carpeta, "sqlserver"));
            Environment.SetEnvironmentVariable("TELRERO_UBICACION", "-34.6037;-58.3816");
            Environment.SetEnvironmentVariable("TELRERO_RED", null);
            foreach (string tabla in new[] { "Link", "botones", "Empresas", "Celulares", "Pagos", "Pedidos", "DetallePedidos", "FacturasElectronicas", "DetalleFacturasElectronicas" })
                EnMysql("CsAdmin", "DELETE FROM " + tabla);
            EnMysql("ObdaRoSin", "DELETE FROM consSolicitud");
            Dispositivo.Encender(typeof(bInicio).Assembly);

            CarpinchoBD.CrearTablas = true;
            bInicio.LogueLocal = true;
            bInicio.IdCelular = bInicio.IdEmpresa = bInicio.IdUsuario = bInicio.ActualizacionId = 0;
            bInicio.CodigoSincronizacion = bInicio.CuitEmpresa = bInicio.Usuario = bInicio.ContaseñaUsuario = "";
            // La última actualización de precios leída vive lo que vive el proceso.
            typeof(bEscritorio).GetField("UltimaActualizacionbd", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, 0);
            bInicio.aArticulos.Clear();
            bInicio.aCliente = new Cliente();
            bInicio.ConexionObdaRoSin = Mysql + ";database=ObdaRoSin";
            bEscritorio.servicio.Url = Environment.GetEnvironmentVariable("TELRERO_WS");
            bInicio.IpServidor = bInicio.IpPublica = "-";
            Variables.ConexioLocalActiva = true;
            Variables.NombreServidor = Variables.UsuarioActual = Variables.ContraseñaActual = Variables.ObservacionPedido = "";
            Variables.AccesoTotal = Variables.AgregarArticulos = Variables.ModificarArticulos = Variables.ModificarCtasCtes = false;
            LoginUsuario.ConexionLocal = true;
        }

        /// <summary>As the app's process ending would, the timers of the screens left open stop.</summary>
        public void Dispose()
        {
            foreach (Android.App.Activity actividad in Dispositivo.Pila)
                foreach (System.Reflection.FieldInfo campo in actividad.GetType().GetFields(System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance))
                    (campo.GetValue(actividad) as System.Timers.Timer)?.Dispose();
            Directory.Delete(carpeta, true);
        }

        /// <summary>Starts the app from its launcher, as the host does.</summary>
        protected static void Lanzar() => Dispositivo.Lanzar();

        protected static T Abrir<T>() where T : Android.App.Activity => (T)Dispositivo.Abrir(typeof(T));

        protected static T Vista<T>(string id) where T : Android.Views.View => Dispositivo.Vista<T>(id);

        protected static string Texto(string id) => Vista<TextView>(id).Text;

        /// <summary>The title of the newest message dialog on show, once one appears.</summary>
        protected static string Aviso(int espera = 10000)
        {
            Dispositivo.EsperarHasta(() => Dispositivo.Dialogos.OfType<Mensaje>().Any(), espera);
            return Dispositivo.Dialogos.OfType<Mensaje>().LastOrDefault()?.View.FindViewById<TextView>(Resource.Id.lblTituloMensaje).Text;
        }

        /// <summary>The office server of this machine, as the configuration screen would leave it.</summary>
        protected static void OficinaLocal()
        {
            Variables.NombreServidor = "localhost";
            new ConexionSQL().conexion();
        }

        protected static DataTable Oficina(string catalogo, string sql, params object[] valores)
        {
            using SqlConnection cn = new SqlConnection("data source=localhost;Initial Catalog=" + catalogo);
            cn.Open();
            SqlCommand comando = new SqlCommand(sql, cn);
            for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("@p" + i, valores[i]);
            DataTable tabla = new DataTable();
            new SqlDataAdapter { SelectCommand = comando }.Fill(tabla);
            return tabla;
        }

        protected static DataTable EnMysql(string base_, string sql, params object[] valores)
        {
            using MySqlConnection cn = new MySqlConnection(Mysql + ";database=" + base_);
            cn.Open();
            MySqlCommand comando = new MySqlCommand(sql, cn);
            for (int i = 0; i < valores.Length; i++) comando.Parameters.AddWithValue("@p" + i, valores[i]);
            DataTable tabla = new DataTable();
            new MySqlDataAdapter(comando).Fill(tabla);
            return tabla;
        }

        /// <summary>A phone registered to a company, as the phone's database keeps it.</summary>
        protected static void Celular(int idCelular, int idEmpresa, string usuario = "-", string contr = "-")
        {
            using CarpinchoBD bd = new CarpinchoBD("");
            bd.InsertarCelular(new Celular { IdCelular = idCelular, IdEmpresa = idEmpresa, Empresa = "Almacén Sur", CUIT = "20123456789", CodigoSincronizacion = "55", Usuario = usuario, Contr = contr });
        }
    }
}
