/*
 * Lets the user choose a date range, an hour range, an optional user and cash session, and which
 * movement kinds to include, then opens lrCajaMovimientos with those choices. OnCreate fills the
 * user spinner. Checking the session box is possible only with the user filter on; it loads the
 * selected user's sessions within the chosen dates into lTurnos and the session spinner. Tapping a
 * date or hour label parses its text into shared picker fields, sets DesdeHasta and opens the
 * managed picker, whose callback writes the value back to that label. The search button copies the
 * choices into public static fields before starting the next activity.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SqlClient;

namespace telrero.subLocalRemoto
{
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = ScreenOrientation.Portrait)]
    public class lrCaja : Activity, DatePickerDialog.IOnDateSetListener, TimePickerDialog.IOnTimeSetListener
    {
        private TextView lblFechaDesde;
        private TextView lblFechaHasta;
        private TextView lblHoraINicial;
        private TextView lblHoraFinal;
        private Spinner spnUsuarios;
        private Spinner spnTrunos;
        private Button btnVerCaja;
        private CheckBox chbFiltroUsuario;
        private CheckBox chbTurno;
        private CheckBox chbMostarVentas;
        private CheckBox chbMostrarRemitos;
        private CheckBox chbCompras;
        private CheckBox chbNotaCreditos;
        private CheckBox chbEgresos;
        private CheckBox chbIngresos;
        /// <summary>
        /// Set on each search to the chosen session id, or to 0 when the session filter is off.
        /// </summary>
        private int iIdTurno;
        /// <summary>
        /// Supplies two connection strings: cnnUsuariosActiva for the user list and cnnBaseActiva
        /// for the sessions query.
        /// </summary>
        private ConexionSQL conexion = new ConexionSQL();

        /// <summary>
        /// Ids passed to ShowDialog and matched in OnCreateDialog and OnPrepareDialog.
        /// </summary>
        const int DATE_DIALOG = 1;
        const int TIME_DIALOG = 2;

        /// <summary>
        /// Picker state shared by both date labels and both hour labels; each label tap overwrites
        /// it from that label's text before a dialog opens. Between a date tap and OnDateSet, Mes
        /// holds the zero-based month the Android picker expects.
        /// </summary>
        private int Año = DateTime.Now.Year;
        private int Mes = DateTime.Now.Month;
        private int Dia = DateTime.Now.Day;
        private int Hora = DateTime.Now.Hour;
        private int Minutos = DateTime.Now.Minute;
        /// <summary>
        /// Usernames in the same order as the user spinner, so a spinner position indexes this list
        /// directly.
        /// </summary>
        private List<string> list = new List<string>();
        /// <summary>
        /// Sessions backing the session spinner, rebuilt by cargarTurnos; positions match the
        /// spinner's positions.
        /// </summary>
        private List<Turnos> lTurnos = new List<Turnos>();
        /// <summary>
        /// Stays true until cargarTurnos reads at least one session row; while it is true the
        /// search button refuses a session search.
        /// </summary>
        private bool SinTurnos = true;

        private String sTurno = "";

        protected override void OnCreate(Bundle savedInstanceState)
        {
            SetContentView (Resource.Layout.activity_lrcaja);
            base.OnCreate(savedInstanceState);


            lblFechaDesde = FindViewById<TextView>(Resource.Id.lblFechaDesde);
            lblFechaDesde.Click += LblFechaDesde_Click;

            lblFechaHasta= FindViewById<TextView>(Resource.Id.lblFechaHasta);
            lblFechaHasta.Click += LblFechaHasta_Click;

            // Both date labels start at today's date as dd/MM/yyyy, the only format the date click
            // handlers can split and parse.
            lblFechaDesde.Text = DateTime.Now.ToString("dd/MM/yyyy");
            lblFechaHasta.Text = DateTime.Now.ToString("dd/MM/yyyy");

            lblHoraINicial = FindViewById<TextView>(Resource.Id.lblHoraINicial);
            lblHoraINicial.Click += LblHoraINicial_Click;

            lblHoraFinal = FindViewById<TextView>(Resource.Id.lblHoraFinal);
            lblHoraFinal.Click += LblHoraFinal_Click;

            spnUsuarios = FindViewById<Spinner>(Resource.Id.spnUsuarios);
            spnTrunos = FindViewById<Spinner>(Resource.Id.spnTrunos);
            chbFiltroUsuario = FindViewById<CheckBox>(Resource.Id.chbFiltroUsuario);



            btnVerCaja = FindViewById<Button>(Resource.Id.btnVerCaja);
            btnVerCaja.Click += BtnVerCaja_Click;

            chbFiltroUsuario = FindViewById<CheckBox>(Resource.Id.chbFiltroUsuario);
            chbFiltroUsuario.CheckedChange += ChbFiltroUsuario_CheckedChange;


            chbTurno = FindViewById<CheckBox>(Resource.Id.chbTurno);
            chbTurno.CheckedChange += ChbTurno_CheckedChange;
            // The session filter starts disabled and is enabled only while the user filter is
            // checked.
            chbTurno.Enabled = false;
            spnTrunos.Enabled = false;

            chbMostarVentas =FindViewById<CheckBox>(Resource.Id.chbMostarVentas);
            chbMostrarRemitos =FindViewById<CheckBox>(Resource.Id.chbMostrarRemitos);
            chbCompras=FindViewById<CheckBox>(Resource.Id.chbCompras);
            chbNotaCreditos=FindViewById<CheckBox>(Resource.Id.chbNotaCreditos);
            chbEgresos=FindViewById<CheckBox>(Resource.Id.chbEgresos);
            chbIngresos=FindViewById<CheckBox>(Resource.Id.chbIngresos);



            // The using block disposes the connection. If opening fails, an error dialog is shown
            // and OnCreate returns, so the spinner ItemSelected handlers are never attached for
            // this instance.
            using (SqlConnection cnnActiva = new SqlConnection(conexion.cnnUsuariosActiva))
            {
                try
                {
                    cnnActiva.Open();
                }
                catch (System.Exception ex)
                {
                    ex.ToString();

                    // The message fields on Mensaje are static and are set before the dialog
                    // fragment is shown.
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Error en la conexión";
                    var transaction = FragmentManager.BeginTransaction();
                    var DialogFragment = new Mensaje();
                    DialogFragment.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                    return;
                }


                // SqlCommand para seleccionar los datos Usuarios
                SqlCommand cmdSelectServidor1 = new SqlCommand();
                cmdSelectServidor1.Connection = cnnActiva;
                cmdSelectServidor1.CommandType = CommandType.Text;
                // Only users marked visible are listed, and only the USUARIO column is read from
                // the result.
                cmdSelectServidor1.CommandText = "SELECT IDUSUARIO, USUARIO, CONTRASEÑA FROM USUARIOS WHERE VISIBLE = 'True'";



                DataTable dtServidor1 = new DataTable();
                SqlDataAdapter daServidor1 = new SqlDataAdapter();
                daServidor1.SelectCommand = cmdSelectServidor1;
                daServidor1.Fill(dtServidor1);

                for (int i1 = 0; i1 < dtServidor1.Rows.Count; i1++)
                {
                    list.Add(dtServidor1.Rows[i1]["USUARIO"].ToString());

                }
                var dataAdapter = new ArrayAdapter<string>(this, Android.Resource.Layout.SimpleSpinnerItem, list);
                dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                spnUsuarios.Adapter = dataAdapter;


                cnnActiva.Close();
            }


            spnUsuarios.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpnUsuarios_ItemSelected);
            spnTrunos.ItemSelected += new EventHandler<AdapterView.ItemSelectedEventArgs>(SpnTrunos_ItemSelected);
           
        }

        /// <summary>
        /// Time in milliseconds of the last accepted search tap. It is static, so every instance of
        /// this activity shares it.
        /// </summary>
        private static long lUltimoClick = 0;

        private void BtnVerCaja_Click(object sender, EventArgs e)
        {
            // Taps within 1000 ms of the last accepted one are ignored. For example, a tap at 5000
            // ms followed by one at 5600 ms gives 600 < 1000, so the second tap returns without
            // opening another screen.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();

            // A session search needs a session. SinTurnos is still true when no rows were found or
            // the sessions query could not connect.
            if (chbTurno.Checked &&SinTurnos)
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Sin turnos para buscar";
                var transaction = FragmentManager.BeginTransaction();
                var DialogFragment = new Mensaje();
                DialogFragment.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
                return;
            }

            // StartActivity is called with only the activity type, so the criteria travel through
            // the public static fields and must be assigned before that call.
            FechaInicial = lblFechaDesde.Text;
            FechaFinall = lblFechaHasta.Text;
            HoraInicial = lblHoraINicial.Text;
            HoraFinal = lblHoraFinal.Text;
            MostrarRemitos = chbMostrarRemitos.Checked;
            MostrarNotaCredito = chbNotaCreditos.Checked;
            MostrarVentas = chbMostarVentas.Checked;
            MostrarEgresos = chbEgresos.Checked;
            MostrarIngresos = chbIngresos.Checked;
            MostarCompras = chbCompras.Checked;
            bTurno = chbTurno.Checked;
            bUsuario = chbFiltroUsuario.Checked;
            sUsuario = "";
            // The user name comes from the spinner only when the user filter is on; otherwise it
            // stays an empty string.
            if (bUsuario)
            {
                sUsuario = spnUsuarios.SelectedItem.ToString();
            }
            iIdTurno = 0;
            // With the session filter off, iIdTurno is 0, while the static IdTurno keeps the last
            // selected session.
            if (bTurno)
            {
                iIdTurno = IdTurno;
            }

            StartActivity(typeof(lrCajaMovimientos));           
        }

        private void SpnTrunos_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The position maps straight into lTurnos because the spinner's adapter was built from
            // that list.
            IdTurno = this.lTurnos.ElementAt(e.Position).IdTurno;
        }

        private void ChbFiltroUsuario_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // The session filter depends on the user filter. Unchecking the user filter also
            // unchecks the session box, and ChbTurno_CheckedChange loads nothing on an uncheck.
            if (chbFiltroUsuario.Checked)
            {

                chbTurno.Enabled = true;
                spnTrunos.Enabled = true;
                spnUsuarios.Enabled = true;
            }
            else
            {
                spnUsuarios.Enabled = false;
                chbTurno.Enabled = false;
                spnTrunos.Enabled = false;
                chbTurno.Checked = false;
            }
        }
        private void ChbTurno_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            // Sessions load only when the box becomes checked, using the current user and dates. A
            // later date change does not reload them until the box or the user changes again.
            if (chbTurno.Checked)
            {
                cargarTurnos();
            }
        }
        private void SpnUsuarios_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {

            // While the session filter is on, changing the user reloads the sessions so the list
            // matches that user.
            sUsuario = list.ElementAt(e.Position);
            if (chbTurno.Checked)
            {
                cargarTurnos();
            }
        }
        [Serializable]
        public class Turnos
        {
            public int IdTurno { get; set; }
            public String Turno {get; set; }
    
            public override string ToString()
            {
                return Turno;
            }
        }
        private void cargarTurnos()
        {
            // The flag is reset first, so a failed connection or an empty result blocks session
            // searches. When opening fails, lTurnos and the spinner keep their previous contents
            // because the method returns before the Clear.
            SinTurnos = true;
            using (SqlConnection cnnActiva = new SqlConnection(conexion.cnnBaseActiva))
            {
                try
                {
                    cnnActiva.Open();
                }
                catch (System.Exception ex)
                {
                    ex.ToString();

                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Error en la conexión";
                    var transaction = FragmentManager.BeginTransaction();
                    var DialogFragment = new Mensaje();
                    DialogFragment.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                    return;
                }
                this.lTurnos.Clear();
                // SqlCommand para seleccionar los turnos del usuario
                SqlCommand cmdSelectServidor1 = new SqlCommand();
                cmdSelectServidor1.Connection = cnnActiva;
                cmdSelectServidor1.CommandType = CommandType.Text;
                // Selects the user's sessions whose start date or close date falls in the range,
                // newest id first. CONVERT style 108 gives hh:mi:ss, so Fecha reads as start date
                // and time, a slash, then close date and time.
                cmdSelectServidor1.CommandText = "SELECT IdInicioCierre,Inicio,(cast(FechaInicio as varchar)+ ' ' +  cast(CONVERT(VARCHAR(8), horainicio, 108) as varchar)+ ' / ' + cast(FECHACIERRE as varchar) + ' ' +  cast(CONVERT(VARCHAR(8), HORACIERRE, 108) as varchar)) as Fecha  FROM CajaInicioCierre WHERE  Usuario = @Usuario and ((FechaInicio >= @FechaDesde AND FechaInicio <= @FechaHasta)  or (FECHACIERRE >= @FechaDesde AND FECHACIERRE <= @FechaHasta)) ORDER BY IdInicioCierre DESC";
                // The user is the one the spinner shows: sUsuario is cleared by a search without the
                // user filter.
                cmdSelectServidor1.Parameters.AddWithValue("@Usuario", (object)spnUsuarios.SelectedItem?.ToString() ?? DBNull.Value);
                // The date bounds are passed as the labels' dd/MM/yyyy text.
                cmdSelectServidor1.Parameters.AddWithValue("@FechaDesde", (object)lblFechaDesde.Text ?? DBNull.Value);
                cmdSelectServidor1.Parameters.AddWithValue("@FechaHasta", (object)lblFechaHasta.Text ?? DBNull.Value);

               

                DataTable dtServidor1 = new DataTable();
                SqlDataAdapter daServidor1 = new SqlDataAdapter();
                daServidor1.SelectCommand = cmdSelectServidor1;
                daServidor1.Fill(dtServidor1);

                for (int i1 = 0; i1 < dtServidor1.Rows.Count; i1++)
                {
                    // Any row at all clears SinTurnos.
                    SinTurnos = false;
                    lTurnos.Add(new Turnos { Turno = dtServidor1.Rows[i1]["Fecha"].ToString(), IdTurno = Convert.ToInt32(dtServidor1.Rows[i1]["IdInicioCierre"].ToString()) });

                }

               // Each load builds a fresh adapter over lTurnos and replaces the old one.
               var dataAdapter = new ArrayAdapter<Turnos>(this, Android.Resource.Layout.SimpleSpinnerItem, lTurnos);
                dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                spnTrunos.Adapter = dataAdapter;



                cnnActiva.Close();
            }
        }
        private void LblHoraFinal_Click(object sender, EventArgs e)
        {
            // True marks the final hour as the one being edited, so OnTimeSet writes back to
            // lblHoraFinal.
            DesdeHasta = true;
            // The label text must be hours and minutes split by a colon. For example, 9:05 gives
            // Hora 9 and Minutos 5, which seed the time picker.
            String[] separate = lblHoraFinal.Text.Trim().Split(':');
            Hora = Convert.ToInt32(separate[0]);
            Minutos = Convert.ToInt32(separate[1]);
            ShowDialog(TIME_DIALOG);
        }
        
        private void LblHoraINicial_Click(object sender, EventArgs e)
        {
            DesdeHasta = false;
            String[] separate= lblHoraINicial.Text.Trim().Split(':');
            Hora = Convert.ToInt32(separate[0]);
            Minutos = Convert.ToInt32(separate[1]);
            ShowDialog(TIME_DIALOG);
        }

        private void LblFechaDesde_Click(object sender, EventArgs e)
        {
            DesdeHasta = false;
            // Parses dd/MM/yyyy and subtracts one from the month because the Android date picker
            // counts months from zero. For example, 05/03/2024 gives Dia 5, Mes 2 and Año 2024.
            String[] separate = lblFechaDesde.Text.Trim().Split('/');
            Dia = Convert.ToInt32(separate[0]);
            Mes= Convert.ToInt32(separate[1])-1;
            Año = Convert.ToInt32(separate[2]);
            ShowDialog(DATE_DIALOG);
        }

        private void LblFechaHasta_Click(object sender, EventArgs e)
        {
            DesdeHasta = true;
            String[] separate = lblFechaHasta.Text.Trim().Split('/');
            Dia = Convert.ToInt32(separate[0]);
            Mes = Convert.ToInt32(separate[1])-1;
            Año = Convert.ToInt32(separate[2]);
            ShowDialog(DATE_DIALOG);
        }


        protected override Dialog OnCreateDialog(int id)
        {

           
            switch (id)
            {

                case DATE_DIALOG:
                   
                    // OnCreateDialog runs through the managed ShowDialog mechanism, which reuses
                    // the dialog: OnPrepareDialog sets the tapped label's values each time.
                    return new DatePickerDialog(this, this, Año, Mes, Dia);
                case TIME_DIALOG:


                    // Creates a 24-hour picker seeded with Hora and Minutos.
                    return new TimePickerDialog(this, this, Hora, Minutos, true);
                default:
                    // Unknown ids return null, so no dialog is created.
                    return null;
            }
        }

        protected override void OnPrepareDialog(int id, Dialog dialog)
        {
            base.OnPrepareDialog(id, dialog);
            if (id == DATE_DIALOG)
                ((DatePickerDialog)dialog).UpdateDate(Año, Mes, Dia);
            else if (id == TIME_DIALOG)
                ((TimePickerDialog)dialog).UpdateTime(Hora, Minutos);
        }

        /// <summary>
        /// Search criteria handed to the following activities. lrCajaMontos reads bTurno to decide
        /// whether its session fields show.
        /// </summary>
        public static string FechaInicial = "";
        public static string FechaFinall = "";
        public static string HoraInicial = "";
        public static string HoraFinal = "";
        public static int IdTurno = 0;
        public static string sUsuario ="";
        public static bool MostrarVentas =false;
        public static bool MostrarRemitos = false;
        public static bool MostarCompras =false;
        public static bool MostrarNotaCredito =false;
        public static bool MostrarIngresos =false;
        public static bool MostrarEgresos = false;
        public static bool bTurno = false;
        public static bool bUsuario = false;

        /// <summary>
        /// Says which end of the range is being edited: false for the start date or hour, true for
        /// the end. Date and time dialogs share it, and each label tap sets it before ShowDialog.
        /// </summary>
        private static bool DesdeHasta = false;

        public void OnDateSet(DatePicker view, int year, int month, int dayOfMonth)
        {

                Dia = dayOfMonth; 
                // The picker month is zero-based; adding one turns Mes back into the 1-based month
                // that DateTime needs.
                Mes = month + 1; 
                Año = year;
                if (!DesdeHasta)
                { 
                    // The picked day, month and year are written as dd/MM/yyyy whatever order the
                    // device's culture reads. For example, 5, 3 and 2024 give 05/03/2024.
                    lblFechaDesde.Text = new DateTime(Año, Mes, Dia).ToString("dd/MM/yyyy");
                }
                else
                {
                    lblFechaHasta.Text = new DateTime(Año, Mes, Dia).ToString("dd/MM/yyyy");
                }

          
                
               
            
        }
        public void OnTimeSet(TimePicker view, int hourOfDay, int minute)
        {
        
            Hora = hourOfDay;
            Minutos = minute;

            if (!DesdeHasta)
            {
                // The hour is not padded but the minutes are, so 9 and 5 become 9:05. This is the
                // same shape the hour click handlers split on the colon.
                lblHoraINicial.Text = Hora.ToString()+":"+Minutos.ToString("D2");
            }
            else
            {
                lblHoraFinal.Text = Hora.ToString() + ":" + Minutos.ToString("D2");
            }

        }
    }
}
