/*
 * Main menu screen of the app. On creation it attaches a handler to each image, shows how many
 * local orders are still unsynchronized, and asks a web service whether to show the administration
 * entry for a few fixed company-plus-code keys. A background worker reads the server's mobile
 * database update number, and a 500 ms timer then compares it with the local one to show a
 * price-update notice. Other timers poll public static flags (bPendientes, bProgressBar, bIngreso
 * with rRespuestaIngreso) and update the screen through RunOnUiThread. All taps share one static
 * timestamp that ignores repeat taps.
 */
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using AndroidX.AppCompat.App;
using telrero.Clases;
using Plugin.Geolocator;
using Plugin.Geolocator.Abstractions;
using System;
using System.Data;
using System.Timers;
using Xamarin.Forms;
using static telrero.subChat.cChat;

namespace telrero
{
    /// <summary>
    /// The activity is locked to portrait and uses the app's design theme.
    /// </summary>
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.DesignCS")]
    internal class bEscritorio : AppCompatActivity
    {
        #region Declaraciones
        private Android.Widget.ImageView imgFactura;
        private Android.Widget.ImageView imgReportarVisita;
        private Android.Widget.ImageView imgEnviados;
        private Android.Widget.ImageView imgPendientes;
        private Android.Widget.ImageView imgConexionLocal;
        private Android.Widget.ImageView imgConexionRemota;
        private Android.Widget.ImageView imgUbicacion;
        private Android.Widget.TextView lblUbicacion;
        private Android.Widget.TextView lblPendientes;
        private Android.Widget.TextView lblReportarVisita;
        /// <summary>
        /// Longitud and Latitud keep the last position as current-culture text; they are parsed
        /// back into Long and Lat and joined into the stored history entry.
        /// </summary>
        private string Longitud = "";
        private string Latitud = "";
        /// <summary>
        /// This gate lets the PositionChanged handler store one update and then block the rest
        /// until tmrUbicacion clears it again.
        /// </summary>
        private bool bEnProceso;
        /// <summary>
        /// Holds the server's ActualizacionBDMovil value, filled by the background worker. Being
        /// static, it keeps its earlier value (0 at first) if the query fails or returns no rows.
        /// </summary>
        private static int UltimaActualizacionbd;
        public static string Usuario;

        /// <summary>
        /// The worker sets this to true when it ends, whether it succeeded or failed;
        /// tmrActualizacionBD waits for it.
        /// </summary>
        public static bool bActualizacionBD;
        private System.Timers.Timer tmrActualizacionBD = new System.Timers.Timer();
        private System.Timers.Timer tmrUbicacion = new System.Timers.Timer();

        /// <summary>
        /// This is a request flag: tmrPendientes recounts pending orders only while it is true, and
        /// clears it after each recount.
        /// </summary>
        public static bool bPendientes;
        private System.Timers.Timer tmrPendientes = new System.Timers.Timer();

        /// <summary>
        /// When true, tmrProgressbar hides the progress bar.
        /// bEscritorioAdministracion.OnBackPressed also sets it.
        /// </summary>
        public static bool bProgressBar;
        private System.Timers.Timer tmrProgressbar = new System.Timers.Timer();

        private ConexionSQL conexion = new ConexionSQL();
        /// <summary>
        /// bIngreso and rRespuestaIngreso form a handshake read by tmrIngreso. Only the values 2
        /// and 3 produce a dialog.
        /// </summary>
        public static bool bIngreso;
        public static int rRespuestaIngreso;
        /// <summary>
        /// Long and Lat are public copies of the last stored coordinates, parsed from Longitud and
        /// Latitud.
        /// </summary>
        public static double Long;
        public static double Lat;
        private System.Timers.Timer tmrIngreso = new System.Timers.Timer();
        private Android.Widget.ImageView imgAdmistracion;
        private Android.Widget.TextView lblAdmistracion;
        private Android.Widget.ProgressBar progressBar;

        #endregion

