// Stand-in of the Android host (not Android itself): the views and widgets the app calls. Views
// are plain objects; the Dispositivo builds them from the app's layout XML and shows them as text.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Graphics;
using Android.Text;
using Anfitrion;

namespace Android.Views
{
    public enum ViewStates { Visible = 0, Invisible = 4, Gone = 8 }

    public enum WindowFeatures { NoTitle = 1 }

    [Flags]
    public enum MotionEventActions { Down = 0, Up = 1, Move = 2, PointerDown = 5, PointerUp = 6, Mask = 255 }

    public class MotionEvent
    {
        readonly float[] x, y;
        public MotionEvent(MotionEventActions accion, float[] x, float[] y) { Action = accion; this.x = x; this.y = y; }
        public MotionEventActions Action { get; }
        public MotionEventActions ActionMasked => Action & MotionEventActions.Mask;
        public float GetX() => x[0];
        public float GetY() => y[0];
        public float GetX(int puntero) => x[puntero];
        public float GetY(int puntero) => y[puntero];
    }

    /// <summary>As in Android, a view touched from a thread other than the UI thread throws.</summary>
    public class CalledFromWrongThreadException : Exception
    {
        public CalledFromWrongThreadException() : base("Only the original thread that created a view hierarchy can touch its views.") { }
    }

    public class View
    {
        ViewStates visibilidad;
        bool habilitada = true;

        public int Id { get; set; }
        public ViewStates Visibility { get => visibilidad; set { Dispositivo.EnHiloUi(); visibilidad = value; } }
        public virtual bool Enabled { get => habilitada; set { Dispositivo.EnHiloUi(); habilitada = value; } }
        public bool Selected { get; set; }
        public int Height { get; set; }
        /// <summary>Background drawable id, or the color set by SetBackgroundColor.</summary>
        public int Fondo { get; private set; }
        public Color? ColorFondo { get; private set; }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public virtual bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>
        /// This is always true here, even for a hidden or disabled view. Android returns false when
        /// the view cannot take focus.
        /// </summary>
        public bool RequestFocus() => true;

        /// <summary>
        /// Fondo and ColorFondo are kept apart here, so setting one leaves the other. In Android,
        /// either call replaces the view's single background.
        /// </summary>
        public void SetBackgroundResource(int resid) => Fondo = resid;

        public void SetBackgroundColor(Color color) => ColorFondo = color;

        public T FindViewById<T>(int id) where T : View => (T)Buscar(id);

        internal virtual View Buscar(int id) => Id == id ? this : null;

        internal virtual IEnumerable<View> Recorrer() { yield return this; }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(MotionEvent evento) { Event = evento; }
            public MotionEvent Event { get; }
            public bool Handled { get; set; }
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Hijos = new List<View>();

        internal override View Buscar(int id)
        {
            if (Id == id) return this;
            foreach (View hijo in Hijos)
            {
                View v = hijo.Buscar(id);
                if (v != null) return v;
            }
            return null;
        }

        internal override IEnumerable<View> Recorrer()
        {
            yield return this;
            foreach (View hijo in Hijos)
                foreach (View v in hijo.Recorrer())
                    yield return v;
        }
    }

    public class LayoutInflater
    {
        public View Inflate(int resource, ViewGroup root, bool attachToRoot) => Dispositivo.Inflar(resource);
    }

    public class Window
    {
        public WindowManagerLayoutParams Attributes { get; } = new WindowManagerLayoutParams();
        public bool RequestFeature(WindowFeatures caracteristica) => true;
    }

    public class WindowManagerLayoutParams
    {
        public int WindowAnimations { get; set; }
    }
}

namespace Android.Views.InputMethods
{
    public enum ImeAction { Done = 6 }
}

namespace Android.Text
{
    public class TextChangedEventArgs : EventArgs
    {
        public TextChangedEventArgs(string texto) { Text = texto; }
        public string Text { get; }
    }
}

namespace Android.Widget
{
    using Android.Views;

    public class LinearLayout : ViewGroup { }

    public class TextView : View
    {
        string texto = "";

        /// <summary>Setting the text always tells the watchers, as Android's setText does.</summary>
        public string Text
        {
            get => texto;
            set
            {
                Dispositivo.EnHiloUi();
                texto = value ?? "";
                TextChanged?.Invoke(this, new TextChangedEventArgs(texto));
            }
        }

        public Color? ColorTexto { get; private set; }

        public event EventHandler<TextChangedEventArgs> TextChanged;
        public event EventHandler<EditorActionEventArgs> EditorAction;

