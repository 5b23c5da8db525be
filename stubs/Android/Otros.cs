// Stand-in of the Android host (not Android itself): content, OS, graphics, files and the
// Xamarin and plug-in helpers the app calls. A device's answers come from the Dispositivo's settings.
using System;
using System.Globalization;
using System.IO;
using System.Threading.Tasks;
using Anfitrion;

namespace Android.Content
{
    public class Context
    {
        public string PackageName => Dispositivo.Paquete;
    }

    [Flags]
    public enum ActivityFlags { GrantReadUriPermission = 1, ClearTop = 0x4000000, NewTask = 0x10000000 }

    public class Intent
    {
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionChooser = "android.intent.action.CHOOSER";

        public Intent(Context packageContext, Type type) { Componente = type; }
        public Intent(string action) { Action = action; }

        public string Action { get; }
        public Type Componente { get; }
        public ActivityFlags Flags { get; private set; }
        public Android.Net.Uri Data { get; private set; }
        public string Tipo { get; private set; }
        /// <summary>For a chooser: the intent offered and the chooser's title.</summary>
        public Intent Destino { get; private set; }
        public string Titulo { get; private set; }

        public Intent SetFlags(ActivityFlags flags) { Flags = flags; return this; }
        public Intent AddFlags(ActivityFlags flags) { Flags |= flags; return this; }

        public Intent SetDataAndType(Android.Net.Uri data, string type)
        {
            Data = data; Tipo = type;
            return this;
        }

        public static Intent CreateChooser(Intent target, string title) => new Intent(ActionChooser) { Destino = target, Titulo = title };
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation { Portrait = 1 }
}

namespace Android.OS
{
    public class Bundle { }

    public static class SystemClock
    {
        /// <summary>Milliseconds of the device's clock; each person's action on the host is a second.</summary>
        public static long ElapsedRealtime() => Dispositivo.Reloj;
    }
}

namespace Android.Runtime
{
    public static class ResourceIdManager
    {
        /// <summary>The app's ids are constants here: nothing to update.</summary>
        public static void UpdateIdValues() { }
    }
}

namespace Android.Graphics
{
    public struct Color
    {
        readonly string nombre;
        Color(string nombre) { this.nombre = nombre; }
        public static Color GreenYellow => new Color("GreenYellow");
        public static Color Red => new Color("Red");
        public override string ToString() => nombre;
    }

    public class Bitmap
    {
        internal Bitmap(byte[] datos, string formato) { Datos = datos; Formato = formato; }
        public byte[] Datos { get; }
        public string Formato { get; }
    }

    public static class BitmapFactory
    {
        /// <summary>Null, as in Android, when the bytes are not a PNG, JPEG or GIF image.</summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            byte[] datos = new byte[length];
            Array.Copy(data, offset, datos, 0, length);
            // Only PNG, JPEG and GIF headers are recognised here. Android also decodes BMP and
            // WebP, which give null in this stub.
            string formato = length > 3 && datos[0] == 0x89 && datos[1] == 'P' && datos[2] == 'N' && datos[3] == 'G' ? "PNG"
                : length > 2 && datos[0] == 0xFF && datos[1] == 0xD8 ? "JPEG"
                : length > 2 && datos[0] == 'G' && datos[1] == 'I' && datos[2] == 'F' ? "GIF" : null;
            return formato == null ? null : new Bitmap(datos, formato);
        }
    }

    public class PointF
    {
        public float X;
        public float Y;
        public PointF() { }
        public PointF(float x, float y) { X = x; Y = y; }
        public void Set(float x, float y) { X = x; Y = y; }
    }

    public class RectF
    {
        public float Left, Top, Right, Bottom;
        public RectF(float left, float top, float right, float bottom) { Left = left; Top = top; Right = right; Bottom = bottom; }
        public float Width() => Right - Left;
        public float Height() => Bottom - Top;
    }

    /// <summary>An affine 3x3 matrix, values in Android's order.</summary>
    public class Matrix
    {
        public const int MscaleX = 0;
        readonly float[] m = { 1, 0, 0, 0, 1, 0, 0, 0, 1 };

