/*
 * Lets the user attach a payment plan to the company selected in cChatDetalleEmpresa, or change
 * the plan it already has. OnCreate fills the form from that screen's static company name and
 * CUIT, loads every row of the Link table into a spinner, and picks add or modify mode from
 * cChatPagos.AgregarEmpresa. Picking a spinner item copies its id, link and amount into fields
 * that the main button later sends. In modify mode they go straight to the botones table over
 * MySQL, and in add mode to bEscritorio.servicio.AgregarCliente. Both outcomes are reported
 * through a Mensaje dialog, and a success writes the chosen amount back to
 * cChatPagos.sMontoPagando.
 */
using Android.App;
using Android.OS;
using Android.Widget;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using MySql.Data.MySqlClient;
using Android.Content.PM;
using AndroidX.AppCompat.App;
using Android.Content;

namespace telrero.subChat
{
    [Activity(ScreenOrientation = ScreenOrientation.Portrait, Theme = "@style/Theme.DesignCS")]
    public class cChatPagosAgregarEmpresa : AppCompatActivity
    {
        /// <summary>
        /// Rows of the Link table in query order, ascending by Monto; spinner positions index
        /// straight into this list, so it must keep that order once the adapter is bound.
        /// </summary>
        List<Link> list = new List<Link>();
        /// <summary>
        /// Time of the last accepted tap, in SystemClock.ElapsedRealtime milliseconds. Being
        /// static, it is shared by both buttons and by every instance of this screen, so a tap on
        /// either button within 500 ms of the last accepted one is dropped.
        /// </summary>
        static long lUltimoClick;

        Spinner spnPlan;
        EditText txtMes, txtAño, txtEmpresa, txtCuitEmpresaAlta, txtCantidadMeses;
        Button btnAgregarEmpresa, btnVolverAE;
        TextView lblPlan;
        /// <summary>
        /// Values of the selected plan; they stay 0 and empty until the spinner reports a
        /// selection, and they are what both save paths send.
        /// </summary>
        int IdLINK; string LinkMP ="";
        decimal dMonto;

        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.cChatPagosAgregarEmpresa);

            btnAgregarEmpresa = FindViewById<Button>(Resource.Id.btnAgregarEmpresa);
            btnAgregarEmpresa.Click += BtnAgregarEmpresa_Click;

            btnVolverAE = FindViewById<Button>(Resource.Id.btnVolverAE);
            btnVolverAE.Click += BtnVolverAE_Click;

            spnPlan = FindViewById<Spinner>(Resource.Id.spnPlan);
            txtAño = FindViewById<EditText>(Resource.Id.txtAñoAE);
            txtMes = FindViewById<EditText>(Resource.Id.txtMesAE);
            txtCuitEmpresaAlta = FindViewById<EditText>(Resource.Id.txtCuitEmpresaAlta);
            txtEmpresa = FindViewById<EditText>(Resource.Id.txtEmpresaAE);
            txtCantidadMeses = FindViewById<EditText>(Resource.Id.txtCantidadMeses);
            spnPlan.ItemSelected += SpnPlan_ItemSelected;

            txtAño.Text = "2021";
            // Defaults the period to the current year and month; the user can still edit both
            // before adding.
            txtAño.Text = System.Convert.ToString(System.DateTime.Now.Year);
            txtMes.Text = "1";
            txtMes.Text = System.Convert.ToString(System.DateTime.Now.Month);
            txtEmpresa.Text = cChatDetalleEmpresa.Empresa;
            txtCuitEmpresaAlta.Text = cChatDetalleEmpresa.CuitEmpresaSeleccionada;
            lblPlan = FindViewById<TextView>(Resource.Id.lblPlan);
            //Obtenemos los link de cs admin
            // Se establece el link de conexion con Mysql(BBDD CsAdmin)
            using (MySqlConnection SqlConection = new MySqlConnection(bInicio.ConexionCsAdmin))
            {
                SqlConection.Open();
                DataTable dtDatos = new DataTable();
                MySqlCommand objCommand = new MySqlCommand();

                // A timeout of 0 lets the query wait without limit.
                objCommand.CommandTimeout = 0;
                objCommand.Connection = SqlConection;
                objCommand.CommandType = CommandType.Text;
                objCommand.CommandText = "SELECT IdLink,Monto,Link from Link order by Monto ";
                MySqlDataAdapter daDatos = new MySqlDataAdapter();
                daDatos.SelectCommand = objCommand;
                daDatos.Fill(dtDatos);

                // Each row becomes a Link; IdLink is parsed as an Int32, so a non-numeric id
                // throws here and stops OnCreate.
                for (int i = 0; i < dtDatos.Rows.Count; i++)
                {
                    list.Add(new Link { Monto = dtDatos.Rows[i]["Monto"].ToString(), IdLink = System.Convert.ToInt32(dtDatos.Rows[i]["IdLink"].ToString()), sLink = dtDatos.Rows[i]["Link"].ToString() });
                }
                SqlConection.Close();
            }

            // The adapter shows each item through Link.ToString, so the spinner lists only the
            // amounts.
            var dataAdapter = new ArrayAdapter<Link>(this, Android.Resource.Layout.SimpleSpinnerItem, list); //here you are setting your spinner list
            dataAdapter.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
            spnPlan.Adapter = dataAdapter; // binding your spinner to the created list
            lblPlan.Text = "Plan";

