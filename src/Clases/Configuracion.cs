namespace telrero.Clases
{
    /// <summary>
    /// The default row that bInicio inserts prints as False#-#-#False#-#False#False#False#1.
    /// Booleans always come out as True or False.
    /// </summary>
    public class Configuracion
    {
        public bool TecladoNumerico { get; set; }
        public string IpServidor { get; set; }
        public string Equipo { get; set; }
        public bool ImprimirComprobante { get; set; }
        public string IpPublica { get; set; }
        public bool SepararArticulosVenta { get; set; }
        public bool PuntoDecimal { get; set; }
        public bool PrecioLista2Activo { get; set; }
        public int ServidorWebService { get; set; }

        //Los datos separados por '#', en este orden se leen por posición
        public override string ToString() => string.Join("#", TecladoNumerico, IpServidor, Equipo, ImprimirComprobante, IpPublica,
            SepararArticulosVenta, PuntoDecimal, PrecioLista2Activo, ServidorWebService);
    }
}
