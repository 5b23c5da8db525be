using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using AndroidX.AppCompat.App;
using telrero.Clases;
using System;
using System.Timers;

namespace telrero
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.DesignCS")]
    public class bEscritorioAdministracion : AppCompatActivity
    {
        #region Declaraciones
        private Android.Widget.ImageView imgPagos;
        private Android.Widget.ImageView omgPagosPendientes;
        private Android.Widget.ImageView imgConfig;
        private Android.Widget.ImageView imgClientes;
        private Android.Widget.ImageView imgActividad;
        private Android.Widget.ImageView imgCodigoPago;
        private Android.Widget.TextView lblActivos;
        private Android.Widget.TextView lblMas1mes;
        private Android.Widget.TextView lblInactivos;
        private Android.Widget.ImageView imgContadores;
        private Android.Widget.ImageView imgActivos;
        private Android.Widget.ImageView imgMas1Mes;
        private Android.Widget.ImageView imgInactivos;

        /// <summary>
        /// Public static flag; only the payments tap sets it to true.
        /// </summary>
        public static bool bPagosEnProcesso;
        /// <summary>
        /// Holds the filter word last chosen before cLobby is opened.
        /// </summary>
        public static string BusquedaActivos;

        private Android.Widget.ProgressBar progressBar;
        /// <summary>
        /// This debounce timestamp is separate from bEscritorio's, so a tap here is not blocked by
        /// a recent tap on the main screen.
        /// </summary>
        private static long lUltimoClick;
        /// <summary>
        /// This timer starts disabled with a 200 ms interval and is armed by most taps.
        /// </summary>
        private System.Timers.Timer tmrProgressbar = new System.Timers.Timer();
        #endregion

        #region OnCreate, OnPause, OnDestroy y Actividades

        protected override void OnCreate(Bundle savedInstanceState)
        {
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            base.OnCreate(savedInstanceState);

            // Create your application here
            SetContentView(Resource.Layout.lEscritorioAdministracion);

            //Muestra
            omgPagosPendientes = FindViewById<Android.Widget.ImageView>(Resource.Id.omgPagosPendientes);
            imgPagos = FindViewById<Android.Widget.ImageView>(Resource.Id.imgPagos);
            imgClientes = FindViewById<Android.Widget.ImageView>(Resource.Id.imgClientes);
            imgActividad = FindViewById<Android.Widget.ImageView>(Resource.Id.imgActividad);
            imgCodigoPago = FindViewById<Android.Widget.ImageView>(Resource.Id.imgCodigoPago);
            imgActivos = FindViewById<Android.Widget.ImageView>(Resource.Id.imgActivos);
            imgMas1Mes = FindViewById<Android.Widget.ImageView>(Resource.Id.imgMasDeUnMes);
            imgInactivos = FindViewById<Android.Widget.ImageView>(Resource.Id.imgInactivos);
            imgContadores = FindViewById<Android.Widget.ImageView>(Resource.Id.imgContadores);
            lblActivos = FindViewById<Android.Widget.TextView>(Resource.Id.lblActivos);
            lblMas1mes = FindViewById<Android.Widget.TextView>(Resource.Id.lblMasDeUnMes);
            lblInactivos = FindViewById<Android.Widget.TextView>(Resource.Id.lblInactivos);

            imgConfig = FindViewById<Android.Widget.ImageView>(Resource.Id.imgConfig);

            // The counts are fetched synchronously during creation, before any handler is attached
            // and before progressBar is looked up.
            buscarActivos();
            imgConfig.Click += ImgConfig_Click;
            imgContadores.Click += ImgContadores_Click;
            imgActividad.Click += ImgActividad_Click;
            imgClientes.Click += ImgClientes_Click;
            omgPagosPendientes.Click += OmgPagosPendientes_Click;
            imgPagos.Click += ImgPagos_Click;
            imgCodigoPago.Click += ImgCodigoPago_Click;
            imgActivos.Click += ImgActivos_Click;
            imgMas1Mes.Click += ImgMas1Mes_Click;
            imgInactivos.Click += ImgInactivos_Click;
  
            progressBar = FindViewById<Android.Widget.ProgressBar>(Resource.Id.progressBar);
            progressBar.Visibility = Android.Views.ViewStates.Invisible;

            // The timer is armed by the taps below and stops itself in TmrProgressbar_Elapsed.
            tmrProgressbar.Enabled = false; tmrProgressbar.Interval = 200; tmrProgressbar.Elapsed += TmrProgressbar_Elapsed;
        }

        #endregion

        private void ImgConfig_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();


            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.cConfiguracion)));

        }

        private void ImgContadores_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            // Every launch except payments clears bPagosEnProcesso, so a value left from an
            // earlier payments visit does not carry over.
            bPagosEnProcesso = false;
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subContadores.contLobby)));
        }

       
        private void OmgPagosPendientes_Click(object sender, EventArgs e)
        {
           

            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            bPagosEnProcesso = false;
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.cChatPagosPendientes)));
        }
     
        private void ImgInactivos_Click(object sender, EventArgs e)
        {
            // The three filter taps set BusquedaActivos and arm the progress timer without going
            // through the lUltimoClick check.
            BusquedaActivos = "Inactivos";
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            bPagosEnProcesso = false;

            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.cLobby)));
        }

        private void ImgMas1Mes_Click(object sender, EventArgs e)
        {

            
            BusquedaActivos = "1mes";
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            bPagosEnProcesso = false;
             
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.cLobby)));
        }

        private void ImgActivos_Click(object sender, EventArgs e)
        {
            BusquedaActivos = "Activos";
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            bPagosEnProcesso = false;
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.cLobby)));
        }

        /// <summary>
        /// The service reply is split on '#', and its first three parts fill the active,
        /// over-one-month and inactive labels; for example, "12#5#3" shows 12, 5 and 3. A shorter
        /// reply throws after the earlier labels are set, so "12#5" updates two labels. That
        /// exception, or a null reply, is swallowed.
        /// </summary>
        private void buscarActivos()
        {
            try
            {
                string sActivos = bEscritorio.servicio.ConsultaActivos();

                string[] words = sActivos.Split('#');

                lblActivos.Text = words[0];
                lblMas1mes.Text = words[1];
                lblInactivos.Text = words[2];

            }
            catch
            {


            }
        }

        private void ImgActividad_Click(object sender, EventArgs e)
        {
            // This entry and the payment-code entry use a 1000 ms window instead of 500 ms.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            bPagosEnProcesso = false;
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.admRegistroActivdad)));
        }
     
        private void ImgCodigoPago_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            bPagosEnProcesso = false;
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.pagosGenerarCodigo)));
        }
     
        private void ImgPagos_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            // Only this launch sets bPagosEnProcesso to true.
            bPagosEnProcesso = true;
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.cChatPagos)));
        }
    
        private void ImgClientes_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            BusquedaActivos = "Todos";
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;
            bPagosEnProcesso = false;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subChat.cLobby)));           
        }



        /// <summary>
        /// Setting bEscritorio's flag lets the main screen's progress timer, armed by the
        /// administration tap, hide its bar on return.
        /// </summary>
        public override void OnBackPressed()
        {
            bEscritorio.bProgressBar = true;           
            base.OnBackPressed();
        }

        /// <summary>
        /// Hides this screen's bar once bEscritorio.bProgressBar is true. It turns itself off but
        /// does not clear that flag; clearing it is left to bEscritorio's own timer.
        /// </summary>
        private void TmrProgressbar_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bEscritorio.bProgressBar)
            {
                tmrProgressbar.Enabled = false;
                RunOnUiThread(() => progressBar.Visibility = Android.Views.ViewStates.Invisible);
            }
        }
    }
}
