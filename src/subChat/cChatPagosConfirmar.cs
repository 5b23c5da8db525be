/*
 * Shows one payment taken from cChatPagos' static fields and lets the user set its state to paid,
 * pending or cancelled. Each state button sends the same '#'-joined request to
 * bEscritorio.servicio.ConfirmarPago, differing only in the leading code, and on the reply "1"
 * updates both the state field and the matching entry of cChatPagos.aPagos. Two more buttons open
 * the company detail screen or the receipt image, which read their inputs from shared static
 * fields. Every handler goes through the same 500 ms tap filter, and leaving with back raises
 * cChatPagos.bActualizar.
 */
using System;
using Android.App;
using Android.OS;
using Android.Widget;
using Android.Content;
using Android.Content.PM;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.DesignCS")]
    public class cChatPagosConfirmar : AppCompatActivity
    {
        /// <summary>
        /// Last accepted tap in ElapsedRealtime milliseconds, shared by all five button handlers
        /// here, so a tap on any of them within 500 ms of another accepted tap is ignored. It is
        /// separate from the field of the same name in cChatPagosAgregarEmpresa.
        /// </summary>
        static long lUltimoClick;
        Button btnConfirmarPago, btnCancelarPago, btnPendiente, btnMostrarComprobante, btnEmpresa;
        EditText txtMes, txtEstado, txtAño, txtFecha, txtEmpresa, txtEmail, txtImporte;
        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.cChatPagosConfirmar);

            txtAño = FindViewById<EditText>(Resource.Id.txtAñoPC);
            txtMes = FindViewById<EditText>(Resource.Id.txtMesPC);
            txtEmail = FindViewById<EditText>(Resource.Id.txtEmailPC);
            txtImporte = FindViewById<EditText>(Resource.Id.txtImportePC);
            txtFecha = FindViewById<EditText>(Resource.Id.txtFechaPagoPC);
            txtEmpresa = FindViewById<EditText>(Resource.Id.txtEmpresaPC);
            txtEstado = FindViewById<EditText>(Resource.Id.txtEstadoPC);

            btnCancelarPago = FindViewById<Button>(Resource.Id.btnCancelarPago);
            btnCancelarPago.Click += BtnCancelarPago_Click;

            btnConfirmarPago = FindViewById<Button>(Resource.Id.btnConfirmarPago);
            btnConfirmarPago.Click += BtnConfirmarPago_Click;

            btnEmpresa = FindViewById<Button>(Resource.Id.btnEmpresaPC);
            btnEmpresa.Click += BtnEmpresa_Click;

            btnMostrarComprobante = FindViewById<Button>(Resource.Id.btnMostrarComprobantePC);
            btnMostrarComprobante.Click += BtnMostrarComprobante_Click;

            btnPendiente = FindViewById<Button>(Resource.Id.btnPendientePC);
            btnPendiente.Click += BtnPendiente_Click;

            // The form is filled once here and does not refresh if the shared values change while
            // the screen is open.
            txtEstado.Text = cChatPagos.sEstado;
            txtMes.Text = System.Convert.ToString(cChatPagos.sMes);
            txtFecha.Text = System.Convert.ToString(cChatPagos.sFecha);
            txtEmpresa.Text = cChatDetalleEmpresa.Empresa;
            txtAño.Text = cChatPagos.sAño;
            txtEmail.Text = cChatPagos.sEmail;
            // The amount is shown as currency with two decimals in the device culture; 1500
            // becomes $1,500.00 under en-US.
            txtImporte.Text = System.String.Format("{0:C2}", System.Convert.ToDecimal(cChatPagos.dImportePagado));
        }

        private void BtnEmpresa_Click(object sender, EventArgs e)
        {
            //Click en empresa
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            // Points the company detail screen at this payment's company through
            // cChat.iClienteActual; sIdEmpresa must hold an integer or Convert throws.
            cChat.iClienteActual = System.Convert.ToInt32(cChatPagos.sIdEmpresa);
            StartActivity(new Intent(this, typeof(cChatDetalleEmpresa)));
        }

        private void BtnMostrarComprobante_Click(object sender, EventArgs e)
        {
            //Click en mostrar comprobante
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            // cChatPagosComprobantes builds its download address from cChatPagos.sIdEmpresa and
            // sNombreArchivo, so both must be set before this.
            StartActivity(new Intent(this, typeof(cChatPagosComprobantes)));
        }

        public override void OnBackPressed()
        {
            cChatPagos.bActualizar = true;
            // Raises the refresh flag for cChatPagos before the default back handling closes the
            // screen.
            base.OnBackPressed();
        }

        private void BtnPendiente_Click(object sender, EventArgs e)
        {

            //Botón pendiente
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            string sRespuesta = "";
            try
            {
                // Code 0 marks the payment pending. The request is code#CUIT#month, where the
                // month is whatever txtMes holds at the moment of the tap.
                sRespuesta = bEscritorio.servicio.ConfirmarPago("0#"+ cChatDetalleEmpresa.CuitEmpresaSeleccionada + "#" + txtMes.Text);
            }
            catch (Exception ex)
            {
                // Errors from the call are swallowed, leaving sRespuesta empty so the error dialog
                // below is shown.
                ex.ToString();
            }
            if (sRespuesta == "1")
            {
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Estado cambiado.";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";
                txtEstado.Text = "En Processo";
                // cChatPagos.iId selects the payment this screen was opened for, so the shared
                // list gets the same state text as the field.
                cChatPagos.aPagos[cChatPagos.iId].sEstado = "En Processo";
            }
            else
            {
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Error al cambiar el estado.";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }

        private void BtnCancelarPago_Click(object sender, EventArgs e)
        {
            //Boton cancelar
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            string sRespuesta = "";
            try
            {
                // Code 2 cancels the payment; the reply handling matches the pending button.
                sRespuesta = bEscritorio.servicio.ConfirmarPago("2#" + cChatDetalleEmpresa.CuitEmpresaSeleccionada + "#" + txtMes.Text);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            if (sRespuesta == "1")
            {
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Estado cambiado.";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";
                txtEstado.Text = "Cancelado";
                cChatPagos.aPagos[cChatPagos.iId].sEstado = "Cancelado";
            }
            else
            {
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Error al cambiar el estado.";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }

        private void BtnConfirmarPago_Click(object sender, EventArgs e)
        {
            //Boton confirmar
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            string sRespuesta = "";
            try
            {
                // Code 1 marks the payment as paid.
                sRespuesta = bEscritorio.servicio.ConfirmarPago("1#" + cChatDetalleEmpresa.CuitEmpresaSeleccionada + "#" + txtMes.Text);
            }
            catch (Exception ex)
            {
                ex.ToString();
            }
            if (sRespuesta == "1")
            {
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Estado cambiado.";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";
                txtEstado.Text = "Pagado";
                // Only a reply of exactly "1" updates the field and the list; any other reply, or
                // an exception, leaves both unchanged.
                cChatPagos.aPagos[cChatPagos.iId].sEstado = "Pagado";
            }
            else
            {
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Error al cambiar el estado.";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }
    }
}
