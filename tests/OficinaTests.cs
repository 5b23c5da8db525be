using System;
using System.Data;
using System.Linq;
using Android.App;
using Android.Views;
using Android.Widget;
using Anfitrion;
using telrero.subArticulos;
using telrero.subCtasCtes;
using telrero.subLocalRemoto;
using Xunit;

namespace telrero.Tests
{
    public class OficinaTests : Entorno
    {
        /// <summary>An office user "ana" (id 1) of permission level 1.</summary>
        static void Ana(string permisos)
        {
            // Adds one value 1 per listed column after the level id: "ModificarArticulo,
            // FacturarCtasCtes" gives VALUES (1, 1, 1).
            Oficina("UsuariosObdaRo", "INSERT INTO Permisos (IDNivel, " + permisos + ") VALUES (1" + string.Concat(permisos.Split(',').Select(_ => ", 1")) + ")");
            Oficina("UsuariosObdaRo", "INSERT INTO USUARIOS (USUARIO, Contraseña, IDNivel) VALUES ('ana', 'clave1', 1)");
        }

        /// <summary>
        /// Sets the session as if ana had already signed in locally.
        /// </summary>
        static void IngresoLocalDeAna()
        {
            bInicio.IdUsuario = 1;
            bInicio.Usuario = "ana";
            bInicio.ContaseñaUsuario = "clave1";
        }

        [Fact]
        public void ElIngresoDirectoValidaContraLaOficinaYAbreElEscritorio()
        {
            Ana("ModificarArticulo, FacturarCtasCtes");
            Lanzar();
            OficinaLocal();
            // With LogueLocal false, the typed user and password are checked against the office
            // USUARIOS table.
            bInicio.LogueLocal = false;
            Abrir<LoginUsuario>();
            Dispositivo.Escribir("txtUsuario", "ana");
            Dispositivo.Escribir("txtContraseña", "otra");
            Dispositivo.Tocar("btnIniciar");
            Assert.Equal("Usuario o contraseña son incorrectos.", Aviso());

            // Back closes the notice. The user name stays typed.
            Dispositivo.Atras();
            Dispositivo.Escribir("txtContraseña", "clave1");
            Dispositivo.Tocar("btnIniciar");
            Assert.IsType<bEscritorioLocalcs>(Dispositivo.Actual);
            // The flags come from the Permisos row of the user's level, where AccesoTotal was not
            // set.
            Assert.True(Variables.ModificarArticulos && Variables.FacturarCtasCtes && !Variables.AccesoTotal);
            Assert.Equal("ana", Variables.UsuarioActual);

            Oficina("ObdaRo", "INSERT INTO CelularesApp (IdCelular, IdEmpresa, Remoto) VALUES (0, 3, 1)");
            IngresoLocalDeAna();
            bInicio.IpPublica = "127.0.0.1";
            // With ConexionLocal false, the login leads to the remote desk.
            LoginUsuario.ConexionLocal = false;
            Abrir<LoginUsuario>();
            Dispositivo.Escribir("txtUsuario", "ana");
            Dispositivo.Escribir("txtContraseña", "clave1");
            Dispositivo.Tocar("btnIniciar");
            Assert.IsType<bEscritorioRemoto>(Dispositivo.Actual);

            Variables.ConexioLocalActiva = true;
            Variables.NombreServidor = "servidor.inexistente";
            // Rebuilds the connection with an unknown server name, so the next login fails to
            // connect.
            new ConexionSQL().conexion();
            Abrir<LoginUsuario>();
            Dispositivo.Tocar("btnIniciar");
            Assert.Equal("Error en la conexión.", Aviso());
        }

