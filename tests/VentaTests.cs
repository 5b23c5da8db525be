using System;
using System.IO;
using System.Linq;
using Android.Widget;
using Anfitrion;
using telrero.Clases;
using telrero.subFactura;
using telrero.subFacturaElectronia;
using Xunit;

namespace telrero.Tests
{
    public class VentaTests : Entorno
    {
        /// <summary>Phone 7 of company 3, known to the web service, with two articles in stock and a cart of both.</summary>
        void Venta()
        {
            EnMysql("CsAdmin", "INSERT INTO Empresas (IdEmpresa, Empresa, CUIT, Contrasena) VALUES (3, 'Almacén Sur', '20123456789', 'secreta')");
            EnMysql("CsAdmin", "INSERT INTO Celulares (IdCelular, IdEmpresa, CodigoSincronizacion) VALUES (7, 3, '55')");
            Celular(7, 3);
            Lanzar();
            using (CarpinchoBD bd = new CarpinchoBD(""))
            {
                bd.conexion.Insert(new Articulos { IdArticulo = 1, Articulo = "Yerba", StockActual = 10 });
                bd.conexion.Insert(new Articulos { IdArticulo = 2, Articulo = "Azúcar", StockActual = 5 });
            }
            bInicio.Usuario = "ana";
            bInicio.aCliente = new Cliente { iCliente = 9, sApellidoNombre = "Pérez Juan ", sCuit = "20-11111111-2", sDireccion = "Calle 1" };
            bInicio.aArticulos.Add(new ArticuloVenta { iArticulo = 1, sArticulo = "Yerba mate suave con palo en paquete de 1 kg", dCantidad = 2, dPrecioUnitario = 100, dPrecioTotal = 200, iTipoPrecio = 1, dPrecioUnitarioSinDescuento = 100 });
            // Totals come from dPrecioTotal, not quantity times price: 200 + 150.5 = 350.50,
            // although 1.5 × 100 = 150.
            bInicio.aArticulos.Add(new ArticuloVenta { iArticulo = 2, sArticulo = "Azúcar", dCantidad = 1.5m, dPrecioUnitario = 100, dPrecioTotal = 150.5m, iTipoPrecio = 1, dPrecioUnitarioSinDescuento = 100 });
        }

        static CarpinchoBD Telefono() => new CarpinchoBD("");

        [Fact]
        public void ElPedidoQueElServidorGuardaQuedaEnviadoBajaElStockYEnviaLaUbicacion()
        {
            Venta();
            // The server already holds invoice 41 for phone 7 and the phone holds 39, so the new
            // order must take 42, one past the server's last number.
            EnMysql("CsAdmin", "INSERT INTO Pedidos (IdEmpresa, IdEquipo, NroFactura, IdCliente, Subtotal, PrecioTotal, IdFormaPago, FE, Fecha) VALUES (3, 7, 41, 1, 0, 0, 2, 0, NOW())");
            using (CarpinchoBD bd = Telefono()) bd.InsertarPedido(new Pedido { NroFactura = 39, Sincronizado = true });
            Abrir<facFactura>();
            // The total shows a comma and two decimals, and the client's trailing space is
            // trimmed.
            Assert.Equal(("$ 350,50", "Pérez Juan"), (Texto("txtTotal"), Texto("txtCliente")));

            // Tapping the card sets payment form 1; without the tap the order keeps form 2.
            Dispositivo.Tocar("imgTarjeta");
            Dispositivo.Tocar("btnFinalizar");
            Assert.Contains("Pedido guardado", Dispositivo.Tostadas);
            // The return to the desktop happens after the send completes, so the test waits for
            // it.
            Assert.True(Dispositivo.EsperarHasta(() => Dispositivo.Actual is bEscritorio));

            using (CarpinchoBD bd = Telefono())
            {
                Pedido pedido = bd.GetPedidos("SELECT * FROM Pedido WHERE NroFactura = 42").Single();
                Assert.Equal((350.50m, 1, true, "-"), (pedido.PrecioTotal, pedido.IdFormaPago, pedido.Sincronizado, pedido.Observacion));
                Assert.Equal(2, bd.conexion.Table<DetallePedido>().Count());
                // El stock baja también en fracciones: 10 - 2 = 8 y 5 - 1,5 = 3,5.
                Assert.Equal(new[] { 8m, 3.5m }, bd.GetArticulos("SELECT * FROM Articulos ORDER BY IdArticulo").Select(a => a.StockActual));
            }
            Assert.Equal(2L, EnMysql("CsAdmin", "SELECT COUNT(*) FROM DetallePedidos d JOIN Pedidos p ON p.IdPedido = d.IdPedido WHERE p.NroFactura = 42").Rows[0][0]);
            // A sent order also records the phone's location, tagged with client 9 and today's
            // date.
            var ubicacion = Oficina("ObdaRo", "SELECT IdCelular, IdCliente, Motivo, Fecha FROM CelularesGEO").Rows[0];
            Assert.Equal((7, 9, "Pedido Enviado", DateTime.Today), ((int)ubicacion[0], (int)ubicacion[1], (string)ubicacion[2], (DateTime)ubicacion[3]));
            // The cart is emptied only once the order is sent.
            Assert.Empty(bInicio.aArticulos);
        }

