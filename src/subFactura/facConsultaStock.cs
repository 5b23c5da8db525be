/*
 * Asks a back office for an article's stock through a shared MySQL table and shows the answer as
 * it arrives. OnCreate starts a BackgroundWorker that inserts a request row and then polls that
 * row until the office sets its Estado to 2 or 3. A one-second timer reads the static iRespuesta
 * that the worker writes and colours the Enviado, Recibido and Finalizado buttons on the UI
 * thread. At state 3 the timer puts sRespuesta in the stock label and stops itself. The static
 * bCancelar, set by the cancel button or by going back, makes the worker mark its request Estado 4
 * and return.
 */
using Android.App;
using Android.Content.PM;
using Android.Graphics;
using Android.OS;
using Android.Widget;
using AndroidX.AppCompat.App;
using MySql.Data.MySqlClient;
using System;
using System.ComponentModel;
using System.Data;
using System.Threading;
using System.Timers;

namespace telrero.subFactura
{
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = ScreenOrientation.Portrait)]
    class facConsultaStock : AppCompatActivity
    {

        /// <summary>
        /// Time in milliseconds since boot, taken from SystemClock.ElapsedRealtime, of the last
        /// cancel click that was accepted; being static, it is shared by every instance of this
        /// screen.
        /// </summary>
        static long lUltimoClick = 0;
        /// <summary>
        /// sArticulo is only displayed in the name label, while iArticulo is what the worker sends
        /// as the Consulta value.
        /// </summary>
        public static string sArticulo, iArticulo;
        public static bool bCancelar;
        /// <summary>
        /// Answer text written by the worker and read by the timer only once iRespuesta is 3.
        /// </summary>
        public static string sRespuesta;
        Android.Widget.TextView lblNomnreArticulo,lblStock;
        Android.Widget.Button btnCancelar, btnEnviado, btnRecibido, btnFinalizado;
        Android.Widget.ProgressBar progresBar;
        /// <summary>
        /// Raises Elapsed on a thread-pool thread, which is why every view change in its handler
        /// goes through RunOnUiThread.
        /// </summary>
        System.Timers.Timer tmrRespuesta = new System.Timers.Timer();
        /// <summary>
        /// Progress code shared by the worker, the timer and the cancel button: 0 not sent, 1
        /// request inserted, 2 received by the office, 3 answered, 4 failed.
        /// </summary>
        public static int iRespuesta;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            SetContentView(Resource.Layout.facl_cargaConsulta);
            lblNomnreArticulo = FindViewById<TextView>(Resource.Id.lblNonbreArticulo);
            lblStock = FindViewById<TextView>(Resource.Id.lblStock);
            btnCancelar = FindViewById<Button>(Resource.Id.btnCancelarConsStock);
            btnEnviado = FindViewById<Button>(Resource.Id.btnEstadoEnviado  );
            btnRecibido = FindViewById<Button>(Resource.Id.btnEstadoRecibido);
            btnFinalizado = FindViewById<Button>(Resource.Id.btnEstadoFinalizado );
            progresBar = FindViewById<ProgressBar>(Resource.Id.progressBarConsStock);

            btnCancelar.Click += BtnCancelar_Click;
            lblNomnreArticulo.Text = sArticulo;
            lblStock.Text = "0";
            // These are static and are reset before the worker starts, so it sees no cancel left
            // over from the last screen and its state writes are not undone.
            bCancelar = false;
            iRespuesta = 0;
            // No completion handler is attached, so the screen learns of progress only through the
            // static fields that the timer polls.
            BackgroundWorker bgwConsultaStock = new BackgroundWorker();
            bgwConsultaStock.DoWork += BgwConsultaStock_DoWork;
            bgwConsultaStock.RunWorkerAsync();
            tmrRespuesta.Enabled = true;
            tmrRespuesta.Interval = 1000;
            tmrRespuesta.Elapsed += TmrRespuesta_Elapsed;
            
        }

        private void TmrRespuesta_Elapsed(object sender, ElapsedEventArgs e)
        {
            Color cActiva = Android.Graphics.Color.GreenYellow;
            // Each tick repaints from the current code; at state 4 the timer keeps running and
            // sets the Recibido button to red on every tick.
            if (iRespuesta == 1)
            {
                RunOnUiThread(() =>
                {
                    btnEnviado.SetBackgroundColor(cActiva);
                });
            }
            else if (iRespuesta == 2)
            {
                RunOnUiThread(() =>
                {
                    btnRecibido.SetBackgroundColor(cActiva);
                });
            }
            else if (iRespuesta == 3)
            {
                // Disabled before posting the final update, so later ticks do not repeat it.
                tmrRespuesta.Enabled = false;
                RunOnUiThread(() =>
                {
                    btnEnviado.SetBackgroundColor(cActiva);
                    btnRecibido.SetBackgroundColor(cActiva);
                    btnFinalizado.SetBackgroundColor(cActiva);
                    progresBar.Visibility = Android.Views.ViewStates.Invisible;
                    lblStock.Text = sRespuesta;
                });
            }
            else if (iRespuesta == 4)
            {
                RunOnUiThread(() =>
                {
                    btnRecibido.SetBackgroundColor(Android.Graphics.Color.Red);
                });

            }
        }

        private void BtnCancelar_Click(object sender, EventArgs e)
        {
            // Example: after a click accepted at 5000 ms, a click at 5600 ms is ignored, and one
            // at 6100 ms goes through.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();
            bCancelar = true;
            // At 3 the worker has already closed its request, and at 4 it has failed, so only
            // codes 0 to 2 reach the database here.
            if (iRespuesta < 3)
            {
                // Without the server the screen still closes; the worker sees bCancelar and returns.
                try
                {
                    using (var cnn = new MySqlConnection(bInicio.ConexionObdaRoSin))
                    {
                        cnn.Open();
                        var cmd = new MySqlCommand();
                        cmd.CommandTimeout = 30;
                        cmd.Connection = cnn;
                        cmd.CommandType = CommandType.Text;
                        // Matches on IdCelular, so it marks every consSolicitud row of this phone
                        // as Estado 4, not only the current request.
                        cmd.CommandText = "UPDATE consSolicitud SET Estado = " + 4 + " where IdCelular = " + bInicio.IdCelular.ToString();
                        cmd.ExecuteNonQuery();
                        cnn.Close();
                    }
                }
                catch (Exception exc)
                {
                    exc.ToString();
                }
            }
            OnBackPressed();
        }

        private void BgwConsultaStock_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                using (var cnn = new MySqlConnection(bInicio.ConexionObdaRoSin))
                {
                    cnn.Open();
                    var cmd = new MySqlCommand();
                    // A timeout of 0 lets the insert and the polling queries wait without limit.
                    cmd.CommandTimeout = 0;
                    cmd.Connection = cnn;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "Insert into consSolicitud(Estado,IdCelular,IdEmpresa,IdTipoSolicitud,Consulta)Values(1," + bInicio.IdCelular.ToString() +","+ bInicio.IdEmpresa.ToString() + ",1,@Consulta)";
                    cmd.Parameters.AddWithValue("@Consulta", iArticulo);
                    cmd.ExecuteNonQuery();
                    // The auto-increment id of the row just inserted, which identifies this
                    // request in every later query and update.
                    long IdSolicitud = cmd.LastInsertedId;
                    iRespuesta = 1;

                    MySqlCommand cmdC;
                    DataTable dtDatos;
                    // The loop ends only through the break at Estado 3, the return on cancel, or
                    // an exception; Estado 2 sets the code and keeps polling.
                    while (true)
                    {
                        if (bCancelar)
                        {
                            // Leaving the screen closes this request.
                            cmd.CommandText = "UPDATE consSolicitud SET Estado = 4 where IdSolicitud = @IdSolicitud";
                            cmd.Parameters.AddWithValue("@IdSolicitud", IdSolicitud);
                            cmd.ExecuteNonQuery();
                            cnn.Close();
                            return;
                        }
                        cmdC = new MySqlCommand();
                        cmdC.CommandTimeout = 0;
                        cmdC.Connection = cnn;
                        cmdC.CommandType = CommandType.Text;
                        // Picks up this request's row once the office has received it (Estado 2) or
                        // answered it (Estado 3 with a Respuesta). An earlier request of this phone
                        // left open does not match.
                        cmdC.CommandText= "Select IdSolicitud,Respuesta,Estado from consSolicitud where " +
                                          "((Estado = 3 AND Respuesta IS NOT NULL) or Estado = 2) and IdCelular = " + bInicio.IdCelular.ToString() +
                                          " and IdEmpresa = " + bInicio.IdEmpresa.ToString() + " and IdSolicitud = @IdSolicitud";
                        cmdC.Parameters.AddWithValue("@IdSolicitud", IdSolicitud);
                        dtDatos = new DataTable();
                        MySqlDataAdapter da = new MySqlDataAdapter();
                        da.SelectCommand = cmdC;
                        da.Fill(dtDatos);
                        
                        if (dtDatos.Rows.Count > 0)
                        {
                            // Example: a row with Estado 2 moves the screen to state 2, and a
                            // later pass that finds Estado 3 with a Respuesta leaves the loop with
                            // that row in dtDatos.
                            if(Convert.ToInt32(dtDatos.Rows[0]["Estado"].ToString()) == 2)
                                 iRespuesta = 2;
                            else
                                break;
                        }
                    }

                    // Written before iRespuesta becomes 3, so the timer never shows the label from
                    // an answer that is not there yet.
                    sRespuesta = dtDatos.Rows[0]["Respuesta"].ToString();
                    // Marks the answered request as Estado 4 once its Respuesta has been read.
                    cmdC.CommandText = "UPDATE consSolicitud SET Estado = " + 4 + " where IdSolicitud = " + Convert.ToInt32(dtDatos.Rows[0]["IdSolicitud"].ToString());
                    cmdC.ExecuteNonQuery();
                    iRespuesta = 3;
                    cnn.Close();
                }
            }
            catch (Exception exc)
            {
                // Any failure while connecting, querying or converting ends here, and the timer
                // then shows it as a red Recibido button.
                iRespuesta = 4;
                exc.ToString();
                
            }
        }
        public override void OnBackPressed()
        {
            // Stops the timer so its ticks do not post view updates after the screen closes, and
            // the worker, which closes its request.
            tmrRespuesta.Enabled = false;
            bCancelar = true;
            base.OnBackPressed();
        }
    }
}
