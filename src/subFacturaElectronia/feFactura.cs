/*
 * Closes a sale from the cart and client held in bInicio: it shows their total and name, lets the
 * user pick a payment form, then numbers, sends and stores the order. OnCreate wires the views and
 * preselects cash, and the three payment images only change iFormaPago and their backgrounds.
 * BtnFinalizar_Click takes the next invoice number from the web service and the local Pedido
 * table, then sends an FE object to the service. A non-"0" reply saves the order as done with the
 * server's date and time; otherwise it is saved as pending with the device clock, and both ways
 * lower stock per line. On success it clears the shared cart and client, sets bFinalizarFactura
 * and closes the screen.
 */
using Android.App;
using Android.OS;
using AndroidX.AppCompat.App;
using Android.Widget;
using telrero.Clases;
using System;
using System.Linq;

namespace telrero.subFacturaElectronia
{
    /// <summary>
    /// Locked to portrait, so rotating the device does not recreate the activity and rerun
    /// OnCreate, which would reset the payment choice to cash.
    /// </summary>
    [Activity(ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait, Theme = "@style/Theme.DesignCS")]
    class feFactura : AppCompatActivity
    {
        /// <summary>
        /// Time of the last accepted tap in ElapsedRealtime milliseconds. Every handler shares it,
        /// and being static, so does every instance, so a tap on one image also blocks the others
        /// and Finalizar for the window. For example, a tap on imgEfectivo at 10000 ms makes a
        /// Finalizar tap at 10400 return, as 400 is under 500.
        /// </summary>
        static long lUltimoClick = 0;
        /// <summary>
        /// Payment code sent to the service and stored with the order: 1 from imgTarjeta, 2 from
        /// imgEfectivo, 3 from imgCuenta, and 0 for none chosen, which BtnFinalizar_Click rejects.
        /// </summary>
        static Int32 iFormaPago = 0;
        /// <summary>
        /// Reset in OnCreate and set true only after an order is saved and the cart cleared, so
        /// once this screen is gone it tells whether it closed by finishing a sale.
        /// </summary>
        public static bool bFinalizarFactura = false;

        //ImageView
        private ImageView _imgAnterior;
        //TextView
        private EditText _txtCliente;
        private EditText _txtTotal;
        //Checkbox
        private CheckBox _chbElectronica;
        private ImageView _imgTarjeta;
        private ImageView _imgEfectivo;
        private ImageView _imgCuenta;
        private Button _btnFinalizar;

        protected override void OnCreate(Android.OS.Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.feFactura);
            //ImageView
            _imgAnterior = FindViewById<ImageView>(Resource.Id.imgAnterior);
            _imgAnterior.Click += ImgAnterior_Click;
            //TextView
            _txtCliente = FindViewById<EditText>(Resource.Id.txtCliente);
            _txtTotal = FindViewById<EditText>(Resource.Id.txtTotal);
            //Checkbox
            _chbElectronica = FindViewById<CheckBox>(Resource.Id.chbElectronica);
            _imgTarjeta = FindViewById<ImageView>(Resource.Id.imgTarjeta);
            _imgTarjeta.Click += ImgTarjeta_Click;
            _imgEfectivo = FindViewById<ImageView>(Resource.Id.imgEfectivo);
            _imgEfectivo.Click += ImgEfectivo_Click;
            _imgCuenta = FindViewById<ImageView>(Resource.Id.imgCuenta);
            _imgCuenta.Click += ImgCuenta_Click;
            _btnFinalizar = FindViewById<Button>(Resource.Id.btnFinalizar);
            _btnFinalizar.Click += BtnFinalizar_Click;

            // Static fields keep their values from an earlier visit, so both are reset before
            // anything reads them.
            bFinalizarFactura = false;
            iFormaPago = 0;

            //Total
            decimal dTotal = 0;
            // Sums the line totals of the cart, for example 150.50 and 49.50 give 200.00, shown as
            // "$ 200.00" with the device culture's decimal separator.
            for (int i = 0; i < bInicio.aArticulos.Count; i++)
            {
                dTotal += bInicio.aArticulos[i].dPrecioTotal;
            }
            _txtTotal.Text = "$ " + dTotal.ToString();


