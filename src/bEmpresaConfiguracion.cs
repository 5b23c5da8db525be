using System;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using System.Data;
using System.Data.SqlClient;
using telrero.Clases;
using System.ComponentModel;

namespace telrero
{
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class bEmpresaConfiguracion : AndroidX.AppCompat.App.AppCompatActivity
    {
        /// <summary>
        /// Static and shared by the three buttons. A click on any of them within 1000 ms of the
        /// last accepted one is ignored, in any instance of this screen. ElapsedRealtime is
        /// monotonic, so changes to the wall clock do not affect it.
        /// </summary>
        private static long lUltimoClick = 0;
        private ConexionSQL conexion = new ConexionSQL();
        private CheckBox chbBusquedaNumerico;
        private CheckBox chbPuntoDecimal;
        private CheckBox chbImprimirComprobante;
        private CheckBox chbArticulosSeparados;
        private CheckBox chbPrecioLista2Activo;
        private CheckBox chbServidor1;
        private CheckBox chbServidor2;
        private EditText txtIpServidor;
        private Button btnProbarRed;
        private ProgressBar progressBar;
        private Button btnObtenerIp;
        private Button btnProbarServidor;
        private TextView lblIpPublica;
        private EditText txtContraseña;
        private TextView lblEstadoServidor;
        /// <summary>
        /// Polls once a second for the end of a background test and is enabled only while a test
        /// runs. Its Elapsed event arrives on a pool thread, which is why the handler posts its
        /// work to the UI thread.
        /// </summary>
        System.Timers.Timer tmrFinPruebaRed = new System.Timers.Timer();
        /// <summary>
        /// Set to false when a test starts and to true by the worker's completion handler. The
        /// timer reacts only to true.
        /// </summary>
        private static bool bFinPruebaRed;
        /// <summary>
        /// Outcome of the last test: 1 success, 2 phone not registered as a terminal, 3 connection
        /// or query error, 4 public IP obtained but the database could not be opened, 5 credentials
        /// rejected. Any other value only hides the progress bar.
        /// </summary>
        private static int ResultadoPrueba = 0;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);

            // Create your application here
            this.SetContentView(Resource.Layout.bEmpresaConfiguracion);

            chbBusquedaNumerico = FindViewById<CheckBox>(Resource.Id.chbBusquedaNumerico);

            chbPrecioLista2Activo = FindViewById<CheckBox>(Resource.Id.chbPrecioLista2Activo);

            chbPuntoDecimal = FindViewById<CheckBox>(Resource.Id.chbPuntoDecimal);
           
            txtIpServidor = FindViewById<EditText>(Resource.Id.txtIpServidor);
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            
            btnProbarRed = FindViewById<Button>(Resource.Id.btnProbarRed);
            btnProbarRed.Click += BtnProbarRed_Click;

            lblIpPublica = FindViewById<TextView>(Resource.Id.lblIpPublica);
            
            txtContraseña = FindViewById<EditText>(Resource.Id.txtContraseña);
            btnObtenerIp = FindViewById<Button>(Resource.Id.btnObtenerIp);

            lblEstadoServidor = FindViewById<TextView>(Resource.Id.lblEstadoServidor);

            chbServidor1 = FindViewById<CheckBox>(Resource.Id.chbServidor1);
            chbServidor2 = FindViewById<CheckBox>(Resource.Id.chbServidor2);

            btnProbarServidor = FindViewById<Button>(Resource.Id.btnProbarServidor);
            btnProbarServidor.Click += BtnProbarServidor_Click;

            btnObtenerIp.Click += BtnObtenerIp_Click;

            //Eventos
            chbBusquedaNumerico.CheckedChange += ChbBusquedaNumerico_CheckedChange;

            // These handlers are attached before the initial Checked assignment below, so opening
            // the screen also writes ServidorWebService and sets the service Url. They act only
            // when a box becomes checked.
            chbServidor1.CheckedChange += ChbServidor1_CheckedChange;
            chbServidor2.CheckedChange += ChbServidor2_CheckedChange;

