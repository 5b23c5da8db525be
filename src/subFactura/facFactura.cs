/*
 * Checkout screen for the order held in the shared bInicio state. It shows the customer and the
 * cart total, and lets the seller pick card, cash or account payment. In its usual path, Finalizar
 * numbers the order, sends it through bEscritorio.servicio and keeps a local copy: a synced Pedido
 * when the service accepts it, or a PedidoPendiente when the service refuses or fails. It also
 * lowers local stock for each item. After saving, it may draw a narrow Syncfusion PDF ticket and
 * pass it to SaveAndroid, then clears the cart and the customer. Two polling timers bring
 * background results back to the screen, and one static click time throttles every click handler.
 */
using System;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.App;
using Android.Runtime;
using Android.Content.PM;
using SQLite;

using Syncfusion.Drawing;
using Syncfusion.Pdf.Graphics;
using Syncfusion.Pdf;
using Java.IO;
using Environment = System.Environment;
using System.Net.Mail;
using System.IO;

using Android.Net;
using Android.Webkit;
using System.Threading;
using Uri = Android.Net.Uri;
using System.Timers;
using Plugin.Geolocator;
using telrero.Clases;

namespace telrero.subFactura
{
    /// <summary>
    /// The activity is locked to portrait, so a rotation never recreates it in the middle of a
    /// checkout and never makes OnCreate read the cart and reset the payment choice again.
    /// </summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = ScreenOrientation.Portrait)]
    class facFactura : AppCompatActivity
    {
        /// <summary>
        /// Time of the last accepted click, in SystemClock.ElapsedRealtime milliseconds. It is
        /// static, so one throttle is shared by all five click handlers and by every instance of
        /// this screen.
        /// </summary>
        static long lUltimoClick;
        ConexionSQL conexion = new ConexionSQL();
        /// <summary>
        /// Once enabled, this timer ticks every 600 ms and checks bRespuestaServidor. It is started
        /// only after the electronic-invoice rows have been written.
        /// </summary>
        System.Timers.Timer tmrRespuesta = new System.Timers.Timer();
        /// <summary>
        /// Once enabled, this timer ticks every 200 ms and checks bRespuesta. EnviarUbicacion sets
        /// that flag when it finishes, and the next tick then closes the screen.
        /// </summary>
        System.Timers.Timer tmrRespuestaUbicacion = new System.Timers.Timer();

        /// <summary>
        /// Payment method code: 1 card, 2 cash, 3 account. It is static, so it outlives a single
        /// screen instance. OnCreate clears it and then preselects cash.
        /// </summary>
        static int iFormaPago;
        /// <summary>
        /// Set false when the screen opens and true once this screen has stored an order. Being
        /// public and static, it can still be read after the screen has closed.
        /// </summary>
        public static bool bFinalizarFactura;
        /// <summary>
        /// Order number assigned by BtnFinalizar_Click. ImprimirTicket prints it and also names the
        /// PDF file after it.
        /// </summary>
        int NroFactura;
        ImageView imgAnterior;
        EditText txtCliente;
        EditText txtTotal;
        CheckBox chbElectronica;
        CheckBox chbImprimir;
        ImageView imgTarjeta;
        ImageView imgEfectivo;
        ImageView imgCuenta;
        Button btnFinalizar;
        EditText txtObservacion;
        ProgressBar progressBar;

        /// <summary>
        /// Reply code handled by TmrRespuesta_Elapsed: 0 means the server is unreachable, 1 means
        /// no reply, 2 prints the ticket, and 3 shows whatever message is already staged in
        /// Mensaje. The code is read only after bRespuestaServidor becomes true.
        /// </summary>
        public static int iRespuestaServidor;
        /// <summary>
        /// Setting this true hands a reply to the 600 ms timer. The timer clears it again, so each
        /// reply is handled exactly once.
        /// </summary>
        public static bool bRespuestaServidor;
        /// <summary>
        /// Identity returned by the FEFacturar insert. It is kept static so it stays readable
        /// outside this instance.
        /// </summary>
        public static int iNroFactura;

        bool bUbicacionLista;
        double Longitud, Latitud;
        int Envios;
        bool Sincronizado;
        /// <summary>
        /// Handshake between the async location upload and the 200 ms timer. True means the upload
        /// attempt has ended, whether it succeeded or not.
        /// </summary>
        bool bRespuesta;
        public static double Long, Lat;

        /// <summary>
        /// Binds the views and reads the print setting. It then fills in the customer, the note and
        /// the cart total, preselects cash, and wires both timers without starting them. Everything
        /// shown comes from the shared bInicio and Variables state as it stands when the screen
        /// opens.
        /// </summary>
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.FacturaPedido);

            imgAnterior = FindViewById<ImageView>(Resource.Id.imgAnterior);
            imgAnterior.Click += ImgAnterior_Click;

            txtCliente = FindViewById<EditText>(Resource.Id.txtCliente);
            txtTotal = FindViewById<EditText>(Resource.Id.txtTotal);
            txtObservacion = FindViewById<EditText>(Resource.Id.txtObservacion);
            // Every edit is copied to Variables.ObservacionPedido. Because OnCreate reads that
            // value back, the note survives leaving and reopening the screen.
            txtObservacion.TextChanged += TxtObservacion_TextChanged;
            progressBar = FindViewById<ProgressBar>(Resource.Id.progressBar);
            // The progress bar stays hidden until a save starts.
            progressBar.Visibility = ViewStates.Invisible;
            chbElectronica = FindViewById<CheckBox>(Resource.Id.chbElectronica);

            imgTarjeta = FindViewById<ImageView>(Resource.Id.imgTarjeta);
            imgTarjeta.Click += ImgTarjeta_Click;

            imgEfectivo = FindViewById<ImageView>(Resource.Id.imgEfectivo);
            imgEfectivo.Click += ImgEfectivo_Click;

            imgCuenta = FindViewById<ImageView>(Resource.Id.imgCuenta);
            imgCuenta.Click += ImgCuenta_Click;

            btnFinalizar = FindViewById<Button>(Resource.Id.btnFinalizar);
            btnFinalizar.Click += BtnFinalizar_Click;
            chbImprimir = FindViewById<CheckBox>(Resource.Id.chbImprimir);

            // The first Configuracion row is split on '#'. Index 3 follows the column order of the
            // SELECT, so it holds ImprimirComprobante. If there is no row,
            // bInicio.ImprimirComprobantes keeps its earlier value.
            using (CarpinchoBD carpincho = new CarpinchoBD(""))
            {
                string Sql = "SELECT TecladoNumerico,IpServidor,Equipo,ImprimirComprobante,IpPublica FROM Configuracion";
                int icant = carpincho.GetConfiguracion(Sql).Count;
                if (icant > 0)
                {
                    string[] sConf = carpincho.GetConfiguracion(Sql)[0].ToString().Trim().Split('#');
                    bInicio.ImprimirComprobantes = Convert.ToBoolean(sConf[3]);
                }
            }

