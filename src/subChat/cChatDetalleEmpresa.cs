using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    /// <summary>Detalle de la empresa elegida.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class cChatDetalleEmpresa : AppCompatActivity
    {
        /// <summary>
        /// These are static and start empty. They keep their values across screens and across new
        /// instances of this activity.
        /// </summary>
        public static string Empresa = "";
        public static string CuitEmpresaSeleccionada = "";
    }
}
