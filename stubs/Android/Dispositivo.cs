// Stand-in of the Android host (not Android itself): the device that runs the app on this machine.
// It keeps the activity stack, inflates the app's layout XML, shows dialogs, records toasts, pickers
// and chooser intents, runs posted work on its UI thread (the thread that switched it on) and
// answers a person's commands. Settings: TELRERO_TELEFONO (the phone's personal folder),
// TELRERO_IDIOMA (its locale, es-AR unless set), TELRERO_UBICACION (its location, "lat;lng"),
// TELRERO_RED (its network: the vendor's payments site and web-service addresses go to the
// web-service replacement).
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Anfitrion
{
    public static class Dispositivo
    {
        static readonly XNamespace android = "http://schemas.android.com/apk/res/android";
        static readonly ConcurrentQueue<Action> cola = new ConcurrentQueue<Action>();
        static readonly List<Activity> pila = new List<Activity>();
        static readonly List<string> tostadas = new List<string>();
        static readonly List<Intent> intenciones = new List<Intent>();
        static int hiloUi;
        static long adelanto;
        static int tostadasDichas, intencionesDichas;
        static Assembly aplicacion;
        static Type recursos;

        public static string Paquete { get; private set; } = "";
        public static string[] Ubicacion { get; private set; }
        internal static long Reloj => Environment.TickCount64 + adelanto;

        /// <summary>Switches the device on for an app: settings read, stack and records emptied.</summary>
        public static void Encender(Assembly app)
        {
            aplicacion = app;
            recursos = app.GetTypes().First(t => t.Name == "Resource" && t.GetNestedType("Layout") != null);
            hiloUi = Environment.CurrentManagedThreadId;
            cola.Clear();
            pila.Clear();
            tostadas.Clear();
            intenciones.Clear();
            tostadasDichas = intencionesDichas = 0;

            string carpeta = Path.GetFullPath(Ajuste("TELRERO_TELEFONO", Path.Combine("datos", "telefono")));
            // The app's personal folder is .NET's documents folder, which XDG's user-dirs.dirs names.
            string xdg = Path.Combine(carpeta, ".config");
            Directory.CreateDirectory(xdg);
            File.WriteAllText(Path.Combine(xdg, "user-dirs.dirs"), "XDG_DOCUMENTS_DIR=\"" + carpeta + "\"\n");
            Environment.SetEnvironmentVariable("HOME", carpeta);
            Environment.SetEnvironmentVariable("XDG_CONFIG_HOME", xdg);
            CultureInfo idioma = new CultureInfo(Ajuste("TELRERO_IDIOMA", "es-AR"));
            CultureInfo.DefaultThreadCurrentCulture = CultureInfo.DefaultThreadCurrentUICulture = idioma;
            CultureInfo.CurrentCulture = CultureInfo.CurrentUICulture = idioma;
            Ubicacion = Environment.GetEnvironmentVariable("TELRERO_UBICACION")?.Split(';');

            // The device's network: each "origin=destination" sends the addresses under origin to destination.
            // By default the payments site and the web service's addresses go to the replacement.
            string servicio = new Uri(Ajuste("TELRERO_WS", "http://127.0.0.1:5080/")).GetLeftPart(UriPartial.Authority) + "/";
            string omision = string.Join(";", new[] { "https://pagos.example/", "http://ws.validacion.example/", "http://ws.vendor.example/", "http://203.0.113.10/" }.Select(o => o + "=" + servicio));
            foreach (Desvio desvio in desvios.Values) desvio.destino = null;
            foreach (string ruta in Ajuste("TELRERO_RED", omision).Split(';', StringSplitOptions.RemoveEmptyEntries))
            {
                string[] partes = ruta.Split('=', 2);
                if (!desvios.ContainsKey(partes[0]))
                    WebRequest.RegisterPrefix(partes[0], desvios[partes[0]] = new Desvio(partes[0]));
                desvios[partes[0]].destino = partes[1];
            }

            string manifiesto = Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml");
            Paquete = File.Exists(manifiesto) ? (string)XDocument.Load(manifiesto).Root.Attribute("package") ?? "" : "";
        }

        /// <summary>A route, registered once; a later switch-on that leaves it out sends its addresses straight on.</summary>
        class Desvio : IWebRequestCreate
        {
            readonly string origen;
            internal string destino;
            public Desvio(string origen) { this.origen = origen; }
            public WebRequest Create(Uri uri) => destino == null ? WebRequest.CreateDefault(uri) : WebRequest.Create(destino + uri.AbsoluteUri.Substring(origen.Length));
        }

        static readonly Dictionary<string, Desvio> desvios = new Dictionary<string, Desvio>();

        static string Ajuste(string nombre, string omision) => Environment.GetEnvironmentVariable(nombre) ?? omision;

        /// <summary>Starts the activity marked MainLauncher, as tapping the app's icon does.</summary>
        public static Activity Lanzar()
        {
            Type lanzador = aplicacion.GetTypes().First(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            return Abrir(lanzador);
        }

        /// <summary>Starts an activity as "am start" does and runs the UI thread's work.</summary>
        public static Activity Abrir(Type tipo)
        {
            Iniciar(new Intent(Application.Context, tipo));
            Procesar();
            return Actual;
        }

        public static Activity Actual
        {
            get { lock (pila) return pila.LastOrDefault(a => !a.IsFinishing); }
        }

        public static IReadOnlyList<Activity> Pila
        {
            get { lock (pila) return pila.Where(a => !a.IsFinishing).ToList(); }
        }

        /// <summary>The dialogs and dialog fragments on show over the current activity, newest last.</summary>
        public static IReadOnlyList<object> Dialogos
        {
            get
            {
                Activity actual = Actual;
                if (actual == null) return new object[0];
                lock (actual.FragmentManager.Visibles) return actual.FragmentManager.Visibles.ToList();
            }
        }

        public static IReadOnlyList<string> Tostadas
        {
            get { lock (tostadas) return tostadas.ToList(); }
        }

        public static IReadOnlyList<Intent> Intenciones
        {
            get { lock (intenciones) return intenciones.ToList(); }
        }

        internal static void Tostar(string texto)
        {
            lock (tostadas) tostadas.Add(texto);
        }

        internal static void Iniciar(Intent intent)
        {
            if (intent.Action == Intent.ActionChooser)
            {
                lock (intenciones) intenciones.Add(intent);
                return;
            }
            Publicar(() => Crear(intent));
        }

        static void Crear(Intent intent)
        {
            Activity actividad = (Activity)Activator.CreateInstance(intent.Componente, true);
            actividad.Intent = intent;
            lock (pila) pila.Add(actividad);
            try
            {
                actividad.Crear();
            }
            catch
            {
                Quitar(actividad);
                throw;
            }
        }

        internal static void Quitar(Activity actividad)
        {
            lock (pila) pila.Remove(actividad);
        }

        internal static void Publicar(Action accion) => cola.Enqueue(accion);

        internal static void EnHiloUi()
        {
            if (Environment.CurrentManagedThreadId != hiloUi) throw new Android.Views.CalledFromWrongThreadException();
        }

        internal static void EnUi(Action accion)
        {
            if (Environment.CurrentManagedThreadId == hiloUi) accion();
            else Publicar(accion);
        }

        /// <summary>Runs the posted work and the layout passes until nothing is left to do.</summary>
        public static void Procesar()
        {
            bool cambio;
            do
            {
                while (cola.TryDequeue(out Action accion)) accion();
                cambio = false;
                foreach (AdapterView lista in Vistas().OfType<AdapterView>().ToList())
                    cambio |= lista.Disponer();
            } while (cambio || !cola.IsEmpty);
        }

        public static void Esperar(int milisegundos)
        {
            long fin = Environment.TickCount64 + milisegundos;
            do
            {
                Procesar();
                Thread.Sleep(10);
            } while (Environment.TickCount64 < fin);
            Procesar();
        }

        public static bool EsperarHasta(Func<bool> condicion, int milisegundos = 10000)
        {
            long fin = Environment.TickCount64 + milisegundos;
            while (true)
            {
                Procesar();
                if (condicion()) return true;
                if (Environment.TickCount64 > fin) return false;
                Thread.Sleep(10);
            }
        }

        static IEnumerable<View> Vistas()
        {
            Activity actual = Actual;
            if (actual == null) return Enumerable.Empty<View>();
            IEnumerable<View> vistas = actual.Raiz?.Recorrer() ?? Enumerable.Empty<View>();
            foreach (DialogFragment fragmento in Dialogos.OfType<DialogFragment>())
                if (fragmento.View != null) vistas = vistas.Concat(fragmento.View.Recorrer());
            return vistas;
        }

        #region Recursos

        static int Valor(string clase, string nombre)
        {
            FieldInfo campo = recursos.GetNestedType(clase)?.GetField(nombre);
            return campo == null ? -1 : (int)campo.GetValue(null);
        }

        static string Nombre(string clase, int valor) => recursos.GetNestedType(clase)?.GetFields()
            .FirstOrDefault(c => c.IsLiteral && (int)c.GetValue(null) == valor)?.Name;

        /// <summary>Builds the views of a layout: each element is the view of its name.</summary>
        internal static View Inflar(int layout)
        {
            string nombre = Nombre("Layout", layout) ?? throw new InvalidOperationException("Layout desconocido: " + layout);
            return Construir(XDocument.Load(Path.Combine(AppContext.BaseDirectory, "Resources", "layout", nombre + ".xml")).Root);
        }

        static View Construir(XElement elemento)
        {
            Assembly vistas = typeof(View).Assembly;
            string tipo = elemento.Name.LocalName;
            Type clase = vistas.GetType("Android.Widget." + tipo) ?? vistas.GetType("Android.Views." + tipo)
                ?? throw new InvalidOperationException("Vista desconocida: " + tipo);
            // Only android:id, android:text and android:checked are read. Android's inflater
            // applies every attribute, so sizes, visibility and the rest keep their defaults here.
            View vista = (View)Activator.CreateInstance(clase);
            string id = (string)elemento.Attribute(android + "id");
            if (id != null) vista.Id = Valor("Id", id.Substring(id.IndexOf('/') + 1));
            if (vista is TextView texto && elemento.Attribute(android + "text") != null)
                texto.Text = (string)elemento.Attribute(android + "text");
            if (vista is CompoundButton boton)
                boton.Checked = (string)elemento.Attribute(android + "checked") == "true";
            if (vista is ViewGroup grupo)
                foreach (XElement hijo in elemento.Elements()) grupo.Hijos.Add(Construir(hijo));
            return vista;
        }

        internal static Android.Graphics.Drawables.Drawable Dibujable(int id)
        {
            string ruta = Path.Combine(AppContext.BaseDirectory, "Resources", "drawable", Nombre("Drawable", id) + ".png");
            byte[] png = File.ReadAllBytes(ruta);
            return new Android.Graphics.Drawables.Drawable
            {
                IntrinsicWidth = (png[16] << 24) | (png[17] << 16) | (png[18] << 8) | png[19],
                IntrinsicHeight = (png[20] << 24) | (png[21] << 16) | (png[22] << 8) | png[23]
            };
        }

        #endregion

        #region Órdenes de una persona

        /// <summary>The view of that id name, in the newest dialog first, then in the activity.</summary>
        public static T Vista<T>(string id) where T : View
        {
            int valor = Valor("Id", id);
            foreach (DialogFragment fragmento in Dialogos.OfType<DialogFragment>().Reverse())
                if (fragmento.View?.Buscar(valor) is T enDialogo) return enDialogo;
            if (valor >= 0 && Actual?.Raiz?.Buscar(valor) is T vista) return vista;
            throw new InvalidOperationException("No hay en pantalla una vista " + id + " de tipo " + typeof(T).Name + ".");
        }

        static T Accesible<T>(string id) where T : View
        {
            T vista = Vista<T>(id);
            if (vista.Visibility != ViewStates.Visible || !vista.Enabled)
                throw new InvalidOperationException(id + " no está visible o habilitada.");
            object arriba = Dialogos.LastOrDefault();
            if (arriba != null && !(arriba is DialogFragment fragmento && fragmento.View?.Buscar(vista.Id) == vista))
                throw new InvalidOperationException("Hay un diálogo en pantalla: back lo cierra.");
            adelanto += 1000;
            return vista;
        }

        public static void Tocar(string id)
        {
            Accesible<View>(id).PerformClick();
            Procesar();
        }

        public static void Escribir(string id, string texto)
        {
            Accesible<TextView>(id).Text = texto;
            Procesar();
        }

        public static void Marcar(string id, bool marcado)
        {
            CompoundButton boton = Accesible<CompoundButton>(id);
            if (boton.Checked != marcado) boton.PerformClick();
            Procesar();
        }

        public static void Elegir(string id, int posicion)
        {
            Accesible<AdapterView>(id).SetSelection(posicion);
            Procesar();
        }

        /// <summary>Picks a date on the picker on show; the month runs from 1 to 12.</summary>
        public static void Fecha(int año, int mes, int dia)
        {
            DatePickerDialog selector = Dialogos.OfType<DatePickerDialog>().LastOrDefault()
                ?? throw new InvalidOperationException("No hay un selector de fecha en pantalla.");
            adelanto += 1000;
            selector.Elegir(año, mes - 1, dia);
            Procesar();
        }

        public static void Hora(int hora, int minuto)
        {
            TimePickerDialog selector = Dialogos.OfType<TimePickerDialog>().LastOrDefault()
                ?? throw new InvalidOperationException("No hay un selector de hora en pantalla.");
            adelanto += 1000;
            selector.Elegir(hora, minuto);
            Procesar();
        }

        /// <summary>Back closes the newest dialog, or else goes back from the activity.</summary>
        public static void Atras()
        {
            adelanto += 1000;
            object dialogo = Dialogos.LastOrDefault();
            if (dialogo is DialogFragment fragmento) fragmento.Dismiss();
            else if (dialogo is Dialog ventana) ventana.Dismiss();
            else Actual?.OnBackPressed();
            Procesar();
        }

        /// <summary>"am start": an activity of the app by its full name, or a dialog fragment over the current one.</summary>
        public static void Mostrar(string clase)
        {
            Type tipo = aplicacion.GetType(clase) ?? throw new InvalidOperationException("No existe la clase " + clase + ".");
            if (typeof(DialogFragment).IsAssignableFrom(tipo))
                ((DialogFragment)Activator.CreateInstance(tipo, true)).Show(Actual.FragmentManager.BeginTransaction(), "dialog fragment");
            else
                Iniciar(new Intent(Application.Context, tipo));
            Procesar();
        }

        /// <summary>Runs one typed command and answers with the screen, or with what went wrong.</summary>
        public static string Ejecutar(string linea)
        {
            string[] partes = linea.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
            if (partes.Length == 0) return Describir();
            try
            {
                switch (partes[0])
                {
                    case "tap": Tocar(partes[1]); break;
                    case "text": Escribir(partes[1], partes.Length > 2 ? partes[2] : ""); break;
                    case "check": Marcar(partes[1], true); break;
                    case "uncheck": Marcar(partes[1], false); break;
                    case "select": Elegir(partes[1], int.Parse(partes[2])); break;
                    case "date":
                        int[] f = linea.Split(' ', StringSplitOptions.RemoveEmptyEntries).Skip(1).Select(int.Parse).ToArray();
                        Fecha(f[0], f[1], f[2]);
                        break;
                    case "time": Hora(int.Parse(partes[1]), int.Parse(partes[2])); break;
                    case "back": Atras(); break;
                    case "start": Mostrar(partes[1]); break;
                    case "wait": Esperar(int.Parse(partes[1])); break;
                    case "show": Procesar(); break;
                    default: return "Orden desconocida: " + partes[0];
                }
            }
            catch (Exception e) when (e is InvalidOperationException || e is IndexOutOfRangeException || e is FormatException)
            {
                return "Error: " + e.Message + Environment.NewLine + Describir();
            }
            catch (Exception e)
            {
                return "La aplicación se detuvo: " + e + Environment.NewLine + Describir();
            }
            return Describir();
        }

        #endregion

        #region Pantalla

        /// <summary>The current screen as text: each view with an id, the dialogs, and the toasts and choosers since the last look.</summary>
        public static string Describir()
        {
            StringBuilder texto = new StringBuilder();
            Activity actual = Actual;
            texto.AppendLine("== " + (actual == null ? "(sin actividad)" : actual.GetType().FullName) + " ==");
            if (actual?.Raiz != null) DescribirVistas(texto, actual.Raiz);
            foreach (object dialogo in Dialogos)
            {
                if (dialogo is DatePickerDialog fecha)
                    texto.AppendLine($"-- Selector de fecha: {fecha.Dia:00}/{fecha.Mes + 1:00}/{fecha.Año} --");
                else if (dialogo is TimePickerDialog hora)
                    texto.AppendLine($"-- Selector de hora: {hora.Hora}:{hora.Minuto:00} --");
                else if (dialogo is DialogFragment fragmento)
                {
                    texto.AppendLine("-- Diálogo " + fragmento.GetType().FullName + " --");
                    if (fragmento.View != null) DescribirVistas(texto, fragmento.View);
                }
            }
            lock (tostadas)
            {
                foreach (string tostada in tostadas.Skip(tostadasDichas)) texto.AppendLine("Aviso: " + tostada);
                tostadasDichas = tostadas.Count;
            }
            lock (intenciones)
            {
                foreach (Intent i in intenciones.Skip(intencionesDichas))
                    texto.AppendLine($"Elegir aplicación \"{i.Titulo}\": {i.Destino?.Tipo} {i.Destino?.Data}");
                intencionesDichas = intenciones.Count;
            }
            return texto.ToString();
        }

        static void DescribirVistas(StringBuilder texto, View raiz)
        {
            foreach (View vista in raiz.Recorrer())
            {
                string id = Nombre("Id", vista.Id);
                if (vista.Id == 0 || id == null) continue;
                texto.Append(id + " (" + vista.GetType().Name + ")");
                if (vista is TextView t) texto.Append(" \"" + t.Text + "\"");
                if (vista.Visibility != ViewStates.Visible) texto.Append(" [oculta]");
                if (!vista.Enabled) texto.Append(" [deshabilitada]");
                if (vista is CompoundButton c && c.Checked) texto.Append(" [marcada]");
                if (vista.Fondo != 0) texto.Append(" [fondo: " + Nombre("Drawable", vista.Fondo) + "]");
                if (vista.ColorFondo != null) texto.Append(" [color: " + vista.ColorFondo + "]");
                if (vista is TextView conColor && conColor.ColorTexto != null) texto.Append(" [texto " + conColor.ColorTexto + "]");
                if (vista is ImageView imagen && imagen.Imagen != 0) texto.Append(" [imagen: " + Nombre("Drawable", imagen.Imagen) + "]");
                if (vista is ImageView foto && foto.Mapa != null) texto.Append($" [imagen {foto.Mapa.Formato} de {foto.Mapa.Datos.Length} bytes]");
                if (vista is AdapterView lista && lista.Adapter != null)
                {
                    IEnumerable<string> opciones = Enumerable.Range(0, lista.Adapter.Count).Select(i => i + "=" + lista.Adapter.GetItem(i));
                    texto.Append($" [elegida: {lista.SelectedItemPosition}; opciones: {string.Join(" | ", opciones)}]");
                }
                texto.AppendLine();
            }
        }

        #endregion
    }
}
