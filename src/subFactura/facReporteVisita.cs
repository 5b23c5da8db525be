using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subFactura
{
    /// <summary>Reporte de visita a un cliente.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class facReporteVisita : AppCompatActivity
    {
    }
}
