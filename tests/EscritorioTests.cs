using System.IO;
using Android.Views;
using Android.Widget;
using Anfitrion;
using telrero.Clases;
using telrero.subFactura;
using telrero.subPedidos;
using Xunit;

namespace telrero.Tests
{
    public class EscritorioTests : Entorno
    {
        [Fact]
        public void ElInicioAbreLaBaseLocalYElEscritorio()
        {
            // After launch the desk must be the only screen on the stack.
            Lanzar();

            Assert.IsType<bEscritorio>(Dispositivo.Actual);
            Assert.Single(Dispositivo.Pila);
            // The first launch creates the local database under the phone folder.
            Assert.True(File.Exists(Path.Combine(carpeta, "telefono", "ObdaRoMovilPedidosInternos.db3")));
            Assert.Equal(ViewStates.Visible, Vista<ImageView>("imgFactura").Visibility);
            // La verificación de administrador del vendedor siempre rechaza aquí.
            Assert.Equal(ViewStates.Invisible, Vista<ImageView>("imgAdministracion").Visibility);
        }

        [Fact]
        public void CadaIconoAbreSuPantallaYAtrasVuelveAlEscritorio()
        {
            Lanzar();
            // Some screens open further screens, so back is pressed until the desk is on top again
            // before the next icon.
            foreach ((string icono, System.Type pantalla) in new[] { ("imgFactura", typeof(facArticulos)), ("imgReportarVisita", typeof(facReporteVisita)),
                ("imgEnviados", typeof(pedEnviados)), ("imgConexionLocal", typeof(bEscritorioLocalcs)) })
            {
                Dispositivo.Tocar(icono);
                Assert.IsType(pantalla, Dispositivo.Actual);
                while (!(Dispositivo.Actual is bEscritorio)) Dispositivo.Atras();
            }

            // Sin servidor de la oficina el escritorio remoto se cierra y el escritorio avisa.
            Dispositivo.Tocar("imgConexionRemota");
            Assert.Equal("Error en la conexión.", Aviso());
            Assert.IsType<bEscritorio>(Dispositivo.Actual);
            // Al volver de un escritorio se oculta la barra de progreso.
            Assert.True(Dispositivo.EsperarHasta(() => Vista<ProgressBar>("progressBar").Visibility == ViewStates.Invisible, 3000));
        }

        [Fact]
        public void UnErrorSeMuestraConSuTituloYSuIcono()
        {
            Lanzar();
            // With no office server configured, the local desk cannot connect.
            Dispositivo.Tocar("imgConexionLocal");

            Assert.Equal("Error en la conexión.", Aviso());
            // Errors use the error drawable; the update notice below uses the ok drawable.
            Assert.Equal(Resource.Drawable.error, Vista<ImageView>("imgIconoMensaje").Fondo);
            Dispositivo.Atras();
            // Back closes the notice and leaves no dialog open.
            Assert.Empty(Dispositivo.Dialogos);
        }

        [Fact]
        public void ElEscritorioCuentaLosPedidosPendientesSinSincronizar()
        {
            Lanzar();
            Assert.Equal(ViewStates.Invisible, Vista<ImageView>("imgPendientes").Visibility);
            using (CarpinchoBD bd = new CarpinchoBD(""))
            {
                // Three orders with one already synchronized, so the count is 2.
                bd.InsertarPedidoPendiente(new PedidoPendiente { NroFactura = 1 });
                bd.InsertarPedidoPendiente(new PedidoPendiente { NroFactura = 2 });
                bd.InsertarPedidoPendiente(new PedidoPendiente { NroFactura = 3, Sincronizado = true });
            }
            // The count is read when the desk starts, so the desk is closed and launched again.
            Dispositivo.Atras();
            Lanzar();

            Assert.Equal("2 pedidos pendientes", Texto("lblPendientes"));
            Dispositivo.Tocar("imgPendientes");
            Assert.IsType<pedPendientes>(Dispositivo.Actual);
        }

        [Fact]
        public void AvisaCuandoLaEmpresaTieneUnaActualizacionDePreciosNueva()
        {
            Celular(7, 3);
            // The Empresa row uses the same company id 3 passed to Celular.
            Oficina("ObdaRo", "INSERT INTO Empresa (IdEmpresa, ActualizacionBDMovil) VALUES (3, 5)");
            Lanzar();

            Assert.Equal("Hay una nueva actualización de precios.", Aviso());
            Assert.Equal(Resource.Drawable.ok, Vista<ImageView>("imgIconoMensaje").Fondo);
        }
    }
}
