namespace telrero
{
    /// <summary>
    /// Datos globales de la sesión: cadenas de conexión a la base de la oficina (las arma
    /// ConexionSQL), permisos del usuario y los datos que se pasan al registro de seguridad.
    /// </summary>
    class Variables
    {
        //Conexiones activas, locales y remotas
        public static string cnnMSActiva, cnnBaseActiva, cnnControlActiva, cnnUsuariosActiva;
        public static string cnnMS, cnnBase, cnnControl, cnnUsuarios;
        public static string cnnMSRemota, cnnBaseRemota, cnnControlRemota, cnnUsuariosRemota;
        public static string NombreServidor = "";
        public static bool ConexionRemota;
        public static bool ConexioLocalActiva = true;

        //Usuario y permisos
        public static string UsuarioActual = "";
        public static string ContraseñaActual = "";
        public static bool AccesoTotal, AgregarRegistros, ModificarRegistros, AgregarArticulos, ModificarArticulos;
        public static bool FacturarCtasCtes, ModificarCtasCtes, VisualizarMovimientos;

        //Registro de seguridad y de movimientos de artículos
        public static string Operacion = "";
        public static char Riesgo;
        public static string RegistroIdArticulo = "";
        public static decimal RegistroCantidad, RegistroCantidadActual;
        public static string RegistroComprobante = "";

        //Pedido en curso
        public static string ObservacionPedido = "";
        public static bool FEServidor;
    }
}
