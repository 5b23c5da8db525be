using System.Data;
using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subArticulos
{
    /// <summary>Búsqueda de artículos. Guarda el artículo elegido (-1 ninguno) y lo que TermArticulo modificó.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class TermBusqueda : AppCompatActivity
    {
        public static DataTable dtBuscarArticulo = new DataTable();
        public static int iPosArticulo = -1;
        public static bool bFinModificacion;
        public static string dArticulo, dPrecioVenta, dPrecioPromocion;
        public static decimal dStock;
    }
}