            // When cChatPagos.AgregarEmpresa is false the company already has a plan: the button
            // is relabelled and the label shows the amount currently paid.
            if (cChatPagos.AgregarEmpresa == false)
            {
                btnAgregarEmpresa.Text = "Modificar Empresa";
                lblPlan.Text = "Plan (Plan actual: " + cChatPagos.sMontoPagando;
            }
        }

        private void SpnPlan_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // e.Position indexes list directly, since the adapter was built from it.
            IdLINK = list.ElementAt(e.Position).IdLink;
            LinkMP = list.ElementAt(e.Position).sLink;
            // The amount is parsed as decimal and then made whole by Convert.ToInt32, which rounds
            // halves to the even neighbour: "1500.50" gives 1500 and "1499.50" also gives 1500. A
            // non-numeric Monto throws here.
            dMonto = System.Convert.ToInt32(System.Convert.ToDecimal(list.ElementAt(e.Position).Monto));
        }

        public override void OnBackPressed()
        {
            // Like the Volver button, raises cChatPagos.bActualizar before closing.
            cChatPagos.bActualizar = true;
            Finish();
        }

        [System.Serializable]
        public class Link
        {
            public int IdLink { get; set; }
            public string Monto { get; set; }
            public string sLink { get; set; }

            public override string ToString()
            {
                return this.Monto;
            }
        }

        private void BtnVolverAE_Click(object sender, System.EventArgs e)
        {
            // Tap filter: with the last accepted tap at 10000 ms, a tap at 10300 ms is ignored and
            // one at 10600 ms goes through.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();

            cChatPagos.bActualizar = true;
            Finish();
        }

        private void BtnAgregarEmpresa_Click(object sender, System.EventArgs e)
        {
            //Modifico cliente

            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
            {
                return;
            }
            lUltimoClick = SystemClock.ElapsedRealtime();

            // Modify mode writes the new link and amount straight into the botones row whose
            // cliente is the selected CUIT and then returns, so the add path below never runs in
            // this mode.
            if (cChatPagos.AgregarEmpresa == false)
            {
                // Se establece el link de conexion con Mysql(BBDD CsAdmin) para modificar el cliente
                using (MySqlConnection SqlConection = new MySqlConnection(bInicio.ConexionCsAdmin))
                {
                    SqlConection.Open();
                    MySqlCommand objCommand = new MySqlCommand();

                    objCommand.CommandTimeout = 0;
                    objCommand.Connection = SqlConection;
                    objCommand.CommandType = CommandType.Text;
                    objCommand.CommandText = "Update botones set linkpago = @linkpago, importe = @importe where cliente = @cliente";
                    objCommand.Parameters.AddWithValue("@linkpago", LinkMP);
                    // importe is sent as the text of the rounded amount, e.g. "1500".
                    objCommand.Parameters.AddWithValue("@importe", dMonto.ToString());
                    objCommand.Parameters.AddWithValue("@cliente", cChatDetalleEmpresa.CuitEmpresaSeleccionada);
                    // Only an exception counts as failure here; an update that matches no row
                    // still takes the success branch.
                    try
                    {
                        objCommand.ExecuteNonQuery();
                        // The shared amount changes only after the update has gone through.
                        cChatPagos.sMontoPagando = System.Convert.ToString(dMonto);
                        Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.INFO);
                        Mensaje.sTitulo = "Cliente Modificado correctamente";
                        // Mensaje's static icon type and title are set before Show is called, and
                        // sMensaje is cleared afterwards; every dialog in this screen follows the
                        // same sequence.
                        var jTransaccion = FragmentManager.BeginTransaction();
                        var jMensaje = new Mensaje();
                        jMensaje.Show(jTransaccion, "dialog fragment");
                        Mensaje.sMensaje = "";
                    }
                    catch
                    {
                        Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Error al Modificar el cliente";
                        var jTransaccion = FragmentManager.BeginTransaction();
                        var jMensaje = new Mensaje();
                        jMensaje.Show(jTransaccion, "dialog fragment");
                        Mensaje.sMensaje = "";
                    }
                    SqlConection.Close();
                }
                return;
            }

            // Add mode sends one '#'-joined string: the CUIT text, the plan id, then month and
            // year as typed; with plan id 3 it reads CUIT#3#month#year. Only the reply "1" counts
            // as success, and an exception from the call is not caught here.
            string sRespuesta = bEscritorio.servicio.AgregarCliente(txtCuitEmpresaAlta.Text + "#" + IdLINK.ToString() + "#" + txtMes.Text + "#" + txtAño.Text);
            if (sRespuesta == "1")
            {
                cChatPagos.sMontoPagando = System.Convert.ToString(dMonto);
                // Disabling the button after a successful add means a second tap cannot send the
                // same request again from this screen.
                btnAgregarEmpresa.Enabled = false;
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.INFO);
                Mensaje.sTitulo = "Cliente agregado correctamente";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";

            }

            else
            {
                Mensaje.sTipoMensaje = System.Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Error al agregar el cliente";
                var jTransaccion = FragmentManager.BeginTransaction();
                var jMensaje = new Mensaje();
                jMensaje.Show(jTransaccion, "dialog fragment");
                Mensaje.sMensaje = "";
            }
        }
    }
}
