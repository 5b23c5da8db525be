namespace telrero.Clases
{
    /// <summary>El celular, su empresa y el usuario recordado ("-" si no hay).</summary>
    public class Celular
    {
        public int IdCelular { get; set; }
        public string Empresa { get; set; }
        public string CodigoSincronizacion { get; set; }
        public string CUIT { get; set; }
        public int IdEmpresa { get; set; }
        public string Usuario { get; set; }
        public string Contr { get; set; }
        public bool Usado { get; set; }
        public string Marca { get; set; }
        public string Modelo { get; set; }

        //Los datos separados por '#', en este orden se leen por posición
        public override string ToString() =>
            string.Join("#", IdCelular, Empresa, CodigoSincronizacion, CUIT, IdEmpresa, Usuario, Contr, Usado, Marca, Modelo);
    }
}