        [Fact]
        public void LosEscritoriosLocalYRemotoAplicanElCelularAutorizadoYLosPermisos()
        {
            Celular(7, 3);
            Ana("ModificarArticulo");
            // Phone 7 of company 3 is allowed both as a terminal and remotely.
            Oficina("ObdaRo", "INSERT INTO CelularesApp (IdCelular, IdEmpresa, Terminal, Remoto) VALUES (7, 3, 1, 1)");
            Lanzar();
            OficinaLocal();
            IngresoLocalDeAna();
            bInicio.IpPublica = "127.0.0.1";

            Dispositivo.Tocar("imgConexionLocal");
            Assert.True(Vista<ImageView>("imgArticulos").Enabled);
            Assert.True(Variables.ModificarArticulos);
            // Ventas y caja, sólo con acceso total.
            Assert.False(Vista<ImageView>("imgCaja").Enabled);
            Dispositivo.Tocar("imgArticulos");
            Assert.IsType<TermBusqueda>(Dispositivo.Actual);
            Dispositivo.Atras();
            // The client accounts icon is enabled, but the level lacks FacturarCtasCtes, so it
            // answers with a permission notice.
            Dispositivo.Tocar("imgCtasClientes");
            Assert.Equal("El nivel de usuario no tiene permisos para la siguente función", Aviso());
            Dispositivo.Atras();
            // Two backs: one for the notice and one for the local desk.
            Dispositivo.Atras();
            Dispositivo.Tocar("imgConexionRemota");
            Assert.IsType<bEscritorioRemoto>(Dispositivo.Actual);
            // On the remote desk, Caja does not need AccesoTotal, while sales queries do.
            Assert.True(Vista<ImageView>("imgCaja").Enabled);
            Assert.False(Vista<ImageView>("imgConsultaVentas").Enabled);
            Dispositivo.Atras();

            // Permissions are read again on each desk entry, so the change applies without
            // relaunching.
            Oficina("UsuariosObdaRo", "UPDATE Permisos SET AccesoTotal = 1");
            Dispositivo.Tocar("imgConexionRemota");
            Assert.True(Vista<ImageView>("imgConsultaVentas").Enabled);
            Dispositivo.Atras();
            Dispositivo.Tocar("imgConexionLocal");
            Assert.True(Vista<ImageView>("imgCaja").Enabled);
            Dispositivo.Atras();

            // Un usuario que la oficina no tiene no entra al escritorio local.
            bInicio.IdUsuario = 99;
            Dispositivo.Tocar("imgConexionLocal");
            Assert.Equal("Celular no autorizado para esta función.", Aviso());
            Assert.False(Vista<ImageView>("imgArticulos").Enabled);
            Dispositivo.Atras();
            Dispositivo.Atras();

            // With both flags off, the local desk opens with a refusal title and disabled icons,
            // and the remote desk does not open at all.
            Oficina("ObdaRo", "UPDATE CelularesApp SET Terminal = 0, Remoto = 0");
            Dispositivo.Tocar("imgConexionLocal");
            Assert.Equal("Sin Permiso para acceso local.", Texto("lblTituloEscritorio"));
            Assert.False(Vista<ImageView>("imgArticulos").Enabled);
            Assert.Equal("Celular no autorizado para esta función.", Aviso());
            Dispositivo.Atras();
            Dispositivo.Atras();
            Dispositivo.Tocar("imgConexionRemota");
            Assert.Equal("Celular no autorizado para esta función.", Aviso());
            Assert.IsType<bEscritorio>(Dispositivo.Actual);
        }

        [Fact]
        public void ProbarRedGuardaElServidorSoloSiElCelularEstaAutorizado()
        {
            Celular(7, 3);
            Oficina("ObdaRo", "INSERT INTO CelularesApp (IdCelular, IdEmpresa, Terminal) VALUES (7, 3, 1)");
            Lanzar();
            Abrir<bEmpresaConfiguracion>();
            Dispositivo.Escribir("txtIpServidor", "127.0.0.1");
            Dispositivo.Tocar("btnProbarRed");
            Assert.Equal("Conexión exitosa.", Aviso());
            // The tested address is kept in memory and in the local Configuracion table.
            Assert.Equal("127.0.0.1", bInicio.IpServidor);
            using (CarpinchoBD bd = new CarpinchoBD(""))
                Assert.Equal("127.0.0.1", bd.GetConfiguracion("SELECT * FROM Configuracion")[0].IpServidor);

            // Después de la conexión remota (escritorio remoto u "Obtener IP") se prueba igual el servidor escrito.
            Dispositivo.Atras();
            Variables.ConexioLocalActiva = false;
            Dispositivo.Tocar("btnProbarRed");
            Assert.Equal("Conexión exitosa.", Aviso());

            Dispositivo.Atras();
            Oficina("ObdaRo", "UPDATE CelularesApp SET Terminal = 0");
            Dispositivo.Tocar("btnProbarRed");
            Assert.Equal("Celular no autorizado para esta función.", Aviso());
            // An unauthorized phone resets the stored server to "-".
            Assert.Equal("-", bInicio.IpServidor);

            Dispositivo.Atras();
            Dispositivo.Escribir("txtIpServidor", "servidor.inexistente");
            Dispositivo.Tocar("btnProbarRed");
            Assert.Equal("Error en la conexión.", Aviso());
        }

