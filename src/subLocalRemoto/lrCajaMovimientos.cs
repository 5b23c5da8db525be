using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subLocalRemoto
{
    /// <summary>Movimientos de caja con los filtros de lrCaja. Guarda los totales que muestra lrCajaMontos.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class lrCajaMovimientos : AppCompatActivity
    {
        public static string TotaEfectivo, TotalTarjetas, IncrementosTarjeta, TotalCtasCtes, PagosCtasCtes, PagosCancelados, TotalCheques, TotalNotaCredito;
        public static string sDiferencia, sDiferenciaReal, sMontoRetirado, sInicio, sCierre;
    }
}