        [Fact]
        public void ElPedidoQueElServidorRechazaQuedaPendienteConElNumeroSiguiente()
        {
            Venta();
            // Company 99 is unknown to the server, so the order is rejected.
            bInicio.IdEmpresa = 99;
            using (CarpinchoBD bd = Telefono())
            {
                // With pending 45 and no sent orders, the next number is 46.
                bd.InsertarPedidoPendiente(new PedidoPendiente { NroFactura = 45 });
                bd.conexion.Execute("UPDATE Configuracion SET ImprimirComprobante = 1");
            }
            // The ticket is printed only when both the configuration flag and ImprimirActivo are
            // on.
            bInicio.ImprimirActivo = true;
            Abrir<facFactura>();
            Dispositivo.Tocar("btnFinalizar");
            // El ticket lleva el número con que queda el pendiente.
            Assert.Equal(new[] { "46.pdf" }, Directory.GetFiles(Path.Combine(carpeta, "telefono", "Facturas")).Select(Path.GetFileName));

            Assert.Equal("Pedido guardado en pendientes.", Aviso());
            using (CarpinchoBD bd = Telefono())
            {
                PedidoPendiente pendiente = bd.GetPedidosPendiente("SELECT * FROM PedidoPendiente WHERE NroFactura = 46").Single();
                Assert.Equal((2, false, DateTime.Today.ToString("dd/MM/yyyy")), (pendiente.IdFormaPago, pendiente.Sincronizado, pendiente.Fecha));
                Assert.Equal(2, bd.conexion.Table<DetallePedidoPendiente>().Count());
                // Stock drops even when the order stays pending: 10 - 2 = 8.
                Assert.Equal(8m, bd.GetArticulos("SELECT * FROM Articulos WHERE IdArticulo = 1")[0].StockActual);
            }
            // A pending order leaves the sale screen open, unlike a sent one.
            Assert.IsType<facFactura>(Dispositivo.Actual);

            // Sin el servicio, sin pendientes y con el pedido 46 enviado, el pendiente es el 47.
            using (CarpinchoBD bd = Telefono())
            {
                bd.conexion.Execute("DELETE FROM PedidoPendiente");
                bd.InsertarPedido(new Pedido { NroFactura = 46, Sincronizado = true });
            }
            bEscritorio.servicio.Url = "http://127.0.0.1:9/ws/wsvalidcs.asmx";
            bInicio.aArticulos.Add(new ArticuloVenta { iArticulo = 1, sArticulo = "Yerba", dCantidad = 1, dPrecioTotal = 100 });
            Abrir<facFactura>();
            Dispositivo.Tocar("btnFinalizar");
            using (CarpinchoBD bd = Telefono())
                Assert.Equal(47, bd.GetPedidosPendiente("SELECT * FROM PedidoPendiente").Single().NroFactura);
        }

        [Fact]
        public void SinArticulosNoSeFinaliza()
        {
            Lanzar();
            Abrir<facFactura>();
            Dispositivo.Tocar("btnFinalizar");
            Assert.Equal("Antes de finalizar debe agregar un artículo.", Aviso());
            Dispositivo.Atras();
            Abrir<feFactura>();
            Dispositivo.Tocar("btnFinalizar");
            Assert.Equal("Antes de finalizar debe agregar un artículo", Aviso());
            // The button stays enabled after the refusal, so the user can retry.
            Assert.True(Vista<Button>("btnFinalizar").Enabled);
        }