            //campos del formulario
            if (bInicio.ServidorWebService == 1)
            {
                chbServidor1.Checked = true;
            }
            else
            {
                chbServidor2.Checked = true;
            }

            // The remaining handlers are also attached before their values are set. Each compares
            // against the bInicio value first, so loading the screen neither writes nor shows a
            // dialog.
            chbBusquedaNumerico.Checked = bInicio.TecladoNumerico; 

            chbPrecioLista2Activo.CheckedChange += ChbPrecioLista2Activo_CheckedChange;
            chbPrecioLista2Activo.Checked = bInicio.PrecioLista2Activo;

            chbArticulosSeparados = FindViewById<CheckBox>(Resource.Id.chbArticulosSeparados);
            chbArticulosSeparados.CheckedChange += ChbArticulosSeparados_CheckedChange;

            chbPuntoDecimal.CheckedChange += ChbPuntoDecimal_CheckedChange;
            
            chbPuntoDecimal.Checked = bInicio.PuntoDecimal;
            
            chbArticulosSeparados.Checked = bInicio.SepararArticulosVenta;
            
            chbImprimirComprobante = FindViewById<CheckBox>(Resource.Id.chbImprimirComprobante);
            chbImprimirComprobante.CheckedChange += ChbImprimirComprobante_CheckedChange;
            chbImprimirComprobante.Checked = bInicio.ImprimirComprobantes;

            txtIpServidor.Text = bInicio.IpServidor;
            
            lblIpPublica.Text = "Ip Pública (" + bInicio.IpPublica + ")";

            // Hidden until a test starts.
            progressBar.Visibility = ViewStates.Invisible;
           
