using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    /// <summary>Clientes, filtrados según bEscritorioAdministracion.BusquedaActivos.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class cLobby : AppCompatActivity
    {
    }
}
