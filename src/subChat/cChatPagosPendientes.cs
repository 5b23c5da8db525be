using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    /// <summary>Pagos pendientes de los clientes.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class cChatPagosPendientes : AppCompatActivity
    {
    }
}
