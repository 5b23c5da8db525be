using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    /// <summary>Registro de actividad.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class admRegistroActivdad : AppCompatActivity
    {
    }
}