        /// <summary>
        /// Data for the article spinners: one rubro, a measure group with two measures, and one
        /// colour.
        /// </summary>
        static void Listas()
        {
            Oficina("ObdaRo", "INSERT INTO Rubros (Rubro) VALUES ('Almacén')");
            Oficina("ObdaRo", "INSERT INTO GrupoMedidas (Nombre) VALUES ('Peso')");
            Oficina("ObdaRo", "INSERT INTO Medidas (Medida, IdGrupo) VALUES ('Kilo', 1), ('Gramo', 1)");
            Oficina("ObdaRo", "INSERT INTO Colores (Color) VALUES ('Sin color')");
        }

        [Fact]
        public void ElArticuloNuevoSeAgregaConSuRegistro()
        {
            Listas();
            Ana("AgregarRegistros");
            Lanzar();
            OficinaLocal();
            IngresoLocalDeAna();
            Variables.UsuarioActual = "ana";
            // Position -1 opens the article screen empty, for a new article.
            TermBusqueda.iPosArticulo = -1;
            Abrir<TermArticulo>();
            Assert.Equal("Sin rubro", Vista<Spinner>("spnRubro").SelectedItem);
            Assert.Equal("21%", Vista<Spinner>("spnIVA").SelectedItem);
            Assert.Equal(2, Vista<Spinner>("spnMedida").Adapter.Count);

            Dispositivo.Escribir("txtCodigoArticulo", "a100");
            Dispositivo.Escribir("txtArticulo", "Yerba 1kg");
            Dispositivo.Escribir("txtPrecioVenta", "1500");
            // The promotion price is typed with a decimal comma and saved as 1400.50.
            Dispositivo.Escribir("txtPrecioPromocion", "1400,50");
            Dispositivo.Tocar("btnGuardar");
            Assert.Contains("Artículo agregado correctamente", Dispositivo.Tostadas);

            // El código se busca en mayúsculas y la oficina compara sin distinguir mayúsculas.
            Abrir<TermArticulo>();
            Dispositivo.Escribir("txtCodigoArticulo", "A100");
            Dispositivo.Escribir("txtArticulo", "Yerba 1kg");
            Dispositivo.Escribir("txtPrecioVenta", "1500");
            Dispositivo.Escribir("txtPrecioPromocion", "1400");
            Dispositivo.Tocar("btnGuardar");
            Assert.Equal("Código de artículo ya existente.", Aviso());

            DataRow articulo = Oficina("ObdaRo", "SELECT * FROM Articulos").Rows.Cast<DataRow>().Single();
            // The code is saved as typed. A new article gets stock 999999 and rubro 1, matching
            // the "Sin rubro" default.
            Assert.Equal(("a100", 5, 1500m, 1400.50m, 999999m, 1), ((string)articulo["CodigoArticulo"], (int)articulo["IdIVA"],
                (decimal)articulo["PrecioVenta"], (decimal)articulo["PrecioPromocion"], (decimal)articulo["StockActual"], (int)articulo["IdRubro"]));
            // An add writes one entry to the security log and one to the article log, both dated
            // today.
            DataRow seguridad = Oficina("UsuariosObdaRo", "SELECT OPERACION, FECHAINGRESO FROM RegistroSeguridad").Rows[0];
            Assert.Equal(("Alta de artículo desde APP", DateTime.Today), ((string)seguridad[0], ((DateTime)seguridad[1]).Date));
            DataRow registro = Oficina("ObdaRo", "SELECT USUARIO, FECHAINGRESO FROM RegistroArticulos").Rows[0];
            Assert.Equal(("ana", DateTime.Today), ((string)registro[0], ((DateTime)registro[1]).Date));
        }

