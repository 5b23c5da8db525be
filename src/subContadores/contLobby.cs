using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subContadores
{
    /// <summary>Contadores.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class contLobby : AppCompatActivity
    {
    }
}
