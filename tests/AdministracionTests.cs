using System.Linq;
using Android.Views;
using Android.Widget;
using Anfitrion;
using telrero.subChat;
using telrero.subFactura;
using Xunit;

namespace telrero.Tests
{
    public class AdministracionTests : Entorno
    {
        /// <summary>
        /// A CUIT shared by Planes and the tests. The botones and Pagos rows are keyed by it.
        /// </summary>
        const string Cuit = "20111111112";

        /// <summary>
        /// IdLink order is the reverse of amount order (1 is 3000, 2 is 1500), so the spinner check
        /// shows plans sorted by amount.
        /// </summary>
        static void Planes()
        {
            EnMysql("CsAdmin", "INSERT INTO Link (IdLink, Monto, Link) VALUES (1, 3000, 'https://pagos/3000'), (2, 1500, 'https://pagos/1500')");
            cChatDetalleEmpresa.CuitEmpresaSeleccionada = Cuit;
            cChatDetalleEmpresa.Empresa = "Kiosco Norte";
        }

        [Fact]
        public void ElPlanDeLaEmpresaSeModificaEnSusBotones()
        {
            Planes();
            // The company already has the 1500 plan, so the screen opens in modify mode and shows
            // the current plan.
            EnMysql("CsAdmin", "INSERT INTO botones (cliente, linkpago, importe) VALUES (@p0, 'https://pagos/1500', 1500)", Cuit);
            cChatPagos.AgregarEmpresa = false;
            cChatPagos.sMontoPagando = "1500";
            Abrir<cChatPagosAgregarEmpresa>();
            // Plans are listed by amount, not by IdLink, and shown with a decimal comma and two
            // decimals.
            Assert.Equal(new[] { "1500,00", "3000,00" }, Enumerable.Range(0, 2).Select(i => Vista<Spinner>("spnPlan").Adapter.GetItem(i).ToString()));
            Assert.Equal(("Modificar Empresa", "Plan (Plan actual: 1500", "Kiosco Norte"), (Texto("btnAgregarEmpresa"), Texto("lblPlan"), Texto("txtEmpresaAE")));

            // Index 1 is the 3000 plan. Saving rewrites the link and the amount of the company's
            // button row, and the amount being paid.
            Dispositivo.Elegir("spnPlan", 1);
            Dispositivo.Tocar("btnAgregarEmpresa");
            Assert.Equal("Cliente Modificado correctamente", Aviso());
            var boton = EnMysql("CsAdmin", "SELECT linkpago, importe FROM botones").Rows[0];
            Assert.Equal(("https://pagos/3000", 3000m), ((string)boton[0], (decimal)boton[1]));
            Assert.Equal("3000", cChatPagos.sMontoPagando);
        }

        [Fact]
        public void LaEmpresaNuevaSeAgregaPorElServicioWeb()
        {
            Planes();
            // Add mode. The CUIT field is filled from the selected company.
            cChatPagos.AgregarEmpresa = true;
            Abrir<cChatPagosAgregarEmpresa>();
            Assert.Equal(Cuit, Texto("txtCuitEmpresaAlta"));
            // Sin mes el servicio no guarda nada y el alta se puede repetir.
            Dispositivo.Escribir("txtMesAE", "");
            Dispositivo.Tocar("btnAgregarEmpresa");
            Assert.Equal("Error al agregar el cliente", Aviso());
            Assert.Equal(0, EnMysql("CsAdmin", "SELECT cliente FROM botones").Rows.Count);
            // Back closes the notice and leaves the form as typed.
            Dispositivo.Atras();
            Dispositivo.Escribir("txtMesAE", "4");
            Dispositivo.Escribir("txtAñoAE", "2027");
            Dispositivo.Tocar("btnAgregarEmpresa");
            Assert.Equal("Cliente agregado correctamente", Aviso());
            var pago = EnMysql("CsAdmin", "SELECT Mes, Anio FROM Pagos").Rows[0];
            Assert.Equal((4, 2027), ((int)pago[0], (int)pago[1]));
            // After a successful add the button stays disabled. The plan saved is the first in the
            // list, 1500.
            Assert.False(Vista<Button>("btnAgregarEmpresa").Enabled);
            Assert.Equal(1500m, EnMysql("CsAdmin", "SELECT importe FROM botones WHERE cliente = @p0", Cuit).Rows[0][0]);

            // El servicio no agrega dos veces al mismo cliente.
            Abrir<cChatPagosAgregarEmpresa>();
            Dispositivo.Tocar("btnAgregarEmpresa");
            Assert.Equal("Error al agregar el cliente", Aviso());
        }

