/*
 * Edits an existing article or creates a new one on an Android form whose text boxes and drop-down
 * lists are filled from SQL Server tables. Whether the form edits or creates depends on
 * TermBusqueda.iPosArticulo: any value other than -1 selects a row of
 * TermBusqueda.dtBuscarArticulo to edit. OnCreate fills the fields and spinners. Picking a measure
 * group reloads the measure list. The "new" buttons open TermAltaRubroFamilia and arm a 200 ms
 * timer that rebuilds one spinner from a static DataTable once the static bAlta flag turns true.
 * Saving validates and normalizes the text, turns each spinner's text back into an id, runs the
 * ModificarArticulo or AgregarArticulo stored procedure, writes audit records and closes the
 * screen.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using System;
using System.Data.SqlClient;
using System.Data;
using System.Threading;
using System.Timers;
using Android.Content.PM;

namespace telrero.subArticulos
{
    /// <summary>
    /// Portrait-only activity. Every view id comes from the SubArticuloTermArticulo layout, which
    /// OnCreate sets before looking up any view.
    /// </summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = ScreenOrientation.Portrait)]
    class TermArticulo : AppCompatActivity
    {
        /// <summary>
        /// Supplies two connection strings: cnnBaseActiva for the article tables and
        /// cnnUsuariosActiva for the user and permission tables. Each load or save opens its own
        /// short-lived SqlConnection from them instead of keeping one open.
        /// </summary>
        private ConexionSQL conexion = new ConexionSQL();
        EditText txtCodigoArticulo;
        EditText txtArticulo;
        EditText txtStockActual;
        EditText txtStockMinimo;
        EditText txtStockMaximo;
        EditText txtPrecioCosto;
        EditText txtPrecioVenta;
        EditText txtPrecioPromocion;
        Button btnGuardar;
        Button btnNuevoRubro;
        Button btnNuevaFamilia;
        Button btnNueoGrupo;
        Button btnNuevaMedida;
        Button btnNuevoColor;
        Spinner spnRubro;
        Spinner spnFamilia;
        Spinner spnProveedores;
        Spinner spnIVA;
        Spinner spnGrupóMedida;
        Spinner spnMedida;
        Spinner spnColor;
        /// <summary>
        /// Id of the article being edited. OnCreate sets it only in edit mode, and the save path
        /// passes it to ModificarArticulo, to the lookup of the stored list percentages and stock,
        /// and to the audit record. In new mode it stays 0, and the insert path uses a local
        /// variable of the same name instead.
        /// </summary>
        int IdArticulo;

        /// <summary>
        /// These lookup tables are public static so code outside this instance can reach them.
        /// OnCreate replaces all five with empty instances, and TmrAlta_Elapsed rebuilds a spinner
        /// from whichever one bFormularioAlta names, so their rows are what the rebuilt list shows.
        /// </summary>
        public static DataTable dtRubro = new DataTable();
        public static DataTable dtFamilia = new DataTable();
        public static DataTable dtGrupoMedida = new DataTable();
        public static DataTable dtMedida = new DataTable();
        public static DataTable dtColor = new DataTable();
        /// <summary>
        /// System.Timers timer. Its Elapsed event runs on a thread-pool thread, so any view work it
        /// triggers must be posted with RunOnUiThread.
        /// </summary>
        System.Timers.Timer tmrAlta = new System.Timers.Timer();
        /// <summary>
        /// Gate for the timer: TmrAlta_Elapsed rebuilds a spinner only while this is true, and then
        /// sets it back to false. Nothing in this class ever sets it to true.
        /// </summary>
        public static bool bAlta;
        /// <summary>
        /// Names the spinner the timer should rebuild: "Rubro", "Familia", "GrupoMedida", "Medida"
        /// or "Color", each set by the matching button handler. Any other value makes the timer
        /// handler reset bAlta and do nothing else.
        /// </summary>
        public static string bFormularioAlta;
        /// <summary>
        /// Counts measure-group selection events. The first event after the listener is attached
        /// only bumps the counter, so it does not replace the measure list OnCreate has just
        /// loaded.
        /// </summary>
        int PrimerInicio;
        /// <summary>
        /// Id of the measure group whose measures fill spnMedida. Saving looks up the measure by
        /// its name together with this id, so it must stay in step with the list. For example, if
        /// two groups both contain a measure named "Chico", only this id decides which IdMedida is
        /// saved.
        /// </summary>
        int IdGrupoMedidasElegido;
        /// <summary>
        /// Name of the currently selected measure group, copied here by BtnNuevaMedida_Click just
        /// before it opens the add screen.
        /// </summary>
        public static string GrupoMedida;
        /// <summary>
        /// Text to select after the timer rebuilds a spinner. A null value is turned into "" before
        /// the lookup.
        /// </summary>
        public static string bUltimoAlta;
        /// <summary>
        /// Fills the form in one pass over a single connection. Each list is queried into a
        /// DataTable, joined with '|' and split back into a string array for an ArrayAdapter, and
        /// then given a selection: in edit mode the selected article's own value, in new mode a
        /// fixed or first entry. Any exception in the block shows one error dialog and stops the
        /// loading at that point. The timer wiring and the measure-group listener are attached
        /// after the try, so they run even when loading fails.
        /// </summary>
        protected override void OnCreate(Bundle savedInstanceState)
        {
            // Reset before the listener is attached at the end of this method, so that the first
            // selection event counts as the initial one.
            PrimerInicio = 0;
            SetContentView(Resource.Layout.SubArticuloTermArticulo);
            base.OnCreate(savedInstanceState);
            this.spnRubro = FindViewById<Spinner>(Resource.Id.spnRubro);
            this.spnFamilia = FindViewById<Spinner>(Resource.Id.spnFamilia);
            this.spnProveedores = FindViewById<Spinner>(Resource.Id.spnProveedores);
            this.spnIVA = FindViewById<Spinner>(Resource.Id.spnIVA);
            this.spnGrupóMedida = FindViewById<Spinner>(Resource.Id.spnGrupóMedida);
            this.spnMedida = FindViewById<Spinner>(Resource.Id.spnMedida);
            this.spnColor = FindViewById<Spinner>(Resource.Id.spnColor);
            this.txtCodigoArticulo = FindViewById<EditText>(Resource.Id.txtCodigoArticulo);
            this.txtArticulo = FindViewById<EditText>(Resource.Id.txtArticulo);
            this.txtStockActual = FindViewById<EditText>(Resource.Id.txtStockActual);
            this.txtStockMinimo = FindViewById<EditText>(Resource.Id.txtStockMinimo);
            this.txtStockMaximo = FindViewById<EditText>(Resource.Id.txtStockMaximo);
            this.txtPrecioCosto = FindViewById<EditText>(Resource.Id.txtPrecioCosto);
            this.txtPrecioVenta = FindViewById<EditText>(Resource.Id.txtPrecioVenta);
            this.txtPrecioPromocion = FindViewById<EditText>(Resource.Id.txtPrecioPromocion);
            this.btnGuardar = FindViewById<Button>(Resource.Id.btnGuardar);
            this.btnGuardar.Click += BtnGuardar_Click;
            this.btnNuevoRubro = FindViewById<Button>(Resource.Id.btnNuevoRubro);
            this.btnNuevoRubro.Click += BtnNuevoRubro_Click;
            this.btnNuevaFamilia = FindViewById<Button>(Resource.Id.btnNuevaFamilia);
            this.btnNuevaFamilia.Click += BtnNuevaFamilia_Click;
            this.btnNueoGrupo = FindViewById<Button>(Resource.Id.btnNueoGrupo);
            this.btnNueoGrupo.Click += BtnNueoGrupo_Click;
            this.btnNuevaMedida = FindViewById<Button>(Resource.Id.btnNuevaMedida);
            this.btnNuevaMedida.Click += BtnNuevaMedida_Click;
            this.btnNuevoColor = FindViewById<Button>(Resource.Id.btnNuevoColor);
            this.btnNuevoColor.Click += BtnNuevoColor_Click;
            // The Done key on the last price field saves directly. Any other editor action is
            // marked unhandled so the keyboard's default behaviour continues.
            this.txtPrecioPromocion.EditorAction += (sender, e) =>
              {
                  // Si se toca el botón Enter del teclado pasa directo a guardar el artículo
                  if (e.ActionId == Android.Views.InputMethods.ImeAction.Done)
                  {
                      // PerformClick goes through BtnGuardar_Click, including its one-second
                      // repeat guard, so Done pressed right after another button press is ignored.
                      this.btnGuardar.PerformClick();
                  }
                  else
                  {
                      e.Handled = false;
                  }
              };


            // New empty static tables on each creation, so rows loaded by an earlier instance of
            // this screen are not appended to or shown again.
            dtRubro = new DataTable();
            dtFamilia = new DataTable();
            dtGrupoMedida = new DataTable();
            dtMedida = new DataTable();
            dtColor = new DataTable();

            // Adapters are cleared first, so a spinner whose query fails below is left empty
            // rather than showing an older list.
            this.spnRubro.Adapter = null;
            this.spnMedida.Adapter = null;
            this.spnGrupóMedida.Adapter = null;
            this.spnFamilia.Adapter = null;
            this.spnColor.Adapter = null;

            try {
                using (var conex = new SqlConnection(conexion.cnnBaseActiva))
                {
                    conex.Open();


                        // -1 means no row of the search results is selected, so the else branch
                        // prepares a blank article. Any other value is used as a row index into
                        // TermBusqueda.dtBuscarArticulo, and every field below reads from that
                        // row.
                        if (!TermBusqueda.iPosArticulo.Equals(-1))
                        {
                            // Every cell goes through ToString before conversion, so a DBNull cell
                            // becomes "" and makes Convert throw, which sends control to the catch
                            // below.
                            IdArticulo = Convert.ToInt32(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["IdArticulo"].ToString());
                            this.txtCodigoArticulo.Text = TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["CodigoArticulo"].ToString();
                            this.txtArticulo.Text = TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Articulo"].ToString();
                            // Stock values are rounded to two decimals with the default banker's
                            // rounding of Math.Round for decimals. For example, 12.345 shows as
                            // "12.34" and 12.355 as "12.36".
                            this.txtStockActual.Text = Convert.ToString(Math.Round(Convert.ToDecimal(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["StockActual"].ToString()), 2));
                            this.txtStockMinimo.Text = Convert.ToString(Math.Round(Convert.ToDecimal(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["StockMinimo"].ToString()), 2));
                            this.txtStockMaximo.Text = Convert.ToString(Math.Round(Convert.ToDecimal(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["StockMaximo"].ToString()), 2));
                            // Prices use the C2 format, which adds the current culture's currency
                            // symbol and two decimals. ValidarCampos and the save path later strip
                            // only '$' characters before parsing these strings back.
                            this.txtPrecioCosto.Text = string.Format("{0:C2}", Math.Round(Convert.ToDecimal(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["PrecioCosto"].ToString()), 2));
                            this.txtPrecioVenta.Text = string.Format("{0:C2}", Math.Round(Convert.ToDecimal(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["PrecioVenta"].ToString()), 2));
                            this.txtPrecioPromocion.Text = string.Format("{0:C2}", Math.Round(Convert.ToDecimal(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["PrecioPromocion"].ToString()), 2));

                            SqlCommand cmdRubro = new SqlCommand();
                            cmdRubro.Connection = conex;
                            cmdRubro.CommandType = CommandType.Text;
                            SqlDataAdapter daRubro = new SqlDataAdapter();
                            // Fills the static dtRubro, which the timer handler later reads when a
                            // new category is added.
                            cmdRubro.CommandText = "Select Rubro FROM Rubros order by Rubro";
                            daRubro.SelectCommand = cmdRubro;
                            daRubro.Fill(dtRubro);
                            string sRubros = "";
                            // Joins the names with '|' separators. For example, rows "Bebidas",
                            // "Limpieza", "Varios" become "Bebidas|Limpieza|Varios", and the split
                            // below turns that back into three entries. A name that itself
                            // contains '|' would come out as separate entries.
                            for (int i = 0; i < dtRubro.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sRubros += dtRubro.Rows[i]["Rubro"].ToString();
                                }
                                else
                                {
                                    sRubros = sRubros + "|" + dtRubro.Rows[i]["Rubro"].ToString();
                                }

                            }
                            // With no rows the joined string is "", and splitting it gives one
                            // empty entry. The spinner therefore still has one blank item instead
                            // of being empty.
                            string[] lRubros = sRubros.Trim().Split('|');

                            var adapterRubro = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lRubros);
                            adapterRubro.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnRubro.Adapter = adapterRubro;
                            // Selects the article's stored category by text. GetPosition returns
                            // -1 when that text is not among the loaded names.
                            this.spnRubro.SetSelection(adapterRubro.GetPosition(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Rubro"].ToString()));

                            SqlCommand cmdFamilia = new SqlCommand();
                            cmdFamilia.Connection = conex;
                            cmdFamilia.CommandType = CommandType.Text;
                            SqlDataAdapter daFamilia = new SqlDataAdapter();
                            cmdFamilia.CommandText = "Select Familia FROM Familias order by Familia";
                            daFamilia.SelectCommand = cmdFamilia;
                            daFamilia.Fill(dtFamilia);
                            string sFamilias = "";
                            for (int i = 0; i < dtFamilia.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sFamilias += dtFamilia.Rows[i]["Familia"].ToString();
                                }
                                else
                                {
                                    sFamilias = sFamilias + "|" + dtFamilia.Rows[i]["Familia"].ToString();
                                }

                            }
                            string[] lFamilias = sFamilias.Trim().Split('|');

                            var adapterFamilia = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lFamilias);
                            adapterFamilia.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnFamilia.Adapter = adapterFamilia;
                            this.spnFamilia.SetSelection(adapterFamilia.GetPosition(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Familia"].ToString()));

                            // Suppliers and tax rates go into local tables. No static copy is
                            // kept, and the timer handler has no branch for them.
                            SqlCommand cmdProveedor = new SqlCommand();
                            cmdProveedor.Connection = conex;
                            cmdProveedor.CommandType = CommandType.Text;
                            DataTable dtProveedor = new DataTable();
                            SqlDataAdapter daProveedor = new SqlDataAdapter();
                            cmdProveedor.CommandText = "Select RazonSocial FROM Proveedores order by RazonSocial";
                            daProveedor.SelectCommand = cmdProveedor;
                            daProveedor.Fill(dtProveedor);
                            string sProveedores = "";
                            for (int i = 0; i < dtProveedor.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sProveedores += dtProveedor.Rows[i]["RazonSocial"].ToString();
                                }
                                else
                                {
                                    sProveedores = sProveedores + "|" + dtProveedor.Rows[i]["RazonSocial"].ToString();
                                }
                            }

                            string[] lProveedores = sProveedores.Trim().Split('|');

                            var adapterProveedor = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lProveedores);
                            adapterProveedor.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnProveedores.Adapter = adapterProveedor;
                            this.spnProveedores.SetSelection(adapterProveedor.GetPosition(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["RazonSocial"].ToString()));

                            SqlCommand cmdIVA = new SqlCommand();
                            cmdIVA.Connection = conex;
                            cmdIVA.CommandType = CommandType.Text;
                            DataTable dtIVA = new DataTable();
                            SqlDataAdapter daIVA = new SqlDataAdapter();
                            // The IVA texts shown here must match the literal strings that
                            // BtnGuardar_Click compares ("No Gravado", "Exento", "0%", "10,50%",
                            // "21%", "27%"), because saving maps the selected text to an id and a
                            // percentage.
                            cmdIVA.CommandText = "Select IVA FROM IVA order by IVA";
                            daIVA.SelectCommand = cmdIVA;
                            daIVA.Fill(dtIVA);
                            string sIVA = "";
                            for (int i = 0; i < dtIVA.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sIVA += dtIVA.Rows[i]["IVA"].ToString();
                                }
                                else
                                {
                                    sIVA = sIVA + "|" + dtIVA.Rows[i]["IVA"].ToString();
                                }
                            }

                            string[] lIVA = sIVA.Trim().Split('|');

                            var adapterIVA = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lIVA);
                            adapterIVA.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnIVA.Adapter = adapterIVA;
                            this.spnIVA.SetSelection(adapterIVA.GetPosition(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["IVA"].ToString()));


                            SqlCommand cmdGrupoMedida = new SqlCommand();
                            cmdGrupoMedida.Connection = conex;
                            cmdGrupoMedida.CommandType = CommandType.Text;
                            SqlDataAdapter daGrupoMedida = new SqlDataAdapter();
                            // IdGrupoMedidas is fetched with each name, but only the names reach
                            // the spinner. The ids stay in the static dtGrupoMedida.
                            cmdGrupoMedida.CommandText = "Select IdGrupoMedidas,Nombre From GrupoMedidas order by Nombre";
                            daGrupoMedida.SelectCommand = cmdGrupoMedida;
                            daGrupoMedida.Fill(dtGrupoMedida);
                            string sGrupoMedida = "";
                            for (int i = 0; i < dtGrupoMedida.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sGrupoMedida += dtGrupoMedida.Rows[i]["Nombre"].ToString();

                                }
                                else
                                {
                                    sGrupoMedida = sGrupoMedida + "|" + dtGrupoMedida.Rows[i]["Nombre"].ToString();
                                }
                            }

                            string[] lGrupoMedida = sGrupoMedida.Trim().Split('|');

                            var adapterGrupoMedida = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lGrupoMedida);
                            adapterGrupoMedida.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnGrupóMedida.Adapter = adapterGrupoMedida;
                            // Selects the article's group by the "Nombre" column of the search
                            // row, which holds the group name.
                            this.spnGrupóMedida.SetSelection(adapterGrupoMedida.GetPosition(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Nombre"].ToString()));

                            SqlCommand cmdMedida = new SqlCommand();
                            cmdMedida.Connection = conex;
                            cmdMedida.CommandType = CommandType.Text;
                            SqlDataAdapter daMedida = new SqlDataAdapter();
                            // The measure list is limited to the article's own group, and that
                            // group id is kept for the save lookup. This query has no ORDER BY, so
                            // measures appear in whatever order the server returns them.
                            IdGrupoMedidasElegido = Convert.ToInt32(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["IdGrupoMedidas"].ToString());
                            cmdMedida.CommandText = "Select IdMedida,Medida,IdGrupo From Medidas where IdGrupo = @IdGrupo";
                            cmdMedida.Parameters.AddWithValue("@IdGrupo", IdGrupoMedidasElegido);
                            daMedida.SelectCommand = cmdMedida;
                            daMedida.Fill(dtMedida);
                            string sMedida = "";
                            for (int i = 0; i < dtMedida.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sMedida += dtMedida.Rows[i]["Medida"].ToString();
                                }
                                else
                                {
                                    sMedida = sMedida + "|" + dtMedida.Rows[i]["Medida"].ToString();
                                }

                            }

                            string[] lMedida = sMedida.Trim().Split('|');

                            var adapterMedida = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lMedida);
                            adapterMedida.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnMedida.Adapter = adapterMedida;
                            this.spnMedida.SetSelection(adapterMedida.GetPosition(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Medida"].ToString()));


                            SqlCommand cmdColor = new SqlCommand();
                            cmdColor.Connection = conex;
                            cmdColor.CommandType = CommandType.Text;
                            SqlDataAdapter daColor = new SqlDataAdapter();
                            // IdColor is loaded with the names, but the spinner gets only the
                            // names. Saving resolves the id again by querying Colores by name.
                            cmdColor.CommandText = "Select IdColor,Color From Colores order by Color";
                            daColor.SelectCommand = cmdColor;
                            daColor.Fill(dtColor);
                            string sColor = "";
                            for (int i = 0; i < dtColor.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sColor += dtColor.Rows[i]["Color"].ToString();
                                }
                                else
                                {
                                    sColor = sColor + "|" + dtColor.Rows[i]["Color"].ToString();
                                }
                            }

                            string[] lColor = sColor.Trim().Split('|');

                            var adapterColor = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lColor);
                            adapterColor.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnColor.Adapter = adapterColor;
                            this.spnColor.SetSelection(adapterColor.GetPosition(TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Color"].ToString()));
                        }
                        else
                        {
                            // New-article mode: the same lists are loaded but given default
                            // selections, using fixed texts for category, family, supplier and
                            // tax, and the first row for group, measure and colour.
                            SqlCommand cmdRubro = new SqlCommand();
                            cmdRubro.Connection = conex;
                            cmdRubro.CommandType = CommandType.Text;
                            // This local dtRubro, and the local dtFamilia below, are separate from
                            // the static fields of the same name. In this branch the static
                            // category and family tables therefore stay as the empty instances
                            // created above.
                            DataTable dtRubro = new DataTable();
                            SqlDataAdapter daRubro = new SqlDataAdapter();
                            cmdRubro.CommandText = "Select Rubro FROM Rubros order by Rubro";
                            daRubro.SelectCommand = cmdRubro;
                            daRubro.Fill(dtRubro);
                            string sRubros = "";
                            for (int i = 0; i < dtRubro.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sRubros += dtRubro.Rows[i]["Rubro"].ToString();
                                }
                                else
                                {
                                    sRubros = sRubros + "|" + dtRubro.Rows[i]["Rubro"].ToString();
                                }

                            }
                            string[] lRubros = sRubros.Trim().Split('|');

                            var adapterRubro = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lRubros);
                            adapterRubro.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnRubro.Adapter = adapterRubro;
                            // Preselects the literal "Sin rubro". If no category has that exact
                            // name, GetPosition returns -1.
                            this.spnRubro.SetSelection(adapterRubro.GetPosition("Sin rubro"));

                            SqlCommand cmdFamilia = new SqlCommand();
                            cmdFamilia.Connection = conex;
                            cmdFamilia.CommandType = CommandType.Text;
                            DataTable dtFamilia = new DataTable();
                            SqlDataAdapter daFamilia = new SqlDataAdapter();
                            cmdFamilia.CommandText = "Select Familia FROM Familias order by Familia";
                            daFamilia.SelectCommand = cmdFamilia;
                            daFamilia.Fill(dtFamilia);
                            string sFamilias = "";
                            for (int i = 0; i < dtFamilia.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sFamilias += dtFamilia.Rows[i]["Familia"].ToString();
                                }
                                else
                                {
                                    sFamilias = sFamilias + "|" + dtFamilia.Rows[i]["Familia"].ToString();
                                }

                            }
                            string[] lFamilias = sFamilias.Trim().Split('|');

                            var adapterFamilia = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lFamilias);
                            adapterFamilia.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnFamilia.Adapter = adapterFamilia;
                            this.spnFamilia.SetSelection(adapterFamilia.GetPosition("Sin familia"));

                            SqlCommand cmdProveedor = new SqlCommand();
                            cmdProveedor.Connection = conex;
                            cmdProveedor.CommandType = CommandType.Text;
                            DataTable dtProveedor = new DataTable();
                            SqlDataAdapter daProveedor = new SqlDataAdapter();
                            cmdProveedor.CommandText = "Select RazonSocial FROM Proveedores order by RazonSocial";
                            daProveedor.SelectCommand = cmdProveedor;
                            daProveedor.Fill(dtProveedor);
                            string sProveedores = "";
                            for (int i = 0; i < dtProveedor.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sProveedores += dtProveedor.Rows[i]["RazonSocial"].ToString();
                                }
                                else
                                {
                                    sProveedores = sProveedores + "|" + dtProveedor.Rows[i]["RazonSocial"].ToString();
                                }
                            }

                            string[] lProveedores = sProveedores.Trim().Split('|');

                            var adapterProveedor = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lProveedores);
                            adapterProveedor.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnProveedores.Adapter = adapterProveedor;
                            // Preselects the literal "Proveedor 0" by text, in the same way as the
                            // other defaults.
                            this.spnProveedores.SetSelection(adapterProveedor.GetPosition("Proveedor 0"));

                            SqlCommand cmdIVA = new SqlCommand();
                            cmdIVA.Connection = conex;
                            cmdIVA.CommandType = CommandType.Text;
                            DataTable dtIVA = new DataTable();
                            SqlDataAdapter daIVA = new SqlDataAdapter();
                            cmdIVA.CommandText = "Select IVA FROM IVA order by IVA";
                            daIVA.SelectCommand = cmdIVA;
                            daIVA.Fill(dtIVA);
                            string sIVA = "";
                            for (int i = 0; i < dtIVA.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sIVA += dtIVA.Rows[i]["IVA"].ToString();
                                }
                                else
                                {
                                    sIVA = sIVA + "|" + dtIVA.Rows[i]["IVA"].ToString();
                                }
                            }

                            string[] lIVA = sIVA.Trim().Split('|');

                            var adapterIVA = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lIVA);
                            adapterIVA.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnIVA.Adapter = adapterIVA;
                            // Preselects "21%", one of the texts that the save mapping recognises.
                            this.spnIVA.SetSelection(adapterIVA.GetPosition("21%"));

                            SqlCommand cmdGrupoMedida = new SqlCommand();
                            cmdGrupoMedida.Connection = conex;
                            cmdGrupoMedida.CommandType = CommandType.Text;
                            SqlDataAdapter daGrupoMedida = new SqlDataAdapter();
                            cmdGrupoMedida.CommandText = "Select IdGrupoMedidas,Nombre From GrupoMedidas order by Nombre";
                            daGrupoMedida.SelectCommand = cmdGrupoMedida;
                            daGrupoMedida.Fill(dtGrupoMedida);
                            string sGrupoMedida = "";
                            // Defaults for an empty group table: the name "-" and the id "0". With
                            // no groups, the measure query below therefore filters on IdGrupo 0.
                            string sGrupoMedidaElegido = "-";
                            string sIdGrupoMedidaPrimero = "0";
                            for (int i = 0; i < dtGrupoMedida.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    // Only the first row (alphabetically first name) is captured,
                                    // both as the default selection and as the group whose
                                    // measures are loaded.
                                    sIdGrupoMedidaPrimero = dtGrupoMedida.Rows[i]["IdGrupoMedidas"].ToString();
                                    sGrupoMedidaElegido = dtGrupoMedida.Rows[i]["Nombre"].ToString();
                                    sGrupoMedida += dtGrupoMedida.Rows[i]["Nombre"].ToString();

                                }
                                else
                                {
                                    sGrupoMedida = sGrupoMedida + "|" + dtGrupoMedida.Rows[i]["Nombre"].ToString();
                                }
                            }

                            string[] lGrupoMedida = sGrupoMedida.Trim().Split('|');

                            var adapterGrupoMedida = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lGrupoMedida);
                            adapterGrupoMedida.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnGrupóMedida.Adapter = adapterGrupoMedida;
                            this.spnGrupóMedida.SetSelection(adapterGrupoMedida.GetPosition(sGrupoMedidaElegido));

                            SqlCommand cmdMedida = new SqlCommand();
                            cmdMedida.Connection = conex;
                            cmdMedida.CommandType = CommandType.Text;
                            SqlDataAdapter daMedida = new SqlDataAdapter();
                            // Sets the working group to the first group, so the measure spinner
                            // and a later save agree on which group's measures are in play.
                            IdGrupoMedidasElegido = Convert.ToInt32(sIdGrupoMedidaPrimero);
                            cmdMedida.CommandText = "Select IdMedida,Medida,IdGrupo From Medidas where IdGrupo = @IdGrupo";
                            cmdMedida.Parameters.AddWithValue("@IdGrupo", IdGrupoMedidasElegido);
                            daMedida.SelectCommand = cmdMedida;
                            daMedida.Fill(dtMedida);
                            string sMedida = "";
                            // Despite its name, this holds the first measure returned, not the
                            // last; "-" remains only when the group has no measures.
                            string sMedidaUltima = "-";
                            for (int i = 0; i < dtMedida.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {

                                    sMedidaUltima = dtMedida.Rows[i]["Medida"].ToString();
                                    sMedida += dtMedida.Rows[i]["Medida"].ToString();
                                }
                                else
                                {
                                    sMedida = sMedida + "|" + dtMedida.Rows[i]["Medida"].ToString();
                                }

                            }

                            string[] lMedida = sMedida.Trim().Split('|');

                            var adapterMedida = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lMedida);
                            adapterMedida.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnMedida.Adapter = adapterMedida;
                            this.spnMedida.SetSelection(adapterMedida.GetPosition(sMedidaUltima));

                            SqlCommand cmdColor = new SqlCommand();
                            cmdColor.Connection = conex;
                            cmdColor.CommandType = CommandType.Text;
                            SqlDataAdapter daColor = new SqlDataAdapter();
                            cmdColor.CommandText = "Select IdColor,Color From Colores order by Color";
                            daColor.SelectCommand = cmdColor;
                            daColor.Fill(dtColor);
                            string sColor = "";
                            string sColorUltimo = "-";
                            for (int i = 0; i < dtColor.Rows.Count; i++)
                            {
                                if (i.Equals(0))
                                {
                                    sColorUltimo = dtColor.Rows[i]["Color"].ToString();
                                    sColor += dtColor.Rows[i]["Color"].ToString();
                                }
                                else
                                {
                                    sColor = sColor + "|" + dtColor.Rows[i]["Color"].ToString();
                                }
                            }

                            string[] lColor = sColor.Trim().Split('|');

                            var adapterColor = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lColor);
                            adapterColor.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                            this.spnColor.Adapter = adapterColor;
                            this.spnColor.SetSelection(adapterColor.GetPosition(sColorUltimo));
                        }
                        // Explicit close; the using block would also dispose the connection on
                        // leaving it.
                        conex.Close();
                }
            } catch (Exception )
            {
                 // Reached on a connection failure or on any exception in the loading above, such
                 // as a failed conversion of a search-row cell. Spinners filled before the failure
                 // keep their adapters. The dialog is configured through Mensaje's static fields,
                 // and the message text is reset after Show is called.
                 Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                  Mensaje.sTitulo = "Error al conectarse con la base de datos";
                  Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                  Mensaje mensaje = new Mensaje();
                  mensaje.Show(tran, "dialog fragment");
                  Mensaje.sMensaje = ""; 
            }
                // Timer wiring: disabled until a "new" button enables it, 200 ms between ticks.
                // The Elapsed handler is attached once per activity instance.
                bAlta = false;
                tmrAlta.Enabled = false;
                tmrAlta.Interval = 200;
                tmrAlta.Elapsed += TmrAlta_Elapsed;
            // Attached last, so the measure-group spinner already has its adapter and selection
            // when events begin arriving.
            this.spnGrupóMedida.ItemSelected += spinner_ItemSelected;
        }
        /// <summary>
        /// Reloads the measure list for the group the user picks. It resolves the picked name to
        /// IdGrupoMedidas with a query, updates IdGrupoMedidasElegido, fills the static dtMedida
        /// and rebuilds spnMedida, selecting the first measure. Database errors show a dialog and
        /// leave the measure spinner empty.
        /// </summary>
        void spinner_ItemSelected(object sender, AdapterView.ItemSelectedEventArgs e)
        {
            // The first call only increments the counter, because OnCreate already loaded the
            // measures for the initial group. Every later call reloads the list, even when the
            // same group is picked again.
            if (PrimerInicio != 0)
            {
                PrimerInicio++;

                // The old list is discarded before the query, so any failure below leaves an empty
                // measure spinner rather than measures from the previous group.
                dtMedida = new DataTable();
                this.spnMedida.Adapter = null;
                Spinner spinner = (Spinner)sender;

                using (var conex = new SqlConnection(conexion.cnnBaseActiva))
                {
                    try
                    {
                        conex.Open();
                    }
                    catch (Exception)
                    {
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Error al conectarse con la base de datos";
                        Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                        Mensaje mensaje = new Mensaje();
                        mensaje.Show(tran, "dialog fragment");
                        Mensaje.sMensaje = "";
                        // Leaves without a measure list; ValidarCampos later needs a selected
                        // measure before saving.
                        return;
                    }

                    // The spinner holds only names, so the group id has to be looked up again by
                    // that name.
                    string sNombreGrupo = Convert.ToString(spinner.GetItemAtPosition(e.Position));
                    DataTable dt = new DataTable();

                    SqlCommand cmd = new SqlCommand();
                    cmd.Connection = conex;
                    cmd.CommandType = CommandType.Text;

                    SqlDataAdapter da = new SqlDataAdapter();

                    cmd.CommandText = "Select IdGrupoMedidas,Nombre From GrupoMedidas where Nombre = @Nombre";
                    cmd.Parameters.AddWithValue("@Nombre", sNombreGrupo);


                    da.SelectCommand = cmd;
                    da.Fill(dt);



                    // If no group matches the name, nothing is loaded and IdGrupoMedidasElegido
                    // keeps its previous value. If several groups share the name, the first row
                    // returned wins.
                    if (dt.Rows.Count > 0)
                    {

                        SqlCommand cmdMedida = new SqlCommand();
                        cmdMedida.Connection = conex;
                        cmdMedida.CommandType = CommandType.Text;
                        SqlDataAdapter daMedida = new SqlDataAdapter();
                        // Updated before the measures are queried, so a later save resolves
                        // measures within this newly chosen group.
                        IdGrupoMedidasElegido = Convert.ToInt32(dt.Rows[0]["IdGrupoMedidas"].ToString());
                        cmdMedida.CommandText = "Select IdMedida,Medida,IdGrupo From Medidas where IdGrupo = @IdGrupo";
                        cmdMedida.Parameters.AddWithValue("@IdGrupo", IdGrupoMedidasElegido);
                        daMedida.SelectCommand = cmdMedida;
                        daMedida.Fill(dtMedida);
                        string sMedida = "";
                        string sMedidaUltima = "-";
                        for (int i = 0; i < dtMedida.Rows.Count; i++)
                        {
                            if (i.Equals(0))
                            {
                                sMedidaUltima = dtMedida.Rows[i]["Medida"].ToString();
                                sMedida += dtMedida.Rows[i]["Medida"].ToString();
                            }
                            else
                            {
                                sMedida = sMedida + "|" + dtMedida.Rows[i]["Medida"].ToString();
                            }

                        }

                        string[] lMedida = sMedida.Trim().Split('|');

                        var adapterMedida = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lMedida);
                        adapterMedida.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);
                        this.spnMedida.Adapter = adapterMedida;
                        // Selects the first measure of the group ("-" when the group has none,
                        // which matches no entry).
                        this.spnMedida.SetSelection(adapterMedida.GetPosition(sMedidaUltima));
                    }


                    conex.Close();
                }


            }
            else {
                PrimerInicio++;
            }


        }

        /// <summary>
        /// Runs on every 200 ms tick while the timer is enabled, and does nothing until bAlta is
        /// true. It then stops the timer and, on the UI thread, rebuilds the single spinner named
        /// by bFormularioAlta from its static DataTable, selecting bUltimoAlta.
        /// </summary>
        private void TmrAlta_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bAlta)
            {
                // The timer is stopped and the flag cleared before the UI work is posted, so the
                // next tick cannot queue a second rebuild for the same addition.
                tmrAlta.Enabled = false;
                bAlta = false;

                // Needed because Elapsed fires on a thread-pool thread, while adapters and
                // selections may only be changed on the UI thread.
                RunOnUiThread(() =>
                {
                    // Each branch reads only the static table for its spinner. No query runs here,
                    // so the list shows exactly the rows that table holds at this moment.
                    if (bFormularioAlta == "Rubro")
                    {
                        string sRubros = "";
                        for (int i = 0; i < dtRubro.Rows.Count; i++)
                        {
                            if (i.Equals(0))
                            {
                                sRubros += dtRubro.Rows[i]["Rubro"].ToString();
                            }
                            else
                            {
                                sRubros = sRubros + "|" + dtRubro.Rows[i]["Rubro"].ToString();
                            }



                        }

                        string[] lRubros = sRubros.Trim().Split('|');

                        var adapterRubro = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lRubros);
                        adapterRubro.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

                        // The adapter is cleared before the new one is set, so the spinner drops
                        // its old items before showing the rebuilt list.
                        this.spnRubro.Adapter = null;

                        this.spnRubro.Adapter = adapterRubro;
                        // Selects the newly added entry by its text. If bUltimoAlta is null or not
                        // in the list, GetPosition gets "" or the missing text and returns -1.
                        this.spnRubro.SetSelection(adapterRubro.GetPosition(bUltimoAlta ?? ""));
                    }
                    else if (bFormularioAlta == "Familia")
                    {
                        string sFamilias = "";
                        for (int i = 0; i < dtFamilia.Rows.Count; i++)
                        {
                            if (i.Equals(0))
                            {
                                sFamilias += dtFamilia.Rows[i]["Familia"].ToString();
                            }
                            else
                            {
                                sFamilias = sFamilias + "|" + dtFamilia.Rows[i]["Familia"].ToString();
                            }
                        }

                        string[] lFamilias = sFamilias.Trim().Split('|');

                        var adapterFamilia = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lFamilias);
                        adapterFamilia.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

                        this.spnFamilia.Adapter = null;
                        this.spnFamilia.Adapter = adapterFamilia;
                        this.spnFamilia.SetSelection(adapterFamilia.GetPosition(bUltimoAlta ?? ""));
                    }
                    else if (bFormularioAlta == "Medida")
                    {
                        string sMedida = "";
                        for (int i = 0; i < dtMedida.Rows.Count; i++)
                        {
                            if (i.Equals(0))
                            {
                                sMedida += dtMedida.Rows[i]["Medida"].ToString();
                            }
                            else
                            {
                                sMedida = sMedida + "|" + dtMedida.Rows[i]["Medida"].ToString();
                            }
                        }

                        string[] lMedida = sMedida.Trim().Split('|');

                        var adapterMedida = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lMedida);
                        adapterMedida.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

                        this.spnMedida.Adapter = null;
                        this.spnMedida.Adapter = adapterMedida;
                        this.spnMedida.SetSelection(adapterMedida.GetPosition(bUltimoAlta ?? ""));
                    }
                    else if (bFormularioAlta == "GrupoMedida")
                    {
                        string sGrupoMedida = "";
                        for (int i = 0; i < dtGrupoMedida.Rows.Count; i++)
                        {
                            if (i.Equals(0))
                            {
                                sGrupoMedida += dtGrupoMedida.Rows[i]["Nombre"].ToString();
                            }
                            else
                            {
                                sGrupoMedida = sGrupoMedida + "|" + dtGrupoMedida.Rows[i]["Nombre"].ToString();
                            }
                        }

                        string[] lGrupoMedida = sGrupoMedida.Trim().Split('|');

                        var adapterGrupoMedida = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lGrupoMedida);
                        adapterGrupoMedida.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

                        this.spnGrupóMedida.Adapter = null;
                        this.spnGrupóMedida.Adapter = adapterGrupoMedida;
                        this.spnGrupóMedida.SetSelection(adapterGrupoMedida.GetPosition(bUltimoAlta ?? ""));
                    }
                    else if (bFormularioAlta == "Color")
                    {
                        string sColor = "";
                        for (int i = 0; i < dtColor.Rows.Count; i++)
                        {
                            if (i.Equals(0))
                            {
                                sColor += dtColor.Rows[i]["Color"].ToString();
                            }
                            else
                            {
                                sColor = sColor + "|" + dtColor.Rows[i]["Color"].ToString();
                            }
                        }

                        string[] lColor = sColor.Trim().Split('|');

                        var adapterColor = new ArrayAdapter<string>(this, Resource.Layout.spinner_item, lColor);
                        adapterColor.SetDropDownViewResource(Android.Resource.Layout.SimpleSpinnerDropDownItem);

                        this.spnColor.Adapter = null;
                        this.spnColor.Adapter = adapterColor;
                        this.spnColor.SetSelection(adapterColor.GetPosition(bUltimoAlta ?? ""));
                    }
                }
                    );


            }
        }

        /// <summary>
        /// One click time is shared by every button, and by every instance because the field is
        /// static. For example, a save press at 5,000 ms blocks a "new colour" press at 5,600 ms
        /// but lets one through at 6,100 ms.
        /// </summary>
        private static long lUltimoClick = 0;

        /// <summary>
        /// Opens the add screen for a colour and arms the timer that will rebuild spnColor once
        /// bAlta is set.
        /// </summary>
        private void BtnNuevoColor_Click(object sender, EventArgs e)
        {
            // Ignores presses less than one second after the last accepted one. This check covers
            // all buttons, because they share lUltimoClick.
            if ((Android.OS.SystemClock.ElapsedRealtime() - lUltimoClick) < 1000)
            {
                return;
            }
            lUltimoClick = Android.OS.SystemClock.ElapsedRealtime();
            bFormularioAlta = "Color";
            StartActivity(new Android.Content.Intent(this, typeof(subArticulos.TermAltaRubroFamilia)));
            // StartActivity returns immediately, so the timer starts ticking while the add screen
            // is still open. Its ticks are idle until bAlta turns true.
            tmrAlta.Enabled = true;
        }

        private void BtnNuevaMedida_Click(object sender, EventArgs e)
        {
            if ((Android.OS.SystemClock.ElapsedRealtime() - lUltimoClick) < 1000)
            {
                return;
            }
            lUltimoClick = Android.OS.SystemClock.ElapsedRealtime();
            bFormularioAlta = "Medida";
            // Publishes the selected group name before opening the add screen. SelectedItem is
            // null if the group spinner has no adapter, and ToString would then throw.
            GrupoMedida = this.spnGrupóMedida.SelectedItem.ToString();
            StartActivity(new Android.Content.Intent(this, typeof(subArticulos.TermAltaRubroFamilia)));
            tmrAlta.Enabled = true;
        }
        /// <summary>
        /// Opens the add screen for a new measure group; on completion the timer rebuilds
        /// spnGrupóMedida from dtGrupoMedida.
        /// </summary>
        private void BtnNueoGrupo_Click(object sender, EventArgs e)
        {
            if ((Android.OS.SystemClock.ElapsedRealtime() - lUltimoClick) < 1000)
            {
                return;
            }
            lUltimoClick = Android.OS.SystemClock.ElapsedRealtime();
            bFormularioAlta = "GrupoMedida";
            StartActivity(new Android.Content.Intent(this, typeof(subArticulos.TermAltaRubroFamilia)));
            tmrAlta.Enabled = true;
        }
        /// <summary>
        /// Opens the add screen for a new family; on completion the timer rebuilds spnFamilia from
        /// dtFamilia.
        /// </summary>
        private void BtnNuevaFamilia_Click(object sender, EventArgs e)
        {
            if ((Android.OS.SystemClock.ElapsedRealtime() - lUltimoClick) < 1000)
            {
                return;
            }
            lUltimoClick = Android.OS.SystemClock.ElapsedRealtime();
            bFormularioAlta = "Familia";
            StartActivity(new Android.Content.Intent(this, typeof(subArticulos.TermAltaRubroFamilia)));
            tmrAlta.Enabled = true;

        }
        /// <summary>
        /// Opens the add screen for a new category; on completion the timer rebuilds spnRubro from
        /// dtRubro.
        /// </summary>
        private void BtnNuevoRubro_Click(object sender, EventArgs e)
        {
            if ((Android.OS.SystemClock.ElapsedRealtime() - lUltimoClick) < 1000)
            {
                return;
            }
            lUltimoClick = Android.OS.SystemClock.ElapsedRealtime();
            bFormularioAlta = "Rubro";
            StartActivity(new Android.Content.Intent(this, typeof(subArticulos.TermAltaRubroFamilia)));
            tmrAlta.Enabled = true;

        }
        /// <summary>
        /// Saves the form. After the repeat guard and ValidarCampos, it opens one connection and
        /// turns each spinner's text into an id with its own query. It then runs ModificarArticulo
        /// in edit mode, or, in new mode, checks the user's permission and that the code is unused
        /// before running AgregarArticulo. Success writes audit records and closes the screen;
        /// failures show a Mensaje dialog.
        /// </summary>
        private void BtnGuardar_Click(object sender, EventArgs e)
        {
            if ((Android.OS.SystemClock.ElapsedRealtime() - lUltimoClick) < 1000)
            {
                return;
            }
            lUltimoClick = Android.OS.SystemClock.ElapsedRealtime();
            // ValidarCampos also rewrites the text fields: it trims them, removes '$' and fills
            // defaults. The parsing below depends on the text as it leaves that method.
            bool bDatosCorrectos = this.ValidarCampos();


            if (bDatosCorrectos)
            {
                try
                {
                    // The outer catch turns any failure not handled inside into one dialog that
                    // shows up to 150 characters of the exception text.
                    using (var conex = new SqlConnection(conexion.cnnBaseActiva))
                    {
                        try
                        {
                            conex.Open();
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                            Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                            Mensaje.sTitulo = "Error en la conexión";

                            Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                            Mensaje mensaje = new Mensaje();
                            mensaje.Show(tran, "dialog fragment");
                            Mensaje.sMensaje = "";
                            return;
                        }




                        // Same edit/new switch as in OnCreate, so a screen opened for a search row
                        // always updates that row.
                        if (!TermBusqueda.iPosArticulo.Equals(-1))
                        {
                            // Parameters are added by name, so their order does not matter. Every
                            // name the procedure requires must still be present.
                            SqlCommand cmd = new SqlCommand("ModificarArticulo", conex);
                            cmd.CommandType = CommandType.StoredProcedure;


                            cmd.Parameters.Add("@IdArticulo", System.Data.SqlDbType.BigInt).Value = IdArticulo;
                            cmd.Parameters.Add("@CodigoArticulo", System.Data.SqlDbType.VarChar).Value = txtCodigoArticulo.Text;
                            cmd.Parameters.Add("@Articulo", System.Data.SqlDbType.VarChar).Value = txtArticulo.Text;
                            // The full article name is sent as the same text as the short name.
                            cmd.Parameters.Add("@ArticuloCompleto", System.Data.SqlDbType.VarChar).Value = txtArticulo.Text;

                            // Maps the tax text to a fixed id and percentage, for example "10,50%"
                            // gives id 4 and 10.50. Text that matches none of the six strings adds
                            // neither @IdIVA nor @PorcentajeIVA.
                            if (this.spnIVA.SelectedItem.ToString().Equals("No Gravado"))
                            {
                                cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 1;
                                cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 0;
                            }
                            else if (this.spnIVA.SelectedItem.ToString().Equals("Exento"))
                            {
                                cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 2;
                                cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 0;
                            }
                            else if (this.spnIVA.SelectedItem.ToString().Equals("0%"))
                            {
                                cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 3;
                                cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 0;
                            }
                            else if (this.spnIVA.SelectedItem.ToString().Equals("10,50%"))
                            {
                                cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 4;
                                cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = Convert.ToDecimal(10.50);
                            }
                            else if (this.spnIVA.SelectedItem.ToString().Equals("21%"))
                            {
                                cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 5;
                                cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 21;
                            }
                            else if (this.spnIVA.SelectedItem.ToString().Equals("27%"))
                            {
                                cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 6;
                                cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 27;
                            }


                            // Each spinner text is resolved to its id by name. In this edit branch
                            // a name with no match sends 0 rather than failing.
                            SqlCommand cmdRubro = new SqlCommand();
                            cmdRubro.Connection = conex;
                            cmdRubro.CommandType = CommandType.Text;
                            // This local table shadows the static dtRubro. It is replaced with a
                            // new instance before each lookup below, so every query starts from an
                            // empty table and Rows[0] is always that query's own result.
                            DataTable dtRubro = new DataTable();
                            SqlDataAdapter daRubro = new SqlDataAdapter();
                            dtRubro = new DataTable();

                            string sTextoRubro = this.spnRubro.SelectedItem.ToString();
                            cmdRubro.CommandText = "Select IdRubro FROM Rubros where Rubro = @Rubro";
                            cmdRubro.Parameters.AddWithValue("@Rubro", sTextoRubro);
                            daRubro.SelectCommand = cmdRubro;
                            daRubro.Fill(dtRubro);
                            int iIdRubro = 0;
                            if (dtRubro.Rows.Count > 0)
                            {
                                iIdRubro = Convert.ToInt32(dtRubro.Rows[0]["IdRubro"].ToString());
                            }

                            // Parameter names differ in case (@idrubro, @IdColor). SQL Server
                            // matches parameter names without regard to case under the usual
                            // case-insensitive collations.
                            cmd.Parameters.Add("@idrubro", System.Data.SqlDbType.Int).Value = iIdRubro;

                            SqlCommand cmdFamilia = new SqlCommand();
                            cmdFamilia.Connection = conex;
                            cmdFamilia.CommandType = CommandType.Text;
                            SqlDataAdapter daFamilia = new SqlDataAdapter();
                            dtRubro = new DataTable();
                            cmdFamilia.CommandText = "Select IdFamilia FROM Familias where Familia = @Familia";
                            cmdFamilia.Parameters.AddWithValue("@Familia", this.spnFamilia.SelectedItem.ToString());
                            daFamilia.SelectCommand = cmdFamilia;
                            daFamilia.Fill(dtRubro);
                            int iIdFamilia = 0;
                            if (dtRubro.Rows.Count > 0)
                            {
                                iIdFamilia = Convert.ToInt32(dtRubro.Rows[0]["IdFamilia"].ToString());
                            }
                            cmd.Parameters.Add("@idFamilia", System.Data.SqlDbType.Int).Value = iIdFamilia;

                            SqlCommand cmdProveedor = new SqlCommand();
                            dtRubro = new DataTable();
                            cmdProveedor.Connection = conex;
                            cmdProveedor.CommandType = CommandType.Text;
                            SqlDataAdapter daProveedor = new SqlDataAdapter();
                            cmdProveedor.CommandText = "Select idProveedor FROM Proveedores where RazonSocial = @RazonSocial";
                            cmdProveedor.Parameters.AddWithValue("@RazonSocial", this.spnProveedores.SelectedItem.ToString());
                            daProveedor.SelectCommand = cmdProveedor;
                            daProveedor.Fill(dtRubro);
                            int iIdProveedor = 0;
                            if (dtRubro.Rows.Count > 0)
                            {
                                iIdProveedor = Convert.ToInt32(dtRubro.Rows[0]["idProveedor"].ToString());
                            }
                            cmd.Parameters.Add("@idproveedor", System.Data.SqlDbType.Int).Value = iIdProveedor;



                            dtRubro = new DataTable();

                            SqlCommand cmdColor = new SqlCommand();
                            cmdColor.Connection = conex;
                            cmdColor.CommandType = CommandType.Text;
                            SqlDataAdapter daColor = new SqlDataAdapter();
                            cmdColor.CommandText = "Select IdColor FROM Colores where Color = @Color";
                            cmdColor.Parameters.AddWithValue("@Color", this.spnColor.SelectedItem.ToString());
                            daColor.SelectCommand = cmdColor;
                            daColor.Fill(dtRubro);
                            int iIdColor = 0;
                            if (dtRubro.Rows.Count > 0)
                            {
                                iIdColor = Convert.ToInt32(dtRubro.Rows[0]["IdColor"].ToString());
                            }
                            cmd.Parameters.Add("@IdColor", System.Data.SqlDbType.Int).Value = iIdColor;

                            dtRubro = new DataTable();

                            SqlCommand cmdMedida = new SqlCommand();
                            cmdMedida.Connection = conex;
                            cmdMedida.CommandType = CommandType.Text;
                            SqlDataAdapter daMedida = new SqlDataAdapter();
                            // Measures are matched by name and IdGrupoMedidasElegido together,
                            // because the same measure name can exist in several groups.
                            cmdMedida.CommandText = "Select IdMedida FROM Medidas where Medida = @Medida and IdGrupo = @IdGrupo";
                            cmdMedida.Parameters.AddWithValue("@Medida", this.spnMedida.SelectedItem.ToString());
                            cmdMedida.Parameters.AddWithValue("@IdGrupo", IdGrupoMedidasElegido);
                            daMedida.SelectCommand = cmdMedida;
                            daMedida.Fill(dtRubro);
                            int iIdMedida = 0;
                            if (dtRubro.Rows.Count > 0)
                            {
                                iIdMedida = Convert.ToInt32(dtRubro.Rows[0]["IdMedida"].ToString());
                            }
                            cmd.Parameters.Add("@IdMedida", System.Data.SqlDbType.Int).Value = iIdMedida;


                            // The text is already trimmed and checked by ValidarCampos, so these
                            // conversions succeed for anything that passed validation. Values are
                            // rounded to two decimals before sending.
                            cmd.Parameters.Add("@StockActual", System.Data.SqlDbType.Decimal).Value = Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);
                            cmd.Parameters.Add("@stockminimo", System.Data.SqlDbType.Decimal).Value = Math.Round(Convert.ToDecimal(this.txtStockMinimo.Text), 2);
                            cmd.Parameters.Add("@stockmaximo", System.Data.SqlDbType.Decimal).Value = Math.Round(Convert.ToDecimal(this.txtStockMaximo.Text), 2);
                            // Replacing '$' with a space and then trimming removes the symbol
                            // added by the C2 formatting. For example, "$ 150,00" becomes "150,00"
                            // before Convert.ToDecimal parses it.
                            cmd.Parameters.Add("@PrecioCosto", System.Data.SqlDbType.Money).Value = Math.Round(Convert.ToDecimal(this.txtPrecioCosto.Text.Replace('$', ' ').Trim()), 2);
                            cmd.Parameters.Add("@PrecioVenta", System.Data.SqlDbType.Money).Value = Math.Round(Convert.ToDecimal(this.txtPrecioVenta.Text.Replace('$', ' ').Trim()), 2);
                            cmd.Parameters.Add("@PrecioPromocion", System.Data.SqlDbType.Money).Value = Math.Round(Convert.ToDecimal(this.txtPrecioPromocion.Text.Replace('$', ' ').Trim()), 2);
                            cmd.Parameters.Add("@PorUnidad", System.Data.SqlDbType.Money).Value = 0;
                            cmd.Parameters.Add("@Ubicacion", System.Data.SqlDbType.VarChar).Value = "-";

                            SqlCommand cmdImpuesto = new SqlCommand();
                            cmdImpuesto.Connection = conex;
                            cmdImpuesto.CommandType = CommandType.Text;
                            SqlDataAdapter daImpuesto = new SqlDataAdapter();
                            dtRubro = new DataTable();

                            // Reads the article's current row before updating it. PorcentajeLista1
                            // and PorcentajeLista2 are sent back unchanged, and the StockActual
                            // read here is the pre-update stock used by the audit entry after the
                            // update.
                            cmdImpuesto.CommandText = "Select PorcentajeLista1,PorcentajeLista2,StockActual FROM articulos where IdArticulo = @IdArticulo";
                            cmdImpuesto.Parameters.AddWithValue("@IdArticulo", IdArticulo);
                            daImpuesto.SelectCommand = cmdImpuesto;
                            daImpuesto.Fill(dtRubro);



                            // Rows[0] throws if the article row no longer exists. That exception
                            // is outside the inner try, so the outer save-error dialog handles it.
                            cmd.Parameters.Add("@PorcentajeLista1", System.Data.SqlDbType.Decimal).Value = Convert.ToDecimal(dtRubro.Rows[0]["PorcentajeLista1"].ToString());
                            cmd.Parameters.Add("@PorcentajeLista2", System.Data.SqlDbType.Decimal).Value = Convert.ToDecimal(dtRubro.Rows[0]["PorcentajeLista2"].ToString());
                            // The date and the time of day go in separate parameters, both taken
                            // from the device clock.
                            cmd.Parameters.Add("@FechaModificacion", System.Data.SqlDbType.Date).Value = DateTime.Now;
                            cmd.Parameters.Add("@HoraModificacion", System.Data.SqlDbType.Time).Value = DateTime.Now.TimeOfDay;
                            // The remaining options are fixed values; this form sends the same
                            // constants on every edit.
                            cmd.Parameters.Add("@OpcionPreparado", System.Data.SqlDbType.Bit).Value = false;
                            cmd.Parameters.Add("@Comanda", System.Data.SqlDbType.Bit).Value = false;
                            cmd.Parameters.Add("@Grupo", System.Data.SqlDbType.Bit).Value = false;
                            cmd.Parameters.Add("@Promo", System.Data.SqlDbType.Int).Value = 0;
                            cmd.Parameters.Add("@CantidadPromo", System.Data.SqlDbType.Decimal).Value = 0;

                            cmd.Parameters.Add("@Capy", System.Data.SqlDbType.Bit).Value = 0;
                            cmd.Parameters.Add("@CapyDisponible", System.Data.SqlDbType.Bit).Value = 0;
                            cmd.Parameters.Add("@OnlineDisponible", System.Data.SqlDbType.Bit).Value = 0;
                            cmd.Parameters.Add("@BloquearVenta", System.Data.SqlDbType.Bit).Value = false;
                            cmd.Parameters.Add("@ImpuestoInterno", System.Data.SqlDbType.Decimal).Value = 0;
                            cmd.Parameters.Add("@OfertaOnline", System.Data.SqlDbType.Bit).Value = false;
                            cmd.Parameters.Add("@Visible", System.Data.SqlDbType.Bit).Value = true;
                            cmd.Parameters.Add("@GruposSincronizacion", System.Data.SqlDbType.VarChar).Value = "0";
                            cmd.Parameters.Add("@PorcentajeComision", System.Data.SqlDbType.Decimal).Value = 0;
                            cmd.Parameters.Add("@CostoDolar", System.Data.SqlDbType.Bit).Value = 0;
                            cmd.Parameters.Add("@PrecioCostoDolar", System.Data.SqlDbType.Money).Value =0;

                            // The inner catch covers the update and the refresh of the cached
                            // search row, giving a specific "could not save" message.
                            try
                            {
                                cmd.ExecuteNonQuery();
                                // The static summary values in TermBusqueda are updated with the
                                // same rounding and formatting used to load this form.
                                TermBusqueda.dArticulo = this.txtArticulo.Text;
                                TermBusqueda.dPrecioVenta = string.Format("{0:C2}", Math.Round(Convert.ToDecimal(this.txtPrecioVenta.Text.Replace('$', ' ').Trim()), 2));
                                TermBusqueda.dPrecioPromocion = string.Format("{0:C2}", Math.Round(Convert.ToDecimal(this.txtPrecioPromocion.Text.Replace('$', ' ').Trim()), 2));
                                TermBusqueda.dStock = Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);

                                // Writes the saved values back into the cached search row, so the
                                // results list matches the database without another query. The
                                // prices and stocks are stored as decimals, not as formatted text.
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Articulo"] = this.txtArticulo.Text;
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["PrecioCosto"] = Math.Round(Convert.ToDecimal(this.txtPrecioCosto.Text.Replace('$', ' ').Trim()), 2);
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["PrecioPromocion"] = Math.Round(Convert.ToDecimal(this.txtPrecioPromocion.Text.Replace('$', ' ').Trim()), 2);
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["PrecioVenta"] = Math.Round(Convert.ToDecimal(this.txtPrecioVenta.Text.Replace('$', ' ').Trim()), 2);
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["StockActual"] = Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["StockMinimo"] = Math.Round(Convert.ToDecimal(this.txtStockMinimo.Text), 2);
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["StockMaximo"] = Math.Round(Convert.ToDecimal(this.txtStockMaximo.Text), 2);

                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Rubro"] = this.spnRubro.SelectedItem.ToString();
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Familia"] = this.spnFamilia.SelectedItem.ToString();
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["RazonSocial"] = this.spnProveedores.SelectedItem.ToString();
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["IVA"] = this.spnIVA.SelectedItem.ToString();
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Color"] = this.spnColor.SelectedItem.ToString();
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Medida"] = this.spnMedida.SelectedItem.ToString();

                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["Nombre"] = this.spnGrupóMedida.SelectedItem.ToString();
                                // The group id is cached together with its name, so reopening this
                                // row loads the measures of the group just saved.
                                TermBusqueda.dtBuscarArticulo.Rows[TermBusqueda.iPosArticulo]["IdGrupoMedidas"] = IdGrupoMedidasElegido;

                                Toast.MakeText(this.ApplicationContext, "Artículo Modificado correctamente", ToastLength.Short).Show();
                                // The audit writes are wrapped in an empty catch, so an audit
                                // failure never blocks the success path that closes the screen.
                                try
                                {
                                    RegistroSeguridad registroSeguridad = new RegistroSeguridad();
                                    Variables.Operacion = "Modificación de articulo";
                                    Variables.Riesgo = 'A';
                                    registroSeguridad.AgregarRegistro();

                                    Variables.Operacion = "Modificación de articulo desde APP";
                                    Variables.Riesgo = 'A';
                                    Variables.RegistroIdArticulo = Convert.ToString(IdArticulo);
                                    // Change recorded as old stock minus new stock. For example,
                                    // 10 before and 7 after gives 3, while 10 before and 12 after
                                    // gives -2. The current quantity recorded is the pre-update
                                    // stock.
                                    Variables.RegistroCantidad = Math.Round(Convert.ToDecimal(dtRubro.Rows[0]["StockActual"].ToString()), 2) - Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);
                                    Variables.RegistroCantidadActual = Math.Round(Convert.ToDecimal(dtRubro.Rows[0]["StockActual"].ToString()), 2);
                                    Variables.RegistroComprobante = "-";
                                    registroSeguridad.AgregarRegistroArticulo();
                                }
                                catch
                                { }

                                // Set before the screen closes, so the search screen can see that
                                // a modification finished. OnBackPressed of the base class closes
                                // this activity.
                                TermBusqueda.bFinModificacion = true;
                                base.OnBackPressed();
                            }
                            catch (Exception)
                            {
                                // Shown when ExecuteNonQuery or the cache refresh throws; the
                                // screen stays open for another attempt.
                                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                Mensaje.sTitulo = "No se pudo guardar el artículos, intente nuevamente.";

                                Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                                Mensaje mensaje = new Mensaje();
                                mensaje.Show(tran, "dialog fragment");
                                Mensaje.sMensaje = "";
                            }







                        }
                        else
                        {

                            using SqlConnection cnnUsuarios = new SqlConnection(conexion.cnnUsuariosActiva);
                            // Permissions live in the user database, so they are checked on a
                            // second connection. The using declaration disposes it at the end of
                            // this else block.
                            cnnUsuarios.Open();

                            // The logged-in user's id comes from the static bInicio.IdUsuario.
                            int IDUsuario = bInicio.IdUsuario;
                            SqlCommand cmdUsuario = new SqlCommand();
                            cmdUsuario.Connection = cnnUsuarios;
                            cmdUsuario.CommandType = CommandType.Text;
                            // The LEFT JOIN still returns the user row when no Permisos row
                            // matches. The permission columns are then NULL, and Convert.ToBoolean
                            // of "" throws into the outer catch.
                            cmdUsuario.CommandText = "SELECT AccesoTotal,AgregarRegistros,ModificarRegistros FROM USUARIOS left Join Permisos on USUARIOS.IDNivel = Permisos.IDNivel " +
                                " WHERE IDUSUARIO = @IdUsuario";
                            cmdUsuario.Parameters.AddWithValue("@IdUsuario", IDUsuario);
                            DataTable dtUsuario = new DataTable();
                            SqlDataAdapter daUsuario = new SqlDataAdapter();
                            daUsuario.SelectCommand = cmdUsuario;
                            daUsuario.Fill(dtUsuario);

                            // Either full access or the add right is enough. The single '|'
                            // evaluates both conversions, so both columns must convert. A user id
                            // with no row makes Rows[0] throw into the outer catch.
                            if (Convert.ToBoolean(dtUsuario.Rows[0]["AccesoTotal"].ToString()) | Convert.ToBoolean(dtUsuario.Rows[0]["AgregarRegistros"].ToString()))
                            {

                                // Rejects a code already used by an article. The code is compared
                                // in upper case here, but in the two checks below it is compared
                                // as typed.
                                SqlDataAdapter adapter = new SqlDataAdapter("Select idArticulo,CodigoArticulo,StockActual,StockMaximo,StockMinimo,PrecioCosto,PrecioPromocion,PrecioVenta,Visible ,IdIVA " +
                                    "FROM articulos where CodigoArticulo = @CodigoArticulo order by Articulo desc", conex);
                                adapter.SelectCommand.Parameters.AddWithValue("@CodigoArticulo", this.txtCodigoArticulo.Text.ToUpper());
                                DataTable tablaArticulos = new DataTable();
                                adapter.Fill(tablaArticulos);

                                int iResultConsulta = tablaArticulos.Rows.Count;
                                if (iResultConsulta > 0)
                                {

                                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                    Mensaje.sTitulo = "Código de artículo ya existente.";
                                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                                    Mensaje mensaje = new Mensaje();
                                    mensaje.Show(tran, "dialog fragment");
                                    Mensaje.sMensaje = "";

                                    // The code field is cleared and focused, so the user must type
                                    // a different code before saving again.
                                    this.txtCodigoArticulo.Text = "";
                                    this.txtCodigoArticulo.RequestFocus();

                                    return;

                                }

                                // A code that exists as a barcode is also refused, so an article
                                // code cannot clash with a barcode.
                                SqlDataAdapter adapter2 = new SqlDataAdapter("Select codigoBarras From CodigosBarras where CodigoBarras = @CodigoBarras", conex);
                                adapter2.SelectCommand.Parameters.AddWithValue("@CodigoBarras", this.txtCodigoArticulo.Text);
                                DataTable tablaCodigosBarras = new DataTable();
                                adapter2.Fill(tablaCodigosBarras);

                                if (tablaCodigosBarras.Rows.Count > 0)
                                {

                                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                    Mensaje.sTitulo = "Código de artículo ya existente.";
                                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                                    Mensaje mensaje = new Mensaje();
                                    mensaje.Show(tran, "dialog fragment");
                                    Mensaje.sMensaje = "";

                                    this.txtCodigoArticulo.Text = "";
                                    this.txtCodigoArticulo.RequestFocus();

                                    return;

                                }

                                // The code must also not match any group code in GrupoArticulo.
                                SqlDataAdapter adapter3 = new SqlDataAdapter("Select CodigoGrupoArticulo From GrupoArticulo where CodigoGrupoArticulo = @CodigoGrupoArticulo", conex);
                                adapter3.SelectCommand.Parameters.AddWithValue("@CodigoGrupoArticulo", this.txtCodigoArticulo.Text);
                                DataTable tablaGrupoArticulo = new DataTable();
                                adapter3.Fill(tablaGrupoArticulo);

                                if (tablaGrupoArticulo.Rows.Count > 0)
                                {

                                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                    Mensaje.sTitulo = "Código de artículo ya existente.";
                                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                                    Mensaje mensaje = new Mensaje();
                                    mensaje.Show(tran, "dialog fragment");
                                    Mensaje.sMensaje = "";

                                    this.txtCodigoArticulo.Text = "";
                                    this.txtCodigoArticulo.RequestFocus();

                                    return;

                                }


                                // The insert passes the code as typed. Only the duplicate check
                                // and the id lookup after the insert upper-case it.
                                SqlCommand cmd = new SqlCommand("AgregarArticulo", conex);
                                cmd.CommandType = CommandType.StoredProcedure;


                                cmd.Parameters.Add("@CodigoArticulo", System.Data.SqlDbType.VarChar).Value = this.txtCodigoArticulo.Text;
                                cmd.Parameters.Add("@Articulo", System.Data.SqlDbType.VarChar).Value = this.txtArticulo.Text;
                                cmd.Parameters.Add("@ArticuloCompleto", System.Data.SqlDbType.VarChar).Value = this.txtArticulo.Text;

                                SqlCommand cmdRubro = new SqlCommand();
                                cmdRubro.Connection = conex;
                                cmdRubro.CommandType = CommandType.Text;
                                DataTable dtRubro = new DataTable();
                                SqlDataAdapter daRubro = new SqlDataAdapter();


                                if (this.spnIVA.SelectedItem.ToString().Equals("No Gravado"))
                                {
                                    cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 1;
                                    cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 0;
                                }
                                else if (this.spnIVA.SelectedItem.ToString().Equals("Exento"))
                                {
                                    cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 2;
                                    cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 0;
                                }
                                else if (this.spnIVA.SelectedItem.ToString().Equals("0%"))
                                {
                                    cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 3;
                                    cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 0;
                                }
                                else if (this.spnIVA.SelectedItem.ToString().Equals("10,50%"))
                                {
                                    cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 4;
                                    cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = Convert.ToDecimal(10.50);
                                }
                                else if (this.spnIVA.SelectedItem.ToString().Equals("21%"))
                                {
                                    cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 5;
                                    cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 21;
                                }
                                else if (this.spnIVA.SelectedItem.ToString().Equals("27%"))
                                {
                                    cmd.Parameters.Add("@IdIVA", System.Data.SqlDbType.Int).Value = 6;
                                    cmd.Parameters.Add("@PorcentajeIVA", System.Data.SqlDbType.Decimal).Value = 27;
                                }


                                cmdRubro.CommandText = "Select IdRubro FROM Rubros where Rubro = @Rubro";
                                cmdRubro.Parameters.AddWithValue("@Rubro", this.spnRubro.SelectedItem.ToString());
                                daRubro.SelectCommand = cmdRubro;
                                daRubro.Fill(dtRubro);

                                // Unlike the edit branch, the lookups here read Rows[0] without
                                // checking the row count. A spinner text with no match throws into
                                // the outer catch, and no insert is attempted.
                                cmd.Parameters.Add("@idrubro", System.Data.SqlDbType.Int).Value = Convert.ToInt32(dtRubro.Rows[0]["IdRubro"].ToString());



                                SqlCommand cmdFamilia = new SqlCommand();
                                cmdFamilia.Connection = conex;
                                cmdFamilia.CommandType = CommandType.Text;
                                SqlDataAdapter daFamilia = new SqlDataAdapter();
                                dtRubro = new DataTable();
                                cmdFamilia.CommandText = "Select IdFamilia FROM Familias where Familia = @Familia";
                                cmdFamilia.Parameters.AddWithValue("@Familia", this.spnFamilia.SelectedItem.ToString());
                                daFamilia.SelectCommand = cmdFamilia;
                                daFamilia.Fill(dtRubro);

                                cmd.Parameters.Add("@idFamilia", System.Data.SqlDbType.Int).Value = Convert.ToInt32(dtRubro.Rows[0]["IdFamilia"].ToString());

                                SqlCommand cmdProveedor = new SqlCommand();
                                cmdProveedor.Connection = conex;
                                dtRubro = new DataTable();
                                cmdProveedor.CommandType = CommandType.Text;
                                SqlDataAdapter daProveedor = new SqlDataAdapter();
                                cmdProveedor.CommandText = "Select idProveedor FROM Proveedores where RazonSocial = @RazonSocial";
                                cmdProveedor.Parameters.AddWithValue("@RazonSocial", this.spnProveedores.SelectedItem.ToString());
                                daProveedor.SelectCommand = cmdProveedor;
                                daProveedor.Fill(dtRubro);
                                cmd.Parameters.Add("@idproveedor", System.Data.SqlDbType.Int).Value = Convert.ToInt32(dtRubro.Rows[0]["idProveedor"].ToString());



                                SqlCommand cmdMedida = new SqlCommand();
                                cmdMedida.Connection = conex;
                                cmdMedida.CommandType = CommandType.Text;
                                SqlDataAdapter daMedida = new SqlDataAdapter();
                                dtRubro = new DataTable();

                                cmdMedida.CommandText = "Select IdMedida FROM Medidas where Medida = @Medida and IdGrupo = @IdGrupo";
                                cmdMedida.Parameters.AddWithValue("@Medida", this.spnMedida.SelectedItem.ToString());
                                cmdMedida.Parameters.AddWithValue("@IdGrupo", IdGrupoMedidasElegido);
                                daMedida.SelectCommand = cmdMedida;
                                daMedida.Fill(dtRubro);
                                // The measure is resolved within IdGrupoMedidasElegido. If the
                                // spinner still lists another group's measures, no row matches and
                                // the outer catch reports the error.
                                cmd.Parameters.Add("@IdMedida", System.Data.SqlDbType.Int).Value = Convert.ToInt32(dtRubro.Rows[0]["IdMedida"].ToString());


                                SqlCommand cmdColor = new SqlCommand();
                                cmdColor.Connection = conex;
                                cmdColor.CommandType = CommandType.Text;
                                SqlDataAdapter daColor = new SqlDataAdapter();
                                dtRubro = new DataTable();

                                cmdColor.CommandText = "Select IdColor FROM Colores where Color = @Color";
                                cmdColor.Parameters.AddWithValue("@Color", this.spnColor.SelectedItem.ToString());
                                daColor.SelectCommand = cmdColor;
                                daColor.Fill(dtRubro);
                                cmd.Parameters.Add("@IdColor", System.Data.SqlDbType.Int).Value = Convert.ToInt32(dtRubro.Rows[0]["IdColor"].ToString());


                                cmd.Parameters.Add("@StockActual", System.Data.SqlDbType.Decimal).Value = Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);
                                cmd.Parameters.Add("@stockminimo", System.Data.SqlDbType.Decimal).Value = Math.Round(Convert.ToDecimal(this.txtStockMinimo.Text), 2);
                                cmd.Parameters.Add("@stockmaximo", System.Data.SqlDbType.Decimal).Value = Math.Round(Convert.ToDecimal(this.txtStockMaximo.Text), 2);
                                cmd.Parameters.Add("@PrecioCosto", System.Data.SqlDbType.Money).Value = Math.Round(Convert.ToDecimal(this.txtPrecioCosto.Text.Replace('$', ' ').Trim()), 2);
                                cmd.Parameters.Add("@PrecioVenta", System.Data.SqlDbType.Money).Value = Math.Round(Convert.ToDecimal(this.txtPrecioVenta.Text.Replace('$', ' ').Trim()), 2);
                                cmd.Parameters.Add("@PrecioPromocion", System.Data.SqlDbType.Money).Value = Math.Round(Convert.ToDecimal(this.txtPrecioPromocion.Text.Replace('$', ' ').Trim()), 2);
                                cmd.Parameters.Add("@PorUnidad", System.Data.SqlDbType.Money).Value = 0;
                                cmd.Parameters.Add("@Ubicacion", System.Data.SqlDbType.VarChar).Value = "-";

                                // A new article starts with both list percentages at 0. The edit
                                // branch instead passes through the values already stored.
                                cmd.Parameters.Add("@PorcentajeLista1", System.Data.SqlDbType.Decimal).Value = 0;
                                cmd.Parameters.Add("@PorcentajeLista2", System.Data.SqlDbType.Decimal).Value = 0;
                                cmd.Parameters.Add("@FechaModificacion", System.Data.SqlDbType.Date).Value = DateTime.Now;
                                cmd.Parameters.Add("@HoraModificacion", System.Data.SqlDbType.Time).Value = DateTime.Now.TimeOfDay;
                                cmd.Parameters.Add("@OpcionPreparado", System.Data.SqlDbType.Bit).Value = false;
                                cmd.Parameters.Add("@Comanda", System.Data.SqlDbType.Bit).Value = false;
                                cmd.Parameters.Add("@Grupo", System.Data.SqlDbType.Bit).Value = false;
                                cmd.Parameters.Add("@Promo", System.Data.SqlDbType.Int).Value = 0;
                                cmd.Parameters.Add("@CantidadPromo", System.Data.SqlDbType.Decimal).Value = 0;

                                cmd.Parameters.Add("@Capy", System.Data.SqlDbType.Bit).Value = 0;
                                cmd.Parameters.Add("@CapyDisponible", System.Data.SqlDbType.Bit).Value = 0;
                                cmd.Parameters.Add("@OnlineDisponible", System.Data.SqlDbType.Bit).Value = 0;
                                cmd.Parameters.Add("@BloquearVenta", System.Data.SqlDbType.Bit).Value = false;
                                cmd.Parameters.Add("@ImpuestoInterno", System.Data.SqlDbType.Decimal).Value = 0;
                                cmd.Parameters.Add("@OfertaOnline", System.Data.SqlDbType.Bit).Value = false;
                                cmd.Parameters.Add("@Visible", System.Data.SqlDbType.Bit).Value = true;
                                cmd.Parameters.Add("@GruposSincronizacion", System.Data.SqlDbType.VarChar).Value = "0";
                                cmd.Parameters.Add("@PorcentajeComision", System.Data.SqlDbType.Decimal).Value = 0;
                                cmd.Parameters.Add("@CostoDolar", System.Data.SqlDbType.Bit).Value = 0;
                                cmd.Parameters.Add("@PrecioCostoDolar", System.Data.SqlDbType.Money).Value = 0;



                                // The insert runs here; everything after it is audit work, the
                                // toast and closing the screen.
                                cmd.ExecuteNonQuery();
                                // This first audit call is outside the inner try. An exception
                                // from it reaches the outer catch, which shows the save-error
                                // dialog although the insert has already run.
                                RegistroSeguridad registroSeguridad = new RegistroSeguridad();
                                Variables.Operacion = "Alta de artículo desde APP";
                                Variables.Riesgo = 'A';
                                registroSeguridad.AgregarRegistro();

                                try
                                {
                                    Variables.Operacion = "Alta de artículo desde APP";
                                    Variables.Riesgo = 'A';
                                    // Passing a connection string makes the adapter open its own
                                    // connection for the query. The new row is taken as the
                                    // highest IdArticulo with this upper-cased code.
                                    SqlDataAdapter adapterArticulo = new SqlDataAdapter("select top 1 idarticulo from articulos where CodigoArticulo = @CodigoArticulo order by idarticulo desc", conexion.cnnBaseActiva);
                                    adapterArticulo.SelectCommand.Parameters.AddWithValue("@CodigoArticulo", this.txtCodigoArticulo.Text.ToUpper());
                                    DataTable tablaArticulo = new DataTable();
                                    adapterArticulo.Fill(tablaArticulo);
                                    // This local IdArticulo shadows the field, so the field stays
                                    // 0 in new mode.
                                    int IdArticulo = Convert.ToInt32(tablaArticulo.Rows[0]["IdArticulo"].ToString());



                                    Variables.RegistroIdArticulo = Convert.ToString(IdArticulo);
                                    // Falls back to 0 for both quantities if the stock text cannot
                                    // be converted.
                                    try
                                    {
                                        Variables.RegistroCantidad = Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);
                                        Variables.RegistroCantidadActual = Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);
                                    }
                                    catch
                                    {
                                        Variables.RegistroCantidad = 0;
                                        Variables.RegistroCantidadActual = 0;
                                    }
                                    Variables.RegistroComprobante = "-";
                                    registroSeguridad.AgregarRegistroArticulo();
                                }
                                catch
                                {
                                }

                                Toast.MakeText(this.ApplicationContext, "Artículo agregado correctamente", ToastLength.Short).Show();


                                // Closes the screen after a successful insert. Unlike the edit
                                // path, bFinModificacion is not set here.
                                base.OnBackPressed();
                            }
                            else
                            {
                                // The user has neither full access nor the add right. Nothing is
                                // written and the form stays open.
                                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                                Mensaje.sTitulo = "Sin permisos para realizar esta operación.";

                                Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                                Mensaje mensaje = new Mensaje();
                                mensaje.Show(tran, "dialog fragment");
                                Mensaje.sMensaje = "";
                            }


                        }

                        // Explicit close; reached only when no branch above returned early.
                        conex.Close();
                    }
                }
                catch (Exception ex)
                {
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Error al guardar el artículo.";
                    // Keeps the dialog short. For example, a 400-character exception text is cut
                    // to its first 150 characters, and a 90-character one is shown whole.
                    if(ex.ToString().Length > 150)
                    {
                        Mensaje.sMensaje = ex.ToString().Substring(0,150);
                    }
                    else
                    {
                        Mensaje.sMensaje = ex.ToString();
                    }
                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(tran, "dialog fragment");
                    // sMensaje is cleared after Show is called, so the next dialog does not
                    // inherit this message.
                    Mensaje.sMensaje = "";
                }
            }
        }

        /// <summary>
        /// Checks the fields in screen order and stops at the first problem: it shows one dialog,
        /// focuses the field and returns false. On the way it writes normalized text back into the
        /// boxes (trimmed, '$' removed, defaults filled in), and the save path parses that
        /// rewritten text.
        /// </summary>
        private bool ValidarCampos()
        {
            bool bRes = true;

            // The description and the code are mandatory. Whitespace-only input counts as empty
            // because of Trim.
            if (this.txtArticulo.Text.Trim().Length.Equals(0))
            {
                bRes = false;
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Descripcion del Artículo es obligario.";

                Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(tran, "dialog fragment");
                Mensaje.sMensaje = "";
                this.txtArticulo.RequestFocus();
                return bRes;

            }

            if (this.txtCodigoArticulo.Text.Trim().Length.Equals(0))
            {
                bRes = false;
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Código del Artículo es obligario.";

                Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(tran, "dialog fragment");
                Mensaje.sMensaje = "";
                this.txtCodigoArticulo.RequestFocus();
                return bRes;
            }

            // An empty current stock becomes "999999" rather than an error.
            if (this.txtStockActual.Text.Trim().Length.Equals(0))
            {
                this.txtStockActual.Text = "999999";
            }
            else
            {
                // The trimmed text is written back, so the save path converts exactly what was
                // checked here.
                this.txtStockActual.Text = this.txtStockActual.Text.Trim();
                try
                {
                    // The conversion only tests that the text parses. Its result is discarded, and
                    // the real value is converted again when saving.
                    Decimal dStockActual = Math.Round(Convert.ToDecimal(this.txtStockActual.Text), 2);
                }
                catch
                {
                    bRes = false;
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Valor no permitido en el Stock Actual.";

                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(tran, "dialog fragment");
                    Mensaje.sMensaje = "";
                    this.txtStockActual.Text = "";
                    this.txtStockActual.RequestFocus();
                    return bRes;
                }
            }

            // An empty minimum becomes "5". It must be settled before the maximum, whose default
            // is derived from it.
            if (this.txtStockMinimo.Text.Trim().Length.Equals(0))
            {
                this.txtStockMinimo.Text = "5";
            }
            else
            {
                this.txtStockMinimo.Text = this.txtStockMinimo.Text.Trim();
                try
                {
                    Decimal dStockMinimo = Math.Round(Convert.ToDecimal(this.txtStockMinimo.Text), 2);
                }
                catch
                {
                    bRes = false;
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Valor no permitido en el Stock Mínimo.";

                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(tran, "dialog fragment");
                    Mensaje.sMensaje = "";
                    this.txtStockMinimo.Text = "";
                    this.txtStockMinimo.RequestFocus();
                    return bRes;
                }
            }

            // An empty maximum becomes the minimum plus 5. For example, a minimum of "3" gives
            // "8", and an empty minimum (defaulted to 5) gives "10".
            if (this.txtStockMaximo.Text.Trim().Length.Equals(0))
            {
                this.txtStockMaximo.Text = Convert.ToString(Convert.ToDecimal(this.txtStockMinimo.Text) + 5);
            }
            else
            {
                this.txtStockMaximo.Text = this.txtStockMaximo.Text.Trim();
                try
                {
                    Decimal dStockMaximo = Math.Round(Convert.ToDecimal(this.txtStockMaximo.Text), 2);
                }
                catch
                {
                    bRes = false;
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Valor no permitido en el Stock Máximo.";

                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(tran, "dialog fragment");
                    Mensaje.sMensaje = "";
                    this.txtStockMaximo.Text = "";
                    this.txtStockMaximo.RequestFocus();
                    return bRes;
                }
            }

            // An empty cost becomes "0"; otherwise '$' is removed and the rest must parse as a
            // decimal.
            if (this.txtPrecioCosto.Text.Trim().Length.Equals(0))
            {
                this.txtPrecioCosto.Text = "0";
            }
            else
            {
                this.txtPrecioCosto.Text = this.txtPrecioCosto.Text.Replace('$', ' ').Trim();

                try
                {
                    Decimal dPrecioCosto = Math.Round(Convert.ToDecimal(this.txtPrecioCosto.Text), 2);
                }
                catch
                {
                    bRes = false;
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Valor no permitido en el Precio de Costo.";
                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(tran, "dialog fragment");
                    Mensaje.sMensaje = "";
                    this.txtPrecioCosto.Text = "";
                    this.txtPrecioCosto.RequestFocus();
                    return bRes;
                }
            }

            // The sale price, labelled "Precio Lista 1" in the messages, is mandatory with no
            // default.
            if (this.txtPrecioVenta.Text.Trim().Length.Equals(0))
            {
                bRes = false;
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Precio Lista 1 es obligario.";

                Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(tran, "dialog fragment");
                Mensaje.sMensaje = "";
                this.txtPrecioVenta.Text = "";
                this.txtPrecioVenta.RequestFocus();

                return bRes;

            }
            else
            {
                // '$' is removed before parsing, so a value loaded with C2 formatting can pass
                // validation unchanged.
                this.txtPrecioVenta.Text = this.txtPrecioVenta.Text.Replace('$', ' ').Trim();

                try
                {
                    Decimal dPrecioVenta = Math.Round(Convert.ToDecimal(this.txtPrecioVenta.Text), 2);
                }
                catch
                {
                    bRes = false;
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Valor no permitido en el Precio Lista 1.";

                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(tran, "dialog fragment");
                    Mensaje.sMensaje = "";
                    this.txtPrecioVenta.Text = "";
                    this.txtPrecioVenta.RequestFocus();
                    return bRes;
                }

            }

            // The promotion price, labelled "Precio Lista 2", is also mandatory; it is the last
            // text field checked.
            if (this.txtPrecioPromocion.Text.Trim().Length.Equals(0))
            {
                bRes = false;
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Precio Lista 2 es obligario.";

                Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(tran, "dialog fragment");
                Mensaje.sMensaje = "";
                this.txtPrecioPromocion.Text = "";
                this.txtPrecioPromocion.RequestFocus();
                return bRes;

            }
            else
            {
                this.txtPrecioPromocion.Text = this.txtPrecioPromocion.Text.Replace('$', ' ').Trim();

                try
                {
                    Decimal dPrecioPromocion = Math.Round(Convert.ToDecimal(this.txtPrecioPromocion.Text), 2);
                }
                catch
                {
                    bRes = false;
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Valor no permitido en el Precio Lista 2.";

                    Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(tran, "dialog fragment");
                    Mensaje.sMensaje = "";
                    this.txtPrecioPromocion.Text = "";
                    this.txtPrecioPromocion.RequestFocus();
                    return bRes;
                }

            }

            // A group with no measures leaves a single "" entry from the split, and this check
            // catches it. If spnMedida has no adapter at all, SelectedItem is null and ToString
            // throws.
            if (this.spnMedida.SelectedItem.ToString().Length.Equals(0))
            {
                bRes = false;
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Ingrese una medida para el grupo.";

                Android.App.FragmentTransaction tran = this.FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(tran, "dialog fragment");
                Mensaje.sMensaje = "";
                this.spnMedida.RequestFocus();
                return bRes;

            }

            // Reached only when every check passed, so the result here is true.
            return bRes;
        }
    }
}
