using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subArticulos
{
    /// <summary>Lector de códigos del celular.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class codLobby : AppCompatActivity
    {
    }
}
