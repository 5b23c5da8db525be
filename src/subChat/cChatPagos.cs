using System.Collections.Generic;
using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    /// <summary>Pagos de los clientes. Guarda el pago elegido para las pantallas que lo muestran o lo cambian.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class cChatPagos : AppCompatActivity
    {
        public static bool AgregarEmpresa;
        public static bool bActualizar;
        public static string sMontoPagando = "";
        public static string sIdEmpresa = "0";
        public static string sNombreArchivo = "";
        public static string sEstado = "";
        public static string sMes = "";
        public static string sAño = "";
        public static string sFecha = "";
        public static string sEmail = "";
        public static decimal dImportePagado;

        //Pagos listados y el elegido
        public static List<Pago> aPagos = new List<Pago>();
        public static int iId;

        public class Pago
        {
            public string sEstado;
        }
    }
}