            tmrFinPruebaRed.Enabled = false;
            tmrFinPruebaRed.Interval = 1000;
            tmrFinPruebaRed.Elapsed += TmrFinPruebaRed_Elapsed;
        }

        private void BtnProbarServidor_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000) { return; }
            lUltimoClick = SystemClock.ElapsedRealtime();
            telrero.WebServiceCS.ValidacionCS ser = new telrero.WebServiceCS.ValidacionCS();

            // When chbServidor2 is not checked, the proxy keeps the Url it was created with.
            string servidor = "1";
            if (chbServidor2.Checked)
            {
                servidor = "2";
                ser.Url = "http://ws.validacion.example/ws/wsvalidcs.asmx";
            }
            try
            {
                // A reply equal to the company id means OK, and so does the second text. Any other
                // reply leaves the label unchanged; only an exception reports no service.
                string sRes = ser.ProbarServidor(Convert.ToString(bInicio.IdEmpresa));
                if (sRes == Convert.ToString(bInicio.IdEmpresa))
                {
                    lblEstadoServidor.Text = "Servidor " + servidor + ": OK";
                } 
                else if (sRes == "Funciona pero no encontro registro")
                {
                    lblEstadoServidor.Text = "Servidor " + servidor + ": OK";
                }
                else if (sRes == "Falla en la base de datos")
                {
                    lblEstadoServidor.Text = "Servidor " + servidor + ": FALLA EN LAS BASE DE DATOS";
                }
            }
            catch (Exception)
            {
                lblEstadoServidor.Text = "Servidor " + servidor + ": SIN SERVICIO";
            }
        }

        private void ChbServidor2_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (chbServidor2.Checked)
            {
                bInicio.ServidorWebService = 2;
                using (CarpinchoBD conexion = new CarpinchoBD(""))
                {
                    // The update has no WHERE clause, so it applies to every row of Configuracion.
                    Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set ServidorWebService = " + bInicio.ServidorWebService.ToString()).FirstOrDefault();
                    conexion.conexion1.Update(vCelular);
                }
                bEscritorio.servicio.Url = "http://ws.validacion.example/ws/wsvalidcs.asmx";
                // Unchecking the other box fires its handler, which does nothing because it acts
                // only when its box is checked.
                chbServidor1.Checked = false;
            }
        }

        private void ChbServidor1_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (chbServidor1.Checked)
            {
                bInicio.ServidorWebService = 1;
                using (CarpinchoBD conexion = new CarpinchoBD(""))
                {
                    Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set ServidorWebService = " + bInicio.ServidorWebService.ToString()).FirstOrDefault();
                    conexion.conexion1.Update(vCelular);
                }
                bEscritorio.servicio.Url = "http://ws.validacion.example/ws/wsvalidcs.asmx";
                chbServidor2.Checked = false;
            }
        }

        private void ChbPuntoDecimal_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The write is skipped when the box already matches the in-memory value, which is the
            // case when OnCreate assigns it. bInicio is updated only after the statement runs, so
            // a failed write leaves the old value in memory.
            if (bInicio.PuntoDecimal != chbPuntoDecimal.Checked)
            {
                using (CarpinchoBD conexion = new CarpinchoBD(""))
                {
                    int iPuntoDecimal = 0;
                    if (chbPuntoDecimal.Checked)
                    {
                        iPuntoDecimal = 1;
                    }
                    Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set PuntoDecimal = " + iPuntoDecimal.ToString()).FirstOrDefault();
                    conexion.conexion1.Update(vCelular);
                    bInicio.PuntoDecimal = chbPuntoDecimal.Checked;
                }
                // Mensaje is configured through static fields before the dialog is created and
                // shown.
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Datos Guardados.";
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                Mensaje theDialog = new Mensaje();
                theDialog.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }

        private void ChbPrecioLista2Activo_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (bInicio.PrecioLista2Activo != chbPrecioLista2Activo.Checked)
            {
                using (CarpinchoBD conexion = new CarpinchoBD(""))
                {
                    int iPrecioLista2Activo = 0;
                    if (chbPrecioLista2Activo.Checked)
                    {
                        iPrecioLista2Activo = 1;
                    }
                    Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set PrecioLista2Activo = " + iPrecioLista2Activo.ToString()).FirstOrDefault();
                    conexion.conexion1.Update(vCelular);
                    bInicio.PrecioLista2Activo = chbPrecioLista2Activo.Checked;
                }
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Datos Guardados.";
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                Mensaje theDialog = new Mensaje();
                theDialog.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }

        /// <summary>
        /// Runs on a timer thread. bFinPruebaRed is read there, and the timer is stopped and the
        /// flag cleared on the UI thread.
        /// </summary>
        private void TmrFinPruebaRed_Elapsed(object sender, System.Timers.ElapsedEventArgs e)
        {
            if (bEmpresaConfiguracion.bFinPruebaRed)
            {
                RunOnUiThread(delegate {

                    tmrFinPruebaRed.Enabled = false;
                    bFinPruebaRed = false;

                    if (ResultadoPrueba == 2)
                    {
                        progressBar.Visibility = ViewStates.Invisible;
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Celular no autorizado para esta función.";
                        FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                        Mensaje theDialog = new Mensaje();
                        theDialog.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                    }
                    else
                    {
                        if (ResultadoPrueba == 1)
                        {
                            progressBar.Visibility = ViewStates.Invisible;
                            Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                            Mensaje.sTitulo = "Conexión exitosa.";
                            FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                            Mensaje theDialog = new Mensaje();
                            theDialog.Show(transaction, "dialog fragment");
                            Mensaje.sMensaje = "";
                        }
                        else
                        {
                            if (ResultadoPrueba == 3)
                            {
                                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                Mensaje.sTitulo = "Error en la conexión.";
                                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                                Mensaje theDialog = new Mensaje();
                                theDialog.Show(transaction, "dialog fragment");
                                Mensaje.sMensaje = "";
                            }
                            else
                            {
                                if (ResultadoPrueba == 4)
                                {
                                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                    Mensaje.sTitulo = "Se Encontro un IP, pero hubo un Error en la conexión.";
                                    FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                                    Mensaje theDialog = new Mensaje();
                                    theDialog.Show(transaction, "dialog fragment");
                                    Mensaje.sMensaje = "";
                                }
                                else
                                {
                                    if (ResultadoPrueba == 5)
                                    {
                                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                        Mensaje.sTitulo = "Credenciales Incorrectas.";
                                        FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                                        Mensaje theDialog = new Mensaje();
                                        theDialog.Show(transaction, "dialog fragment");
                                        Mensaje.sMensaje = "";

                                    }
                                    else
                                    {
                                        progressBar.Visibility = ViewStates.Invisible;
                                    }
                                }
                            }
                        }
                    }
                    // Reached for every outcome, so both test buttons are re-enabled whichever one
                    // started the test.
                    progressBar.Visibility = ViewStates.Invisible;
                    btnProbarRed.Enabled = true;
                    btnObtenerIp.Enabled = true;
                });
            }
        }

        private void ChbArticulosSeparados_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (bInicio.SepararArticulosVenta != chbArticulosSeparados.Checked)
            {
                using (CarpinchoBD conexion = new CarpinchoBD(""))
                {
                    int iSepararArticulosVenta = 0;
                    if (chbArticulosSeparados.Checked)
                    {
                        iSepararArticulosVenta = 1;
                    }
                    Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set SepararArticulosVenta = " + iSepararArticulosVenta.ToString()).FirstOrDefault();
                    conexion.conexion1.Update(vCelular);
                    bInicio.SepararArticulosVenta = chbArticulosSeparados.Checked;
                }
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Datos Guardados.";
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                Mensaje theDialog = new Mensaje();
                theDialog.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }

        /// <summary>
        /// A password and a non-empty CuitEmpresa (a synchronized company) are needed before the
        /// web service is asked for the public IP.
        /// </summary>
        private void BtnObtenerIp_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000) { return; }
            lUltimoClick = SystemClock.ElapsedRealtime();

            if (txtContraseña.Text.Length == 0)
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Primero ingrese una contraseña.";
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                Mensaje theDialog = new Mensaje();
                theDialog.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
                return;
            }

            if (bInicio.CuitEmpresa.Length > 0)
            {
                btnObtenerIp.Enabled = false;
                progressBar.Visibility = ViewStates.Visible;
                
                // The flag is cleared before the timer starts, so a true left by a previous test
                // does not end this one on the first tick.
                bFinPruebaRed = false;
                tmrFinPruebaRed.Enabled = true;
                
                BackgroundWorker bgwObtenerIp = new BackgroundWorker();
                bgwObtenerIp.DoWork += BgwObtenerIp_DoWork;
                bgwObtenerIp.RunWorkerCompleted += BgwObtenerIp_RunWorkerCompleted;
                bgwObtenerIp.RunWorkerAsync();
            }
            else
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Primero sincronice con la empresa.";
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                Mensaje theDialog = new Mensaje();
                theDialog.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
            
        }

        private void BgwObtenerIp_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception escaping DoWork, such as one from the web service call or the reply
            // split, arrives here and counts as a connection error (3).
            if (e.Error != null) ResultadoPrueba = 3;
            bFinPruebaRed = true;
        }

        /// <summary>
        /// Runs on a background thread. It gets the public IP from the web service, then checks the
        /// company database through it.
        /// </summary>
        private void BgwObtenerIp_DoWork(object sender, DoWorkEventArgs e)
        {
            string sCuit = "";
            // Inserts dashes before the characters at index 2 and 10, e.g. "12345678901" becomes
            // "12-34567890-1". A value shorter than 3 characters gets no dash.
            for (int i = 0; i < bInicio.CuitEmpresa.Length; i++)
            {
                if (i == 2 || i == 10)
                {
                    sCuit = sCuit + "-";
                }
                sCuit = sCuit + bInicio.CuitEmpresa[i].ToString();
            }
            // Request fields are joined with '#'. A reply of "0" means the credentials were
            // rejected (code 5); otherwise the first '#' field is the public IP.
            string sResul = bEscritorio.servicio.ConsultarIpPublica("1" + "#" + sCuit + "#" + txtContraseña.Text);
            if(sResul != "0")
            {
                string[] sDato = sResul.Split('#');
                // This is assigned before the database check. On codes 3 and 4 the new address
                // stays in memory while Configuracion keeps the old one.
                bInicio.IpPublica = sDato[0];
                // Public mode is used here and local mode in the network test. The flag is set
                // before conexion() is called and before cnnBaseActiva is read.
                Variables.ConexioLocalActiva = false;
                conexion.conexion();
                using (SqlConnection conexionEmpresa = new SqlConnection(conexion.cnnBaseActiva))
                {
                    try
                    {

                        try
                        {
                            conexionEmpresa.Open();
                        }
                        catch (Exception)
                        {
                            // Returning here skips the progress bar update below; the timer
                            // handler hides the bar.
                            ResultadoPrueba = 4;
                            return;
                        }

                        //Verificar
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = conexionEmpresa;
                        cmd.CommandType = CommandType.Text;

                        DataTable dtConsulta = new DataTable();
                        SqlDataAdapter adpConsulta = new SqlDataAdapter();

                        // The phone is accepted only if CelularesApp lists it as a terminal with
                        // its own IdCelular.
                        cmd.CommandText = "Select CodigoSincronizacion,IdCelular,IdEmpresa,Marca,Modelo,Identificacion,Usado FROM CelularesApp where Terminal = 1 and IdCelular = @IdCelular";
                        cmd.Parameters.AddWithValue("@IdCelular", bInicio.IdCelular.ToString());
                        adpConsulta.SelectCommand = cmd;

                        int Resultado = adpConsulta.Fill(dtConsulta);
                        if (Resultado > 0)
                        {
                            using (CarpinchoBD conexion = new CarpinchoBD(""))
                            {
                                Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set IpPublica = ?", bInicio.IpPublica).FirstOrDefault();
                                conexion.conexion1.Update(vCelular);
                                ResultadoPrueba = 1;
                            }
                        }
                        else
                        {
                            // For an unregistered phone, the public IP and server name are cleared
                            // and conexion() is called again.
                            bInicio.IpPublica = "-";
                            Variables.NombreServidor = "";
                            conexion.conexion();
                            ResultadoPrueba = 2;
                        }
                    }
                    catch (Exception)
                    {
                        ResultadoPrueba = 3;
                    }
                    conexionEmpresa.Close();
                }
                // DoWork is off the UI thread, so view changes are posted.
                RunOnUiThread(() => progressBar.Visibility = ViewStates.Invisible);
                return;
            }
            ResultadoPrueba = 5;
        }    

        private void ChbImprimirComprobante_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (bInicio.ImprimirComprobantes != chbImprimirComprobante.Checked)
            {
                using (CarpinchoBD conexion = new CarpinchoBD(""))
                {
                    int iImprimirComprobantes = 0;
                    if (chbImprimirComprobante.Checked)
                    {
                        iImprimirComprobantes = 1;
                    }
                    // The column is ImprimirComprobante while the field is ImprimirComprobantes.
                    Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set ImprimirComprobante = " + iImprimirComprobantes.ToString()).FirstOrDefault();
                    conexion.conexion1.Update(vCelular);
                    bInicio.ImprimirComprobantes = chbImprimirComprobante.Checked;
                }
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Datos Guardados.";
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                Mensaje theDialog = new Mensaje();
                theDialog.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }

        /// <summary>
        /// Tests the typed server address. The address is stored only if the company database lists
        /// this phone as a terminal.
        /// </summary>
        private void BtnProbarRed_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000) { return; }
            lUltimoClick = SystemClock.ElapsedRealtime();
            btnProbarRed.Enabled = false;
            progressBar.Visibility = ViewStates.Visible;

            // Set before conexion() is called and before the worker reads cnnBaseActiva.
            Variables.NombreServidor = txtIpServidor.Text.Trim();
            Variables.ConexioLocalActiva = true;
            conexion.conexion();

            bFinPruebaRed = false;
            tmrFinPruebaRed.Enabled = true;

            BackgroundWorker bgwProbarRed = new BackgroundWorker();
            bgwProbarRed.DoWork += BgwProbarRed_DoWork;
            bgwProbarRed.RunWorkerCompleted += bgwProbarRed_RunWorkerCompleted;
            bgwProbarRed.RunWorkerAsync();



        }

        private void bgwProbarRed_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            bFinPruebaRed = true;
        }

        private void BgwProbarRed_DoWork(object sender, DoWorkEventArgs e)
        {
            using (SqlConnection conexionEmpresa = new SqlConnection(conexion.cnnBaseActiva))
            {
                try
                {
                    conexionEmpresa.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conexionEmpresa;
                    cmd.CommandType = CommandType.Text;

                    DataTable dtConsulta = new DataTable();
                    SqlDataAdapter adpConsulta = new SqlDataAdapter();

                    int Resultado = 0;
                    cmd.CommandText = "Select CodigoSincronizacion,IdCelular,IdEmpresa,Marca,Modelo,Identificacion,Usado FROM CelularesApp where Terminal = 1 and IdCelular = @IdCelular";
                    cmd.Parameters.AddWithValue("@IdCelular", bInicio.IdCelular.ToString());
                    adpConsulta.SelectCommand = cmd;

                    Resultado = adpConsulta.Fill(dtConsulta);
                    if (Resultado > 0)
                    {
                        using (CarpinchoBD conexion = new CarpinchoBD(""))
                        {
                            // The address is stored with a bound parameter.
                            Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set IpServidor = ?", Variables.NombreServidor).FirstOrDefault();
                            conexion.conexion1.Update(vCelular);
                            bInicio.IpServidor = Variables.NombreServidor;
                            ResultadoPrueba = 1;
                        }
                    }
                    else
                    {
                        // Not being registered, like any failure below, clears the in-memory
                        // server and the connection name. txtIpServidor keeps the typed text.
                        bInicio.IpServidor = "-";
                        Variables.NombreServidor = "";
                        conexion.conexion();
                        ResultadoPrueba = 2;
                    }
                }
                catch (Exception)
                {
                    bInicio.IpServidor = "-";
                    Variables.NombreServidor = "";
                    conexion.conexion();
                    ResultadoPrueba = 3;
                }
            }
        }


        /// <summary>
        /// Returns true when IPAddress.Parse accepts the text; null or malformed input gives false.
        /// Parse also accepts IPv6 and short IPv4 forms, e.g. "10.1" parses as 10.0.0.1.
        /// </summary>
        private static bool ValidaIP(string sIP)
        {
            try
            {
                // Permite hacer el siguiente parseo:
                System.Net.IPAddress resultado = System.Net.IPAddress.Parse(sIP);
            }
            catch
            {
                return false;
            }
            return true;
        }
        /// <summary>
        /// Saved in the TecladoNumerico column.
        /// </summary>
        private void ChbBusquedaNumerico_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (bInicio.TecladoNumerico != chbBusquedaNumerico.Checked)
            {
                using (CarpinchoBD conexion = new CarpinchoBD(""))
                {
                    int iBusquedaNumerico = 0;
                    if (chbBusquedaNumerico.Checked)
                    {
                        iBusquedaNumerico = 1;
                    }
                    Celular vCelular = conexion.conexion1.Query<Celular>("update Configuracion set TecladoNumerico = " + iBusquedaNumerico.ToString()).FirstOrDefault();
                    conexion.conexion1.Update(vCelular);
                    bInicio.TecladoNumerico = chbBusquedaNumerico.Checked;
                }
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Datos Guardados.";
                FragmentTransaction transaction = this.FragmentManager.BeginTransaction();
                Mensaje theDialog = new Mensaje();
                theDialog.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }
    }
}
