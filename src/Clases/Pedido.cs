namespace telrero.Clases
{
    /// <summary>Pedido enviado al servidor y guardado en el celular.</summary>
    public class Pedido
    {
        public int NroFactura { get; set; }
        public int IdEmpresa { get; set; }
        public int IdEquipo { get; set; }
        public int IdCliente { get; set; }
        public decimal Subtotal { get; set; }
        public decimal PrecioTotal { get; set; }
        public int IdFormaPago { get; set; }
        public bool FE { get; set; }
        public string Fecha { get; set; }
        public string hora { get; set; }
        public string Usuario { get; set; }
        public bool Sincronizado { get; set; }
        public string Observacion { get; set; }

        //Los datos separados por '#', en este orden se leen por posición
        public override string ToString() => string.Join("#", NroFactura, IdEmpresa, IdEquipo, IdCliente, Subtotal, PrecioTotal,
            IdFormaPago, FE, Fecha, hora, Usuario, Sincronizado, Observacion);
    }

    /// <summary>Pedido que quedó en el celular para enviarse después.</summary>
    public class PedidoPendiente : Pedido { }
}
