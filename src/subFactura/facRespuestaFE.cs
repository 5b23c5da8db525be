using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subFactura
{
    /// <summary>Respuesta del servidor a la factura electrónica.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class facRespuestaFE : AppCompatActivity
    {
    }
}