        #region OnCreate, On Pause, On Destroy y Actividades
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Xamarin.Forms.Forms.Init(this, savedInstanceState);
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.lEscritorio);

            #region Muestra

            imgFactura = FindViewById<Android.Widget.ImageView>(Resource.Id.imgFactura);
            imgFactura.Click += ImgFactura_Click;
            lblReportarVisita = FindViewById<Android.Widget.TextView>(Resource.Id.lblReportarVisita);
            imgReportarVisita = FindViewById<Android.Widget.ImageView>(Resource.Id.imgReportarVisita);
            imgReportarVisita.Click += imgReportarVisita_Click;

            lblUbicacion = FindViewById<Android.Widget.TextView>(Resource.Id.lblUbicacion);
            imgUbicacion = FindViewById<Android.Widget.ImageView>(Resource.Id.imgUbicacion);
            imgUbicacion.Click += ImgUbicacion_Click;

            lblAdmistracion = FindViewById<Android.Widget.TextView>(Resource.Id.lblAdministracion);
            imgAdmistracion = FindViewById<Android.Widget.ImageView>(Resource.Id.imgAdministracion);

            //Encubrimiento por que se comenta
            imgUbicacion.Visibility = Android.Views.ViewStates.Invisible;
            // The location and administration entries start hidden. Only the administration pair
            // can be made visible, and only by the web-service check below.
            lblUbicacion.Visibility = Android.Views.ViewStates.Invisible;
            imgAdmistracion.Visibility = Android.Views.ViewStates.Invisible;
            lblAdmistracion.Visibility = Android.Views.ViewStates.Invisible;
            //Fin encubrimiento

            progressBar = FindViewById<Android.Widget.ProgressBar>(Resource.Id.progressBar);