        [Fact]
        public void ElArticuloElegidoSeModificaYLosCamposSeControlan()
        {
            Listas();
            Ana("AgregarRegistros");
            Oficina("ObdaRo", "INSERT INTO Articulos (CodigoArticulo, Articulo, IdRubro, IdFamilia, IdProveedor, IdIVA, IdMedida, IdColor, StockActual, StockMinimo, StockMaximo, PrecioVenta, PrecioPromocion) " +
                "VALUES ('A100', 'Yerba', 2, 1, 1, 5, 1, 1, 30, 5, 50, 1500, 1400)");
            Lanzar();
            OficinaLocal();
            // The screen reads the article from this table by position, so the columns must carry
            // these names, including IdGrupo aliased as IdGrupoMedidas.
            TermBusqueda.dtBuscarArticulo = Oficina("ObdaRo", "SELECT a.IdArticulo, CodigoArticulo, Articulo, StockActual, StockMinimo, StockMaximo, PrecioCosto, PrecioVenta, PrecioPromocion, " +
                "Rubro, Familia, RazonSocial, i.IVA, Nombre, IdGrupo AS IdGrupoMedidas, Medida, Color FROM Articulos a JOIN Rubros r ON r.IdRubro = a.IdRubro " +
                "JOIN Familias f ON f.IdFamilia = a.IdFamilia JOIN Proveedores p ON p.IdProveedor = a.IdProveedor JOIN IVA i ON i.IdIVA = a.IdIVA " +
                "JOIN Medidas m ON m.IdMedida = a.IdMedida JOIN GrupoMedidas g ON g.IdGrupoMedidas = m.IdGrupo JOIN Colores c ON c.IdColor = a.IdColor");
            TermBusqueda.iPosArticulo = 0;
            Abrir<TermArticulo>();
            Assert.Equal("Almacén", Vista<Spinner>("spnRubro").SelectedItem);
            // The price is shown with a currency sign, a thousands dot and a decimal comma.
            Assert.Equal("$ 1.500,00", Texto("txtPrecioVenta"));

            // A non-numeric stock is refused before anything is saved.
            Dispositivo.Escribir("txtStockActual", "dos");
            Dispositivo.Tocar("btnGuardar");
            Assert.Equal("Valor no permitido en el Stock Actual.", Aviso());
            Dispositivo.Atras();
            // A blank description is refused too, and the office stock stays 30 although 20 was
            // typed.
            Dispositivo.Escribir("txtArticulo", " ");
            Dispositivo.Escribir("txtStockActual", "20");
            Dispositivo.Tocar("btnGuardar");
            Assert.Equal("Descripcion del Artículo es obligario.", Aviso());
            Assert.Equal(30m, Oficina("ObdaRo", "SELECT StockActual FROM Articulos").Rows[0][0]);

            Dispositivo.Atras();
            Dispositivo.Escribir("txtArticulo", "Yerba 500g");
            Dispositivo.Tocar("btnGuardar");
            Assert.Contains("Artículo Modificado correctamente", Dispositivo.Tostadas);
            Assert.True(TermBusqueda.bFinModificacion);
            DataRow articulo = Oficina("ObdaRo", "SELECT Articulo, StockActual, PrecioVenta FROM Articulos").Rows[0];
            Assert.Equal(("Yerba 500g", 20m, 1500m), ((string)articulo[0], (decimal)articulo[1], (decimal)articulo[2]));
            // Stock going from 30 to 20 is logged as Cantidad 10 and CantidadActual 30, the stock
            // before the change.
            DataRow registro = Oficina("ObdaRo", "SELECT Movimiento, Cantidad, CantidadActual FROM RegistroArticulos").Rows[0];
            Assert.Equal(("Modificación de articulo desde APP", 10m, 30m), ((string)registro[0], (decimal)registro[1], (decimal)registro[2]));
        }

        /// <summary>Client 9 owes 270: invoice A of 100 with 30 paid (oldest) and invoice B of 200.</summary>
        static void CuentaDelCliente9()
        {
            // Invoice B is inserted first. The single-invoice payment with IdCtasCtes 1 below
            // lands on it.
            Oficina("ObdaRo", "INSERT INTO CTASCTES (IDCLIENTE, NROFACTURA, CentroEmisor, FECHA, PRECIOTOTAL, TOTALABONADO, FACTURA) VALUES " +
                "(9, 21, '0002', '2026-02-10', 200, 0, 'F'), (9, 11, '0001', '2026-01-10', 100, 30, 'F')");
            Oficina("ObdaRo", "INSERT INTO SaldosCtasCtes (IDCLIENTE, SALDOTOTAL) VALUES (9, 270)");
            // The in-memory balances must match the office's 270.
            ctaClientes.Saldo = 270;
            ctaDetalleCta.dTotalDeuda = 270;
            ctaDetalleCta.bFacturaEspecifica = false;
            bInicio.aCliente.iCliente = 9;
            Variables.ConexioLocalActiva = true;
            OficinaLocal();
            Abrir<ctaDetalleCta>();
        }