        [Fact]
        public void ElEstadoDelPagoSeCambiaPorElServicioWeb()
        {
            // Two November payments for the same client: 2026 is pending (0) and 2025 is paid (1).
            EnMysql("CsAdmin", "INSERT INTO Pagos (Cliente, Mes, Anio, Importe, Estado) VALUES (@p0, 11, 2026, 1500, 0), (@p0, 11, 2025, 1200, 1)", Cuit);
            cChatDetalleEmpresa.CuitEmpresaSeleccionada = Cuit;
            cChatPagos.sMes = "11";
            cChatPagos.sEstado = "En Processo";
            cChatPagos.aPagos.Clear();
            cChatPagos.aPagos.Add(new cChatPagos.Pago { sEstado = "En Processo" });
            cChatPagos.iId = 0;
            Abrir<cChatPagosConfirmar>();

            // Each button stores its state code in Pagos (Pagado 1, Cancelado 2, En Processo 0),
            // and both the screen field and the in-memory list follow it.
            foreach ((string boton, string estado, int codigo) in new[] { ("btnConfirmarPago", "Pagado", 1), ("btnCancelarPago", "Cancelado", 2), ("btnPendientePC", "En Processo", 0) })
            {
                Dispositivo.Tocar(boton);
                Assert.Equal("Estado cambiado.", Aviso());
                Dispositivo.Atras();
                Assert.Equal((estado, estado), (Texto("txtEstadoPC"), cChatPagos.aPagos[0].sEstado));
                Assert.Equal(codigo, EnMysql("CsAdmin", "SELECT Estado FROM Pagos WHERE Anio = 2026").Rows[0][0]);
            }
            // Sólo cambia el pago más nuevo de ese mes.
            Assert.Equal(1, EnMysql("CsAdmin", "SELECT Estado FROM Pagos WHERE Anio = 2025").Rows[0][0]);

            // No payment exists for month 5, so the service reports failure.
            Dispositivo.Escribir("txtMesPC", "5");
            Dispositivo.Tocar("btnConfirmarPago");
            Assert.Equal("Error al cambiar el estado.", Aviso());

            // Sin el servicio, el mismo aviso.
            Dispositivo.Atras();
            // With a URL where nothing answers, the failure looks the same as a rejected change
            // and the shown state is kept.
            bEscritorio.servicio.Url = "http://127.0.0.1:9/ws/wsvalidcs.asmx";
            Dispositivo.Tocar("btnCancelarPago");
            Assert.Equal("Error al cambiar el estado.", Aviso());
            Assert.Equal("En Processo", Texto("txtEstadoPC"));
        }

        [Fact]
        public void ElComprobanteDelPagoSeDescargaYSeMuestra()
        {
            // Receipts are read from the folder named by TELRERO_COMPROBANTES, then a subfolder
            // per company id, then the file name.
            string comprobantes = System.IO.Path.Combine(carpeta, "comprobantes");
            System.Environment.SetEnvironmentVariable("TELRERO_COMPROBANTES", comprobantes);
            System.IO.Directory.CreateDirectory(System.IO.Path.Combine(comprobantes, "3"));
            byte[] imagen = { 0x89, (byte)'P', (byte)'N', (byte)'G', 13, 10, 26, 10, 0, 0 };
            System.IO.File.WriteAllBytes(System.IO.Path.Combine(comprobantes, "3", "pago.png"), imagen);
            cChatPagos.sIdEmpresa = "3";
            cChatPagos.sNombreArchivo = "pago.png";
            Abrir<cChatPagosComprobantes>();
            // The view holds the file bytes exactly as written.
            Assert.Equal(imagen, Vista<ImageView>("img_view").Mapa.Datos);

            // A missing file leaves the view without an image instead of failing.
            cChatPagos.sNombreArchivo = "otro.png";
            Abrir<cChatPagosComprobantes>();
            Assert.Null(Vista<ImageView>("img_view").Mapa);
        }

        [Fact]
        public void ElEscritorioDeAdministracionCuentaLosClientesPorSuUltimoPago()
        {
            // Four clients, each with one payment for January 2026.
            EnMysql("CsAdmin", "INSERT INTO botones (cliente, linkpago, importe) VALUES ('1', '-', 1), ('2', '-', 1), ('3', '-', 1), ('4', '-', 1)");
            // Clients 1 and 4 paid within the last month, so 2 are active. Client 2 paid three
            // months ago and client 3's only payment has Estado 0. Each fills one of the other two
            // counts.
            EnMysql("CsAdmin", "INSERT INTO Pagos (Cliente, Mes, Anio, Fecha, Estado) VALUES ('1', 1, 2026, CURDATE() - INTERVAL 5 DAY, 1), " +
                "('2', 1, 2026, CURDATE() - INTERVAL 3 MONTH, 1), ('3', 1, 2026, CURDATE(), 0), ('4', 1, 2026, CURDATE() - INTERVAL 10 DAY, 1)");
            Abrir<bEscritorioAdministracion>();
            Assert.Equal(("2", "1", "1"), (Texto("lblActivos"), Texto("lblMasDeUnMes"), Texto("lblInactivos")));

            // De vuelta de un mosaico, la barra de progreso se oculta.
            bEscritorio.bProgressBar = true;
            // The active tile opens cLobby.
            Dispositivo.Tocar("imgActivos");
            Assert.IsType<cLobby>(Dispositivo.Actual);
            Dispositivo.Atras();
            Assert.True(Dispositivo.EsperarHasta(() => Vista<ProgressBar>("progressBar").Visibility == ViewStates.Invisible, 3000));
        }

