namespace telrero.Clases
{
    /// <summary>Artículos descargados al celular, con su stock.</summary>
    public class Articulos
    {
        public int IdArticulo { get; set; }
        public string CodigoArticulo { get; set; }
        public string Articulo { get; set; }
        public decimal PrecioVenta { get; set; }
        public decimal PrecioPromocion { get; set; }
        public decimal StockActual { get; set; }

        //Los datos separados por '#', en este orden se leen por posición
        public override string ToString() => string.Join("#", IdArticulo, CodigoArticulo, Articulo, PrecioVenta, PrecioPromocion, StockActual);
    }
}
