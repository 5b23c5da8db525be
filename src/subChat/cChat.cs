using Android.App;
using AndroidX.AppCompat.App;

namespace telrero.subChat
{
    /// <summary>Chat con un cliente.</summary>
    [Activity(Theme = "@style/Theme.DesignCS", ScreenOrientation = Android.Content.PM.ScreenOrientation.Portrait)]
    class cChat : AppCompatActivity
    {
        /// <summary>
        /// This is static, so the value is kept across screens and is 0 until it is assigned.
        /// </summary>
        public static int iClienteActual;
    }
}
