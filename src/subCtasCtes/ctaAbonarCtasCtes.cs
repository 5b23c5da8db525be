/*
 * Runs a payment dialog for a client's current account that records either the full debt or a
 * typed partial amount, against one chosen invoice or spread over every open invoice. The two
 * checkbox handlers keep one mode selected at a time, prepare the amount box and set the Pago
 * field, which BtnAbonar_Click then validates or re-reads. The click handler opens one SQL
 * transaction that updates invoices through SaldarFacturas, adds a receipt with
 * AgregarPagoRecibido and writes the new balance with AjustarSaldoCtaCte. It then stores the
 * balance in ctaClientes.Saldo, closes the dialog and raises a refresh flag for the calling
 * screen.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using System;
using System.Data;
using System.Data.SqlClient;

namespace telrero.subCtasCtes
{
    [Activity(Label = "ctaAbonarCtasCtes")]
    public class ctaAbonarCtasCtes : DialogFragment
    {
        /// <summary>
        /// Supplies the connection string, cnnBaseActiva, used for every database call made by this
        /// dialog.
        /// </summary>
        ConexionSQL conexion = new ConexionSQL();

        /// <summary>
        /// The amount being paid, shared by the handlers. The full-payment handler presets it from
        /// the debt, partial mode parses it from the box and the save step uses it as the receipt
        /// amount.
        /// </summary>
        decimal Pago;

        TextView lblPagoDeuda;
        TextView lblPago;
        CheckBox chbAbonoTotal;
        CheckBox chbAbonoParcial;
        EditText txtPago;
        /// <summary>
        /// Gives access to the mode checkboxes, the amount box and the labels that the handlers
        /// below change.
        /// </summary>
        private Button btnAbonar;

        /// <summary>
        /// Inflates the layout, looks up its controls, attaches the handlers and then sets the
        /// initial state.
        /// </summary>
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {
            // The base result is discarded; the inflated view below is what gets returned.
            base.OnCreateView(inflater, container, savedInstanceState);
            var view = inflater.Inflate(Resource.Layout.ctaAbonarCtasCtes, container, false);

            //Objetos del Layout
            lblPagoDeuda = view.FindViewById<TextView>(Resource.Id.lblPagoDeuda);
            lblPago = view.FindViewById<TextView>(Resource.Id.lblPago);
            chbAbonoTotal = view.FindViewById<CheckBox>(Resource.Id.chbAbonoTotal);
            chbAbonoParcial = view.FindViewById<CheckBox>(Resource.Id.chbAbonoParcial);
            txtPago = view.FindViewById<EditText>(Resource.Id.txtPago);
            btnAbonar = view.FindViewById<Button>(Resource.Id.btnAbonarCtaCte);

            //Fin de objetos del layout

            //Eventos
            chbAbonoTotal.CheckedChange += ChbAbonoTotal_CheckedChange1;
            // The two checkbox handlers act as a pair: each one unchecks the other but only does
            // work when its own box is checked, so unchecking the partner does not undo the
            // change.
            chbAbonoParcial.CheckedChange += ChbAbonoParcial_CheckedChange;
            btnAbonar.Click += BtnAbonar_Click;

            lblPagoDeuda.Text = "Pago de deuda";
            lblPago.Text = "Pago Total";
            // The handler is already attached at this point, so if this changes the box's state it
            // runs ChbAbonoTotal_CheckedChange1, which disables the box, fills in the debt and
            // sets Pago before the dialog is shown.
            chbAbonoTotal.Checked = true;

            return view;
        }

        /// <summary>
        /// Checks the amount, posts it to the database in one transaction and closes the dialog.
        /// Invoice updates come first, then the receipt, then the balance, and the commit comes
        /// last.
        /// </summary>
        private void BtnAbonar_Click(object sender, EventArgs e)
        {
            //Si es un pago parcial de la deuda
            if (chbAbonoParcial.Checked)
            {
                // The typed amount is read once, with '.' taken as the decimal separator. The same
                // value is checked against the debt below and recorded.
                if (!decimal.TryParse(txtPago.Text.Replace('$', ' ').Replace('.', ','), out Pago))
                {
                    // The message dialog reads the static Mensaje fields, so the type and title
                    // are set before it is shown.
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Valor no permitido en el monto.";
                    var fragmentTransaction = FragmentManager.BeginTransaction();
                    var MensajeDialog = new Mensaje();
                    MensajeDialog.Show(fragmentTransaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                    // Returning here leaves the dialog open with nothing written, so the user can
                    // correct the amount.
                    return;
                }
                //Si el pago es de una factura especifica
                if (ctaDetalleCta.bFacturaEspecifica)
                {
                    //Si el valor es mayor a la deuda
                    if (Pago > ctaDetalleCta.dMontoDeudaFactura)
                    {
                        // In partial mode for a single invoice, the amount may not exceed the
                        // invoice's remaining debt, dMontoDeudaFactura. Equal amounts are
                        // accepted.
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "El monto no puede ser mayor a la deuda.";
                        var fragmentTransaction = FragmentManager.BeginTransaction();
                        var MensajeDialog = new Mensaje();
                        MensajeDialog.Show(fragmentTransaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                        // The box and Pago are both cleared so a rejected amount cannot be
                        // submitted again as it stands.
                        txtPago.Text = "";
                        Pago = 0;
                        return;
                    }
                }
                else //sino, si es un pago de deuda
                {
                    //Si el valor es mayor a la deuda
                    if (Pago > ctaDetalleCta.dTotalDeuda)
                    {
                        // Applies the same limit when the payment goes against the client's whole
                        // debt, dTotalDeuda.
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "El monto no puede ser mayor a la deuda.";
                        var fragmentTransaction = FragmentManager.BeginTransaction();
                        var MensajeDialog = new Mensaje();
                        MensajeDialog.Show(fragmentTransaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                        txtPago.Text = "";
                        Pago = 0;
                        return;
                    }
                }
                
            }
            else 
            {
                // In full mode the box holds the amount that ChbAbonoTotal_CheckedChange1 formats.
                // Here every '.' or ',' is replaced by the separator that bInicio.PuntoDecimal selects.
                string sTexto = txtPago.Text.Trim();
                // Holds the text with every separator rewritten to a single character.
                string sCadenaAux = "";

                // Counts how many '.' or ',' characters the text holds, so the second pass knows
                // how many to drop.
                int contadorComas = 0;

                foreach (char c in sTexto)
                {
                    // The non-short-circuit '|' makes no difference here, because both operands
                    // are simple comparisons.
                    if (c == '.' | c == ',')
                    {
                        contadorComas++;
                        if (bInicio.PuntoDecimal)
                            sCadenaAux = sCadenaAux + ".";
                        else
                            sCadenaAux = sCadenaAux + ",";

                        continue;
                    }
                    sCadenaAux = sCadenaAux + c;
                }

                string sCadenaFinal = "";
                // Example with bInicio.PuntoDecimal true: "$1.234,50" becomes "$1.234.50" with
                // contadorComas 2. Here '$' and '1' are copied, the first '.' raises iSeparador to
                // 2, and the rest is copied as it stands, which gives "$1234.50".
                int iSeparador = 1;
                // When there are no separators or only one, the rewritten text is used unchanged.
                if (contadorComas > 1)
                {
                    foreach (Char c in sCadenaAux)
                    {
                        // iSeparador counts the separators skipped so far. Once it reaches
                        // contadorComas, the remaining separator and all later characters are
                        // copied as they are.
                        if (iSeparador != contadorComas)
                        {
                            if (c == ',' | c == '.')
                            {
                                iSeparador++;
                            }
                            else
                                sCadenaFinal = sCadenaFinal + c;
                        }
                        else
                            sCadenaFinal = sCadenaFinal + c;
                    }


                    // The cleaned text is written back to the box, and the amount is read back
                    // from there.
                    txtPago.Text = sCadenaFinal;
                }
                else
                {
                    txtPago.Text = sCadenaAux;
                }

                // The amount that is recorded and applied is parsed here from the box text after
                // '$' is removed.
                Pago = Convert.ToDecimal(txtPago.Text.Replace('$', ' '));
            }

            try
            {
                // The connection is disposed when the block exits, whether the work ended in
                // success or in an exception.
                using (SqlConnection CnBD = new SqlConnection(conexion.cnnBaseActiva))
                {
                    try
                    {
                        CnBD.Open();
                    }
                    catch (Exception ex)
                    {
                        // If the connection fails, this return leaves the whole method before
                        // Dismiss, so the payment dialog stays open and no refresh flag is set.
                        ex.ToString();
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Error en la conexión.";
                        var fragmentTransaction = FragmentManager.BeginTransaction();
                        var MensajeDialog = new Mensaje();
                        MensajeDialog.Show(fragmentTransaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                        return;
                    }

                    // The invoices, the receipt and the balance are written in one transaction: if
                    // any command fails, closing the connection rolls back the ones before it.
                    SqlTransaction trAbono = CnBD.BeginTransaction();

                    // Works on a local copy of the client balance. Each invoice that gets paid
                    // moves it, the absolute result goes to AjustarSaldoCtaCte, and
                    // ctaClientes.Saldo only takes it after the commit.
                    decimal Saldo = ctaClientes.Saldo;
                    // Collects the invoice references for the receipt. If no invoice row is
                    // processed it stays "-", and trimming its last character then leaves an empty
                    // ORIGENDOCUMENTO.
                    string ids = "-";

                    // totalAbonado is the part of the payment not yet applied and is drawn down
                    // invoice by invoice. saldoFactura is the part applied to the current invoice.
                    decimal totalAbonado = Pago;
                    decimal saldoFactura = Pago;

                    #region Si el abono es un pago parcial (Total/Parcial)
                    /*El abono es un pago parcial de la deuda*/
                    if (chbAbonoParcial.Checked)
                    {
                        //Si el pago es a una factura especifica
                        if (ctaDetalleCta.bFacturaEspecifica)
                        {
                            // A single invoice is named by emission centre, number and type,
                            // joined by spaces and followed by a comma.
                            ids = ctaDetalleCta.CentroEmisor + " " + ctaDetalleCta.NroFactura + " " + ctaDetalleCta.Factura + ",";
                            SqlCommand command = new SqlCommand();

                            command.Connection = CnBD;
                            command.Transaction = trAbono;
                            command.CommandType = CommandType.StoredProcedure;
                            command.CommandText = "SaldarFacturas";

                            command.Parameters.Add("IdCtasCtes", SqlDbType.Int).Value = Convert.ToInt32(ctaDetalleCta.IdCtasCtes);
                            // The procedure receives the new cumulative total and not just this
                            // payment. The in-memory amount is raised once the call has worked.
                            command.Parameters.Add("TOTALABONADO", SqlDbType.Decimal).Value = ctaDetalleCta.dTotalAbonado + totalAbonado;

                            command.ExecuteNonQuery();
                            ctaDetalleCta.dTotalAbonado = ctaDetalleCta.dTotalAbonado + totalAbonado;
                            saldoFactura = totalAbonado;

                            // An invoice of type "N" raises the balance by the amount applied,
                            // while any other type lowers it.
                            if (saldoFactura > 0)
                            {
                                if (ctaDetalleCta.Factura == "N")
                                    Saldo += saldoFactura;
                                else
                                    Saldo -= saldoFactura;
                            }

                            // The invoice's remaining debt is worked out again from its total and
                            // its new cumulative paid amount, so that the calling screen can show
                            // it.
                            ctaDetalleCta.dMontoDeudaFactura = ctaDetalleCta.dTotalFactura - ctaDetalleCta.dTotalAbonado;

                        }
                        else
                        {
                            //Sino, el pago es a una deuda total

                            SqlCommand command = new SqlCommand();
                            command.Connection = CnBD;
                            command.Transaction = trAbono;
                            command.CommandType = CommandType.Text;
                            // Selects the client's open invoices, those paid less than their
                            // total, with the oldest first, so a partial payment pays off older
                            // invoices before newer ones.
                            command.CommandText = "SELECT IdCtasCtes, NROFACTURA AS 'Nro factura',CentroEmisor as 'Centro Emisor', FECHA AS 'Fecha', PRECIOTOTAL AS 'Total de factura', TOTALABONADO AS 'Total abonado', FORMAPAGO AS 'Forma pago',FACTURA FROM CTASCTES WHERE IDCLIENTE = @IdCliente AND TOTALABONADO < PRECIOTOTAL order by Fecha asc";
                            command.Parameters.Add("@IdCliente", SqlDbType.Int).Value = Convert.ToInt32(bInicio.aCliente.iCliente);

                            DataTable dt = new DataTable();
                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = command;
                            da.Fill(dt);

                            // Example: paying 150 against A (total 100, paid 20) and B (total 200,
                            // paid 0). For A, 150 >= 80, so 100 is sent, 70 remains and 80 is
                            // applied. For B, 70 < 200, so 70 is sent and applied, nothing remains
                            // and the loop stops.
                            for (int i = 0; dt.Rows.Count > i; i++)
                            {
                                saldoFactura = 0;
                                // Each invoice processed is added to the list that reaches
                                // ORIGENDOCUMENTO. The trailing comma is there for the Substring
                                // below.
                                ids = (i == 0 ? "" : ids) + dt.Rows[i]["Centro Emisor"].ToString() + " " + dt.Rows[i]["Nro factura"].ToString() + " " + dt.Rows[i]["FACTURA"].ToString() + ",";

                                SqlCommand command2 = new SqlCommand();
                                command2.Connection = CnBD;
                                command2.Transaction = trAbono;
                                command2.CommandType = CommandType.StoredProcedure;
                                command2.CommandText = "SaldarFacturas";

                                //Id de la factura
                                command2.Parameters.Add("IdCtasCtes", SqlDbType.Int).Value = Convert.ToInt32(dt.Rows[i]["IdCtasCtes"].ToString());

                                decimal totalFactura = Convert.ToDecimal(dt.Rows[i]["Total de factura"].ToString());
                                decimal totalAbonadoFactura = Convert.ToDecimal(dt.Rows[i]["Total abonado"].ToString());

                                // Compares what is left of the payment with this invoice's
                                // outstanding amount, its total minus what has already been paid.
                                if (totalAbonado >= (totalFactura - totalAbonadoFactura))
                                {
                                    // If the rest of the payment covers the invoice, its
                                    // cumulative paid amount is set to the full total and only the
                                    // outstanding part is used up.
                                    command2.Parameters.Add("TOTALABONADO", SqlDbType.Decimal).Value = totalFactura;
                                    totalAbonado = totalAbonado - (totalFactura - totalAbonadoFactura);
                                    saldoFactura = totalFactura - Convert.ToDecimal(dt.Rows[i]["Total abonado"].ToString());
                                }
                                else
                                {
                                    // Otherwise the whole remainder goes to this invoice and is
                                    // added to what it had already been paid.
                                    saldoFactura = totalAbonado;
                                    command2.Parameters.Add("TOTALABONADO", SqlDbType.Decimal).Value = totalAbonadoFactura + totalAbonado;
                                    totalAbonado = 0;
                                }


                                command2.ExecuteNonQuery();

                                if (saldoFactura > 0)
                                {
                                    if (dt.Rows[i]["Factura"].ToString() == "N")
                                        Saldo += saldoFactura;
                                    else
                                        Saldo -= saldoFactura;
                                }
                                //Si ya no queda saldo, termino
                                if (totalAbonado == 0)
                                    break;
                            }
                        }
                    }
                    #endregion

                    #region Si el abono es un pago total (Total/Parcial)
                    else
                    {
                        //Si el pago es de una factura especifica
                        if (ctaDetalleCta.bFacturaEspecifica)
                        {
                            SqlCommand command = new SqlCommand();

                            command.Connection = CnBD;
                            command.Transaction = trAbono;
                            command.CommandType = CommandType.StoredProcedure;
                            command.CommandText = "SaldarFacturas";

                            ids = ctaDetalleCta.CentroEmisor + " " + ctaDetalleCta.NroFactura + " " + ctaDetalleCta.Factura + ",";
                            command.Parameters.Add("IdCtasCtes", SqlDbType.Int).Value = Convert.ToInt32(ctaDetalleCta.IdCtasCtes);
                            // Paying a specific invoice in full sends its total as the cumulative
                            // paid amount, which marks it fully paid whatever it had before.
                            command.Parameters.Add("TOTALABONADO", SqlDbType.Decimal).Value = ctaDetalleCta.dTotalFactura;

                            command.ExecuteNonQuery();
                            // The balance moves by the amount taken from the box, Pago.
                            saldoFactura = totalAbonado;

                            if (saldoFactura > 0)
                            {
                                if (ctaDetalleCta.Factura == "N")
                                    Saldo += saldoFactura;
                                else
                                    Saldo -= saldoFactura;
                            }

                            ctaDetalleCta.dMontoDeudaFactura = 0;
                        }
                        else
                        {
                            //Sino, el pago es a una deuda total

                            SqlCommand command = new SqlCommand();
                            command.Connection = CnBD;
                            command.Transaction = trAbono;
                            command.CommandType = CommandType.Text;
                            // The same open-invoice query as the partial case, but with no ORDER
                            // BY, so the rows arrive in whatever order the server returns.
                            command.CommandText = "SELECT IdCtasCtes, NROFACTURA AS 'Nro factura',CentroEmisor as 'Centro Emisor', FECHA AS 'Fecha', PRECIOTOTAL AS 'Total de factura', TOTALABONADO AS 'Total abonado', FORMAPAGO AS 'Forma pago',FACTURA FROM CTASCTES WHERE IDCLIENTE = @IdCliente AND TOTALABONADO < PRECIOTOTAL";
                            command.Parameters.Add("@IdCliente", SqlDbType.Int).Value = Convert.ToInt32(bInicio.aCliente.iCliente);

                            DataTable dt = new DataTable();
                            SqlDataAdapter da = new SqlDataAdapter();
                            da.SelectCommand = command;
                            da.Fill(dt);

                            // This loop has no early exit. After totalAbonado reaches zero, later
                            // rows take the else branch with zero: their current paid amount is
                            // sent back unchanged and Saldo is left as it is.
                            for (int i = 0; dt.Rows.Count > i; i++)
                            {
                                saldoFactura = 0;
                                ids = (i == 0 ? "" : ids) + dt.Rows[i]["Centro Emisor"].ToString() + " " + dt.Rows[i]["Nro factura"].ToString() + " " + dt.Rows[i]["FACTURA"].ToString() + ",";

                                SqlCommand command2 = new SqlCommand();
                                command2.Connection = CnBD;
                                command2.Transaction = trAbono;
                                command2.CommandType = CommandType.StoredProcedure;
                                command2.CommandText = "SaldarFacturas";

                                //Id de la factura
                                command2.Parameters.Add("IdCtasCtes", SqlDbType.Int).Value = Convert.ToInt32(dt.Rows[i]["IdCtasCtes"].ToString());

                                decimal totalFactura = Convert.ToDecimal(dt.Rows[i]["Total de factura"].ToString());
                                decimal totalAbonadoFactura = Convert.ToDecimal(dt.Rows[i]["Total abonado"].ToString());

                                if (totalAbonado >= (totalFactura - totalAbonadoFactura))
                                {
                                    command2.Parameters.Add("TOTALABONADO", SqlDbType.Decimal).Value = totalFactura;
                                    totalAbonado = totalAbonado - (totalFactura - totalAbonadoFactura);
                                    saldoFactura = totalFactura - totalAbonadoFactura;
                                }
                                else
                                {
                                    saldoFactura = totalAbonado;
                                    command2.Parameters.Add("TOTALABONADO", SqlDbType.Decimal).Value = totalAbonadoFactura + totalAbonado;
                                    totalAbonado = 0;
                                }

                                command2.ExecuteNonQuery();

                                if (saldoFactura > 0)
                                {
                                    if (dt.Rows[i]["Factura"].ToString() == "N")
                                        Saldo += saldoFactura;
                                    else
                                        Saldo -= saldoFactura;
                                }
                            }
                        }
                    }
                    #endregion

                    // Records the receipt for the whole payment in the same transaction as the
                    // invoice updates.
                    SqlCommand command4 = new SqlCommand();
                    command4.Connection = CnBD;
                    command4.Transaction = trAbono;
                    command4.CommandType = CommandType.StoredProcedure;
                    command4.CommandText = "AgregarPagoRecibido";

                    command4.Parameters.Add("IDCLIENTE", SqlDbType.BigInt).Value = bInicio.aCliente.iCliente;
                    // Formatting today's date and parsing it back drops the time part, so FECHA
                    // holds only the date. The time goes separately in Hora.
                    command4.Parameters.Add("FECHA", SqlDbType.Date).Value = DateTime.ParseExact(DateTime.Now.ToString("dd/MM/yyyy"), "dd/MM/yyyy", null);
                    command4.Parameters.Add("MONTO", SqlDbType.Decimal).Value = Pago;
                    command4.Parameters.Add("ORIGEN", SqlDbType.VarChar).Value = "CC";
                    command4.Parameters.Add("Usuario", SqlDbType.VarChar).Value = Variables.UsuarioActual;
                    command4.Parameters.Add("Pasaje", SqlDbType.Bit).Value = false;
                    command4.Parameters.Add("Hora", SqlDbType.Time).Value = DateTime.Now.ToString("HH:mm:ss");
                    // Drops the trailing comma left by the last invoice reference added above.
                    command4.Parameters.Add("ORIGENDOCUMENTO", SqlDbType.VarChar).Value = ids.Substring(0, ids.Length - 1);
                    command4.Parameters.Add("@IdFormaPago", SqlDbType.SmallInt).Value = 1;
                    command4.Parameters.Add("@UsuarioFactura", SqlDbType.VarChar).Value = Variables.UsuarioActual;
                    command4.ExecuteNonQuery();

                    SqlCommand command5 = new SqlCommand();
                    command5.Connection = CnBD;
                    command5.Transaction = trAbono;
                    command5.CommandType = CommandType.StoredProcedure;
                    // Sends the recalculated balance as an absolute total and not as a change.
                    command5.CommandText = "AjustarSaldoCtaCte";
                    command5.Parameters.Add("IDCLIENTE", SqlDbType.BigInt).Value = bInicio.aCliente.iCliente;
                    command5.Parameters.Add("SALDOTOTAL", SqlDbType.Decimal).Value = Saldo;
                    command5.ExecuteNonQuery();
                    // The commit comes only after all invoice updates, the receipt and the balance
                    // have been written. An exception before this point skips it and reaches the
                    // outer catch.
                    trAbono.Commit();

                    ctaClientes.Saldo = Saldo;
                    // The security log entry reads the static Variables.Operacion and
                    // Variables.Riesgo, so both are set before AgregarRegistro is called.
                    RegistroSeguridad registroSeguridad = new RegistroSeguridad();
                    Variables.Operacion = "Saldo de factura realizado";
                    Variables.Riesgo = 'A';
                    registroSeguridad.AgregarRegistro();

                    CnBD.Close();
                }
            }
            catch (Exception ex)
            {
                Mensaje.sMensaje = "";
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Error interno.";
                // The exception text is cut to 300 characters before it is passed to the message
                // dialog.
                if (ex.ToString().Length > 300)
                    Mensaje.sMensaje = ex.ToString().Substring(0, 300);
                else
                    Mensaje.sMensaje = ex.ToString();
                var fragmentTransaction = FragmentManager.BeginTransaction();
                var MensajeDialog = new Mensaje();
                MensajeDialog.Show(fragmentTransaction, "dialog fragment");
            }

            // Dismiss runs both after success and after an error caught above. The flags then tell
            // the calling screen which view to refresh.
            Dismiss();

            // The flag that gets raised depends on whether the payment was made against a single
            // invoice or against the whole debt.
            if (ctaDetalleCta.bFacturaEspecifica)
                ctaDetalleFactura.bActualizar = true;
            else
                ctaDetalleCta.bSaldarDeuda = true;
        }

        /// <summary>
        /// Switches to partial mode: unlocks the box, shows the applicable debt in the label and
        /// clears any previous amount, so that the user must type a new one.
        /// </summary>
        private void ChbAbonoParcial_CheckedChange(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (chbAbonoParcial.Checked)
            {
                txtPago.Enabled = true;
                chbAbonoTotal.Checked = false;

                if (ctaDetalleCta.bFacturaEspecifica)
                {
                    // {0:C2} formats the rounded debt as currency in the current culture.
                    lblPago.Text = "Deuda de Factura " + String.Format("{0:C2}", Math.Round(ctaDetalleCta.dMontoDeudaFactura, 2));
                }
                else
                {
                    lblPago.Text = "Deuda Total " + String.Format("{0:C2}", Math.Round(ctaDetalleCta.dTotalDeuda, 2));
                }

                // Pago is reset together with the box so that no earlier full amount is carried
                // over.
                Pago = 0;
                txtPago.Text = "";
                txtPago.RequestFocus();
            }
        }

        /// <summary>
        /// Switches to full mode: locks the box and fills it and Pago with the applicable debt
        /// rounded to two decimals.
        /// </summary>
        private void ChbAbonoTotal_CheckedChange1(object sender, CompoundButton.CheckedChangeEventArgs e)
        {
            if (chbAbonoTotal.Checked)
            {
                txtPago.Enabled = false;
                chbAbonoParcial.Checked = false;

                if (ctaDetalleCta.bFacturaEspecifica)
                {
                    // The box shows currency text in the current culture. The click handler
                    // removes '$' and normalises the separators before it reads the value back.
                    txtPago.Text = String.Format("{0:C2}", Math.Round(ctaDetalleCta.dMontoDeudaFactura, 2));
                    Pago = Math.Round(ctaDetalleCta.dMontoDeudaFactura, 2);
                    lblPago.Text = "Deuda de Factura";
                }
                else
                {
                    txtPago.Text = String.Format("{0:C2}", Math.Round(ctaDetalleCta.dTotalDeuda, 2));
                    Pago = Math.Round(ctaDetalleCta.dTotalDeuda, 2);
                    lblPago.Text = "Deuda Total ";
                }
            }
        }
    }
}
