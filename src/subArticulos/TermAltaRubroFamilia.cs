using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subArticulos
{
    /// <summary>Alta de rubro, familia, grupo, medida o color.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class TermAltaRubroFamilia : AppCompatActivity
    {
    }
}
