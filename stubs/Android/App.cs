// Stand-in of the Android host (not Android itself): activities, dialogs and fragments. The
// Dispositivo keeps the activity stack, runs their callbacks and posts work to its UI thread.
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Widget;
using Anfitrion;

namespace Android.App
{
    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public string Theme { get; set; }
        public bool MainLauncher { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    public class Application
    {
        public static Context Context { get; } = new Context();
    }

    public class Activity : Context
    {
        View raiz;
        readonly Dictionary<int, Dialog> dialogosGestionados = new Dictionary<int, Dialog>();

        public Activity()
        {
            FragmentManager = new FragmentManager(this);
        }

        public Intent Intent { get; internal set; }
        public FragmentManager FragmentManager { get; }
        public bool IsFinishing { get; private set; }
        public Context ApplicationContext => Application.Context;
        public Android.Content.Res.Resources Resources { get; } = new Android.Content.Res.Resources();
        internal View Raiz => raiz;

        protected virtual void OnCreate(Bundle savedInstanceState) { }

        internal void Crear() => OnCreate(null);

        public void SetContentView(int layoutResID) => raiz = Dispositivo.Inflar(layoutResID);

        public T FindViewById<T>(int id) where T : View => (T)raiz?.Buscar(id);

        public void StartActivity(Intent intent) => Dispositivo.Iniciar(intent);

        public void StartActivity(Type type) => StartActivity(new Intent(this, type));

        /// <summary>The activity leaves the stack on the UI thread, as Android's finish() does.</summary>
        public virtual void Finish()
        {
            IsFinishing = true;
            Dispositivo.Publicar(() => Dispositivo.Quitar(this));
        }

        public virtual void OnBackPressed() => Finish();

        public void RunOnUiThread(Action action) => Dispositivo.EnUi(action);

        /// <summary>Managed dialogs: OnCreateDialog runs the first time an id is shown only, OnPrepareDialog every time.</summary>
        public void ShowDialog(int id)
        {
            if (!dialogosGestionados.TryGetValue(id, out Dialog dialogo))
            {
                dialogo = OnCreateDialog(id);
                dialogosGestionados[id] = dialogo;
            }
            if (dialogo != null) OnPrepareDialog(id, dialogo);
            dialogo?.Show();
        }

        protected virtual Dialog OnCreateDialog(int id) => null;

        protected virtual void OnPrepareDialog(int id, Dialog dialog) { }

        public Android.Graphics.Drawables.Drawable GetDrawable(int id) => Dispositivo.Dibujable(id);
    }

    public class Dialog
    {
        public Dialog(Context context) { Contexto = context as Activity; }

        internal Activity Contexto { get; }
        public Window Window { get; } = new Window();

        public void Show() => Contexto.FragmentManager.Agregar(this);

        public void Dismiss() => Contexto.FragmentManager.Quitar(this);
    }

    public class DatePickerDialog : Dialog
    {
        readonly IOnDateSetListener oyente;

        public DatePickerDialog(Context context, IOnDateSetListener listener, int year, int month, int dayOfMonth) : base(context)
        {
            oyente = listener;
            Año = year; Mes = month; Dia = dayOfMonth;
        }

        /// <summary>The date the picker shows; months run from 0 to 11 as in Android.</summary>
        public int Año { get; private set; }
        public int Mes { get; private set; }
        public int Dia { get; private set; }

        public void UpdateDate(int year, int month, int dayOfMonth)
        {
            Año = year; Mes = month; Dia = dayOfMonth;
        }

        /// <summary>The person picks a date: the listener is told and the picker closes.</summary>
        public void Elegir(int año, int mes, int dia)
        {
            Año = año; Mes = mes; Dia = dia;
            Dismiss();
            oyente.OnDateSet(new DatePicker(), año, mes, dia);
        }

        public interface IOnDateSetListener
        {
            void OnDateSet(DatePicker view, int year, int month, int dayOfMonth);
        }
    }

    public class TimePickerDialog : Dialog
    {
        readonly IOnTimeSetListener oyente;

        /// <summary>
        /// is24HourView is ignored in this stub. Android uses it to choose the clock format.
        /// </summary>
        public TimePickerDialog(Context context, IOnTimeSetListener listener, int hourOfDay, int minute, bool is24HourView) : base(context)
        {
            oyente = listener;
            Hora = hourOfDay; Minuto = minute;
        }

        public int Hora { get; private set; }
        public int Minuto { get; private set; }

        public void UpdateTime(int hourOfDay, int minute)
        {
            Hora = hourOfDay; Minuto = minute;
        }

        public void Elegir(int hora, int minuto)
        {
            Hora = hora; Minuto = minuto;
            Dismiss();
            oyente.OnTimeSet(new TimePicker(), hora, minuto);
        }

        public interface IOnTimeSetListener
        {
            void OnTimeSet(TimePicker view, int hourOfDay, int minute);
        }
    }

    public class DialogFragment
    {
        public Activity Activity { get; private set; }
        public FragmentManager FragmentManager => Activity?.FragmentManager;
        public Dialog Dialog { get; private set; }
        public View View { get; private set; }

        public virtual View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState) => null;

        public virtual void OnActivityCreated(Bundle savedInstanceState) { }

        /// <summary>As in Android, the commit runs on the UI thread after the current work.</summary>
        public void Show(FragmentTransaction transaction, string tag)
        {
            Activity actividad = transaction.Administrador.Actividad;
            Dispositivo.Publicar(() =>
            {
                Activity = actividad;
                Dialog = new Dialog(actividad);
                View = OnCreateView(new LayoutInflater(), null, null);
                OnActivityCreated(null);
                actividad.FragmentManager.Agregar(this);
            });
        }

        public void Dismiss() => FragmentManager?.Quitar(this);
    }

    public class FragmentManager
    {
        internal FragmentManager(Activity actividad) { Actividad = actividad; }

        internal Activity Actividad { get; }

        /// <summary>Dialogs and dialog fragments on show, the newest last.</summary>
        internal List<object> Visibles { get; } = new List<object>();

        public FragmentTransaction BeginTransaction() => new FragmentTransaction(this);

        internal void Agregar(object dialogo)
        {
            lock (Visibles) if (!Visibles.Contains(dialogo)) Visibles.Add(dialogo);
        }

        internal void Quitar(object dialogo)
        {
            lock (Visibles) Visibles.Remove(dialogo);
        }
    }

    public class FragmentTransaction
    {
        internal FragmentTransaction(FragmentManager administrador) { Administrador = administrador; }
        internal FragmentManager Administrador { get; }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        /// <summary>The host has no screen: its metrics are zero.</summary>
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.Util
{
    public class DisplayMetrics
    {
        public int HeightPixels { get; set; }
        public int WidthPixels { get; set; }
    }
}

namespace Android
{
    /// <summary>Android's own resource ids that the app names.</summary>
    public class Resource
    {
        public class Layout
        {
            public const int SimpleSpinnerItem = 17367048;
            public const int SimpleSpinnerDropDownItem = 17367049;
        }
    }
}