        /// <summary>
        /// A null amount pays the whole debt. Otherwise the partial box is checked and the amount
        /// typed.
        /// </summary>
        static void Abonar(string monto)
        {
            Dispositivo.Mostrar("telrero.subCtasCtes.ctaAbonarCtasCtes");
            if (monto != null)
            {
                Dispositivo.Marcar("chbAbonoParcial", true);
                Dispositivo.Escribir("txtPago", monto);
            }
            Dispositivo.Tocar("btnAbonarCtaCte");
        }

        /// <summary>
        /// Paid amounts ordered by date: invoice A, then invoice B.
        /// </summary>
        static decimal[] Abonado() => Oficina("ObdaRo", "SELECT TOTALABONADO FROM CTASCTES ORDER BY FECHA").Rows.Cast<DataRow>().Select(f => (decimal)f[0]).ToArray();

        [Fact]
        public void UnPagoParcialSaldaPrimeroLasFacturasMasViejas()
        {
            CuentaDelCliente9();
            // Si el recibo no se puede guardar, las facturas quedan como estaban.
            Oficina("ObdaRo", "CREATE TRIGGER sin_recibos BEFORE INSERT ON PagosRecibidos BEGIN SELECT RAISE(ABORT, 'sin espacio'); END");
            Abonar("150");
            Assert.Equal("Error interno.", Aviso());
            Assert.Equal(new[] { 30m, 0m }, Abonado());
            Dispositivo.Atras();
            Oficina("ObdaRo", "DROP TRIGGER sin_recibos");

            // A dot decimal is accepted. Invoice A owes 70 and is paid up to 100, and the
            // remaining 80.5 goes to B. The balance becomes 270 − 150.5 = 119.5.
            Abonar("150.5");
            Assert.Empty(Dispositivo.Dialogos);
            Assert.Equal(new[] { 100m, 80.5m }, Abonado());
            DataRow recibo = Oficina("ObdaRo", "SELECT MONTO, ORIGEN, ORIGENDOCUMENTO FROM PagosRecibidos").Rows[0];
            // The receipt lists every invoice it touched, oldest first, as centre, number and
            // type.
            Assert.Equal((150.5m, "CC", "0001 11 F,0002 21 F"), ((decimal)recibo[0], (string)recibo[1], (string)recibo[2]));
            Assert.Equal(119.5m, Oficina("ObdaRo", "SELECT SALDOTOTAL FROM SaldosCtasCtes").Rows[0][0]);
            Assert.Equal(119.5m, ctaClientes.Saldo);
            Assert.True(ctaDetalleCta.bSaldarDeuda);
        }

        [Fact]
        public void ElPagoDeUnaFacturaElExcesoYElPagoTotal()
        {
            CuentaDelCliente9();
            // 300 is above the 270 debt, so it is refused and no receipt is written.
            Abonar("300");
            Assert.Equal("El monto no puede ser mayor a la deuda.", Aviso());
            Assert.Empty(Oficina("ObdaRo", "SELECT * FROM PagosRecibidos").Rows);
            Dispositivo.Atras();
            // Two backs: one for the notice and one for the payment screen.
            Dispositivo.Atras();
            Abonar("");
            Assert.Equal("Valor no permitido en el monto.", Aviso());
            Dispositivo.Atras();
            Dispositivo.Atras();

            ctaDetalleCta.bFacturaEspecifica = true;
            ctaDetalleCta.IdCtasCtes = 1;
            ctaDetalleCta.dTotalFactura = 200;
            ctaDetalleCta.dMontoDeudaFactura = 200;
            // Paying 50 on invoice B leaves 200 − 50 = 150 owed on it, and flags the invoice
            // detail to refresh.
            Abonar("50");
            Assert.Equal(new[] { 30m, 50m }, Abonado());
            Assert.Equal(150m, ctaDetalleCta.dMontoDeudaFactura);
            Assert.True(ctaDetalleFactura.bActualizar);

            ctaDetalleCta.bFacturaEspecifica = false;
            // After the 50 the debt is 270 − 50 = 220. Paying it in full brings both invoices to
            // their totals and the balance to 0.
            ctaDetalleCta.dTotalDeuda = 220;
            Abonar(null);
            Assert.Equal(new[] { 100m, 200m }, Abonado());
            Assert.Equal(0m, Oficina("ObdaRo", "SELECT SALDOTOTAL FROM SaldosCtasCtes").Rows[0][0]);
        }

