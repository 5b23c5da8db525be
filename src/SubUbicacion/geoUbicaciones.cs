using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.SubUbicacion
{
    /// <summary>Ubicaciones de los celulares.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class geoUbicaciones : AppCompatActivity
    {
    }
}
