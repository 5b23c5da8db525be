using System;
using System.Linq;
using Anfitrion;
using telrero.Clases;
using telrero.subFactura;
using Xunit;

namespace telrero.Tests
{
    public class ServicioTests : Entorno
    {
        [Fact]
        public void ObtenerIpGuardaLaIpPublicaConLasCredencialesDeLaEmpresa()
        {
            // The server answers with this row's IpPublica when CUIT and password match.
            EnMysql("CsAdmin", "INSERT INTO Empresas (IdEmpresa, Empresa, CUIT, Contrasena, IpPublica) VALUES (3, 'Almacén Sur', '20123456789', 'secreta', '127.0.0.1')");
            Oficina("ObdaRo", "INSERT INTO CelularesApp (IdCelular, IdEmpresa, Terminal) VALUES (7, 3, 1)");
            Celular(7, 3);
            Lanzar();
            Abrir<bEmpresaConfiguracion>();
            // Marcar un servidor lleva el servicio compartido a la dirección de la app, que la red del dispositivo atiende.
            Dispositivo.Marcar("chbServidor2", true);
            Dispositivo.Tocar("btnObtenerIp");
            Assert.Equal("Primero ingrese una contraseña.", Aviso());

            Dispositivo.Atras();
            Dispositivo.Escribir("txtContraseña", "otra");
            Dispositivo.Tocar("btnObtenerIp");
            Assert.Equal("Credenciales Incorrectas.", Aviso());
            // A wrong password leaves the public IP at its "-" placeholder.
            Assert.Equal("-", bInicio.IpPublica);

            Dispositivo.Atras();
            Dispositivo.Escribir("txtContraseña", "secreta");
            Dispositivo.Tocar("btnObtenerIp");
            Assert.Equal("Conexión exitosa.", Aviso());
            Assert.Equal("127.0.0.1", bInicio.IpPublica);
            // The IP is also persisted in the phone's own Configuracion table, not only in memory.
            using (CarpinchoBD bd = new CarpinchoBD(""))
                Assert.Equal("127.0.0.1", bd.GetConfiguracion("SELECT * FROM Configuracion")[0].IpPublica);

            // Sin el servicio, la prueba anterior no se muestra como exitosa.
            Dispositivo.Atras();
            // Nothing is expected to answer on loopback port 9, so the call fails as an
            // unreachable service.
            bEscritorio.servicio.Url = "http://127.0.0.1:9/ws/wsvalidcs.asmx";
            Dispositivo.Tocar("btnObtenerIp");
            Assert.Equal("Error en la conexión.", Aviso());
        }

        [Fact]
        public void ProbarServidorDiceSiCadaServidorAtiende()
        {
            Lanzar();
            Abrir<bEmpresaConfiguracion>();
            Dispositivo.Tocar("btnProbarServidor");
            Assert.Equal("Servidor 1: OK", Texto("lblEstadoServidor"));

            Dispositivo.Marcar("chbServidor2", true);
            Dispositivo.Tocar("btnProbarServidor");
            Assert.Equal("Servidor 2: OK", Texto("lblEstadoServidor"));

            // Sin el servicio en esa dirección
            Environment.SetEnvironmentVariable("TELRERO_RED", "http://ws.validacion.example/=http://127.0.0.1:9/");
            Dispositivo.Encender(typeof(bInicio).Assembly);
            Lanzar();
            Abrir<bEmpresaConfiguracion>();
            Dispositivo.Marcar("chbServidor2", true);
            Dispositivo.Tocar("btnProbarServidor");
            Assert.Equal("Servidor 2: SIN SERVICIO", Texto("lblEstadoServidor"));
        }

        [Fact]
        public void UnCelularSinEmpresaSeSincronizaAlIngresar()
        {
            EnMysql("CsAdmin", "INSERT INTO Empresas (IdEmpresa, Empresa, CUIT, Contrasena) VALUES (3, 'Almacén Sur', '20123456789', 'secreta')");
            EnMysql("CsAdmin", "INSERT INTO Celulares (IdCelular, IdEmpresa, CodigoSincronizacion, Marca, Modelo) VALUES (7, 3, '55', 'Moto', 'G8')");
            // The phone starts with no id or company; logging in must fill 7 and 3 from the server
            // rows inserted above.
            Celular(0, 0);
            Lanzar();
            using (CarpinchoBD bd = new CarpinchoBD("")) bd.conexion.Insert(new Usuarios { Usuario = "ana", Contrasena = "clave1", IdUsuario = 4 });
            Abrir<LoginUsuario>();
            Dispositivo.Escribir("txtUsuario", "ana");
            Dispositivo.Escribir("txtContraseña", "clave1");
            Dispositivo.Tocar("btnIniciar");

            // A value of 1 marks a successful login; the failed login elsewhere leaves 2.
            Assert.Equal(1, facArticulos.bReLogueoCorrecto);
            Assert.Equal((7, 3), (bInicio.IdCelular, bInicio.IdEmpresa));
            using CarpinchoBD telefono = new CarpinchoBD("");
            Celular celular = telefono.GetCelular("SELECT * FROM Celular").Single();
            Assert.Equal((7, 3, "Almacén Sur", "Moto", "55"), (celular.IdCelular, celular.IdEmpresa, celular.Empresa, celular.Marca, celular.CodigoSincronizacion));
        }

        [Fact]
        public void ConexionServidorAlternaEntreLasDosDirecciones()
        {
            // webService must work on the same service object the desktop uses, so the Url it sets
            // can be read back here.
            webService.servicio = bEscritorio.servicio;
            new webService().conexionServidor();
            string primera = bEscritorio.servicio.Url;
            new webService().conexionServidor();
            string segunda = bEscritorio.servicio.Url;
            // The third call is back on the first address, so the switch alternates between
            // exactly two addresses.
            new webService().conexionServidor();

            Assert.Equal("http://203.0.113.10/plesk-site-preview/ws.vendor-preview.example/ws/wsvalidcs.asmx", primera);
            Assert.Equal("http://ws.vendor.example/ws/wsvalidcs.asmx", segunda);
            Assert.Equal(primera, bEscritorio.servicio.Url);
            // Las dos direcciones llegan al servicio por la red del dispositivo.
            Assert.Equal("Funciona pero no encontro registro", bEscritorio.servicio.ProbarServidor("5"));
            new webService().conexionServidor();
            Assert.Equal("Funciona pero no encontro registro", bEscritorio.servicio.ProbarServidor("5"));
        }
    }
}
