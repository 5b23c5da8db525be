using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subCtasCtes
{
    /// <summary>Cuenta corriente de un cliente. Guarda la deuda y la factura elegida que usa ctaAbonarCtasCtes.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class ctaDetalleCta : AppCompatActivity
    {
        public static bool bFacturaEspecifica;
        public static bool bSaldarDeuda;
        public static decimal dTotalDeuda;

        //Factura elegida
        public static int IdCtasCtes;
        public static string CentroEmisor = "", NroFactura = "", Factura = "";
        public static decimal dTotalFactura, dTotalAbonado, dMontoDeudaFactura;
    }
}