        [Fact]
        public void LaFacturaElectronicaQueElServidorEmiteQuedaEnviadaYSiNoPendiente()
        {
            Venta();
            Abrir<feFactura>();
            // The electronic invoice shows the total without trailing zeros, unlike facFactura's
            // "$ 350,50".
            Assert.Equal("$ 350,5", Texto("txtTotal"));
            Dispositivo.Tocar("btnFinalizar");
            Assert.Contains("Pedido guardado", Dispositivo.Tostadas);
            Assert.IsType<bEscritorio>(Dispositivo.Actual);
            using (CarpinchoBD bd = Telefono())
                Assert.Equal((1, 350.50m), (bd.GetPedidos("SELECT * FROM Pedido").Single().NroFactura, bd.GetPedidos("SELECT * FROM Pedido").Single().PrecioTotal));
            // The CUIT reaches the server without hyphens: "20-11111111-2" becomes "20111111112".
            Assert.Equal("20111111112", EnMysql("CsAdmin", "SELECT CuitCliente FROM FacturasElectronicas").Rows[0][0]);
            Assert.Equal(2L, EnMysql("CsAdmin", "SELECT COUNT(*) FROM DetalleFacturasElectronicas").Rows[0][0]);

            // Un CUIT guardado sin guiones.
            bInicio.IdEmpresa = 99;
            bInicio.aCliente = new Cliente { iCliente = 9, sApellidoNombre = "Pérez Juan", sCuit = "20111111112" };
            bInicio.aArticulos.Add(new ArticuloVenta { iArticulo = 1, dCantidad = 1, dPrecioTotal = 100 });
            Abrir<feFactura>();
            Dispositivo.Tocar("btnFinalizar");
            Assert.IsType<bEscritorio>(Dispositivo.Actual);
            using (CarpinchoBD bd = Telefono())
                Assert.Equal(2, bd.GetPedidosPendiente("SELECT * FROM PedidoPendiente").Single().NroFactura);

            // Sin el servicio también queda pendiente.
            bEscritorio.servicio.Url = "http://127.0.0.1:9/ws/wsvalidcs.asmx";
            bInicio.aCliente = new Cliente { iCliente = 9, sApellidoNombre = "Pérez Juan", sCuit = "20-11111111-2" };
            bInicio.aArticulos.Add(new ArticuloVenta { iArticulo = 1, dCantidad = 1, dPrecioTotal = 100 });
            Abrir<feFactura>();
            Dispositivo.Tocar("btnFinalizar");
            Assert.IsType<bEscritorio>(Dispositivo.Actual);
            using (CarpinchoBD bd = Telefono())
                Assert.Equal(new[] { 2, 3 }, bd.GetPedidosPendiente("SELECT * FROM PedidoPendiente ORDER BY NroFactura").Select(p => p.NroFactura));
        }

        [Fact]
        public void ConLaImpresionElTicketSeGuardaEnPdfYSeOfreceAbrirlo()
        {
            Venta();
            using (CarpinchoBD bd = Telefono()) bd.conexion.Execute("UPDATE Configuracion SET ImprimirComprobante = 1");
            bInicio.ImprimirActivo = true;
            string facturas = Path.Combine(carpeta, "telefono", "Facturas");
            Directory.CreateDirectory(facturas);
            // This leftover file must be gone after the sale, so the folder holds only the new
            // ticket.
            File.WriteAllText(Path.Combine(facturas, "7.pdf"), "viejo");
            Abrir<facFactura>();
            Assert.True(Vista<CheckBox>("chbImprimir").Checked);
            Dispositivo.Tocar("btnFinalizar");

            // The ticket file is named after the invoice number.
            Assert.Equal(new[] { "1.pdf" }, Directory.GetFiles(facturas).Select(Path.GetFileName));
            string pdf = Pdf.Texto(File.ReadAllBytes(Path.Combine(facturas, "1.pdf")));
            // 24 renglones fijos de 15 (cliente distinto de 1) y 3 de artículos de 30 (uno de nombre largo).
            Assert.Contains("/MediaBox [0 0 220 450]", pdf);
            // The long article name is cut to its first 30 characters.
            foreach (string texto in new[] { "Almacén Sur", "Nro: 1", "Yerba mate suave con palo en p", "2 x $ 100,00  [21%]", "$ 200,00", "1,5 x $ 100,00", "$ 350,50", "TOTAL:", "Efectivo" })
                Assert.Contains(texto, pdf);
            Intent_(out string tipo, out string datos);
            // The ticket is offered through the app's content provider, not as a file path.
            Assert.Equal(("application/pdf", "content://com.telrero.ventas.provider/files/Facturas/1.pdf"), (tipo, datos));
        }

        /// <summary>
        /// This expects exactly one chooser intent, titled "Abrir con", and returns its MIME type
        /// and URI.
        /// </summary>
        static void Intent_(out string tipo, out string datos)
        {
            Android.Content.Intent elegir = Dispositivo.Intenciones.Single();
            Assert.Equal("Abrir con", elegir.Titulo);
            tipo = elegir.Destino.Tipo;
            datos = elegir.Destino.Data.ToString();
        }

        [Fact]
        public void GuardarYVerEscribeElArchivoYOfreceAbrirlo()
        {
            Lanzar();
            new SaveAndroid().SaveAndView("prueba.pdf", "application/pdf", new MemoryStream(new byte[] { 37, 80, 68, 70 }), (AndroidX.AppCompat.App.AppCompatActivity)Dispositivo.Actual);
            // The bytes are written unchanged under the phone's Facturas folder.
            Assert.Equal(new byte[] { 37, 80, 68, 70 }, File.ReadAllBytes(Path.Combine(carpeta, "telefono", "Facturas", "prueba.pdf")));
            Intent_(out string tipo, out string datos);
            Assert.Equal("application/pdf", tipo);
        }
    }
}
