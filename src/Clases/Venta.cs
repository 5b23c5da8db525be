namespace telrero.Clases
{
    /// <summary>Cliente de la venta en curso.</summary>
    public class Cliente
    {
        public int iCliente;
        public string sApellidoNombre = "";
        public string sCuit = "";
        public string sDireccion = "";
    }

    /// <summary>Renglón del carrito de la venta en curso (bInicio.aArticulos).</summary>
    public class ArticuloVenta
    {
        public int iArticulo;
        public string sArticulo;
        public decimal dCantidad;
        public decimal dPrecioUnitario;
        public decimal dPrecioTotal;
        public int iTipoPrecio;
        public decimal dPrecioUnitarioSinDescuento;
        public decimal dDescuento;
    }
}
