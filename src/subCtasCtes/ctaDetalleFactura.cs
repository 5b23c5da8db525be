using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subCtasCtes
{
    /// <summary>Detalle de una factura de la cuenta corriente.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class ctaDetalleFactura : AppCompatActivity
    {
        public static bool bActualizar;
    }
}
