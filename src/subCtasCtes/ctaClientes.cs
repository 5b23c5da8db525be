using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subCtasCtes
{
    /// <summary>Cuentas corrientes de los clientes. Guarda el saldo del cliente elegido.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class ctaClientes : AppCompatActivity
    {
        public static decimal Saldo;
    }
}