        public void Set(Matrix src) => Array.Copy(src.m, m, 9);
        public void GetValues(float[] values) => Array.Copy(m, values, 9);

        public void SetScale(float sx, float sy)
        {
            Array.Copy(new float[] { sx, 0, 0, 0, sy, 0, 0, 0, 1 }, m, 9);
        }

        public bool PostTranslate(float dx, float dy)
        {
            m[2] += dx; m[5] += dy;
            return true;
        }

        public bool PostScale(float sx, float sy, float px, float py)
        {
            m[0] *= sx; m[1] *= sx; m[2] = (m[2] - px) * sx + px;
            m[3] *= sy; m[4] *= sy; m[5] = (m[5] - py) * sy + py;
            return true;
        }

        /// <summary>
        /// Only the top-left and bottom-right corners are mapped, and only a matrix without
        /// rotation or skew counts as keeping rectangles. Android maps all four corners and also
        /// counts 90-degree rotations as keeping rectangles.
        /// </summary>
        public bool MapRect(RectF rect)
        {
            float x1 = m[0] * rect.Left + m[1] * rect.Top + m[2], y1 = m[3] * rect.Left + m[4] * rect.Top + m[5];
            float x2 = m[0] * rect.Right + m[1] * rect.Bottom + m[2], y2 = m[3] * rect.Right + m[4] * rect.Bottom + m[5];
            rect.Left = Math.Min(x1, x2); rect.Right = Math.Max(x1, x2);
            rect.Top = Math.Min(y1, y2); rect.Bottom = Math.Max(y1, y2);
            return m[1] == 0 && m[3] == 0;
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable
    {
        public int IntrinsicWidth { get; internal set; }
        public int IntrinsicHeight { get; internal set; }
    }
}

namespace Android.Net
{
    public class Uri
    {
        readonly string texto;
        internal Uri(string texto) { this.texto = texto; }
        public static Uri FromFile(Java.IO.File file) => new Uri("file://" + file.AbsolutePath);
        public override string ToString() => texto;
    }
}

namespace Android.Webkit
{
    public class MimeTypeMap
    {
        public static MimeTypeMap Singleton { get; } = new MimeTypeMap();

        /// <summary>The extension of the URL's last segment, without query or fragment.</summary>
        public static string GetFileExtensionFromUrl(string url)
        {
            // A null URL throws here, where Android gives "". Android also gives "" for names with
            // characters outside its allowed set, which this stub does not check.
            string nombre = url.Split('#')[0].Split('?')[0];
            nombre = nombre.Substring(nombre.LastIndexOf('/') + 1);
            int punto = nombre.LastIndexOf('.');
            return punto < 0 ? "" : nombre.Substring(punto + 1);
        }

        /// <summary>
        /// This stub knows only these few extensions, and a null extension throws. Android knows
        /// many more types and gives null for a null or empty extension.
        /// </summary>
        public string GetMimeTypeFromExtension(string extension) => extension.ToLowerInvariant() switch
        {
            "pdf" => "application/pdf",
            "png" => "image/png",
            "jpg" or "jpeg" => "image/jpeg",
            "txt" => "text/plain",
            _ => null
        };
    }
}

namespace Java.IO
{
    public class File
    {
        readonly string ruta;
        public File(string pathname) { ruta = pathname; }
        public File(File parent, string child) { ruta = Path.Combine(parent.ruta, child); }

        public string AbsolutePath => Path.GetFullPath(ruta);
        public bool Exists() => System.IO.File.Exists(ruta) || Directory.Exists(ruta);

        /// <summary>Makes the folder when its parent exists and it does not, as java.io.File does.</summary>
        public bool Mkdir()
        {
            string padre = Path.GetDirectoryName(AbsolutePath);
            if (Exists() || !Directory.Exists(padre)) return false;
            Directory.CreateDirectory(ruta);
            return true;
        }

        public bool Delete()
        {
            if (System.IO.File.Exists(ruta)) { System.IO.File.Delete(ruta); return true; }
            if (Directory.Exists(ruta) && Directory.GetFileSystemEntries(ruta).Length == 0) { Directory.Delete(ruta); return true; }
            return false;
        }

