using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    /// <summary>Configuración de la administración.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class cConfiguracion : AppCompatActivity
    {
    }
}
