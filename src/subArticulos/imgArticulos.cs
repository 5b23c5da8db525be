using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subArticulos
{
    /// <summary>Imágenes de los artículos.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class imgArticulos : AppCompatActivity
    {
    }
}