        public override string ToString() => ruta;
    }

    public class FileOutputStream
    {
        readonly FileStream flujo;
        public FileOutputStream(File file) { flujo = new FileStream(file.AbsolutePath, FileMode.Create); }
        public void Write(byte[] buffer) => flujo.Write(buffer, 0, buffer.Length);
        public void Flush() => flujo.Flush();
        public void Close() => flujo.Dispose();
    }
}

namespace AndroidX.AppCompat.App
{
    public class AppCompatActivity : Android.App.Activity { }
}

namespace AndroidX.Core.Content
{
    public static class FileProvider
    {
        /// <summary>A content URI for a file under the app's personal folder.</summary>
        public static Android.Net.Uri GetUriForFile(Android.Content.Context context, string authority, Java.IO.File file)
        {
            string personal = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
            // A file outside the personal folder still gets a URI here, with ".." segments.
            // Android's FileProvider throws when no configured root holds the file.
            return new Android.Net.Uri("content://" + authority + "/files/" + Path.GetRelativePath(personal, file.AbsolutePath));
        }
    }
}

namespace Xamarin.Forms
{
    public static class Forms
    {
        public static void Init(Android.Content.Context activity, Android.OS.Bundle bundle) { }
    }
}

namespace Xamarin.Essentials
{
    public static class Platform
    {
        public static void Init(Android.App.Activity activity, Android.OS.Bundle bundle) { }
    }

    public enum GeolocationAccuracy { Default = 0 }

    public class GeolocationRequest
    {
        public GeolocationRequest(GeolocationAccuracy accuracy, TimeSpan timeout) { DesiredAccuracy = accuracy; Timeout = timeout; }
        public GeolocationAccuracy DesiredAccuracy { get; }
        public TimeSpan Timeout { get; }
    }

    public class Location
    {
        public Location(double latitude, double longitude) { Latitude = latitude; Longitude = longitude; }
        public double Latitude { get; }
        public double Longitude { get; }
    }

    public static class Geolocation
    {
        /// <summary>The device's location from the setting TELRERO_UBICACION ("lat;lng"); null without one.
        /// As a device's fix, it comes later, on another thread.</summary>
        public static Task<Location> GetLocationAsync(GeolocationRequest request)
        {
            string[] ubicacion = Dispositivo.Ubicacion;
            return Task.Run(async () =>
            {
                await Task.Delay(50);
                return ubicacion == null ? null
                    : new Location(double.Parse(ubicacion[0], CultureInfo.InvariantCulture), double.Parse(ubicacion[1], CultureInfo.InvariantCulture));
            });
        }
    }
}

namespace Plugin.Geolocator.Abstractions
{
    public class Position
    {
        public double Latitude { get; set; }
        public double Longitude { get; set; }
    }

    public class PositionEventArgs : EventArgs
    {
        public PositionEventArgs(Position position) { Position = position; }
        public Position Position { get; }
    }

    public interface IGeolocator
    {
        double DesiredAccuracy { get; set; }
        bool IsGeolocationAvailable { get; }
        bool IsGeolocationEnabled { get; }
        bool IsListening { get; }
        Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading);
        event EventHandler<PositionEventArgs> PositionChanged;
    }
}

namespace Plugin.Geolocator
{
    using Plugin.Geolocator.Abstractions;

    public static class CrossGeolocator
    {
        public static IGeolocator Current { get; } = new Geolocalizador();

        /// <summary>A device that stays where its setting puts it: it never reports a move.</summary>
        class Geolocalizador : IGeolocator
        {
            public double DesiredAccuracy { get; set; }
            public bool IsGeolocationAvailable => Dispositivo.Ubicacion != null;
            public bool IsGeolocationEnabled => Dispositivo.Ubicacion != null;
            public bool IsListening { get; private set; }
            public event EventHandler<PositionEventArgs> PositionChanged;

            public Task<bool> StartListeningAsync(TimeSpan minimumTime, double minimumDistance, bool includeHeading)
            {
                IsListening = true;
                return Task.FromResult(true);
            }
        }
    }
}