            // The company CUIT and the sync code are joined and compared with two fixed keys, each
            // also accepted with "56" appended.
            if (bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_1_KEY>" ||
                bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_2_KEY>" ||
                bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_1_KEY>56" ||
                bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_2_KEY>56")
            {
                //Valido al usuario administrador.
                try
                {
                    // The web service receives the trimmed sync code, the CUIT and the joined key.
                    // Only the reply "9" reveals the administration entry. "0" and any other reply
                    // leave it hidden, and an exception is swallowed with the same result.
                    string response = servicio.SincronizacionCelular(bInicio.CodigoSincronizacion.Trim(), bInicio.CuitEmpresa, bInicio.CuitEmpresa + bInicio.CodigoSincronizacion);
                    if (response == "0")
                    {
                    }
                    else if (response == "9")
                    {
                        // Usuario gets a fixed value chosen by which of the two base keys matched,
                        // with or without the suffix.
                        if (bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_1_KEY>" || bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_1_KEY>56")
                        {
                            Usuario = "Martin";
                        }
                        else if (bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_2_KEY>" || bInicio.CuitEmpresa + bInicio.CodigoSincronizacion == "<ADMIN_2_KEY>56")
                        {
                            Usuario = "Julian";
                        }
                        imgAdmistracion.Visibility = Android.Views.ViewStates.Visible;
                        lblAdmistracion.Visibility = Android.Views.ViewStates.Visible;
                    }
                }
                catch
                {

                }
            }
            // The handler is attached in every case, but an invisible view gets no touch events,
            // so the entry only works after the check above succeeds.
            imgAdmistracion.Click += ImgAdmistracion_Click;
            // The bar stays hidden until a tap shows it; tmrProgressbar hides it again once
            // bProgressBar is set.
            progressBar.Visibility = Android.Views.ViewStates.Invisible;

            imgEnviados = FindViewById<Android.Widget.ImageView>(Resource.Id.imgEnviados);
            imgEnviados.Click += ImgEnviados_Click;

            lblPendientes = FindViewById<Android.Widget.TextView>(Resource.Id.lblPendientes);
            imgPendientes = FindViewById<Android.Widget.ImageView>(Resource.Id.imgPendientes);
            imgPendientes.Click += ImgPendientes_Click;

            imgConexionLocal = FindViewById<Android.Widget.ImageView>(Resource.Id.imgConexionLocal);
            imgConexionLocal.Click += ImgConexionLocal_Click;

            imgConexionRemota = FindViewById<Android.Widget.ImageView>(Resource.Id.imgConexionRemota);
            imgConexionRemota.Click += ImgConexionRemota_Click;
            #endregion
            #region Pendientes
            // The local database is counted for orders with Sincronizado = 0, and only Count is
            // used. For example, 3 orders show the icon and "3 pedidos pendientes", while 0 hides
            // both views.
            using (CarpinchoBD db = new CarpinchoBD(""))
            {
                String Consulta = "SELECT NroFactura, IdEmpresa, IdCliente, PrecioTotal,Sincronizado FROM PedidoPendiente WHERE Sincronizado = 0";
                int nPedidos = db.GetPedidos(Consulta).Count;
                if (!nPedidos.Equals(0))
                {
                    imgPendientes.Visibility = Android.Views.ViewStates.Visible;
                    lblPendientes.Visibility = Android.Views.ViewStates.Visible;
                    imgPendientes.SetImageResource(Resource.Drawable.icon_pendientes);
                    lblPendientes.Text = nPedidos.ToString() + " pedidos pendientes";
                }
                else
                {
                    imgPendientes.Visibility = Android.Views.ViewStates.Invisible;
                    lblPendientes.Visibility = Android.Views.ViewStates.Invisible;
                }

            }
            #endregion
            #region Timers
            // These three timers start disabled and are turned on by tap handlers.
            // System.Timers.Timer fires on thread-pool threads, which is why their handlers touch
            // views only through RunOnUiThread.
            bPendientes = false;
            tmrPendientes.Enabled = false; tmrPendientes.Interval = 100; tmrPendientes.Elapsed += TmrPendientes_Elapsed;
            bProgressBar = false;
            tmrProgressbar.Enabled = false; tmrProgressbar.Interval = 400; tmrProgressbar.Elapsed += TmrProgressbar_Elapsed;

            tmrIngreso.Enabled = false; tmrIngreso.Interval = 400; tmrIngreso.Elapsed += TmrIngreso_Elapsed;


            // The location timer runs from creation; its first tick comes after 400 ms.
            tmrUbicacion.Enabled = true; tmrUbicacion.Interval = 400; tmrUbicacion.Elapsed += TmrUbicacion_Elapsed;


            // This timer polls every 500 ms until the worker below sets bActualizacionBD.
            tmrActualizacionBD.Enabled = true;
   
            tmrActualizacionBD.Interval = 500; tmrActualizacionBD.Elapsed += TmrActualizacionBD_Elapsed;
            
            // The flag is static, so it could still be true from an earlier instance of this
            // activity; it is cleared before the worker starts so the timer waits for this run's
            // result.
            bActualizacionBD = false;
            System.ComponentModel.BackgroundWorker bgwActualizacionBD = new System.ComponentModel.BackgroundWorker();
            bgwActualizacionBD.DoWork += BgwActualizacionBD_DoWork;
            bgwActualizacionBD.RunWorkerAsync();
            #endregion
        }
        #endregion


        #region ACTUALIZACION DE CARPINCHO BD

        /// <summary>
        /// Once the worker is done, the timer turns itself off, so the notice is checked at most
        /// once per creation. It shows only when the local bInicio.ActualizacionId is below the
        /// server value: for example, 12 against 14 shows it, while 14 against 14 does not.
        /// </summary>
        private void TmrActualizacionBD_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bActualizacionBD)
            {
                tmrActualizacionBD.Enabled = false;
                if (bInicio.ActualizacionId < UltimaActualizacionbd)
                {
                    // The dialog fragment has to be shown from the UI thread. Mensaje's static
                    // type and title are set before the dialog is created and shown.
                    RunOnUiThread(() =>
                    {
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                        Mensaje.sTitulo = "Hay una nueva actualización de precios.";

                        Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje dialog = new Mensaje();
                        dialog.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                    });
                }
            }
        }

        /// <summary>
        /// Runs on a BackgroundWorker thread and reads ActualizacionBDMovil for bInicio.IdEmpresa,
        /// using only the first row. A DB null becomes "", Convert.ToInt32 throws on it, and the
        /// code falls into the catch.
        /// </summary>
        private void BgwActualizacionBD_DoWork(object sender, System.ComponentModel.DoWorkEventArgs e)
        {
            try
            {
                using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(bInicio.ConexionObdaRo))
                {
                    cn.Open();
                    System.Data.SqlClient.SqlCommand comand = new System.Data.SqlClient.SqlCommand();
                    comand.Connection = cn;
                    comand.CommandType = System.Data.CommandType.Text;

                    int afectados;
                    System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();
                    DataTable dt = new DataTable();
                    comand.CommandText = "SELECT ActualizacionBDMovil FROM Empresa WHERE IdEmpresa = @IdEmpresa";
                    comand.Parameters.AddWithValue("@IdEmpresa", bInicio.IdEmpresa);
                    adapter.SelectCommand = comand;
                    afectados = adapter.Fill(dt);

                    if (dt.Rows.Count > 0)
                    {
                        UltimaActualizacionbd = Convert.ToInt32(dt.Rows[0]["ActualizacionBDMovil"].ToString());

                    }
                    bActualizacionBD = true;
                    cn.Close();
                }
            }
            catch
            {
                // The flag is set on failure too, so the polling timer still stops instead of
                // running forever.
                bActualizacionBD = true;
            }
        }
        #endregion

        #region Ubicación
        /// <summary>
        /// Each tick reopens the bEnProceso gate. The first tick also raises the interval from 400
        /// to 900000 ms, so after that one location update is let through every 15 minutes.
        /// </summary>
        private void TmrUbicacion_Elapsed(object sender, ElapsedEventArgs e)
        {
            bEnProceso = false;
            tmrUbicacion.Interval = 900000;
        }

        private void ImgUbicacion_Click(object sender, EventArgs e)
        {
            // lUltimoClick is static and shared by every image on this screen, so a tap within 500
            // ms of the last accepted one is ignored.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            // The progress bar is shown, both polling timers are armed, and the handshake is reset
            // before the activity starts, so a stale result from an earlier launch is not
            // reported.
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;
            bIngreso = false;
            rRespuestaIngreso = 0;
            tmrIngreso.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.SubUbicacion.geoUbicaciones)));
        }

        /// <summary>
        /// Asks for 50 m accuracy and, if not already listening, listens for updates at most every
        /// second or every 5 m, without heading. Nothing happens if geolocation is unavailable or
        /// turned off.
        /// </summary>
        private async void Localizar()
        {
            var locator = CrossGeolocator.Current;
            locator.DesiredAccuracy = 50;
            if (locator.IsGeolocationAvailable && locator.IsGeolocationEnabled)
            {
                if (!locator.IsListening)
                    await locator.StartListeningAsync(TimeSpan.FromSeconds(1), 5, false);

                // A new handler is added on each call. The bEnProceso gate means only the first
                // update after each tmrUbicacion tick is processed.
                locator.PositionChanged += (cambio, args) =>
                {
                    if (!bEnProceso)
                    {
                        bEnProceso = true;
                        var p = args.Position;

                        Longitud = p.Longitude.ToString();
                        // Formatting and parsing both use the current culture, so the text parses
                        // back to the same value.
                        Long = double.Parse(Longitud);
                        Latitud = p.Latitude.ToString();
                        Lat = double.Parse(Latitud);

                        #region Actualizar Posición

                        try
                        {
                            using (System.Data.SqlClient.SqlConnection cn = new System.Data.SqlClient.SqlConnection(bInicio.ConexionObdaRo))
                            {
                                cn.Open();

                                DataTable dt = new DataTable();

                                System.Data.SqlClient.SqlCommand comand = new System.Data.SqlClient.SqlCommand();
                                // A CommandTimeout of 0 means no time limit for this query.
                                comand.CommandTimeout = 0;
                                comand.Connection = cn;
                                comand.CommandType = System.Data.CommandType.Text;
                                comand.CommandText = "SELECT IdCelular,Marca,Modelo,IdEmpresa,CodigoSincronizacion,Imei,Identificacion FROM CelularesApp where IdEmpresa = @IdEmpresa";
                                comand.Parameters.AddWithValue("@IdEmpresa", telrero.subChat.cChat.iClienteActual);
                                System.Data.SqlClient.SqlDataAdapter adapter = new System.Data.SqlClient.SqlDataAdapter();
                                adapter.SelectCommand = comand;
                                adapter.Fill(dt);

                                System.Data.SqlClient.SqlCommand comand1 = new System.Data.SqlClient.SqlCommand();
                                comand1.Connection = cn;
                                comand1.CommandType = System.Data.CommandType.Text;

                                // The ten history slots shift by one: each LatLngFechaN takes the
                                // value of N-1, slot 10's old value is dropped, and slot 1 gets
                                // the new entry. The row is chosen by bInicio.IdCelular.
                                comand1.CommandText = "Update CelularesApp set LatLngFecha10 =LatLngFecha9,LatLngFecha9 = LatLngFecha8, LatLngFecha8 = LatLngFecha7, LatLngFecha7 = LatLngFecha6,LatLngFecha6 = LatLngFecha5, LatLngFecha5 = LatLngFecha4, LatLngFecha4 = LatLngFecha3, LatLngFecha3=LatLngFecha2,LatLngFecha2 = LatLngFecha1,LatLngFecha1 = @LatLngFecha1 where IdCelular = @IdCelular";
                                // The entry is latitude, longitude and local time joined by
                                // semicolons, with the time written as dd/MM/yyyy HH:mm:ss.
                                comand1.Parameters.AddWithValue("@LatLngFecha1", Latitud + ";" + Longitud + ";" + DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss"));
                                comand1.Parameters.AddWithValue("@IdCelular", bInicio.IdCelular);
                                comand1.ExecuteNonQuery();
                                cn.Close();

                            }
                        }
                        catch (Exception ex)
                        {
                            // The exception is discarded. The gate stays closed until the next
                            // tmrUbicacion tick reopens it.
                            ex.ToString();
                        }
                        #endregion
                    }
                };
            }
        }

        /// <summary>
        /// Polls every 400 ms until bIngreso becomes true, then acts once: it clears the flag,
        /// turns itself off and shows an error dialog for code 2 (phone not authorized) or code 3
        /// (connection error).
        /// </summary>
        private void TmrIngreso_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bIngreso)
            {
                bIngreso = false;
                tmrIngreso.Enabled = false;
                RunOnUiThread(() =>
                {
                    if (rRespuestaIngreso == 2)
                    {
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Celular no autorizado para esta función.";
                        Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje dialog = new Mensaje();
                        dialog.Show(transaction, "dialog fragment");
                        // This return only leaves the UI lambda; it keeps the code-3 branch from
                        // being checked as well.
                        Mensaje.sMensaje = ""; return;
                    }
                    if (rRespuestaIngreso == 3)
                    {
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Error en la conexión.";
                        Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje dialog = new Mensaje();
                        dialog.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                    }
                });
            }
        }
        #endregion
        /// <summary>
        /// Unlike the connection taps, this one does not arm tmrIngreso. The bar it shows is hidden
        /// when bProgressBar is set, which the administration screen does on back.
        /// </summary>
        private void ImgAdmistracion_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(bEscritorioAdministracion)));
        }

        /// <summary>
        /// This follows the same pattern as the location tap: progress bar on, handshake reset,
        /// both timers armed, then the remote screen opens.
        /// </summary>
        private void ImgConexionRemota_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;
            bIngreso = false;
            rRespuestaIngreso = 0;
            tmrIngreso.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.bEscritorioRemoto)));
        }
        /// <summary>
        /// The same sequence is used for the local-connection screen.
        /// </summary>
        private void ImgConexionLocal_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;
            bIngreso = false;
            rRespuestaIngreso = 0;
            tmrIngreso.Enabled = true;

            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.bEscritorioLocalcs)));
        }

        #region Progress
        /// <summary>
        /// Once bProgressBar is set, the flag is cleared, the timer stops and the bar is hidden, so
        /// the next tap must arm the timer again.
        /// </summary>
        private void TmrProgressbar_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bProgressBar)
            {
                bProgressBar = false;
                tmrProgressbar.Enabled = false;
                RunOnUiThread(() => progressBar.Visibility = Android.Views.ViewStates.Invisible);
            }
        }
        #endregion

        #region Pedidos Pendientes
        /// <summary>
        /// Runs the same count as OnCreate whenever bPendientes is set. Any exception is swallowed.
        /// The timer stays enabled after a recount and keeps polling every 100 ms until
        /// OnBackPressed turns it off.
        /// </summary>
        private void TmrPendientes_Elapsed(object sender, ElapsedEventArgs e)
        {
            try
            {
                if (bPendientes)
                {
                    bPendientes = false;
                    using (CarpinchoBD db = new CarpinchoBD(""))
                    {
                        String Consulta = "SELECT NroFactura, IdEmpresa, IdCliente, PrecioTotal,Sincronizado FROM PedidoPendiente WHERE Sincronizado = 0";
                        int nPedidos = db.GetPedidos(Consulta).Count;
                        if (!nPedidos.Equals(0))
                        {
                            RunOnUiThread(() =>
                            {
                                imgPendientes.Visibility = Android.Views.ViewStates.Visible;
                                lblPendientes.Visibility = Android.Views.ViewStates.Visible;
                                imgPendientes.SetImageResource(Resource.Drawable.icon_pendientes);
                                lblPendientes.Text = nPedidos.ToString() + " pedidos pendientes";

                            });
                        }
                        else
                        {
                            RunOnUiThread(() =>
                            {
                                imgPendientes.Visibility = Android.Views.ViewStates.Invisible;
                                lblPendientes.Visibility = Android.Views.ViewStates.Invisible;

                            });
                        }

                    }


                }
            }
            catch
            {

            }

        }

        /// <summary>
        /// Pending-order polling stops before the activity is left.
        /// </summary>
        public override void OnBackPressed()
        {
            tmrPendientes.Enabled = false;
            base.OnBackPressed();
        }

        /// <summary>
        /// Turns polling on so the pending count refreshes whenever bPendientes is set while the
        /// list is open.
        /// </summary>
        private void ImgPendientes_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            tmrPendientes.Enabled = true;
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subPedidos.pedPendientes)));
        }
        #endregion

        #region Pedidos Enviados
        private void ImgEnviados_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subPedidos.pedEnviados)));
        }
        #endregion

        #region Facturación
        private void ImgFactura_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            //Invisible la marca de pendientes.
            tmrPendientes.Enabled = true;
            // The debounce timestamp is updated after the pending-order timer is armed; both
            // happen only for accepted taps.
            lUltimoClick = SystemClock.ElapsedRealtime();

            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subFactura.facArticulos)));
        }
        #endregion

        #region Reportar Visitas
        /// <summary>
        /// Opens the visit report screen with only the shared debounce, with no progress bar or
        /// timers.
        /// </summary>
        private void imgReportarVisita_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();
            this.StartActivity(new Android.Content.Intent(this, typeof(telrero.subFactura.facReporteVisita)));

        }
        #endregion
        /// <summary>
        /// Starts at 0, so the first tap is accepted unless it comes within 500 ms of the device's
        /// boot, since ElapsedRealtime counts from boot.
        /// </summary>
        private static long lUltimoClick = 0;
        /// <summary>
        /// This single static web-service client is used here and by
        /// bEscritorioAdministracion.buscarActivos.
        /// </summary>
        public static telrero.WebServiceCS.ValidacionCS servicio = new telrero.WebServiceCS.ValidacionCS();

    }
}