            // When receipts are enabled, the checkbox is shown and takes the last choice saved in
            // bInicio.ImprimirActivo. Otherwise it is hidden and unchecked, and the save path does
            // not print.
            if (bInicio.ImprimirComprobantes)
            {
                chbImprimir.Visibility = ViewStates.Visible;
                chbImprimir.Checked = bInicio.ImprimirActivo;
            }
            else
            {
                chbImprimir.Visibility = ViewStates.Invisible;
                chbImprimir.Checked = false;
            }

            bFinalizarFactura = false;
            iFormaPago = 0;
            // Sums every item's dPrecioTotal, rounds to cents and shows the result in the device
            // culture's currency format. Math.Round on decimals rounds halves to even, so 12.005
            // shows as 12.00 and 12.015 as 12.02. The same sum is computed again when the order is
            // saved.
            decimal TotalFactura = 0;
            for (var i = 0; i < bInicio.aArticulos.Count; i++)
            {
                TotalFactura = TotalFactura + bInicio.aArticulos[i].dPrecioTotal;
            }
            txtTotal.Text = String.Format("{0:C2}", Math.Round(TotalFactura, 2));

            txtCliente.Text = bInicio.aCliente.sApellidoNombre.Trim();
            txtObservacion.Text = Variables.ObservacionPedido;

            // Cash is preselected exactly as ImgEfectivo_Click would do it: code 2, the light cash
            // icon, and the plain card and account icons.
            iFormaPago = 2;
            imgTarjeta.SetBackgroundResource(Resource.Drawable.TarjetaVerde);
            imgEfectivo.SetBackgroundResource(Resource.Drawable.DineroRojoClara);
            imgCuenta.SetBackgroundResource(Resource.Drawable.CuentaRoja);

            //	Timer de espera de respuesta del servidor
            bRespuestaServidor = false;
            // Both timers are wired here but left disabled. BtnFinalizar_Click enables each one
            // only when there is something to wait for.
            tmrRespuesta.Enabled = false;
            tmrRespuesta.Interval = 600;
            tmrRespuesta.Elapsed += TmrRespuesta_Elapsed;

