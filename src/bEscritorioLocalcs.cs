/*
 * Shows the local desktop menu. On creation it marks the session as local, then queries SQL Server
 * to check that this phone is enabled for terminal use and that the logged-in user's stored
 * credentials match. If both pass, it loads that user's permission flags into Variables and
 * enables or disables the menu images from them. Each image click goes through a shared 500 ms
 * debounce and, where needed, a permission check, then shows a progress bar and starts the target
 * activity. A timer polls bEscritorio.bProgressBar and hides the bar once it is true, which
 * OnBackPressed sets.
 */
using Android.App;
using Android.Content;
using Android.OS;
using Android.Util;
using Android.Widget;
using AndroidX.AppCompat.App;
using telrero.subArticulos;
using telrero.subCtasCtes;
using telrero.subLocalRemoto;
using System;
using System.Data;
using System.Data.SqlClient;
using System.Timers;

namespace telrero
{
    /// <summary>
    /// Portrait-only activity; bEscritorioRemoto follows the same structure but checks the Remoto
    /// column instead of Terminal and reports failures without dialogs.
    /// </summary>
    [Activity (Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]

    public class bEscritorioLocalcs : AppCompatActivity
    {
        //Elemento del frm de conexion
        private ConexionSQL conexion = new ConexionSQL();
        /// <summary>
        /// Stays disabled until an accepted click shows the progress bar; its Elapsed event is
        /// raised on a timer thread, not the UI thread.
        /// </summary>
        System.Timers.Timer tmrProgressbar = new System.Timers.Timer();
        //Utilizado para control de doble click en botones
        private ProgressBar progressBar;
        /// <summary>
        /// Static, so the last accepted click time (SystemClock.ElapsedRealtime milliseconds) is
        /// shared by every instance of this activity; it starts at 0, so the first tap passes the
        /// 500 ms test.
        /// </summary>
        private static Int64 lUltimoClick;

        ImageView imgCtasClientes;
        ImageView imgArticulos;
        ImageView imgLectorCelular;
        ImageView imgConsultaVentas;
        ImageView imgCaja;
        ImageView imgImagenArticulos;
        TextView lblTituloEscritorio;

        /// <summary>
        /// Order matters: the local flag and connection setup come first because both validators
        /// open connections with conexion's connection strings, and the views are bound before the
        /// validation results are applied to them.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            Variables.ConexioLocalActiva = true;

            conexion.conexion();
            Xamarin.Forms.Forms.Init(this, savedInstanceState);

            base.OnCreate(savedInstanceState);
            SetContentView(Resource.Layout.activity_bEscritorioLocal);
            lblTituloEscritorio=FindViewById<TextView>(Resource.Id.lblTituloEscritorio);
            // Create your application here
            imgArticulos= FindViewById<ImageView>(Resource.Id.imgArticulos);
            imgArticulos.Click += ImgArticulos_Click;
            imgCtasClientes = FindViewById<ImageView>(Resource.Id.imgCtasClientes);
            imgCtasClientes.Click += ImgCtasClientes_Click;
            imgLectorCelular = FindViewById<ImageView>(Resource.Id.imgLectorCelular);
            imgLectorCelular.Click += ImgLectorCelular_Click;
            imgImagenArticulos  = FindViewById<ImageView>(Resource.Id.imgImagenArticulos);
            imgImagenArticulos .Click += ImgImagenArticulos_Click;
            imgConsultaVentas  = FindViewById<ImageView>(Resource.Id.imgConsultaVentas);
            imgConsultaVentas .Click += ImgConsultaVentas_Click;
            imgCaja  = FindViewById<ImageView>(Resource.Id.imgCaja);
            imgCaja.Click += ImgCaja_Click;

            // && short-circuits, so the user check runs, and can redirect to LoginUsuario, only
            // when this phone is registered for terminal use; either failing leaves Validado
            // false.
            bool Validado = ValidarPermisoCelular() && ValidarPermisoUsuario();
            if (Validado == false)
            {
                // Denied: the title becomes a red notice and the articles, accounts, reader, sales
                // and cash images are disabled.
                lblTituloEscritorio.Text = "Sin Permiso para acceso local.";
                lblTituloEscritorio.SetTextColor(Android.Graphics.Color.Red);
                imgArticulos.Enabled=false;
                imgCtasClientes.Enabled = false;
                imgLectorCelular.Enabled = false;
                imgConsultaVentas.Enabled = false;
                imgCaja.Enabled = false;
            }
            else
            {
                // AccesoTotal was just loaded by ValidarPermisoUsuario, while
                // VisualizarMovimientos is read as already set; | evaluates both operands and
                // either true enables sales queries and cash.
                if (Variables.AccesoTotal == true | Variables.VisualizarMovimientos == true)
                {
                    imgConsultaVentas.Enabled = true;
                    imgCaja.Enabled = true;
                }
                else
                {
                    imgConsultaVentas.Enabled = false;
                    imgCaja.Enabled = false;
                }
            }

            // The bar starts hidden; each accepted click shows it and enables the 200 ms timer,
            // which hides it again once bEscritorio.bProgressBar is true.
            progressBar = FindViewById<ProgressBar>(Resource.Id.pbDoble);
            progressBar.Visibility = Android.Views.ViewStates.Invisible;
            tmrProgressbar.Enabled = false;
            tmrProgressbar.Interval = 200;
            tmrProgressbar.Elapsed += TmrProgressbar_Elapsed;
        }

        private void ImgCaja_Click(object sender, EventArgs e)
        {
            // Debounce: with an accepted click at 10000 ms, a tap at 10300 gives 300 < 500 and is
            // dropped, while one at 10600 gives 600, proceeds and becomes the new reference.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500) return;
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;

            StartActivity(new Intent(this, typeof(lrCaja)));
        }

        /// <summary>
        /// Returns true only when CelularesApp has at least one row for bInicio.IdCelular with
        /// Terminal = 1. No row shows a not-authorized dialog, and any exception while opening or
        /// querying shows a connection error; both return false. The using block closes the
        /// connection on every path.
        /// </summary>
        private bool ValidarPermisoCelular()
        {
            bool PermisoValido = false;

            using (SqlConnection cnn = new SqlConnection(conexion.cnnBaseActiva))//Creamos la conexion con la BD local
            {
                try
                {
                    cnn.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = cnn;
                    cmd.CommandType = CommandType.Text;
                    DataTable dtConsulta = new DataTable();
                    SqlDataAdapter adpConsulta = new SqlDataAdapter();
                    int Resultado = 0;
                    cmd.CommandText = "Select CodigoSincronizacion,IdCelular,IdEmpresa,Marca,Modelo,Identificacion,Usado FROM CelularesApp where Terminal = 1 and IdCelular = @IdCelular";
                    cmd.Parameters.AddWithValue("@IdCelular", bInicio.IdCelular.ToString());

                    adpConsulta.SelectCommand = cmd;
                    // Fill returns the number of rows added to dtConsulta, so 0 means the phone is
                    // not registered for terminal access.
                    Resultado = adpConsulta.Fill(dtConsulta);
                    if (Resultado > 0){ PermisoValido = true; }
                    else
                    {
                        // The dialog is configured through static fields on Mensaje before Show is
                        // called, and sMensaje is cleared afterwards; every dialog in this class
                        // follows this sequence.
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Celular no autorizado para esta función.";
                        FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje MyDialogFragment = new Mensaje();
                        //Obligatorio para poder Seleccionar Tema (fuente:https://stackoverflow.com/questions/63268385/issues-with-custom-alertdialog)//
                        MyDialogFragment.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                    }
                }
                catch (Exception)
                {
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Error en la conexión.";
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Mensaje MyDialogFragment = new Mensaje();
                    //Obligatorio para poder Seleccionar Tema (fuente:https://stackoverflow.com/questions/63268385/issues-with-custom-alertdialog)//
                    MyDialogFragment.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                }
            }
            return PermisoValido;
        }

        /// <summary>
        /// Reads the user row for bInicio.IdUsuario together with its level's permission columns.
        /// It accepts the row only if the stored name and password match the pair in Variables or
        /// the pair in bInicio. On success it copies the flags into Variables and returns true. On
        /// a mismatch it leaves this screen and opens LoginUsuario in local mode. On no row or any
        /// exception it shows an error dialog.
        /// </summary>
        private bool ValidarPermisoUsuario()
        {
            bool PermisoValido = false;
            bool ContinuarAceso = false;

            using (SqlConnection cnn = new SqlConnection(conexion.cnnUsuariosActiva))//Creamos la conexion con la BD Usuarios
            {
                try
                {
                    cnn.Open();
                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = cnn;
                    cmd.CommandType = CommandType.Text;
                    // The LEFT JOIN keeps users whose IDNivel has no Permisos row; their
                    // permission columns come back as DBNull, and the (bool) casts below then
                    // throw, ending in the catch and its connection error.
                    cmd.CommandText = "SELECT Usuario,AccesoTotal,AgregarRegistros,ModificarRegistros,AgregarArticulo,ModificarArticulo,Contraseña,FacturarCtasCtes,ModificarCtasCtes FROM USUARIOS left Join Permisos on USUARIOS.IDNivel = Permisos.IDNivel WHERE IDUSUARIO = @IdUsuario";
                    cmd.Parameters.AddWithValue("@IdUsuario", bInicio.IdUsuario.ToString());
                    DataSet dsListado = new DataSet();
                    SqlDataAdapter adpListado = new SqlDataAdapter();
                    adpListado.SelectCommand = cmd;
                    int i = adpListado.Fill(dsListado);
                    if (i > 0)//Validar si el usuario esta en la Base Datos Usuario o Admin
                    {
                        // Only the first returned row is read.
                        string sContraseña = dsListado.Tables[0].Rows[0]["Contraseña"].ToString();
                        string sUsuario = dsListado.Tables[0].Rows[0]["Usuario"].ToString();
                        // & evaluates both comparisons. The stored pair is tried first against the
                        // current session values, then against the ones kept by bInicio, and
                        // either match allows access.
                        if (sUsuario == Variables.UsuarioActual & sContraseña == Variables.ContraseñaActual)
                        {
                            ContinuarAceso = true;
                        }
                        else if (sUsuario == bInicio.Usuario & sContraseña == bInicio.ContaseñaUsuario)
                        {
                            ContinuarAceso = true;
                        }
                        else
                        {
                            // Mismatch: OnBackPressed raises bEscritorio.bProgressBar and leaves
                            // this activity, then LoginUsuario is flagged for a local connection
                            // and started; PermisoValido stays false, so OnCreate disables the
                            // menu.
                            OnBackPressed();
                            LoginUsuario.ConexionLocal = true;
                            bInicio.LogueLocal = false;
                            StartActivity(new Intent(this, typeof(LoginUsuario)));//Va al login de Usuario
                        }
                        if (ContinuarAceso == true)
                        {
                            // Overwrites the session flags that OnCreate and the click handlers
                            // read; the casts require non-null bit columns.
                            Variables.UsuarioActual = dsListado.Tables[0].Rows[0]["Usuario"].ToString();
                            Variables.AccesoTotal = (bool)dsListado.Tables[0].Rows[0]["AccesoTotal"];
                            Variables.AgregarRegistros = (bool)dsListado.Tables[0].Rows[0]["AgregarRegistros"];
                            Variables.ModificarRegistros = (bool)dsListado.Tables[0].Rows[0]["ModificarRegistros"];
                            Variables.AgregarArticulos = (bool)dsListado.Tables[0].Rows[0]["AgregarArticulo"];
                            Variables.ModificarArticulos = (bool)dsListado.Tables[0].Rows[0]["ModificarArticulo"];
                            Variables.FacturarCtasCtes = (bool)dsListado.Tables[0].Rows[0]["FacturarCtasCtes"];
                            Variables.ModificarCtasCtes = (bool)dsListado.Tables[0].Rows[0]["ModificarCtasCtes"];
                            PermisoValido = true;
                        }
                    }
                    else
                    {
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Celular no autorizado para esta función.";
                        FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje MyDialogFragment = new Mensaje();
                        //Obligatorio para poder Seleccionar Tema (fuente:https://stackoverflow.com/questions/63268385/issues-with-custom-alertdialog)//
                        MyDialogFragment.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                    }
                }
                catch (Exception ex)
                {
                    _ = ex.ToString();
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Error en la conexión.";
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Mensaje MyDialogFragment = new Mensaje();
                    //Obligatorio para poder Seleccionar Tema (fuente:https://stackoverflow.com/questions/63268385/issues-with-custom-alertdialog)//
                    MyDialogFragment.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                }
            }
            return PermisoValido;
        }

        /// <summary>
        /// No permission check here; access depends on OnCreate having enabled or disabled this
        /// image.
        /// </summary>
        private void ImgConsultaVentas_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500) return;
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;