        [Fact]
        public void ElFiltroDeCajaListaUsuariosYTurnosYPasaLosFiltros()
        {
            string hoy = DateTime.Today.ToString("yyyy-MM-dd");
            // VISIBLE 0 keeps "oculto" out of the user spinner, leaving 2.
            Oficina("UsuariosObdaRo", "INSERT INTO USUARIOS (USUARIO, Contraseña, IDNivel, VISIBLE) VALUES ('ana', 'a', 1, 1), ('beto', 'b', 1, 1), ('oculto', 'c', 1, 0)");
            Oficina("ObdaRo", "INSERT INTO CajaInicioCierre (Usuario, FechaInicio, HoraInicio, FECHACIERRE, HORACIERRE) VALUES " +
                "('ana', @p0, '08:00:00', @p0, '16:00:00'), ('ana', '2020-01-01', '08:00:00', '2020-01-01', '16:00:00')", hoy);
            Lanzar();
            OficinaLocal();
            Abrir<lrCaja>();
            Assert.Equal(2, Vista<Spinner>("spnUsuarios").Adapter.Count);
            // Una búsqueda sin filtro de usuario no cambia el usuario de los turnos.
            Dispositivo.Tocar("btnVerCaja");
            Dispositivo.Atras();

            Dispositivo.Marcar("chbFiltroUsuario", true);
            Dispositivo.Marcar("chbTurno", true);
            Assert.Equal(hoy + " 08:00:00 / " + hoy + " 16:00:00", Vista<Spinner>("spnTrunos").SelectedItem.ToString());

            Dispositivo.Tocar("lblFechaDesde");
            Assert.IsType<DatePickerDialog>(Dispositivo.Dialogos.Single());
            // The chosen date is written day first with two-digit day and month.
            Dispositivo.Fecha(2026, 3, 5);
            Assert.Equal("05/03/2026", Texto("lblFechaDesde"));
            Dispositivo.Tocar("lblHoraINicial");
            Dispositivo.Hora(9, 5);
            // Hours are shown without a leading zero.
            Assert.Equal("9:05", Texto("lblHoraINicial"));

            Dispositivo.Tocar("btnVerCaja");
            Assert.IsType<lrCajaMovimientos>(Dispositivo.Actual);
            // The end hour defaults to 23:59. Turn 1 is today's turn, the first row inserted.
            Assert.Equal(("05/03/2026", "9:05", "23:59", "ana", 1, true), (lrCaja.FechaInicial, lrCaja.HoraInicial, lrCaja.HoraFinal, lrCaja.sUsuario, lrCaja.IdTurno, lrCaja.bTurno));

            Dispositivo.Atras();
            Dispositivo.Elegir("spnUsuarios", 1);
            // beto has no turns, so the turn list empties and the search is refused.
            Assert.Equal(0, Vista<Spinner>("spnTrunos").Adapter.Count);
            Dispositivo.Tocar("btnVerCaja");
            Assert.Equal("Sin turnos para buscar", Aviso());

            // En un teléfono que lee el mes primero, la fecha elegida se escribe día primero.
            Dispositivo.Atras();
            System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("en-US");
            Dispositivo.Tocar("lblFechaHasta");
            Dispositivo.Fecha(2026, 3, 15);
            Assert.Equal("15/03/2026", Texto("lblFechaHasta"));
        }

        [Fact]
        public void LosTotalesDeCajaMuestranLosCamposDelTurnoSoloConTurno()
        {
            // Values are shown as given. sDiferencia fills txtTotal.
            lrCajaMovimientos.TotaEfectivo = "$ 1.200,00";
            lrCajaMovimientos.sDiferencia = "$ 1.500,00";
            lrCajaMovimientos.sInicio = "$ 100,00";
            lrCaja.bTurno = true;
            Abrir<lrCajaMontos>();
            Assert.Equal(("$ 1.200,00", "$ 1.500,00", "$ 100,00"), (Texto("txtEfectivo"), Texto("txtTotal"), Texto("txtInicioCaja")));
            Assert.Equal(ViewStates.Visible, Vista<EditText>("txtInicioCaja").Visibility);

            // Without a turn, both the start and the closing amount fields are hidden.
            lrCaja.bTurno = false;
            Abrir<lrCajaMontos>();
            Assert.Equal(ViewStates.Invisible, Vista<EditText>("txtInicioCaja").Visibility);
            Assert.Equal(ViewStates.Invisible, Vista<EditText>("txtFinal").Visibility);
        }
    }
}