            bRespuesta = false;
            tmrRespuestaUbicacion.Enabled = false;
            tmrRespuestaUbicacion.Interval = 200;
            tmrRespuestaUbicacion.Elapsed += TmrRespuestaUbicacion_Elapsed;
        }

        /// <summary>
        /// Runs on every 200 ms tick while the timer is enabled. Nothing happens until
        /// EnviarUbicacion reports that it has finished.
        /// </summary>
        private void TmrRespuestaUbicacion_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bRespuesta)
            {
                // The flag is cleared first so a second tick cannot call Finish again, and the timer
                // stops with the screen.
                bRespuesta = false;
                tmrRespuestaUbicacion.Enabled = false;
                bEscritorio.bPendientes = true;
                this.Finish();
            }
        }

        private void TxtObservacion_TextChanged(object sender, Android.Text.TextChangedEventArgs e)
        {
            Variables.ObservacionPedido = txtObservacion.Text;
        }

        /// <summary>
        /// Handles each reply once. The timer stops and the flag is cleared before the code is
        /// examined, so a later tick cannot repeat the dialog or the print. A code other than 0 to
        /// 3 is dropped without any message.
        /// </summary>
        private void TmrRespuesta_Elapsed(object sender, ElapsedEventArgs e)
        {
            if (bRespuestaServidor)
            {
                tmrRespuesta.Enabled = false;
                bRespuestaServidor = false;
                if (iRespuestaServidor == 0)
                {
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "Servidor inaccesible.";

                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                }
                else if (iRespuestaServidor == 3)
                {
                    // Code 3 shows the dialog without setting a title or type. It therefore
                    // displays whatever values are already held in Mensaje's static fields.
                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(transaction, "dialog fragment");
                }
                else if (iRespuestaServidor == 2)
                {
                    // Code 2 prints from the cart, the customer and NroFactura as they stand at
                    // the moment the reply is handled.
                    ImprimirTicket();
                }
                else if (iRespuestaServidor == 1)
                {
                    Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                    Mensaje.sTitulo = "No hubo Respuesta.";

                    FragmentTransaction transaction = FragmentManager.BeginTransaction();
                    Mensaje mensaje = new Mensaje();
                    mensaje.Show(transaction, "dialog fragment");
                    Mensaje.sMensaje = "";
                }
            }
        }

        /// <summary>
        /// Leaves the screen but keeps the note, the cart and the customer, so returning to this
        /// screen shows the same order again.
        /// </summary>
        void ImgAnterior_Click(object sender, EventArgs e)
        {
            // A click within 1000 ms of the last accepted click on any button is ignored. For
            // example, if the last accepted click was at 5000 ms, a click at 5700 is dropped and
            // one at 6000 goes through.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            Variables.ObservacionPedido = txtObservacion.Text;
            this.Finish();
        }

        /// <summary>
        /// Selects card payment (code 1) and swaps the icons so that only the card shows its light
        /// variant.
        /// </summary>
        void ImgTarjeta_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            iFormaPago = 1;
            imgTarjeta.SetBackgroundResource(Resource.Drawable.TarjetaVerdeClara);
            imgEfectivo.SetBackgroundResource(Resource.Drawable.DineroRojo);
            imgCuenta.SetBackgroundResource(Resource.Drawable.CuentaRoja);
        }

        /// <summary>
        /// Selects cash payment (code 2), with the same icons that OnCreate sets.
        /// </summary>
        void ImgEfectivo_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            iFormaPago = 2;
            imgTarjeta.SetBackgroundResource(Resource.Drawable.TarjetaVerde);
            imgEfectivo.SetBackgroundResource(Resource.Drawable.DineroRojoClara);
            imgCuenta.SetBackgroundResource(Resource.Drawable.CuentaRoja);
        }

        /// <summary>
        /// Selects account payment (code 3) and swaps the icons so that only the account shows its
        /// light variant.
        /// </summary>
        void ImgCuenta_Click(object sender, EventArgs e)
        {
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 1000)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            iFormaPago = 3;
            imgTarjeta.SetBackgroundResource(Resource.Drawable.TarjetaVerde);
            imgEfectivo.SetBackgroundResource(Resource.Drawable.DineroRojo);
            imgCuenta.SetBackgroundResource(Resource.Drawable.CuentaRojaClara);
        }

        /// <summary>
        /// Checks the cart and the payment choice, then saves the order. The button is disabled
        /// immediately and re-enabled only after the two validation failures and the
        /// electronic-invoice query error, so a second tap cannot save the same cart twice.
        /// </summary>
        void BtnFinalizar_Click(object sender, EventArgs e)
        {
            // The window here is 500 ms, shorter than on the other buttons, but the static click
            // time is shared. After a payment tap at 5000 ms, Finalizar is accepted at 5500 ms.
            if (SystemClock.ElapsedRealtime() - lUltimoClick < 500)
                return;
            lUltimoClick = SystemClock.ElapsedRealtime();

            btnFinalizar.Enabled = false;
            int iCantidad;

            iCantidad = bInicio.aArticulos.Count;
            // An empty cart is refused before anything is written anywhere.
            if (iCantidad.Equals(0))
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Antes de finalizar debe agregar un artículo.";

                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
                btnFinalizar.Enabled = true;
                return;
            }

            if (iFormaPago.Equals(0))
            {
                Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                Mensaje.sTitulo = "Antes de finalizar debe seleccionar la forma de pago.";

                FragmentTransaction transaction = FragmentManager.BeginTransaction();
                Mensaje mensaje = new Mensaje();
                mensaje.Show(transaction, "dialog fragment");
                Mensaje.sMensaje = "";
                btnFinalizar.Enabled = true;
                return;
            }

            Variables.FEServidor = false;

            // Writes the invoice request straight to the remote SQL Server. One FEFacturar row is
            // inserted and its new identity is read back with SCOPE_IDENTITY in the same batch,
            // followed by one detail row per item.
            if (chbElectronica.Checked && Variables.ConexionRemota && Variables.FEServidor)
            {
                progressBar.Visibility = ViewStates.Visible;
                using (SqlConnection cs = new SqlConnection(conexion.cnnBaseRemota))
                {
                    try
                    {
                        try
                        {
                            cs.Open();
                        }
                        catch (Exception ex)
                        {
                            ex.ToString();
                            Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                            Mensaje.sTitulo = "Error en la conexión.";

                            FragmentTransaction transaction = FragmentManager.BeginTransaction();
                            Mensaje mensaje = new Mensaje();
                            mensaje.Show(transaction, "dialog fragment");
                            Mensaje.sMensaje = "";
                        }

                        var cq = new SqlCommand();
                        cq.Connection = cs;
                        cq.CommandType = CommandType.Text;

                        cq.CommandText = "Insert Into FEFacturar (Factura,Recibida,Finalizada,Usuario,IdFormaPago,IdEquipo,IdCliente,LinkFactura,Error,ErrorDetalle)" +
                            "VALUES('F','0','0',@Usuario,@IdFormaPago,@IdEquipo,@IdCliente,'-',0,'-') " +
                            "SELECT IdFE = SCOPE_IDENTITY()";
                        cq.Parameters.AddWithValue("@Usuario", bInicio.Usuario ?? "");
                        cq.Parameters.AddWithValue("@IdFormaPago", iFormaPago.ToString());
                        cq.Parameters.AddWithValue("@IdEquipo", bInicio.aCliente.iCliente.ToString());
                        cq.Parameters.AddWithValue("@IdCliente", bInicio.aCliente.iCliente.ToString());
                        // ExecuteScalar returns the first column of the first result set, which
                        // here is the IdFE selected after the insert.
                        string id = cq.ExecuteScalar().ToString();

                        iNroFactura = Convert.ToInt32(id);

                        for (var i = 0; i < bInicio.aArticulos.Count; i++)
                        {
                            var cc = new SqlCommand();
                            cc.Connection = cs;
                            cc.CommandType = CommandType.Text;
                            string sPrecioUnitario = Convert.ToString(bInicio.aArticulos[i].dPrecioUnitario).Replace('.', ',');
                            // Each batch adds the detail row and lowers the server's StockActual
                            // by the same @Cantidad, both in one command per item.
                            cc.CommandText = "INSERT INTO FEFacturarDetalleVenta(IdFe,IdArticulo,Cantidad,PrecioUnitario,Importe,TipodePrecio,PorcentajeDescuento,PrecioUnitarioSinDescuento)" +
                            "VALUES(@IdFe,@IdArticulo,@Cantidad,@PrecioUnitario,@PrecioTotal,@TipodePrecio,@PorcentajeDescuento,@PrecioUnitarioSinDescuento)" +
                                "UPDATE Articulos SET StockActual = StockActual - @Cantidad WHERE IdArticulo = @IdArticulo";

                            cc.Parameters.AddWithValue("@IdFe", id);
                            cc.Parameters.AddWithValue("@IdArticulo", bInicio.aArticulos[i].iArticulo.ToString());
                            cc.Parameters.AddWithValue("@TipodePrecio", bInicio.aArticulos[i].iTipoPrecio.ToString());
                            cc.Parameters.AddWithValue("@Cantidad", bInicio.aArticulos[i].dCantidad);
                            cc.Parameters.AddWithValue("@PrecioUnitario", bInicio.aArticulos[i].dPrecioUnitario);
                            cc.Parameters.AddWithValue("@PrecioTotal", bInicio.aArticulos[i].dPrecioTotal);
                            cc.Parameters.AddWithValue("@PorcentajeDescuento", bInicio.aArticulos[i].dDescuento);
                            cc.Parameters.AddWithValue("@PrecioUnitarioSinDescuento", bInicio.aArticulos[i].dPrecioUnitarioSinDescuento);

                            cc.ExecuteNonQuery();
                        }

                        // The reply timer is started before facRespuestaFE opens.
                        // TmrRespuesta_Elapsed then acts on the reply code once bRespuestaServidor
                        // is set.
                        tmrRespuesta.Enabled = true;
                        StartActivity(new Intent(this, typeof(facRespuestaFE)));
                    }
                    catch (Exception ex)
                    {
                        ex.ToString();
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Error en la consulta.";

                        FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje mensaje = new Mensaje();
                        mensaje.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                        btnFinalizar.Enabled = true;
                    }
                    cs.Close();
                }
                progressBar.Visibility = ViewStates.Invisible;
            }
            else
            {
                // Local numbering path. The next order number is the larger of the server's last
                // number for this device and the highest local Pedido number, plus one.
                progressBar.Visibility = ViewStates.Visible;
                int UltimoNroFactura = 0;
                int iUltimoNroFactura = 0;

                try
                {
                    // The service answers "-1" when it has no number. That answer, and any failure
                    // of the call, leave the server value at 0.
                    string sUltimoNroFactura = bEscritorio.servicio.ConsultarNroPedido(Convert.ToString(bInicio.IdCelular)).Trim();
                    if (!sUltimoNroFactura.Equals("-1"))
                    {
                        iUltimoNroFactura = Convert.ToInt32(sUltimoNroFactura);
                    }
                }
                catch { }
                try
                {
                    // If the local Pedido table cannot supply a first row, the catch below takes
                    // over. For example, local 41 with server 45 gives 46, and local 50 with
                    // server 45 gives 51.
                    using (CarpinchoBD carpincho = new CarpinchoBD(""))
                    {
                        string Sql = "SELECT NroFactura,IdEmpresa FROM Pedido order by NroFactura desc";
                        UltimoNroFactura = carpincho.GetPedidos(Sql).Count;
                        string[] sDetallePedido = carpincho.GetPedidos(Sql)[0].ToString().Trim().Split('#');
                        UltimoNroFactura = Convert.ToInt32(sDetallePedido[0]);

                        if (UltimoNroFactura < iUltimoNroFactura)
                        {
                            UltimoNroFactura = iUltimoNroFactura;
                        }

                        UltimoNroFactura = UltimoNroFactura + 1;
                    }
                }
                catch
                {
                    // Fallback when local data cannot be read: a server number of 45 gives 46, and
                    // no server number gives 1.
                    if (iUltimoNroFactura > 0)
                    {
                        UltimoNroFactura = iUltimoNroFactura + 1;
                    }
                    else
                    {
                        UltimoNroFactura = 1;
                    }
                }
                NroFactura = UltimoNroFactura;

                // The order sent to the web service mirrors the cart. Its subtotal and total are
                // both the same summed dPrecioTotal used on screen.
                WebServiceCS.Pedidos oPedido = new WebServiceCS.Pedidos();
                oPedido.IdEmpresa = bInicio.IdEmpresa;
                oPedido.IdEquipo = bInicio.IdCelular;
                oPedido.NroFactura = UltimoNroFactura;
                oPedido.IdCliente = bInicio.aCliente.iCliente;
                decimal TotalFactura = 0;
                for (var i = 0; i < bInicio.aArticulos.Count; i++)
                {
                    TotalFactura = TotalFactura + bInicio.aArticulos[i].dPrecioTotal;
                }
                oPedido.Subtotal = TotalFactura;
                oPedido.PrecioTotal = TotalFactura;
                oPedido.IdFormaPago = iFormaPago;
                oPedido.FE = chbElectronica.Checked;

                oPedido.Usuario = bInicio.Usuario;
                // An empty note is replaced with "-". Setting Text fires TextChanged, so
                // Variables.ObservacionPedido also becomes "-" until it is cleared after saving.
                if (txtObservacion.Text.Length == 0)
                {
                    txtObservacion.Text = "-";
                }
                oPedido.Observacion = txtObservacion.Text;
                // One detail entry is created per cart item, in cart order.
                oPedido.aDetallePedido = new WebServiceCS.DetallePedidos[bInicio.aArticulos.Count];

                for (var i = 0; i < bInicio.aArticulos.Count; i++)
                {
                    oPedido.aDetallePedido[i] = new WebServiceCS.DetallePedidos();
                    oPedido.aDetallePedido[i].iArticulo = bInicio.aArticulos[i].iArticulo;
                    oPedido.aDetallePedido[i].Cantidad = bInicio.aArticulos[i].dCantidad;
                    oPedido.aDetallePedido[i].PrecioUnitario = bInicio.aArticulos[i].dPrecioUnitario;
                    oPedido.aDetallePedido[i].Importe = bInicio.aArticulos[i].dPrecioTotal;
                    oPedido.aDetallePedido[i].TipodePrecio = bInicio.aArticulos[i].iTipoPrecio;
                    oPedido.aDetallePedido[i].PrecioUnitarioSinDescuento = bInicio.aArticulos[i].dPrecioUnitarioSinDescuento;
                    oPedido.aDetallePedido[i].PorcentajeDescuento = bInicio.aArticulos[i].dDescuento;
                }

                // Records whether the server accepted the order. The catch below uses it to choose
                // between storing a pending copy and only reporting the error.
                bool bGuardado = false;
                try
                {
                    // GuardarPedido answers "0" when it did not store the order. Any other answer
                    // is treated as "date#time", and its two parts become the local copy's Fecha
                    // and hora.
                    string sEjecuta = bEscritorio.servicio.GuardarPedido(oPedido).Trim();

                    if (!sEjecuta.Trim().Equals("0"))
                    {
                        bGuardado = true;
                    }

                    using (CarpinchoBD carpincho = new CarpinchoBD(""))
                    {
                        if (bGuardado)
                        {
                            string[] sFechaHora = sEjecuta.Trim().Split('#');

                            Pedido oP = new Pedido();
                            oP.IdEmpresa = bInicio.IdEmpresa;
                            oP.IdEquipo = bInicio.IdCelular;
                            oP.NroFactura = UltimoNroFactura;
                            oP.IdCliente = bInicio.aCliente.iCliente;
                            oP.Subtotal = TotalFactura;
                            oP.PrecioTotal = TotalFactura;
                            oP.IdFormaPago = iFormaPago;
                            oP.FE = chbElectronica.Checked;
                            // The synced copy takes its date and time from the server's reply,
                            // while pending copies take the device clock.
                            oP.Fecha = sFechaHora[0].Trim();
                            oP.hora = sFechaHora[1].Trim();
                            oP.Usuario = bInicio.Usuario;
                            oP.Sincronizado = true;
                            if (txtObservacion.Text.Length == 0)
                            {
                                txtObservacion.Text = "-";
                            }
                            oP.Observacion = txtObservacion.Text;


                            // Each item's detail row is inserted, then its local stock is lowered
                            // straight away. A failure in the stock step is ignored, so the order
                            // is still stored.
                            for (var i = 0; i < bInicio.aArticulos.Count; i++)
                            {
                                DetallePedido oDP = new DetallePedido();
                                oDP.IdEmpresa = bInicio.IdEmpresa;
                                oDP.NroFactura = UltimoNroFactura;
                                oDP.IdEquipo = bInicio.IdCelular;
                                oDP.IdArticulo = bInicio.aArticulos[i].iArticulo;
                                oDP.cantidad = bInicio.aArticulos[i].dCantidad;
                                oDP.PrecioUnitario = bInicio.aArticulos[i].dPrecioUnitario;
                                oDP.Importe = bInicio.aArticulos[i].dPrecioTotal;
                                oDP.TipoPrecio = bInicio.aArticulos[i].iTipoPrecio;
                                oDP.PrecioUnitarioSinDescuento = bInicio.aArticulos[i].dPrecioUnitarioSinDescuento;
                                oDP.PorcentajeDescuento = bInicio.aArticulos[i].dDescuento;

                                carpincho.InsertarDetallePeDIDO(oDP);

                                //Descontar del Stock
                                try
                                {
                                    using (CarpinchoBD conect = new CarpinchoBD(""))
                                    {
                                        string Consulta = "SELECT StockActual FROM Articulos WHERE IdArticulo = " + bInicio.aArticulos[i].iArticulo;
                                        string[] SProducto = carpincho.GetArticulos(Consulta)[0].ToString().Trim().Split('#');
                                        decimal dStockNuevo = Convert.ToDecimal(SProducto[5]);
                                        // Fractional quantities are kept: 10 − 2.5 = 7.5. The
                                        // value goes as a number, not as text in the device's
                                        // culture.
                                        dStockNuevo = dStockNuevo - bInicio.aArticulos[i].dCantidad;
                                        Articulos ArticuloStock = conect.conexion.Query<Articulos>("update Articulos set StockActual = ? where IdArticulo = ?", dStockNuevo, bInicio.aArticulos[i].iArticulo).FirstOrDefault();
                                        conect.conexion.Update(ArticuloStock);
                                    }
                                }
                                catch { }
                            }
                            carpincho.InsertarPedido(oP);
                        }
                        else
                        {
                            // Pending orders are numbered separately. If the highest pending
                            // number is equal to or higher than the computed one, the number moves
                            // one past it. For example, a computed 46 with pending 47 gives 48,
                            // while pending 40 keeps 46.
                            string Sql = "SELECT NroFactura,IdEmpresa FROM PedidoPendiente order by NroFactura desc limit 1";
                            int icant = carpincho.GetPedidosPendiente(Sql).Count;

                            if (icant > 0)
                            {
                                string[] sDetallePedido = carpincho.GetPedidosPendiente(Sql)[0].ToString().Trim().Split('#');
                                icant = Convert.ToInt32(sDetallePedido[0]);
                                if (icant >= UltimoNroFactura)
                                {
                                    UltimoNroFactura = icant;
                                    UltimoNroFactura = UltimoNroFactura + 1;
                                }
                            }

                            NroFactura = UltimoNroFactura;
                            PedidoPendiente oPendiente = new PedidoPendiente();
                            oPendiente.IdEmpresa = bInicio.IdEmpresa;
                            oPendiente.IdEquipo = bInicio.IdCelular;
                            oPendiente.NroFactura = UltimoNroFactura;
                            oPendiente.IdCliente = bInicio.aCliente.iCliente;
                            oPendiente.Subtotal = TotalFactura;
                            oPendiente.PrecioTotal = TotalFactura;
                            oPendiente.IdFormaPago = iFormaPago;
                            oPendiente.FE = chbElectronica.Checked;
                            // Pending copies use the device date, day first, and 24-hour time.
                            oPendiente.Fecha = DateTime.Now.ToString("dd/MM/yyyy");
                            oPendiente.hora = DateTime.Now.ToString("HH:mm:ss");
                            oPendiente.Usuario = bInicio.Usuario;
                            oPendiente.Sincronizado = false;
                            if (txtObservacion.Text.Length == 0)
                            {
                                txtObservacion.Text = "-";
                            }
                            oPendiente.Observacion = txtObservacion.Text;

                            for (var i = 0; i < bInicio.aArticulos.Count; i++)
                            {
                                DetallePedidoPendiente oDP = new DetallePedidoPendiente();
                                oDP.IdEmpresa = bInicio.IdEmpresa;
                                oDP.NroFactura = UltimoNroFactura;
                                oDP.IdEquipo = bInicio.IdCelular;
                                oDP.IdArticulo = bInicio.aArticulos[i].iArticulo;
                                oDP.cantidad = bInicio.aArticulos[i].dCantidad;
                                oDP.PrecioUnitario = bInicio.aArticulos[i].dPrecioUnitario;
                                oDP.Importe = bInicio.aArticulos[i].dPrecioTotal;
                                oDP.TipoPrecio = bInicio.aArticulos[i].iTipoPrecio;
                                oDP.PrecioUnitarioSinDescuento = bInicio.aArticulos[i].dPrecioUnitarioSinDescuento;
                                oDP.PorcentajeDescuento = bInicio.aArticulos[i].dDescuento;

                                carpincho.InsertarDetallePedidoPendiente(oDP);

                                //Descontar del Stock
                                try
                                {
                                    using (CarpinchoBD conect = new CarpinchoBD(""))
                                    {
                                        string Consulta = "SELECT StockActual FROM Articulos WHERE IdArticulo = " + bInicio.aArticulos[i].iArticulo;
                                        string[] SProducto = carpincho.GetArticulos(Consulta)[0].ToString().Trim().Split('#');
                                        decimal dStockNuevo = Convert.ToDecimal(SProducto[5]);
                                        dStockNuevo = dStockNuevo - bInicio.aArticulos[i].dCantidad;
                                        Articulos ArticuloStock = conect.conexion.Query<Articulos>("update Articulos set StockActual = ? where IdArticulo = ?", dStockNuevo, bInicio.aArticulos[i].iArticulo).FirstOrDefault();
                                        conect.conexion.Update(ArticuloStock);
                                    }
                                }
                                catch { }
                            }

                            // In this path the header row is stored after all of its detail rows.
                            carpincho.InsertarPedidoPendiente(oPendiente);
                        }
                    }

                    // Printing comes after the local save and before the cart is cleared, because
                    // ImprimirTicket reads the cart, the customer and NroFactura. The checkbox
                    // choice is remembered in bInicio.ImprimirActivo for the next order.
                    if (bInicio.ImprimirComprobantes)
                    {
                        bInicio.ImprimirActivo = chbImprimir.Checked;
                        if (chbImprimir.Checked)
                        {
                            ImprimirTicket();
                        }
                    }

                    if (!sEjecuta.Trim().Equals("0"))
                    {
                        Toast.MakeText(this, "Pedido guardado", ToastLength.Short).Show();

                        // The location timer is started before the send. When EnviarUbicacion sets
                        // bRespuesta, the timer closes the screen. Only a server-saved order
                        // closes this way. A pending order stays open showing the warning.
                        tmrRespuestaUbicacion.Enabled = true;
                        try
                        {
                            EnviarUbicacion();
                        }
                        catch { }
                    }
                    else
                    {
                        // A warning rather than an error, because the order is stored locally as
                        // pending.
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ADVERTENCIA);
                        Mensaje.sTitulo = "Pedido guardado en pendientes.";
                        FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje mensaje = new Mensaje();
                        mensaje.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";
                    }

                    // The cart and customer are reset here, after printing and after the location
                    // send has started. The location send took the customer before its await.
                    bInicio.aArticulos.Clear();
                    bInicio.aCliente = new Cliente();
                    bFinalizarFactura = true;

                    // The shared note is cleared last so the next order starts empty; otherwise
                    // the "-" copied through TextChanged would carry over.
                    Variables.ObservacionPedido = "";
                }
                catch (Exception ex)
                {
                    ex.ToString();

                    try
                    {
                        // An order the server kept is not stored again as pending: the error of
                        // the later step is shown.
                        if (bGuardado) throw;
                        using (CarpinchoBD carpincho = new CarpinchoBD(""))
                        {
                            // The fallback keeps the number computed earlier unless the highest
                            // pending number is equal or higher, as the main pending path does.
                            string Sql = "SELECT NroFactura,IdEmpresa FROM PedidoPendiente order by NroFactura desc limit 1";
                            int icant = carpincho.GetPedidosPendiente(Sql).Count;
                            if (icant > 0)
                            {
                                string[] sDetallePedido = carpincho.GetPedidosPendiente(Sql)[0].ToString().Trim().Split('#');
                                icant = Convert.ToInt32(sDetallePedido[0]);
                                if (icant >= UltimoNroFactura)
                                {
                                    UltimoNroFactura = icant;
                                    UltimoNroFactura = UltimoNroFactura + 1;
                                }
                            }

                            NroFactura = UltimoNroFactura;
                            // The fallback builds the same pending record as the main pending
                            // path, with the device date and time. Here the header is inserted
                            // before its details.
                            PedidoPendiente oPendiente = new PedidoPendiente();
                            oPendiente.IdEmpresa = bInicio.IdEmpresa;
                            oPendiente.IdEquipo = bInicio.IdCelular;
                            oPendiente.NroFactura = UltimoNroFactura;
                            oPendiente.IdCliente = bInicio.aCliente.iCliente;
                            oPendiente.Subtotal = TotalFactura;
                            oPendiente.PrecioTotal = TotalFactura;
                            oPendiente.IdFormaPago = iFormaPago;
                            oPendiente.FE = chbElectronica.Checked;
                            oPendiente.Fecha = DateTime.Now.ToString("dd/MM/yyyy");
                            oPendiente.hora = DateTime.Now.ToString("HH:mm:ss");
                            oPendiente.Usuario = bInicio.Usuario;
                            oPendiente.Sincronizado = false;
                            if (txtObservacion.Text.Length == 0)
                            {
                                txtObservacion.Text = "-";
                            }
                            oPendiente.Observacion = txtObservacion.Text;

                            carpincho.InsertarPedidoPendiente(oPendiente);

                            for (var i = 0; i < bInicio.aArticulos.Count; i++)
                            {
                                DetallePedidoPendiente oDP = new DetallePedidoPendiente();
                                oDP.IdEmpresa = bInicio.IdEmpresa;
                                oDP.NroFactura = UltimoNroFactura;
                                oDP.IdEquipo = bInicio.IdCelular;
                                oDP.IdArticulo = bInicio.aArticulos[i].iArticulo;
                                oDP.cantidad = bInicio.aArticulos[i].dCantidad;
                                oDP.PrecioUnitario = bInicio.aArticulos[i].dPrecioUnitario;
                                oDP.Importe = bInicio.aArticulos[i].dPrecioTotal;
                                oDP.TipoPrecio = bInicio.aArticulos[i].iTipoPrecio;
                                oDP.PrecioUnitarioSinDescuento = bInicio.aArticulos[i].dPrecioUnitarioSinDescuento;
                                oDP.PorcentajeDescuento = bInicio.aArticulos[i].dDescuento;

                                carpincho.InsertarDetallePedidoPendiente(oDP);

                                //Descontar del Stock
                                try
                                {
                                    using (CarpinchoBD conect = new CarpinchoBD(""))
                                    {
                                        string Consulta = "SELECT StockActual FROM Articulos WHERE IdArticulo = " + bInicio.aArticulos[i].iArticulo;
                                        string[] SProducto = carpincho.GetArticulos(Consulta)[0].ToString().Trim().Split('#');
                                        decimal dStockNuevo = Convert.ToDecimal(SProducto[5]);
                                        dStockNuevo = dStockNuevo - bInicio.aArticulos[i].dCantidad;
                                        Articulos ArticuloStock = conect.conexion.Query<Articulos>("update Articulos set StockActual = ? where IdArticulo = ?", dStockNuevo, bInicio.aArticulos[i].iArticulo).FirstOrDefault();
                                        conect.conexion.Update(ArticuloStock);
                                    }
                                }
                                catch { }
                            }
                        }

                        // Printing and the reset follow the same order as in the main path. This
                        // path also closes the screen itself, since no location upload runs here.
                        if (bInicio.ImprimirComprobantes)
                        {
                            bInicio.ImprimirActivo = chbImprimir.Checked;
                            if (chbImprimir.Checked)
                            {
                                ImprimirTicket();
                            }
                        }

                        bInicio.aArticulos.Clear();
                        bInicio.aCliente = new Cliente();
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ADVERTENCIA);
                        Mensaje.sTitulo = "Pedido guardado en pendientes.";

                        FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje mensaje = new Mensaje();
                        mensaje.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = "";

                        bFinalizarFactura = true;
                        Variables.ObservacionPedido = "";
                        this.Finish();
                    }
                    catch (Exception eX)
                    {
                        eX.ToString();

                        // Last resort: nothing more is tried and the cart and customer are not
                        // cleared. Unlike the other dialogs, sMensaje receives the exception text
                        // instead of an empty string.
                        Mensaje.sTipoMensaje = Convert.ToString(Mensaje.Icono.ERROR);
                        Mensaje.sTitulo = "Hubo un error al guardar el pedido.";

                        FragmentTransaction transaction = FragmentManager.BeginTransaction();
                        Mensaje mensaje = new Mensaje();
                        mensaje.Show(transaction, "dialog fragment");
                        Mensaje.sMensaje = eX.ToString();
                    }
                }
            }
        }

        /// <summary>
        /// Reads one location with default accuracy, waiting up to one minute. It then adds a
        /// CelularesGEO row for this device and the captured customer, with the fixed reason
        /// "Pedido Enviado". bRespuesta is set both on success and on any failure, including a null
        /// location or a failed connection, so the running 200 ms timer closes the screen once the
        /// attempt ends. The caller continues from the first await onward, so the cart reset runs
        /// while the location is still being read.
        /// </summary>
        async void EnviarUbicacion()
        {
            // The customer is taken before the await, because the caller resets it right after.
            Cliente oCliente = bInicio.aCliente;
            try
            {
                Xamarin.Essentials.Location location = await Xamarin.Essentials.Geolocation.GetLocationAsync(new Xamarin.Essentials.GeolocationRequest(Xamarin.Essentials.GeolocationAccuracy.Default, TimeSpan.FromMinutes(1)));
                var latitude = location.Latitude;
                var longitude = location.Longitude;

                // The insert uses its own connection string, bInicio.ConexionObdaRo, not the one
                // used for electronic invoices.
                using (SqlConnection cnn = new SqlConnection(bInicio.ConexionObdaRo))
                {
                    cnn.Open();
                    DataTable table = new DataTable();
                    var cmd = new SqlCommand();
                    cmd.Connection = cnn;
                    cmd.CommandType = CommandType.Text;
                    cmd.CommandText = "Insert Into CelularesGEO (IdCelular,IdCliente,Latitud,Longitud,Motivo,Direccion,Fecha,Hora) values (@IdCelular,@IdCliente,@Latitud,@Longitud,'Pedido Enviado',@Direccion,@Fecha,@Hora)";
                    cmd.Parameters.AddWithValue("@IdCelular", bInicio.IdCelular.ToString());
                    cmd.Parameters.AddWithValue("@IdCliente", oCliente.iCliente.ToString());
                    cmd.Parameters.AddWithValue("@Latitud", latitude.ToString());
                    cmd.Parameters.AddWithValue("@Longitud", longitude.ToString());
                    cmd.Parameters.AddWithValue("@Direccion", oCliente.sDireccion ?? "");
                    // The office server reads dates day first, as the local pending orders keep them.
                    cmd.Parameters.AddWithValue("@Fecha", DateTime.Now.ToString("dd/MM/yyyy"));
                    cmd.Parameters.AddWithValue("@Hora", DateTime.Now.ToString("HH:mm:ss"));
                    cmd.ExecuteNonQuery();

                    Sincronizado = true;

                    cnn.Close();
                    bRespuesta = true;
                }
            }
            catch
            {
                bRespuesta = true;
            }
        }

        /// <summary>
        /// Empties the Facturas folder under the app's personal directory before each ticket,
        /// creating the folder first if needed. Attributes are reset to Normal so that a read-only
        /// flag does not stop File.Delete.
        /// </summary>
        void BorrarArchivos()
        {
            string path = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            Java.IO.File File = new Java.IO.File(path + "/Facturas");
            File.Mkdir();
            // The folder path is taken from the Java File's string form, which is its path.
            string FolderPath = Convert.ToString(File);
            if (System.IO.Directory.Exists(FolderPath))
            {
                var selectedFiles = System.IO.Directory.GetFiles(FolderPath, "*");
                foreach (var file in selectedFiles)
                {
                    System.IO.File.SetAttributes(file, FileAttributes.Normal);
                    System.IO.File.Delete(file);
                }
            }
        }

        /// <summary>
        /// Ticket page height in points, following ImprimirTicket's layout. It reserves 21 fixed
        /// lines, plus 3 more when the customer is not number 1, at 15 points each. Each item adds
        /// 30 points, and each description over 30 characters adds another 30, since it prints on
        /// two lines. Example: customer 7 with three items, one of them 40 characters long, gives
        /// 24 × 15 = 360 plus 4 × 30 = 120, for 480.
        /// </summary>
        private int CalcularEspacio()
        {
            int iEspacio = 0;

            int iLineasFijas = 21;
            if (bInicio.aCliente.iCliente != 1)
            {
                iLineasFijas = iLineasFijas + 3;
            }
            iEspacio = iLineasFijas * 15;

            int iLineasArticulos = bInicio.aArticulos.Count;
            for (int i = 0; i < bInicio.aArticulos.Count; i++)
            {
                string sDescripcion = bInicio.aArticulos[i].sArticulo.Trim();
                if (sDescripcion.Length > 30)
                {
                    iLineasArticulos++;
                }
            }
            iEspacio = iEspacio + (iLineasArticulos * 30);

            return iEspacio;
        }

        /// <summary>
        /// Builds the ticket PDF from the cart, the customer, the payment code and NroFactura, then
        /// hands it to SaveAndroid. The body contains no await, so it runs to the end before
        /// returning, which lets callers clear the cart right after the call.
        /// </summary>
        async void ImprimirTicket()
        {
            BorrarArchivos();

            //Create a new PDF document.
            PdfDocument document = new PdfDocument();
            //Set margin of the page
            document.PageSettings.Margins.All = 4;
            int iAltoPagina = CalcularEspacio();
            //Add page to document.
            SizeF size = new SizeF(220, iAltoPagina);
            document.PageSettings.Size = size;
            PdfPage page = document.Pages.Add();
            //Get PDF graphics context from the PDF page.
            PdfGraphics graphics = page.Graphics;

            // Regular 14-point text is used everywhere except the final total, which uses 16-point
            // bold.
            PdfFont font = new PdfStandardFont(PdfFontFamily.TimesRoman, 14);
            PdfFont font2 = new PdfStandardFont(PdfFontFamily.TimesRoman, 16, PdfFontStyle.Bold);

            string Cuit = "";
            string Empresa = "";

            // Company data come from the first Celular row split on '#'. Index 1 is Empresa and
            // index 3 is CUIT, following the SELECT's column order.
            using (CarpinchoBD carpincho = new CarpinchoBD(""))
            {
                string Sql = "SELECT IdCelular,Empresa,CodigoSincronizacion,CUIT,IdEmpresa,Usado FROM Celular";
                var lConf = carpincho.GetCelular(Sql);
                string[] sDatosEmpresa = lConf[0].ToString().Trim().Split('#');
                Cuit = sDatosEmpresa[3];
                Empresa = sDatosEmpresa[1];
            }

            PdfStringFormat rightAlign = new PdfStringFormat();
            rightAlign.Alignment = PdfTextAlignment.Right;

            // The customer name is taken from the on-screen field, while the tax id and address
            // come from bInicio.aCliente.
            string sCliente = txtCliente.Text;
            string sCUIT = bInicio.aCliente.sCuit.Trim();
            string sDireccion = bInicio.aCliente.sDireccion.Trim();
            // Payment label: code 1 gives Tarjeta, code 3 gives Ctas Ctes, and any other code
            // gives Efectivo.
            string sTipoPago = "Efectivo";
            if (iFormaPago == 1)
            {
                sTipoPago = "Tarjeta";
            }
            else if (iFormaPago == 3)
            {
                sTipoPago = "Ctas Ctes";
            }
            string sNroCliente = Convert.ToString(bInicio.aCliente.iCliente);

            //ANCHOS
            int PosicionIzquierda = 0;
            // Each drawn line moves PosicionVertical down 15 points. Amounts are right-aligned at
            // x = 210, inside the 212-point width left by the margins. The column headers place
            // IMPORTE at x = 150.
            int PosicionIva = 150;
            int PosicionDerecha = 210;
            int PosicionVertical = 25;

            // The printer width is fixed at 58 here, so every separator below uses the longer dash
            // line.
            string sImpresora = "58";

            if (sImpresora == "58" | sImpresora == "80")
            {
                graphics.DrawString("Tipo de Comprobante: Ticket", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                PosicionVertical = PosicionVertical + 15;

                graphics.DrawString(Empresa, font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                PosicionVertical = PosicionVertical + 15;

                graphics.DrawString("Nro: " + NroFactura.ToString(), font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                PosicionVertical = PosicionVertical + 15;

                graphics.DrawString("Fecha - Hora :" + Convert.ToString(DateTime.Now.ToString("dd/MM/yyyy HH:mm:ss")), font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                PosicionVertical = PosicionVertical + 15;

                // Customer number 1 gets no customer block. CalcularEspacio adds its three extra
                // lines under the same condition.
                if (sNroCliente != "1")
                {
                    if (sImpresora == "58")
                    {
                        graphics.DrawString("------------------------------------------------------------", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                        PosicionVertical = PosicionVertical + 15;
                    }
                    else
                    {
                        graphics.DrawString("----------------------------------------", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                        PosicionVertical = PosicionVertical + 15;
                    }

                    graphics.DrawString(sCliente, font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;

                    graphics.DrawString(sCUIT, font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;

                    graphics.DrawString("Cliente nro: " + sNroCliente, font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }

                if (sImpresora == "58")
                {
                    graphics.DrawString("------------------------------------------------------------", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }
                else
                {
                    graphics.DrawString("----------------------------------------", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }

                graphics.DrawString("Detalle", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                PosicionVertical = PosicionVertical + 15;

                bool bDiferencial = false;

                // This is set to B here, so the header is drawn without the [%IVA] column.
                string sDiscriminarIva = "B";

                if (sDiscriminarIva == "A")
                {
                    graphics.DrawString("Cantidad./Preio Unit.   [%IVA]", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    graphics.DrawString("IMPORTE", font, PdfBrushes.Black, new PointF(PosicionIva, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }
                else
                {
                    graphics.DrawString("Cantidad./Preio Unit.", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    graphics.DrawString("IMPORTE", font, PdfBrushes.Black, new PointF(PosicionIva, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }

                if (sImpresora == "58")
                {
                    graphics.DrawString("------------------------------------------------------------", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }
                else
                {
                    graphics.DrawString("----------------------------------------", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }

                // Draws one block per cart item. First comes the description, split onto a second
                // line at 30 characters when longer. Then comes quantity × unit price with a fixed
                // [21%] tag, with the item total right-aligned. Example: a 40-character name
                // prints characters 1–30, then 31–40.
                for (int i = 0; i < bInicio.aArticulos.Count; i++)
                {
                    string Descripcion = bInicio.aArticulos[i].sArticulo.Trim();
                    string sDescripcion2 = "";
                    if (Descripcion.Length > 30)
                    {
                        Descripcion = bInicio.aArticulos[i].sArticulo.Trim().Substring(0, 30);
                        sDescripcion2 = bInicio.aArticulos[i].sArticulo.Trim().Substring(30);
                    }
                    string sCantidad = Convert.ToString(bInicio.aArticulos[i].dCantidad);
                    string sUnitario = Convert.ToString(bInicio.aArticulos[i].dPrecioUnitario);
                    string sUnitarioSinIva = "";
                    // Any '$' characters are removed before the text is parsed back into a decimal
                    // rounded to cents.
                    foreach (char car in sUnitario)
                    {
                        if (car != '$')
                        {
                            sUnitarioSinIva = sUnitarioSinIva + car;
                        }
                    }
                    decimal dUnitarioSinIva = Math.Round(Convert.ToDecimal(sUnitarioSinIva), 2);

                    string sTotal = Convert.ToString(bInicio.aArticulos[i].dPrecioTotal);
                    decimal dUnitarioIva = Math.Round(Convert.ToDecimal(sTotal), 2);

                    graphics.DrawString(Descripcion, font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;

                    if (sDescripcion2 != "")
                    {
                        graphics.DrawString(sDescripcion2, font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                        PosicionVertical = PosicionVertical + 15;
                    }

                    graphics.DrawString(sCantidad + " x " + String.Format("{0:C2}", Math.Round(dUnitarioSinIva, 2)) + "  [21%]", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    graphics.DrawString(String.Format("{0:C2}", Math.Round(dUnitarioIva, 2)), font, PdfBrushes.Black, new PointF(PosicionDerecha, PosicionVertical), rightAlign);
                    PosicionVertical = PosicionVertical + 15;
                }

                graphics.DrawString("Subtotal", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                // Subtotal and total are both parsed back from the on-screen total after '$' is
                // replaced with a space, so both print the same figure.
                graphics.DrawString(String.Format("{0:C2}", Math.Round(Convert.ToDecimal(txtTotal.Text.Replace('$', ' ')), 2)), font, PdfBrushes.Black, new PointF(PosicionDerecha, PosicionVertical), rightAlign);
                PosicionVertical = PosicionVertical + 15;

                // An empty 15-point gap separates the subtotal from the total.
                PosicionVertical = PosicionVertical + 15;

                graphics.DrawString("TOTAL:", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                graphics.DrawString(String.Format("{0:C2}", Math.Round(Convert.ToDecimal(txtTotal.Text.Replace('$', ' ')), 2)), font2, PdfBrushes.Black, new PointF(PosicionDerecha, PosicionVertical), rightAlign);
                PosicionVertical = PosicionVertical + 15;

                try
                {
                    graphics.DrawString(sTipoPago, font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }
                catch
                {
                    graphics.DrawString("EFECTIVO", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                    PosicionVertical = PosicionVertical + 15;
                }

                // A 10-point gap comes before the closing notice.
                PosicionVertical = PosicionVertical + 10;
                graphics.DrawString("Sin validez fiscal", font, PdfBrushes.Black, new PointF(PosicionIzquierda, PosicionVertical));
                PosicionVertical = PosicionVertical + 15;
            }

            // The PDF is written into memory and the document is closed. The stream then goes to
            // SaveAndroid with a file name built from NroFactura, for example 46.pdf.
            MemoryStream stream = new MemoryStream();
            document.Save(stream);
            document.Close(true);
            SaveAndroid save = new SaveAndroid();
            save.SaveAndView(NroFactura.ToString() + ".pdf", "application/pdf", stream, this);
        }
    }
}