        [Fact]
        public void LaConsultaDeStockRemotaSigueLaSolicitudHastaLaRespuesta()
        {
            // Phone 7 of company 3. The stale row below uses the same ids, so only the article
            // code tells the two requests apart.
            bInicio.IdCelular = 7;
            bInicio.IdEmpresa = 3;
            facConsultaStock.sArticulo = "Yerba";
            facConsultaStock.iArticulo = "A100";
            // Una consulta anterior de este celular que quedó abierta no es la respuesta de ésta.
            EnMysql("ObdaRoSin", "INSERT INTO consSolicitud (Estado, IdCelular, IdEmpresa, IdTipoSolicitud, Consulta, Respuesta) VALUES (3, 7, 3, 1, 'B200', '99')");
            Abrir<facConsultaStock>();
            Assert.Equal("Yerba", Texto("lblNonbreArticulo"));
            // Opening the screen inserts a request with Estado 1 for the article code, which marks
            // it as sent.
            Assert.True(Dispositivo.EsperarHasta(() => EnMysql("ObdaRoSin", "SELECT * FROM consSolicitud WHERE Estado = 1 AND Consulta = 'A100' AND IdCelular = 7").Rows.Count == 1));
            Assert.True(Dispositivo.EsperarHasta(() => Vista<Button>("btnEstadoEnviado").ColorFondo?.ToString() == "GreenYellow"));

            // Estado 2 marks it received. The stock shown stays 0 until an answer arrives.
            EnMysql("ObdaRoSin", "UPDATE consSolicitud SET Estado = 2 WHERE Consulta = 'A100'");
            Assert.True(Dispositivo.EsperarHasta(() => Vista<Button>("btnEstadoRecibido").ColorFondo?.ToString() == "GreenYellow"));
            Assert.Equal("0", Texto("lblStock"));
            // Estado 3 carries the answer. The screen shows it and then sets Estado 4 to close the
            // request.
            EnMysql("ObdaRoSin", "UPDATE consSolicitud SET Estado = 3, Respuesta = '12' WHERE Consulta = 'A100'");
            Assert.True(Dispositivo.EsperarHasta(() => Texto("lblStock") == "12"));
            Assert.Equal("GreenYellow", Vista<Button>("btnEstadoFinalizado").ColorFondo?.ToString());
            Assert.Equal(4, EnMysql("ObdaRoSin", "SELECT Estado FROM consSolicitud WHERE Consulta = 'A100'").Rows[0][0]);
        }

        [Fact]
        public void LaConsultaDeStockSeCancelaOFallaSinServidor()
        {
            // Even without an article or company set, the screen inserts one request.
            bInicio.IdCelular = 7;
            Abrir<facConsultaStock>();
            Assert.True(Dispositivo.EsperarHasta(() => EnMysql("ObdaRoSin", "SELECT * FROM consSolicitud").Rows.Count == 1));
            // Cancelling sets Estado 4 and closes the screen, leaving no current screen.
            Dispositivo.Tocar("btnCancelarConsStock");
            Assert.Null(Dispositivo.Actual);
            Assert.Equal(4, EnMysql("ObdaRoSin", "SELECT Estado FROM consSolicitud").Rows[0][0]);

            // Volver sin esperar la respuesta también cierra la consulta.
            Abrir<facConsultaStock>();
            Assert.True(Dispositivo.EsperarHasta(() => EnMysql("ObdaRoSin", "SELECT * FROM consSolicitud WHERE Estado = 1").Rows.Count == 1));
            Dispositivo.Atras();
            Assert.True(Dispositivo.EsperarHasta(() => EnMysql("ObdaRoSin", "SELECT * FROM consSolicitud WHERE Estado = 1").Rows.Count == 0));

            // With an office database on a port where nothing answers, the received indicator
            // turns red and cancelling still closes the screen.
            bInicio.ConexionObdaRoSin = "server=127.0.0.1;port=1;uid=telrero;pwd=telrero;database=ObdaRoSin";
            Abrir<facConsultaStock>();
            Assert.True(Dispositivo.EsperarHasta(() => Vista<Button>("btnEstadoRecibido").ColorFondo?.ToString() == "Red"));
            Dispositivo.Tocar("btnCancelarConsStock");
            Assert.Null(Dispositivo.Actual);
        }
    }
}
