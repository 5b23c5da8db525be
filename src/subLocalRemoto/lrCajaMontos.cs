/*
 * Shows totals for the search made in lrCaja by copying strings that lrCajaMovimientos keeps in
 * static fields into text boxes when the activity is created. A session-only group is shown only
 * when lrCaja.bTurno was set by the search, and hidden otherwise. That group holds the opening and
 * closing amounts, the amount the user reported, the real difference and the session title. Values
 * are read once in OnCreate, so later changes to those static fields do not reach a screen that is
 * already open.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

namespace telrero.subLocalRemoto
{
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = ScreenOrientation.Portrait)]
    public class lrCajaMontos : Activity
    {
        /// <summary>
        /// Views of activity_lrcaja_montos; each one is filled or shown at most once, in OnCreate.
        /// </summary>
        private EditText txtEfectivo;
        private EditText txtTarjeta;
        private EditText txtIncrementoTarjeta;
        private EditText txtDeudor;
        private EditText txtPagosCtaCte;
        private EditText txtCanceladoCtaCte;
        private EditText txtCheque;
        private EditText txtNotaCredito;
        private EditText txtTotal;
        private EditText txtDiferencia;
        private TextView lblDiferencia;
        private EditText txtIndicadoPorUsuario;
        private TextView lblIndicadoPorUsuario;
        private TextView lblTituloTurno;
        private TextView lblInicioCaja;
        private EditText txtInicioCaja;
        private TextView lblCierreCaja;
        private EditText txtCierreCaja;
        private EditText txtFinal1;
        private EditText txtFinal;

        protected override void OnCreate(Bundle savedInstanceState)
        {

            SetContentView(Resource.Layout.activity_lrcaja_montos);
            base.OnCreate(savedInstanceState);

            
            txtEfectivo = FindViewById<EditText>(Resource.Id.txtEfectivo);
            txtTarjeta = FindViewById<EditText>(Resource.Id.txtTarjeta);
            txtIncrementoTarjeta = FindViewById<EditText>(Resource.Id.txtIncrementoTarjeta);
            txtDeudor = FindViewById<EditText>(Resource.Id.txtDeudor);
            txtPagosCtaCte = FindViewById<EditText>(Resource.Id.txtPagosCtaCte);
            txtCanceladoCtaCte = FindViewById<EditText>(Resource.Id.txtCanceladoCtaCte);
            txtCheque = FindViewById<EditText>(Resource.Id.txtCheque);
            txtNotaCredito = FindViewById<EditText>(Resource.Id.txtNotaCredito);
            txtDiferencia = FindViewById<EditText>(Resource.Id.txtDiferencia);
            txtIndicadoPorUsuario = FindViewById<EditText>(Resource.Id.txtIndicadoPorUsuario);
            lblDiferencia = FindViewById<TextView>(Resource.Id.lblDiferencia);
            lblIndicadoPorUsuario = FindViewById<TextView>(Resource.Id.lblIndicadoPorUsuario);
            txtTotal = FindViewById<EditText>(Resource.Id.txtTotal);
            lblTituloTurno = FindViewById<TextView>(Resource.Id.lblTituloTurno);
            txtInicioCaja = FindViewById<EditText>(Resource.Id.txtInicioCaja);
            txtCierreCaja = FindViewById<EditText>(Resource.Id.txtCierreCaja);
            lblInicioCaja= FindViewById<TextView>(Resource.Id.lblInicioCaja);
            lblCierreCaja= FindViewById<TextView>(Resource.Id.lblCierreCaja);

            txtFinal = FindViewById<EditText>(Resource.Id.txtFinal);
            txtFinal1 = FindViewById<EditText>(Resource.Id.txtFinal1);

            // txtFinal and txtFinal1 are hidden in every case. Invisible keeps their space in the
            // layout, unlike Gone.
            txtFinal.Visibility = ViewStates.Invisible;
            txtFinal1.Visibility = ViewStates.Invisible;

            // Each box takes the string exactly as lrCajaMovimientos left it; no parsing or
            // formatting happens here.
            txtEfectivo.Text = lrCajaMovimientos.TotaEfectivo;
            txtTarjeta.Text = lrCajaMovimientos.TotalTarjetas;
            txtIncrementoTarjeta.Text = lrCajaMovimientos.IncrementosTarjeta;
            txtDeudor.Text = lrCajaMovimientos.TotalCtasCtes;
            txtPagosCtaCte.Text = lrCajaMovimientos.PagosCtasCtes;
            txtCanceladoCtaCte.Text = lrCajaMovimientos.PagosCancelados;
            txtCheque.Text = lrCajaMovimientos.TotalCheques;
            txtNotaCredito.Text = lrCajaMovimientos.TotalNotaCredito;

            // txtTotal shows sDiferencia, while the session-only txtDiferencia shows
            // sDiferenciaReal.
            txtTotal.Text = lrCajaMovimientos.sDiferencia;

            // bTurno is the session flag the search screen stored when its button was tapped.
            if (lrCaja.bTurno)
            {
                txtInicioCaja.Visibility = ViewStates.Visible;
                txtCierreCaja.Visibility = ViewStates.Visible;
                lblInicioCaja.Visibility = ViewStates.Visible;
                lblCierreCaja.Visibility = ViewStates.Visible;
                lblDiferencia.Visibility = ViewStates.Visible;
                txtDiferencia.Visibility = ViewStates.Visible;
                txtIndicadoPorUsuario.Visibility = ViewStates.Visible;
                lblIndicadoPorUsuario.Visibility = ViewStates.Visible;
                lblTituloTurno.Visibility = ViewStates.Visible;

                // These four values are assigned only on the session path; otherwise the boxes
                // keep their layout text and stay hidden.
                txtIndicadoPorUsuario.Text = lrCajaMovimientos.sMontoRetirado;
                txtDiferencia.Text = lrCajaMovimientos.sDiferenciaReal;

                txtCierreCaja.Text = lrCajaMovimientos.sCierre;
                txtInicioCaja.Text = lrCajaMovimientos.sInicio;
            }
            else
            {
                // The group is hidden with Invisible, so the layout keeps the empty space where it
                // would be.
                txtInicioCaja.Visibility = ViewStates.Invisible;
                txtCierreCaja.Visibility = ViewStates.Invisible;
                lblInicioCaja.Visibility = ViewStates.Invisible;
                lblCierreCaja.Visibility = ViewStates.Invisible;
                lblDiferencia.Visibility= ViewStates.Invisible;
                txtDiferencia.Visibility = ViewStates.Invisible;
                txtIndicadoPorUsuario.Visibility = ViewStates.Invisible;
                lblIndicadoPorUsuario.Visibility = ViewStates.Invisible;
                lblTituloTurno.Visibility = ViewStates.Invisible;
            }

        }
    }
}
