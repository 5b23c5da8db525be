namespace telrero.Clases
{
    public class DetallePedido
    {
        public int IdEmpresa { get; set; }
        public int NroFactura { get; set; }
        public int IdEquipo { get; set; }
        public int IdArticulo { get; set; }
        public decimal cantidad { get; set; }
        public decimal PrecioUnitario { get; set; }
        public decimal Importe { get; set; }
        public int TipoPrecio { get; set; }
        public decimal PrecioUnitarioSinDescuento { get; set; }
        public decimal PorcentajeDescuento { get; set; }
    }

    /// <summary>
    /// It has the same columns, but sqlite-net names its table after the class, so pending lines
    /// stay in their own table.
    /// </summary>
    public class DetallePedidoPendiente : DetallePedido { }
}
