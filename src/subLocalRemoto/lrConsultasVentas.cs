using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subLocalRemoto
{
    /// <summary>Consulta de ventas.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class lrConsultasVentas : AppCompatActivity
    {
    }
}