            // Needs aCliente and its name set by the time this screen opens, since Trim on a null
            // name throws here.
            _txtCliente.Text = bInicio.aCliente.sApellidoNombre.Trim();

            // Cash is preselected with the same backgrounds ImgEfectivo_Click sets, so after
            // OnCreate iFormaPago is 2 and the user can finish without tapping a payment image.
            iFormaPago = 2;
            _imgTarjeta.SetBackgroundResource(Resource.Drawable.tarjeta_apagado);
            _imgEfectivo.SetBackgroundResource(Resource.Drawable.efectivo);
            _imgCuenta.SetBackgroundResource(Resource.Drawable.cuentac);
        }
        void ImgAnterior_Click(object sender, EventArgs e)
        {
            //No permite doble click antes de 1 segundo que se ejecute la función
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            // Closes without saving: bFinalizarFactura stays false and the cart in bInicio is
            // kept.
            Finish();
        }

        void ImgTarjeta_Click(object sender, EventArgs e)
        {
            //No permite doble click antes de 1 segundo que se ejecute la función
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            // Each payment handler sets its code and resets all three backgrounds, giving the
            // chosen image its plain drawable and the other two their alternates.
            iFormaPago = 1;

            _imgTarjeta.SetBackgroundResource(Resource.Drawable.tarjeta);
            _imgEfectivo.SetBackgroundResource(Resource.Drawable.efectivoapagado);
            _imgCuenta.SetBackgroundResource(Resource.Drawable.cuentac);
        }

        void ImgEfectivo_Click(object sender, EventArgs e)
        {
            //No permite doble click antes de 1 segundo que se ejecute la función
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            iFormaPago = 2;

            _imgTarjeta.SetBackgroundResource(Resource.Drawable.tarjeta_apagado);
            _imgEfectivo.SetBackgroundResource(Resource.Drawable.efectivo);
            _imgCuenta.SetBackgroundResource(Resource.Drawable.cuentac);
        }

        void ImgCuenta_Click(object sender, EventArgs e)
        {
            //No permite doble click antes de 1 segundo que se ejecute la función
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            iFormaPago = 3;

            _imgTarjeta.SetBackgroundResource(Resource.Drawable.tarjeta_apagado);
            _imgEfectivo.SetBackgroundResource(Resource.Drawable.efectivoapagado);
            _imgCuenta.SetBackgroundResource(Resource.Drawable.cuenta);
        }

        void BtnFinalizar_Click(object sender, EventArgs e)
        {
            //No permite doble click antes de 500 milisegundos
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            // Disabled at once so a second tap cannot start another save while this one runs, and
            // each validation failure below turns it back on so the user can retry.
            _btnFinalizar.Enabled = false;

            int iArt = bInicio.aArticulos.Count;
            if (iArt.Equals(0))
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Antes de finalizar debe agregar un artículo";
                Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
                _btnFinalizar.Enabled = true;
                return;
            }

