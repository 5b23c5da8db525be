using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;
using telrero.Clases;

namespace telrero
{
    /// <summary>
    /// Pantalla de inicio: abre la base local, carga el celular y su configuración y abre el escritorio.
    /// Guarda los datos compartidos por todas las pantallas.
    /// </summary>
    [Activity(Label = "telrero", MainLauncher = true, Theme = "@style/Theme.DesignCS", ScreenOrientation = ScreenOrientation.Portrait)]
    public class bInicio : AppCompatActivity
    {
        //Celular y empresa
        public static int IdCelular;
        public static int IdEmpresa;
        public static string CodigoSincronizacion = "";
        public static string CuitEmpresa = "";
        //Última actualización de precios descargada
        public static int ActualizacionId;

        //Usuario
        public static bool LogueLocal = true;
        public static int IdUsuario;
        public static string Usuario = "";
        public static string ContaseñaUsuario = "";

        //Configuración
        public static bool TecladoNumerico, ImprimirComprobantes, ImprimirActivo, SepararArticulosVenta, PuntoDecimal, PrecioLista2Activo;
        public static string IpServidor = "-";
        public static string IpPublica = "-";
        public static string EquipoCodBarra = "-";
        public static int ServidorWebService = 1;

        //Venta en curso
        public static List<ArticuloVenta> aArticulos = new List<ArticuloVenta>();
        public static Cliente aCliente = new Cliente();

        //Bases de la oficina y de administración (MySQL: servidor del ajuste TELRERO_MYSQL)
        public static string ConexionObdaRo = "data source=localhost\\SQLEXPRESS;Initial Catalog=ObdaRo;User ID=<db-user>; password=<db-password>;";
        /// <summary>
        /// This is built once, when the class first loads. With no setting it is
        /// "server=localhost;uid=telrero;pwd=telrero;database=CsAdmin". Changing TELRERO_MYSQL
        /// later has no effect.
        /// </summary>
        public static string ConexionCsAdmin = ServidorMySql() + ";database=CsAdmin";
        public static string ConexionObdaRoSin = ServidorMySql() + ";database=ObdaRoSin";

        static string ServidorMySql() => Environment.GetEnvironmentVariable("TELRERO_MYSQL") ?? "server=localhost;uid=telrero;pwd=telrero";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            using (CarpinchoBD CarpinchoBD = new CarpinchoBD(""))
            {
                //La primera vez se crea la configuración por defecto
                if (CarpinchoBD.GetConfiguracion("SELECT * FROM Configuracion").Count == 0)
                {
                    // Only the text and number fields are set here, so every switch starts off.
                    CarpinchoBD.conexion.Insert(new Configuracion { IpServidor = "-", Equipo = "-", IpPublica = "-", ServidorWebService = 1 });
                }
                // If there is more than one row, only the one listed first counts.
                Configuracion vConfiguracion = CarpinchoBD.GetConfiguracion("SELECT * FROM Configuracion")[0];
                TecladoNumerico = vConfiguracion.TecladoNumerico;
                IpServidor = vConfiguracion.IpServidor;
                EquipoCodBarra = vConfiguracion.Equipo;
                ImprimirComprobantes = vConfiguracion.ImprimirComprobante;
                // Printing starts enabled exactly when the saved setting asks for receipts.
                ImprimirActivo = ImprimirComprobantes;
                IpPublica = vConfiguracion.IpPublica;
                SepararArticulosVenta = vConfiguracion.SepararArticulosVenta;
                PuntoDecimal = vConfiguracion.PuntoDecimal;
                PrecioLista2Activo = vConfiguracion.PrecioLista2Activo;
                ServidorWebService = vConfiguracion.ServidorWebService;

                List<Celular> lCelular = CarpinchoBD.GetCelular("SELECT * FROM Celular");
                // Without a Celular row, the ids stay 0 and the texts stay empty, or keep whatever
                // an earlier start in the same process left.
                if (lCelular.Count > 0)
                {
                    IdCelular = lCelular[0].IdCelular;
                    IdEmpresa = lCelular[0].IdEmpresa;
                    CodigoSincronizacion = lCelular[0].CodigoSincronizacion;
                    CuitEmpresa = lCelular[0].CUIT;
                }
            }

            //Conexiones a la oficina con el servidor configurado
            if (IpServidor != "-")
            {
                Variables.NombreServidor = IpServidor;
            }
            new ConexionSQL().conexion();

            StartActivity(new Intent(this, typeof(bEscritorio)));
            // Finish takes this screen off the stack, so back from the desktop does not land here
            // again.
            Finish();
        }
    }
}