            StartActivity(new Intent(this, typeof(lrConsultasVentas)));
        }

        private void ImgCtasClientes_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500) return;
            // The timestamp is stored before the permission test, so a denied tap also blocks
            // further taps for the next 500 ms.
            lUltimoClick = SystemClock.ElapsedRealtime();

            // Accounts need ModificarCtasCtes or AccesoTotal; otherwise an error dialog is shown
            // and no activity starts.
            if (Variables.ModificarCtasCtes == true | Variables.AccesoTotal == true)
            {
                progressBar.Visibility = Android.Views.ViewStates.Visible;
                tmrProgressbar.Enabled = true;
                StartActivity(new Intent(this, typeof(ctaClientes)));
            }
            else
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "El nivel de usuario no tiene permisos para la siguente función";
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Mensaje MyDialogFragment = new Mensaje();
                //Obligatorio para poder Seleccionar Tema (fuente:https://stackoverflow.com/questions/63268385/issues-with-custom-alertdialog)//
                MyDialogFragment.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }

        private void ImgLectorCelular_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500) return;
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;

            // Opens codLobby from the subArticulos namespace with no permission check.
            StartActivity(new Intent(this, typeof(telrero.subArticulos.codLobby)));
        }

        /// <summary>
        /// Metodo para ocultar la barra de progreso
        /// </summary>
        private void TmrProgressbar_Elapsed(object sender, ElapsedEventArgs e)
        {
            // Runs every 200 ms while enabled and does nothing until bEscritorio.bProgressBar is
            // true; then the timer stops itself and the hide is posted with RunOnUiThread, because
            // views may only be changed on the UI thread.
            if (bEscritorio.bProgressBar)
            {
                tmrProgressbar.Enabled = false;
                RunOnUiThread(() => {
                    progressBar.Visibility = Android.Views.ViewStates.Invisible;
                });
            }
        }

        public override void OnBackPressed()
        {
            // Raising the shared flag before leaving lets the timer hide the bar;
            // ValidarPermisoUsuario also calls this to leave the screen.
            bEscritorio.bProgressBar = true;
            base.OnBackPressed();
        }
        void ImgArticulos_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500) return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            try
            {
                // Article search is allowed when any one of the three flags is true.
                if (Variables.ModificarArticulos == true | Variables.AgregarArticulos == true | Variables.AccesoTotal == true)
                {
                    progressBar.Visibility = Android.Views.ViewStates.Visible;
                    tmrProgressbar.Enabled = true;
                    StartActivity(new Intent(this, typeof(TermBusqueda)));
                }
                else
                {
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "El nivel de usuario no tiene permisos para la siguente función";
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Mensaje MyDialogFragment = new Mensaje();
                    //Obligatorio para poder Seleccionar Tema (fuente:https://stackoverflow.com/questions/63268385/issues-with-custom-alertdialog)//
                    MyDialogFragment.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                }
            }
            catch
            {
                // Any exception thrown while showing the bar or starting TermBusqueda lands here
                // and is reported with the internet message.
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Es necesario Internet para continuar.";
                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Mensaje MyDialogFragment = new Mensaje();
                //Obligatorio para poder Seleccionar Tema (fuente:https://stackoverflow.com/questions/63268385/issues-with-custom-alertdialog)//
                MyDialogFragment.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }
        private void ImgImagenArticulos_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500) return;
            lUltimoClick = SystemClock.ElapsedRealtime();
            progressBar.Visibility = Android.Views.ViewStates.Visible;
            tmrProgressbar.Enabled = true;
            // typeof resolves imgArticulos as the type of that name, not the ImageView field
            // declared above.
            StartActivity(new Intent(this, typeof(imgArticulos)));
        }
    }
}