        public void SetTextColor(Color color) => ColorTexto = color;

        public class EditorActionEventArgs : EventArgs
        {
            public EditorActionEventArgs(Android.Views.InputMethods.ImeAction accion) { ActionId = accion; }
            public Android.Views.InputMethods.ImeAction ActionId { get; }
            public bool Handled { get; set; } = true;
        }
    }

    public class EditText : TextView { }

    public class Button : TextView { }

    public class CompoundButton : Button
    {
        bool marcado;

        /// <summary>Tells CheckedChange only when the state really changes, as Android does.</summary>
        public bool Checked
        {
            get => marcado;
            set
            {
                Dispositivo.EnHiloUi();
                if (marcado == value) return;
                marcado = value;
                CheckedChange?.Invoke(this, new CheckedChangeEventArgs(value));
            }
        }

        public event EventHandler<CheckedChangeEventArgs> CheckedChange;

        public override bool PerformClick()
        {
            Checked = !Checked;
            return base.PerformClick();
        }

        public class CheckedChangeEventArgs : EventArgs
        {
            public CheckedChangeEventArgs(bool marcado) { IsChecked = marcado; }
            public bool IsChecked { get; }
        }
    }

    public class CheckBox : CompoundButton { }

    public class ImageView : View
    {
        public int Imagen { get; private set; }
        public Bitmap Mapa { get; private set; }
        public Matrix ImageMatrix { get; set; }
        /// <summary>
        /// Imagen and Mapa are kept apart here, so setting one leaves the other. In Android, either
        /// call replaces the single drawable.
        /// </summary>
        public void SetImageResource(int resId) => Imagen = resId;
        public void SetImageBitmap(Bitmap bm) => Mapa = bm;
    }

    public class ProgressBar : View { }

    public class DatePicker : View { }

    public class TimePicker : View { }

    public interface ISpinnerAdapter
    {
        int Count { get; }
        object GetItem(int position);
    }

    public class ArrayAdapter<T> : ISpinnerAdapter
    {
        readonly IList<T> elementos;

        public ArrayAdapter(Context context, int textViewResourceId, IList<T> objects) { elementos = objects; }

        public int Count => elementos.Count;
        public object GetItem(int position) => elementos[position];
        public int GetPosition(T item) => elementos.IndexOf(item);
        public void SetDropDownViewResource(int resource) { }
    }

    public class AdapterView : ViewGroup
    {
        ISpinnerAdapter adaptador;
        int seleccion = -1;
        int notificada = -1;

        /// <summary>A new adapter selects its first item; the next layout pass tells ItemSelected.</summary>
        public ISpinnerAdapter Adapter
        {
            get => adaptador;
            set
            {
                adaptador = value;
                notificada = -1;
                seleccion = value != null && value.Count > 0 ? 0 : -1;
            }
        }

        public int SelectedItemPosition => seleccion;
        public object SelectedItem => seleccion >= 0 ? adaptador.GetItem(seleccion) : null;
        public object GetItemAtPosition(int position) => adaptador.GetItem(position);

        /// <summary>A position outside the adapter leaves the selection as it was.</summary>
        public void SetSelection(int position)
        {
            if (adaptador != null && position >= 0 && position < adaptador.Count)
                seleccion = position;
        }

        public event EventHandler<ItemSelectedEventArgs> ItemSelected;

        /// <summary>Layout pass: a selection not yet told is told now.</summary>
        internal bool Disponer()
        {
            if (seleccion < 0 || seleccion == notificada) return false;
            notificada = seleccion;
            ItemSelected?.Invoke(this, new ItemSelectedEventArgs(this, seleccion));
            return true;
        }

        public class ItemSelectedEventArgs : EventArgs
        {
            public ItemSelectedEventArgs(AdapterView parent, int position) { Parent = parent; Position = position; Id = position; }
            public AdapterView Parent { get; }
            public int Position { get; }
            public long Id { get; }
        }
    }

    public class Spinner : AdapterView { }

    public enum ToastLength { Short = 0, Long = 1 }

    public class Toast
    {
        readonly string texto;
        Toast(string texto) { this.texto = texto; }
        /// <summary>
        /// The duration is ignored here. Android keeps the toast on screen for a short or long time
        /// depending on it.
        /// </summary>
        public static Toast MakeText(Context context, string text, ToastLength duration) => new Toast(text);
        public void Show() => Dispositivo.Tostar(texto);
    }
}
