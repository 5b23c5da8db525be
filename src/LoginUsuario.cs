/*
 * Login screen that checks a user name and password either against the phone's local SQLite user
 * table or, when bInicio.LogueLocal is false, directly against the server's user database. On
 * creation it reloads remembered credentials and device settings from the local Celular and
 * Configuracion tables, and may rebuild the server connection strings through ConexionSQL. A local
 * login first makes sure the phone has company and device ids, asking the web service when either
 * is zero. It then verifies the user, adds a missing column to the orders database, saves or
 * clears the remembered credentials and publishes the user through bInicio and Variables. Results
 * and errors are reported through the Mensaje dialog, which reads static fields assigned just
 * before it is shown.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using System.Data.SqlClient;
using SQLite;
using System.IO;
using System.Data;
using telrero.Clases;
using System.Linq;

namespace telrero
{
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = ScreenOrientation.Portrait)]
    public class LoginUsuario : AppCompatActivity
    {
        EditText txtUsuario, txtContraseña;
        Button BtnIniciar;
        CheckBox chbRecordarme;
        /// <summary>
        /// Created with the activity, so its active strings are the Variables values of that
        /// moment. Only the conexion() calls in OnCreate refresh them, and the server login in the
        /// click handler uses cnnUsuariosActiva from this instance.
        /// </summary>
        ConexionSQL conexion = new ConexionSQL();
        /// <summary>
        /// Static flag choosing which desktop screen opens after a successful server login:
        /// bEscritorioLocalcs when true, bEscritorioRemoto when false.
        /// </summary>
        public static bool ConexionLocal = true;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Establecemos el Layout de la vista
            SetContentView(Resource.Layout.iniciar);

            //Buscamos  identificadores de las controles del layout
            txtUsuario = FindViewById<EditText>(Resource.Id.txtUsuario);
            txtContraseña = FindViewById<EditText>(Resource.Id.txtContraseña);
            BtnIniciar = FindViewById<Button>(Resource.Id.btnIniciar);
            chbRecordarme = FindViewById<CheckBox>(Resource.Id.chbRecordarme);


            //creamos los evento a los botones
            BtnIniciar.Click += BtnIniciar_Click;

            // Pressing Done on the password keyboard submits through PerformClick, so it passes
            // through the same one-second guard as a tap. Other editor actions are marked
            // unhandled so the default processing runs.
            txtContraseña.EditorAction += (sender, e) => { if (e.ActionId == Android.Views.InputMethods.ImeAction.Done) { BtnIniciar.PerformClick(); } else { e.Handled = false; } };


            // With server login nothing is read from the phone, so the remember checkbox is hidden
            // and the fields start empty.
            if (bInicio.LogueLocal == false)
            {
                this.chbRecordarme.Visibility = ViewStates.Invisible;
            }
            else
            {


                // CarpinchoBD("") opens the local database. The using block disposes it after both
                // the credentials and the configuration have been read.
                using (CarpinchoBD CarpinchoBD = new CarpinchoBD(""))
                {
                    //ARMO LA SQLENCIA
                    string sentencia = "SELECT Usuario,Contr,Usado,IdCelular FROM Celular";
                    //RECUPERO LOS DATOS DEL USUARIO ANTERIOR
                    int cantidad = CarpinchoBD.GetCelular(sentencia).Count;
                    // With an empty Celular table the fields stay blank and the checkbox keeps its
                    // layout default.
                    if (cantidad > 0)
                    {
                        string Entidad = CarpinchoBD.GetCelular(sentencia)[0].ToString().Trim();
                        // A row comes back as one '#'-separated string read by position. Field 0
                        // is the device id, 5 the user and 6 the password; a non-numeric field 0
                        // makes Convert.ToInt32 throw out of OnCreate, since it is outside the try
                        // below.
                        string[] Entidad2 = Entidad.Split(Convert.ToChar("#"));

                        //LO PASO AL CONTROL DE TEXTO
                        txtContraseña.Text = Entidad2[6];
                        txtUsuario.Text = Entidad2[5];
                        bInicio.IdCelular = Convert.ToInt32(Entidad2[0]);

                        //SI NO TIENE DATOS MARCO EL CHECK EN FALSE
                        if (txtContraseña.Text.Equals("-"))
                        {
                            // "-" is the marker written when credentials are not remembered, so it
                            // is cleared instead of being shown as a password.
                            txtContraseña.Text = "";
                            txtUsuario.Text = "";
                            chbRecordarme.Checked = false;
                        }
                        else
                        {
                            //sino marco el checkbox
                            chbRecordarme.Checked = true;
                        }

                    }

                    //capturo la configuracion
                    try
                    {

                        //ARMO LA SQLENCIA
                        sentencia = "SELECT TecladoNumerico,IpServidor,Equipo,ImprimirComprobante,IpPublica,SepararArticulosVenta FROM Configuracion";
                        // Configuration fields by position: 0 numeric keypad, 1 server address, 2
                        // barcode equipment, 3 print receipts, 4 public IP, 5 separate sale
                        // articles. Convert.ToBoolean accepts only true/false text in any letter
                        // case; anything else throws into the catch below.
                        cantidad = CarpinchoBD.GetConfiguracion(sentencia).Count;
                        if (cantidad > 0)
                        {
                            string Entidad = CarpinchoBD.GetConfiguracion(sentencia)[0].ToString().Trim();
                            string[] Entidad2 = Entidad.Split(Convert.ToChar("#"));

                            bInicio.ImprimirComprobantes = Convert.ToBoolean(Entidad2[3]);


                            bInicio.SepararArticulosVenta = Convert.ToBoolean(Entidad2[5]);

                            // ImprimirActivo is only switched on here, never off, so a false
                            // setting leaves whatever value it already had.
                            if (bInicio.ImprimirComprobantes)
                            {
                                bInicio.ImprimirActivo = true;
                            }
                            bInicio.TecladoNumerico = Convert.ToBoolean(Entidad2[0]);
                            bInicio.IpServidor = Entidad2[1];
                            bInicio.EquipoCodBarra = Entidad2[2];
                            // A configured address replaces NombreServidor and the strings are
                            // rebuilt so the local set targets it. With "-" the local strings keep
                            // the earlier server name.
                            if (bInicio.IpServidor != "-")
                            {
                                Variables.NombreServidor = bInicio.IpServidor;
                                conexion.conexion();
                            }
                            // The conexion() call above ran before this assignment, so its remote
                            // strings used the previous public IP. The second call rebuilds them
                            // with the value just read. With "-" there is no second build, and the
                            // remote strings keep the address from the earlier one.
                            bInicio.IpPublica = Entidad2[4];
                            if (bInicio.IpPublica != "-")
                            {
                                Variables.ConexionRemota = true;
                                conexion.conexion();
                            }
                        }
                    }
                    catch (Exception e2)
                    {
                        // Convert.ToString on the enum gives its name, "ERROR", which is the exact
                        // text Mensaje compares to pick its icon; the same pattern is used for
                        // every dialog in this class.
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Cierre la app y vuelva a abrirla.";
                        //CREO E INICIALIZO LA CLASE PARA MOSTRAR EL MENSAJE 
                        FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                        Mensaje mensaje = new Mensaje();
                        mensaje.Show(ft, "dialog fragment");
                        Mensaje.sMensaje = "";

                    }


                }
            }
        }

        //creación del evento botonIniciar
        static long lUltimoClick = 0;
        /// <summary>
        /// Runs the local check when bInicio.LogueLocal is true and the server check when it is
        /// false. These are two separate if blocks, and only one runs because nothing in the first
        /// block changes that flag.
        /// </summary>
        private void BtnIniciar_Click(object sender, EventArgs e)
        {
            //METODO PARA CUANDO SE PRESIONA RAPIDO el boton
            if (bInicio.LogueLocal == true)
            {
                // lUltimoClick is static, so the guard spans every instance of this screen.
                // Example: after a click accepted at 5000 ms, one at 5600 ms is dropped (600 <
                // 1000), and one at 6100 ms passes because only accepted clicks update the
                // timestamp.
                if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                {
                    return;
                }
                lUltimoClick = SystemClock.ElapsedRealtime();
                //FIN APARTADO

                //aparatdo para autoajustar los datos de la empresa
                try
                {
                    //aparatdo para autoajustar los datos de la empresa
                    using (CarpinchoBD CarpinchoBD = new CarpinchoBD(""))
                    {
                        //ARMO LA SQLENCIA
                        string sentencia = "SELECT IdCelular,Empresa,CodigoSincronizacion,CUIT,IdEmpresa,Usado FROM Celular";
                        // First Celular row by position: 0 device id, 2 sync code, 3 CUIT, 4
                        // company id. A non-numeric id makes Convert.ToInt32 throw into the outer
                        // catch at the end.
                        string[] Entidad2 = CarpinchoBD.GetCelular(sentencia)[0].ToString().Trim().Split(Convert.ToChar("#"));

                        bInicio.IdEmpresa = Convert.ToInt32(Entidad2[4]);
                        bInicio.IdCelular = Convert.ToInt32(Entidad2[0]);
                        bInicio.CodigoSincronizacion = Entidad2[2];
                        bInicio.CuitEmpresa = Entidad2[3];

                        // A zero company or device id means the phone has no link yet, so the web
                        // service is asked. The single | evaluates both comparisons, which only
                        // compare two ints.
                        if (bInicio.IdEmpresa.Equals(0) | bInicio.IdCelular.Equals(0))
                        {
                            try
                            {
                                // The request is CUIT and sync code joined, then '#' and the
                                // current company id. The reply is '#'-separated: 0 device id, 1
                                // company id, 2 CUIT, 3 brand, 4 model, 5 company name. A device
                                // id of "0" leaves everything unchanged, and the login goes on
                                // with the stored values.
                                string sRespuesta = bEscritorio.servicio.ValidarDescarga(bInicio.CuitEmpresa + bInicio.CodigoSincronizacion + "#" + bInicio.IdEmpresa.ToString());
                                string[] empresa = sRespuesta.Trim().Split(Convert.ToChar("#"));

                                if (empresa[0] != "0")
                                {
                                    //ACTUALIZO LOS DATOS DE LA EMPRESA
                                    bInicio.IdEmpresa = Convert.ToInt32(empresa[1]);
                                    bInicio.IdCelular = Convert.ToInt32(empresa[0]);

                                    // Clears the Celular table before the replacement row is
                                    // inserted, so the positional reads elsewhere find the new
                                    // device data first.
                                    Celular CelularAEliminar = CarpinchoBD.conexion1.Query<Celular>("delete from Celular").FirstOrDefault();
                                    CarpinchoBD.conexion1.Update(CelularAEliminar);

                                    CarpinchoBD.CrearTablas = false;
                                    Celular vNuevoCelular = new Celular();
                                    vNuevoCelular.IdCelular = Convert.ToInt32(empresa[0]);
                                    vNuevoCelular.Marca = empresa[3];
                                    vNuevoCelular.Modelo = empresa[4];
                                    vNuevoCelular.Empresa = empresa[5];
                                    vNuevoCelular.CUIT = empresa[2];
                                    vNuevoCelular.CodigoSincronizacion = bInicio.CodigoSincronizacion;
                                    vNuevoCelular.Usado = false;
                                    // The new row starts with user and password "-", so any
                                    // remembered credentials are dropped and OnCreate will show
                                    // empty fields next time.
                                    vNuevoCelular.Usuario = "-";
                                    vNuevoCelular.Contr = "-";
                                    //ASIGNO EL VALOR AL OBJETO GLOBAL
                                    vNuevoCelular.IdEmpresa = Convert.ToInt32(empresa[1]);
                                    CarpinchoBD.InsertarCelular(vNuevoCelular);

                                }
                            }
                            catch
                            {
                                // A failing web call or a malformed reply stops the click here,
                                // before any user is checked.
                                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                Mensaje.sTitulo = "Error en la sincronización de la empresa.";
                                //CREO E INICIALIZO LA CLASE PARA MOSTRAR EL MENSAJE 
                                FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                                Mensaje mensaje = new Mensaje();
                                mensaje.Show(ft, "dialog fragment");
                                Mensaje.sMensaje = "";
                                return;
                            }
                        }



                    }

                    // Looks up the typed pair in the local Usuarios table. Single quotes are
                    // doubled so a quote inside a name or password stays part of the literal, and
                    // any returned row counts as a match.
                    using (CarpinchoBD CarpinchoBD = new CarpinchoBD(""))
                    {
                        //ARMO LA SQLENCIA
                        string sentencia = "Select Usuario,Contrasena,IdUsuario from Usuarios where Usuario = '" + txtUsuario.Text.Replace("'", "''") + "' and contrasena ='" + txtContraseña.Text.Replace("'", "''") + "'";

                        int cantidad = CarpinchoBD.GetUsuarios(sentencia).Count;
                        //SI LA CONSULTA SUALGA DATOS ENTONCE EL USUARIO EXISTE
                        if (cantidad > 0)
                        {

                            //ANTES DE ACTUALIZAR INTENO DETECTAR SI NO CUENTO CON LOS CAMPOS DE LOS PEDIDOS
                            try
                            {
                                // Probe for the Observacion column. If selecting it fails, the
                                // catch treats that as a missing column and adds it.
                                string sentenciaPedidos = "SELECT Observacion FROM PedidoPendiente order by NroFactura desc limit 2";
                                int icantidad = CarpinchoBD.GetPedidos(sentenciaPedidos).Count;
                            }
                            catch
                            {
                                try
                                {
                                    // Adds the column to PedidoPendiente and Pedido in the
                                    // separate orders database file and sets existing rows to '-'.
                                    // All four statements share one try, so the first failure
                                    // skips the rest and is swallowed, letting the login continue.
                                    Config configuracion = new Config();
                                    //CREO UNA CONEXION A LA BASE DE DATOS
                                    using SQLite.SQLiteConnection Conexion = new SQLite.SQLiteConnection(System.IO.Path.Combine(configuracion.DiretorioDB, "ObdaRoMovilPedidosInternos.db3"));

                                    //CREO UN COMMANDO DE TEXTO PARA PODER EJECUTAR SQL
                                    //COMMANDO CON EL QUE SE AGREGO EL CAMPO OBSERVACIONES
                                    SQLiteCommand Comando = new SQLiteCommand(Conexion);
                                    // Only this statement and the ones below touch the schema; the
                                    // probe above runs through CarpinchoBD instead.
                                    Comando.CommandText = "ALTER TABLE PedidoPendiente ADD COLUMN Observacion varchar(100) null";
                                    Comando.ExecuteNonQuery();
                                    Comando.CommandText = "Update PedidoPendiente set Observacion = '-'";
                                    Comando.ExecuteNonQuery();

                                    Comando.CommandText = "ALTER TABLE Pedido ADD COLUMN Observacion varchar(100) null";
                                    Comando.ExecuteNonQuery();
                                    Comando.CommandText = "Update Pedido set Observacion = '-'";
                                    Comando.ExecuteNonQuery();
                                }
                                catch (Exception e5)
                                {
                                    e5.ToString();
                                }

                            }


                            //SI RECORDAR USUARIO ESTA ACTIVO ILO ACUTIALIZO
                            if (chbRecordarme.Checked)
                            {

                                // The update has no WHERE clause, so every Celular row gets the
                                // typed credentials, passed as query parameters.
                                using (CarpinchoBD SerialCelular = new CarpinchoBD(""))
                                {
                                    Celular CelularAEliminar = SerialCelular.conexion1.Query<Celular>("update Celular set Usuario = ?, Contr = ?", txtUsuario.Text, txtContraseña.Text).FirstOrDefault();
                                    SerialCelular.conexion1.Update(CelularAEliminar);
                                }
                            }
                            else
                            {
                                //SINO BORRO TODO ASI  QUE NO HAY QUE ESCRIBIR LOS DATOS EN PANTALLA
                                using (CarpinchoBD SerialCelular = new CarpinchoBD(""))
                                {
                                    // Writing "-" is exactly what OnCreate reads as nothing
                                    // remembered.
                                    Celular CelularAEliminar = SerialCelular.conexion1.Query<Celular>("update Celular set Usuario = '-', Contr = '-'").FirstOrDefault();
                                    SerialCelular.conexion1.Update(CelularAEliminar);
                                }
                            }




                            //INICIALIZO EL ARRAY QUE ME TRAE LOS DATOS DEL USUARIO 
                            string[] Entidad = CarpinchoBD.GetUsuarios(sentencia)[0].ToString().Trim().Split(Convert.ToChar("#"));
                            // The same query runs again to read field 2, the user id, of the first
                            // matching row.
                            bInicio.IdUsuario = Convert.ToInt32(Entidad[2]);
                            bInicio.Usuario = txtUsuario.Text;
                            bInicio.ContaseñaUsuario = txtContraseña.Text;
                            Variables.UsuarioActual = txtUsuario.Text;
                            //ASIGNO LA VARIABLE GLOBAL 
                            telrero.subFactura.facArticulos.bReLogueoCorrecto = 1;

                            // facArticulos.bReLogueoCorrecto was set to 1 for success.
                            // OnBackPressed then closes the login and returns to the screen that
                            // opened it.
                            this.OnBackPressed();
                        }
                        else
                        {
                            // 2 tells facArticulos that the check failed.
                            telrero.subFactura.facArticulos.bReLogueoCorrecto = 2;
                            //SI EL USUARIO NO EXISTE MUESTRO UN MENSAJE
                            Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                            Mensaje.sTitulo = "Usuario o contraseña incorrecto.";
                            //CREO E INICIALIZO LA CLASE PARA MOSTRAR EL MENSAJE 
                            FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                            Mensaje mensaje = new Mensaje();
                            mensaje.Show(ft, "dialog fragment");
                            Mensaje.sMensaje = "";

                            // Both fields and bInicio.Usuario are cleared, so a rejected attempt
                            // leaves no user name from an earlier login.
                            txtContraseña.Text = "";
                            txtUsuario.Text = "";
                            bInicio.Usuario = "";
                            txtUsuario.Selected = true;
                        }

                    }
                }
                catch (Exception e1)
                {
                    // Any other exception in the local path, such as a bad stored field, ends here
                    // with a generic message.
                    e1.ToString();
                    //SI NO PUDO VERIFICARSE EL USUARIO SE MUESTRA ESTA ALERTA
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Hubo un error al iniciar sesión.";
                    //CREO E INICIALIZO LA CLASE PARA MOSTRAR EL MENSAJE 
                    FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(ft, "dialog fragment");
                    Mensaje.sMensaje = "";
                }

            }

            //EN CASO CONTRARIO QUE CALL A LA BASE DE DATOS DE USUARIOS DIRECTAMENTE Y NO USE EL LOCAL
            if (bInicio.LogueLocal == false)
            {
                // Creación de la conexión con los parámetros especificados
                using (SqlConnection cnn = new SqlConnection(conexion.cnnUsuariosActiva))
                {
                    // Server login uses a parameterized query. The user name is trimmed, but the
                    // password is compared exactly as typed.
                    try
                    {
                        // Abrimos la conexión
                        cnn.Open();
                        SqlCommand cmd = new SqlCommand();
                        cmd.Connection = cnn;
                        cmd.CommandType = CommandType.Text;
                        cmd.CommandText = "SELECT Usuario,AccesoTotal,AgregarRegistros,ModificarRegistros,AgregarArticulo,ModificarArticulo,Contraseña,FacturarCtasCtes,ModificarCtasCtes FROM USUARIOS left Join Permisos on USUARIOS.IDNivel = Permisos.IDNivel WHERE USUARIO = @Usuario and contraseña = @Contrasena";
                        cmd.Parameters.AddWithValue("@Usuario", txtUsuario.Text.Trim());
                        cmd.Parameters.AddWithValue("@Contrasena", txtContraseña.Text);
                        DataSet ds = new DataSet();
                        SqlDataAdapter da = new SqlDataAdapter();
                        da.SelectCommand = cmd;
                        // Fill returns the number of rows loaded. One or more means the pair
                        // exists, and row 0 supplies the permission flags.
                        int consulta = da.Fill(ds);
                        // Se comprueba si el usuario existe
                        if (consulta > 0)
                        {
                            Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.INFO);
                            Mensaje.sTitulo = "Inicio de sesion correcto";
                            Mensaje.sMensaje = "Para que no se solicite el Usuario y Contraseña, descargue la base de datos con los usuarios actualizados.";
                            //CREO E INICIALIZO LA CLASE PARA MOSTRAR EL MENSAJE 
                            FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                            Mensaje mensaje = new Mensaje();
                            mensaje.Show(ft, "dialog fragment");
                            Mensaje.sMensaje = "";

                            Variables.ContraseñaActual = txtContraseña.Text;
                            Variables.UsuarioActual = txtUsuario.Text;
                            // The permission columns come through a left join, so a user without a
                            // Permisos row yields DBNull. The bool cast then throws, and the catch
                            // below shows the connection error.
                            Variables.AccesoTotal = (bool)ds.Tables[0].Rows[0]["AccesoTotal"];
                            Variables.AgregarRegistros = (bool)ds.Tables[0].Rows[0]["AgregarRegistros"];
                            Variables.ModificarRegistros = (bool)ds.Tables[0].Rows[0]["ModificarRegistros"];
                            Variables.AgregarArticulos = (bool)ds.Tables[0].Rows[0]["AgregarArticulo"];
                            Variables.ModificarArticulos = (bool)ds.Tables[0].Rows[0]["ModificarArticulo"];
                            Variables.FacturarCtasCtes = (bool)ds.Tables[0].Rows[0]["FacturarCtasCtes"];
                            Variables.ModificarCtasCtes = (bool)ds.Tables[0].Rows[0]["ModificarCtasCtes"];

                            // In both branches OnBackPressed closes the login first, and then the
                            // chosen desktop screen starts from this activity.
                            if (ConexionLocal)
                            {
                                //acceder al menú principal
                                //INICIALIZO EL INTENT PARA PODER HACER EL CAMBIO DE VENTANAS
                                this.OnBackPressed();
                                this.StartActivity(new Intent(this, typeof(bEscritorioLocalcs)));
                            }
                            else
                            {
                                this.OnBackPressed();
                                this.StartActivity(new Intent(this, typeof(bEscritorioRemoto)));
                            }
                        }
                        else
                        {
                            Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                            Mensaje.sTitulo = "Usuario o contraseña son incorrectos.";
                            //CREO E INICIALIZO LA CLASE PARA MOSTRAR EL MENSAJE 
                            FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                            Mensaje mensaje = new Mensaje();
                            mensaje.Show(ft, "dialog fragment");
                            Mensaje.sMensaje = "";

                        }

                    }
                    catch (Exception ex)
                    {
                        // Covers a failed cnn.Open as well as any failure in the query or the
                        // casts above.
                        ex.ToString();
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Error en la conexión.";
                        //CREO E INICIALIZO LA CLASE PARA MOSTRAR EL MENSAJE 
                        FragmentTransaction ft = this.FragmentManager.BeginTransaction();
                        Mensaje mensaje = new Mensaje();
                        mensaje.Show(ft, "dialog fragment");
                        Mensaje.sMensaje = "";

                    }
                }
            }

        }
    }
}
