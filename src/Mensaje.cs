/*
 * Modal dialog that shows a title, a detail text and an icon taken from three static fields, which
 * callers set before showing a new instance. The icon is chosen by comparing sTipoMensaje with the
 * names of the Icono values, so callers pass Convert.ToString of an Icono member.
 */
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;

namespace telrero
{
    class Mensaje : DialogFragment
    {

        /// <summary>
        /// Static, so every Mensaje shows whatever was last assigned when its view is built.
        /// </summary>
        public static string sTitulo;
        public static string sMensaje;
        public static string sTipoMensaje;

        ImageView imgIconoMensaje;
        TextView lblTituloMensaje;
        TextView lblMensajeDetalle;

        public enum Icono
        {
            /// <summary>
            /// Only the names matter to OnCreateView; the numeric values are not used in this
            /// class.
            /// </summary>
            ERROR = 0, INFO = 1, ADVERTENCIA = 2
        }

        //creo el override para cuando se muestre la ventana la cargue y pueda mostrar los datos
        public override View OnCreateView(LayoutInflater inflater, ViewGroup container, Bundle savedInstanceState)
        {

            base.OnCreateView(inflater, container, savedInstanceState);

            View v = inflater.Inflate(Resource.Layout.mensaje, container, false);

            //hago la carga de todos los controles
            lblTituloMensaje = v.FindViewById<TextView>(Resource.Id.lblTituloMensaje);
            lblMensajeDetalle = v.FindViewById<TextView>(Resource.Id.lblMensajeDetalle);
            imgIconoMensaje = v.FindViewById<ImageView>(Resource.Id.imgIconoMensaje);
            // Resource 0 clears any background. An sTipoMensaje matching none of the three names
            // leaves the icon empty.
            imgIconoMensaje.SetBackgroundResource(0);

            //según el icono muestro la tilde o la cruz
            if (sTipoMensaje == "ERROR")
            {
                imgIconoMensaje.SetBackgroundResource(Resource.Drawable.error);
            }
            else if (sTipoMensaje == "INFO")
            {
                imgIconoMensaje.SetBackgroundResource(Resource.Drawable.ok);
            }
            else if (sTipoMensaje == "ADVERTENCIA")
            {
                imgIconoMensaje.SetBackgroundResource(Resource.Drawable.advertencia);
            }


            lblTituloMensaje.Text = sTitulo;
            lblMensajeDetalle.Text = sMensaje;

            return v;
        }

        public override void OnActivityCreated(Bundle savedInstanceState)
        {
            // The no-title feature must be requested before base.OnActivityCreated, which sets the
            // dialog's content view. The animation style is applied afterwards.
            this.Dialog.Window.RequestFeature(WindowFeatures.NoTitle);
            base.OnActivityCreated(savedInstanceState);
            this.Dialog.Window.Attributes.WindowAnimations = Resource.Style.DialogAnimation;
        }

    }
}
