namespace telrero.Clases
{
    /// <summary>Usuarios descargados al celular para el ingreso local.</summary>
    public class Usuarios
    {
        public string Usuario { get; set; }
        public string Contrasena { get; set; }
        public int IdUsuario { get; set; }

        public override string ToString() => string.Join("#", Usuario, Contrasena, IdUsuario);
    }
}
