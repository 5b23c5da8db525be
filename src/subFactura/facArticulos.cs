using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subFactura
{
    /// <summary>Elección de artículos de la venta. Guarda el resultado del reingreso del usuario: 1 correcto, 2 incorrecto.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class facArticulos : AppCompatActivity
    {
        public static int bReLogueoCorrecto;
    }
}
