using System.Linq;
using Android.Widget;
using Anfitrion;
using telrero.Clases;
using telrero.subFactura;
using Xunit;

namespace telrero.Tests
{
    public class TelefonoTests : Entorno
    {
        /// <summary>
        /// Single throws if the phone table holds no row or more than one.
        /// </summary>
        static Celular CelularGuardado()
        {
            using CarpinchoBD bd = new CarpinchoBD("");
            return bd.GetCelular("SELECT * FROM Celular").Single();
        }

        /// <summary>
        /// cambios is a SET list such as "A = 1, B = 2" and applies to every row of Configuracion.
        /// </summary>
        static void Configurar(string cambios)
        {
            using CarpinchoBD bd = new CarpinchoBD("");
            bd.conexion.Execute("UPDATE Configuracion SET " + cambios);
        }

        [Fact]
        public void LaPantallaDeIngresoCargaElUsuarioRecordadoYLaConfiguracion()
        {
            Celular(7, 3);
            Lanzar();
            Abrir<LoginUsuario>();
            // With nothing remembered, the user field is empty and the box is unchecked.
            Assert.Equal("", Texto("txtUsuario"));
            Assert.False(Vista<CheckBox>("chbRecordarme").Checked);

            // The login screen reads the remembered user and the configuration again each time it
            // opens.
            using (CarpinchoBD bd = new CarpinchoBD("")) bd.conexion.Execute("UPDATE Celular SET Usuario = 'ana', Contr = 'clave1'");
            Configurar("TecladoNumerico = 1, IpServidor = 'localhost', ImprimirComprobante = 1, IpPublica = '10.1.1.1', SepararArticulosVenta = 1");
            Abrir<LoginUsuario>();

            Assert.Equal("ana", Texto("txtUsuario"));
            Assert.Equal("clave1", Texto("txtContraseña"));
            Assert.True(Vista<CheckBox>("chbRecordarme").Checked);
            // ImprimirComprobante = 1 turns on both ImprimirComprobantes and ImprimirActivo.
            Assert.True(bInicio.TecladoNumerico && bInicio.ImprimirComprobantes && bInicio.ImprimirActivo && bInicio.SepararArticulosVenta);
            Assert.Equal("localhost", Variables.NombreServidor);
            Assert.Equal("10.1.1.1", bInicio.IpPublica);
        }

        [Fact]
        public void ElIngresoLocalValidaContraLosUsuariosDelCelular()
        {
            Celular(7, 3);
            Lanzar();
            using (CarpinchoBD bd = new CarpinchoBD("")) bd.conexion.Insert(new Usuarios { Usuario = "ana", Contrasena = "clave1", IdUsuario = 4 });

            Abrir<LoginUsuario>();
            Dispositivo.Escribir("txtUsuario", "ana");
            Dispositivo.Escribir("txtContraseña", "clave1");
            Dispositivo.Marcar("chbRecordarme", true);
            Dispositivo.Tocar("btnIniciar");
            Assert.IsType<bEscritorio>(Dispositivo.Actual);
            Assert.Equal(1, facArticulos.bReLogueoCorrecto);
            Assert.Equal(4, bInicio.IdUsuario);
            // The remembered credentials are stored as-is in the Usuario and Contr columns.
            Assert.Equal("ana#clave1", CelularGuardado().Usuario + "#" + CelularGuardado().Contr);

            // Sin recordarme el usuario se borra del celular.
            Abrir<LoginUsuario>();
            // The fields come prefilled from the remembered user, so this login succeeds without
            // typing.
            Dispositivo.Marcar("chbRecordarme", false);
            Dispositivo.Tocar("btnIniciar");
            // A forgotten user is stored as "-", not as an empty string.
            Assert.Equal("-", CelularGuardado().Usuario);

            Abrir<LoginUsuario>();
            Dispositivo.Escribir("txtUsuario", "ana");
            Dispositivo.Escribir("txtContraseña", "otra");
            Dispositivo.Tocar("btnIniciar");
            Assert.Equal("Usuario o contraseña incorrecto.", Aviso());
            // A failed login sets 2, clears both fields and stays on the login screen.
            Assert.Equal(2, facArticulos.bReLogueoCorrecto);
            Assert.Equal("", Texto("txtUsuario") + Texto("txtContraseña"));
            Assert.IsType<LoginUsuario>(Dispositivo.Actual);
        }

        [Fact]
        public void CadaCasillaDeConfiguracionSeGuardaYSeLeeAlVolverAEmpezar()
        {
            Lanzar();
            Abrir<bEmpresaConfiguracion>();
            foreach (string casilla in new[] { "chbBusquedaNumerico", "chbPuntoDecimal", "chbImprimirComprobante", "chbArticulosSeparados", "chbPrecioLista2Activo" })
            {
                Dispositivo.Marcar(casilla, true);
                // Each box saves on its own as it is ticked, and every save shows this notice.
                Assert.Equal("Datos Guardados.", Aviso());
                Dispositivo.Atras();
            }
            while (Dispositivo.Actual != null) Dispositivo.Atras();
            // The flags are cleared in memory so the asserts after relaunch can only pass if they
            // are read from the database.
            bInicio.TecladoNumerico = bInicio.PuntoDecimal = bInicio.ImprimirComprobantes = bInicio.SepararArticulosVenta = bInicio.PrecioLista2Activo = false;

            Lanzar();
            Assert.True(bInicio.TecladoNumerico && bInicio.PuntoDecimal && bInicio.ImprimirComprobantes && bInicio.SepararArticulosVenta && bInicio.PrecioLista2Activo);
            Abrir<bEmpresaConfiguracion>();
            Assert.True(Vista<CheckBox>("chbPrecioLista2Activo").Checked);
            // Opening the screen with the boxes already ticked must raise no save notice.
            Assert.Empty(Dispositivo.Dialogos);
        }
    }
}
