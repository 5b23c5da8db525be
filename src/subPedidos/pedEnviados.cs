using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subPedidos
{
    /// <summary>Pedidos enviados.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class pedEnviados : AppCompatActivity
    {
    }
}