            // Guards the unset value 0, which only a payment code never chosen would leave.
            if (iFormaPago.Equals(0))
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Antes de finalizar debe seleccionar la forma de pago";
                Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
                _btnFinalizar.Enabled = true;
                return;
            }

            // factura ends as the larger of the local and the remote highest number, plus one.
            int factura = 0;
            int facturaInternet = 0;
            //Consulto en internet que numero de factura tiene
            try
            {
                // Asks the service for this device's last number. A reply of "-1" means it has
                // none, and any failure leaves facturaInternet at 0, so numbering falls back on
                // local data.
                string sNroPedido = bEscritorio.servicio.ConsultarNroPedido(Convert.ToString(bInicio.IdCelular)).Trim();
                if (sNroPedido != "-1")
                {
                    facturaInternet = Convert.ToInt32(sNroPedido);
                }
            }
            catch
            {

            }

            try
            {
                using (CarpinchoBD bd = new CarpinchoBD(""))
                {
                    string consulta = "SELECT NroFactura,IdEmpresa FROM Pedido order by NroFactura desc";
                    factura = bd.GetPedidos(consulta).Count;
                    // The first row of the descending query holds the highest local NroFactura as
                    // the first '#'-separated field of its ToString.
                    string[] _datosPedido = bd.GetPedidos(consulta)[0].ToString().Trim().Split('#');
                    factura = Convert.ToInt32(_datosPedido[0]);

                    // For example, local 41 and service 45 give 46, while local 50 and service 45
                    // give 51.
                    if (factura < facturaInternet)
                    {
                        factura = facturaInternet;
                    }

                    factura++;
                }
            }
            catch
            {
                // Reached when the local table cannot be read or has no rows, since index 0 then
                // throws. With the service at 45 the number is 46, and with no service value it
                // starts at 1.
                if (facturaInternet > 0)
                {
                    factura = facturaInternet + 1;
                }
                else
                {
                    factura = 1;
                }
            }

            //Factura electronica 
            WebServiceCS.FE oFe = new WebServiceCS.FE();
            oFe.IdEmpresa = bInicio.IdEmpresa;
            oFe.IdEquipo = bInicio.IdCelular;
            decimal dTotal = 0;
            for (int i = 0; i < bInicio.aArticulos.Count; i++)
            {
                dTotal += bInicio.aArticulos[i].dPrecioTotal;
            }
            // Subtotal and total both get the plain sum of line totals, recomputed here from the
            // cart.
            oFe.Subtotal = dTotal;
            oFe.PrecioTotal = dTotal;
            oFe.IdFormaPago = iFormaPago;
            oFe.Usuario = bInicio.Usuario;

            // One detail per cart line, in cart order. TipodePrecio is fixed at 1 for every line,
            // while the line's own iTipoPrecio is kept only in the local detail rows.
            oFe.aDetalleFE = new WebServiceCS.DetalleFE[bInicio.aArticulos.Count];
            for (int i = 0; i < bInicio.aArticulos.Count; i++)
            {
                oFe.aDetalleFE[i] = new WebServiceCS.DetalleFE();
                oFe.aDetalleFE[i].iArticulo = bInicio.aArticulos[i].iArticulo;
                oFe.aDetalleFE[i].Cantidad = bInicio.aArticulos[i].dCantidad;
                oFe.aDetalleFE[i].PrecioUnitario = bInicio.aArticulos[i].dPrecioUnitario;
                oFe.aDetalleFE[i].Importe = bInicio.aArticulos[i].dPrecioTotal;
                //Precio mayorista
                oFe.aDetalleFE[i].TipodePrecio = 1;
            }

            try
            {
                //Sacar guiones a cuil
                string[] cuil = bInicio.aCliente.sCuit.Split('-');
                // Joining the split parts drops the hyphens, so "20-12345678-3" becomes
                // "20123456783".
                string ncuil = string.Concat(cuil);
                //Mando a procesar factura Electronica
                string sCae;
                try
                {
                    sCae = bEscritorio.servicio.FacturaElectronica(oFe, ncuil, "sad").Trim();
                }
                catch
                {
                    // Without the service, or with a reply that cannot be read, no invoice was
                    // issued: the order is kept as pending.
                    sCae = "0";
                }
                bool bCae = false;
                // "0" means the service issued no invoice. Any other reply holds '#'-separated
                // fields, date first and time second, which the done order keeps.
                if (!sCae.Trim().Equals("0"))
                {
                    bCae = true;
                }


                using (CarpinchoBD bd = new CarpinchoBD(""))
                {
                    if (bCae)
                    {
                        // A done order keeps the server's date and time, while a pending one takes
                        // the device clock.
                        string[] oDatos = sCae.Trim().Split('#');
                        Pedido oPed = new Pedido();
                        oPed.IdEmpresa = bInicio.IdEmpresa;
                        oPed.IdEquipo = bInicio.IdCelular;
                        oPed.NroFactura = factura;
                        oPed.IdCliente = bInicio.aCliente.iCliente;
                        oPed.Subtotal = dTotal;
                        oPed.PrecioTotal = dTotal;
                        oPed.IdFormaPago = iFormaPago;
                        // The checkbox only sets the FE flag stored with the order, and the
                        // service call above is made either way.
                        oPed.FE = _chbElectronica.Checked;
                        // A reply without '#' has no oDatos[1] and throws here, before any row is
                        // written, so it lands in the outer catch.
                        oPed.Fecha = oDatos[0].Trim();
                        oPed.hora = oDatos[1].Trim();
                        oPed.Usuario = bInicio.Usuario;
                        // Marked synchronized because the service gave a non-"0" reply, unlike the
                        // pending copy below.
                        oPed.Sincronizado = true;

                        //Detalle Pedido
                        for (int i = 0; i < bInicio.aArticulos.Count; i++)
                        {
                            DetallePedido oDet = new DetallePedido();
                            oDet.IdEmpresa = bInicio.IdEmpresa;
                            oDet.NroFactura = factura;
                            oDet.IdEquipo = bInicio.IdCelular;
                            oDet.IdArticulo = bInicio.aArticulos[i].iArticulo;
                            oDet.cantidad = bInicio.aArticulos[i].dCantidad;
                            oDet.PrecioUnitario = bInicio.aArticulos[i].dPrecioUnitario;
                            oDet.Importe = bInicio.aArticulos[i].dPrecioTotal;
                            oDet.TipoPrecio = bInicio.aArticulos[i].iTipoPrecio;
                            oDet.PrecioUnitarioSinDescuento = bInicio.aArticulos[i].dPrecioUnitarioSinDescuento;
                            oDet.PorcentajeDescuento = bInicio.aArticulos[i].dDescuento;

                            // Detail rows are written one by one with the same factura, and the
                            // header row follows after the loop.
                            bd.InsertarDetallePeDIDO(oDet);

                            //Actualizo stock
                            try
                            {
                                // Each line's stock update has its own try, so a failure on one
                                // article is swallowed and stops neither the other lines nor the
                                // save of the order.
                                using (CarpinchoBD bd1 = new CarpinchoBD(""))
                                {
                                    string qry1 = "SELECT StockActual FROM Articulos WHERE IdArticulo = " + bInicio.aArticulos[i].iArticulo;
                                    string[] _datos1 = bd.GetArticulos(qry1)[0].ToString().Trim().Split('#');
                                    // The stock is read from the sixth '#'-separated field of the
                                    // article row's ToString.
                                    decimal dStock = Convert.ToDecimal(_datos1[5]);
                                    // Fractional quantities are kept, 10 - 2.5 gives 7.5, and the
                                    // value goes as a number, not as text in the device's culture.
                                    dStock = dStock - bInicio.aArticulos[i].dCantidad;
                                    // dStock is bound to the ? placeholder, while the article id
                                    // is appended to the statement text.
                                    var ArticuloStock = bd1.conexion.Query<Articulos>("update Articulos set StockActual = ? where IdArticulo = " + bInicio.aArticulos[i].iArticulo, dStock).FirstOrDefault();
                                    bd1.conexion.Update(ArticuloStock);
                                }
                            }
                            catch
                            {

                            }
                        }

                        bd.InsertarPedido(oPed);
                    }
                    else
                    {
                        // Pending numbers must stay ahead of the last pending one, even when the
                        // service and Pedido table are behind it.
                        string qry = "SELECT NroFactura,IdEmpresa FROM PedidoPendiente order by NroFactura desc limit 1";
                        int nroPedidoPendiente = bd.GetPedidosPendiente(qry).Count;
                        if (nroPedidoPendiente > 0)
                        {
                            string[] _datosPedido = bd.GetPedidosPendiente(qry)[0].ToString().Trim().Split('#');
                            nroPedidoPendiente = Convert.ToInt32(_datosPedido[0]);
                            // For example, factura 46 with last pending 47 gives 48, and with last
                            // pending 46 gives 47, while a last pending of 45 leaves 46.
                            if (nroPedidoPendiente >= factura)
                            {
                                factura = nroPedidoPendiente;
                                factura++;
                            }
                        }

                        //Guardar en base de datos Pendientes.

                        PedidoPendiente oPed = new PedidoPendiente();
                        oPed.IdEmpresa = bInicio.IdEmpresa;
                        oPed.IdEquipo = bInicio.IdCelular;
                        oPed.NroFactura = factura;
                        oPed.IdCliente = bInicio.aCliente.iCliente;
                        oPed.Subtotal = dTotal;
                        oPed.PrecioTotal = dTotal;
                        oPed.IdFormaPago = iFormaPago;
                        oPed.FE = _chbElectronica.Checked;
                        // Device clock as two-digit day and month with four-digit year, and
                        // 24-hour time, in place of the server's values.
                        oPed.Fecha = System.DateTime.Now.ToString("dd/MM/yyyy");
                        oPed.hora = System.DateTime.Now.ToString("HH:mm:ss");
                        oPed.Usuario = bInicio.Usuario;
                        // False marks the order as still to be sent.
                        oPed.Sincronizado = false;

                        //Detalle Pedido
                        for (int i = 0; i < bInicio.aArticulos.Count; i++)
                        {
                            // Same detail rows and stock update as the done branch, written to the
                            // pending tables instead.
                            DetallePedidoPendiente oDet = new DetallePedidoPendiente();
                            oDet.IdEmpresa = bInicio.IdEmpresa;
                            oDet.NroFactura = factura;
                            oDet.IdEquipo = bInicio.IdCelular;
                            oDet.IdArticulo = bInicio.aArticulos[i].iArticulo;
                            oDet.cantidad = bInicio.aArticulos[i].dCantidad;
                            oDet.PrecioUnitario = bInicio.aArticulos[i].dPrecioUnitario;
                            oDet.Importe = bInicio.aArticulos[i].dPrecioTotal;
                            oDet.TipoPrecio = bInicio.aArticulos[i].iTipoPrecio;
                            oDet.PrecioUnitarioSinDescuento = bInicio.aArticulos[i].dPrecioUnitarioSinDescuento;
                            oDet.PorcentajeDescuento = bInicio.aArticulos[i].dDescuento;

                            bd.InsertarDetallePedidoPendiente(oDet);

                            //Actualizo stock
                            try
                            {
                                using (CarpinchoBD bd1 = new CarpinchoBD(""))
                                {
                                    string qry1 = "SELECT StockActual FROM Articulos WHERE IdArticulo = " + bInicio.aArticulos[i].iArticulo;
                                    string[] _datos1 = bd.GetArticulos(qry1)[0].ToString().Trim().Split('#');
                                    decimal dStock = Convert.ToDecimal(_datos1[5]);
                                    dStock = dStock - bInicio.aArticulos[i].dCantidad;
                                    var ArticuloStock = bd1.conexion.Query<Articulos>("update Articulos set StockActual = ? where IdArticulo = " + bInicio.aArticulos[i].iArticulo, dStock).FirstOrDefault();
                                    bd1.conexion.Update(ArticuloStock);
                                }
                            }
                            catch
                            {

                            }
                        }

                        bd.InsertarPedidoPendiente(oPed);
                    }

                }

                // Repeats the test on sCae so that the message matches which table got the order.
                if (!sCae.Trim().Equals("0"))
                {
                    // A short toast is enough, as the order went through the service.
                    Toast.MakeText(this, "Pedido guardado", ToastLength.Short).Show();
                }
                else
                {
                    // Shown with the error icon even though the order is saved, so the user sees
                    // it was only stored as pending.
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Pedido guardado en pendientes.";
                    Android.App.FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                }

                // Clears the shared cart and puts an empty client in place of the old one, so the
                // next sale starts fresh and reads of aCliente find an object, not null.
                bInicio.aArticulos.Clear();
                bInicio.aCliente = new telrero.Clases.Cliente();
                bFinalizarFactura = true;
                // Closes only after bFinalizarFactura is set, so the flag is already true when the
                // screen goes away.
                Finish();
            }
            catch (Exception err)
            {
                // Any error in sending, saving or messaging ends here with no message. The cart is
                // kept and the screen stays open.
                err.ToString();
            }
        }
    }
}
