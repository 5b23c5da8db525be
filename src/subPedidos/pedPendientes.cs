using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subPedidos
{
    /// <summary>Pedidos pendientes de envío.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class pedPendientes : AppCompatActivity
    {
    }
}
