/*
 * Shows a payment receipt image and lets the user pan it with one finger and pinch to zoom it.
 * OnCreate builds a download address from cChatPagos.sIdEmpresa and cChatPagos.sNombreArchivo,
 * fetches the bytes with WebClient and decodes them into the ImageView; any failure leaves the
 * view empty. Each touch event updates a transform matrix kept in fields, with savedMatrix holding
 * its state at the start of the current gesture and mode recording whether one or two fingers are
 * in play. After every event the matrix is handed to the view, then clamped in scale and
 * re-centred against the screen size.
 */
using System;
using System.Linq;

using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using System.Net;
using Android.Graphics;
using Android.Util;
using Xamarin.Essentials;

namespace telrero.subChat
{
    [Activity(Label = "cChatPagosComprobantes")]
    public class cChatPagosComprobantes : Activity
    {
        ImageView view;
        Matrix matrix = new Matrix();
        Matrix savedMatrix = new Matrix();

        /// <summary>
        /// Gesture state, one of NONE, DRAG or ZOOM below; Move events act according to it.
        /// </summary>
        int mode = NONE;

        PointF start = new PointF();
        PointF mid = new PointF();
        float oldDist;

        /// <summary>
        /// Scale bounds used by CheckScale: below 0.1 the scale is forced to 0.1, and above 4 the
        /// matrix from the gesture start is restored.
        /// </summary>
        float minScaleR = 0.1f;
        static int NONE = 0;
        static int DRAG = 1;
        static int ZOOM = 2;

        static float MAX_SCALE = 4f;


        protected override void OnCreate(Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);

            // Xamarin.Essentials needs Platform.Init with this activity before its APIs are used.
            Platform.Init(this, savedInstanceState);
            // Create your application here
            SetContentView(Resource.Layout.cChatPagosComprobante);
            view = FindViewById<ImageView>(Resource.Id.img_view);
            view.Touch += View_Touch;

            // A failed download or decode is swallowed and leaves the view without an image.
            try
            {
                Bitmap bit = GetImageBitmapFromUrl("https://pagos.example/RegistrosPagos/" + cChatPagos.sIdEmpresa.ToString() + "/" + cChatPagos.sNombreArchivo);
                view.SetImageBitmap(bit);
            }
            catch
            { }
        }

        private Bitmap GetImageBitmapFromUrl(string url)
        {
            Bitmap imageBitmap = null;

            using (var webClient = new WebClient())
            {
                var imageBytes = webClient.DownloadData(url);
                // Returns null when no bytes arrive; SetImageBitmap then receives that null.
                if (imageBytes != null && imageBytes.Length > 0)
                {
                    imageBitmap = BitmapFactory.DecodeByteArray(imageBytes, 0, imageBytes.Length);
                }
            }

            return imageBitmap;
        }


        /// <summary>
        /// Distance between the first two pointers: points (0,0) and (30,40) give 50. The event
        /// must carry at least two pointers.
        /// </summary>
        float distance(MotionEvent evento)
        {
            float x = evento.GetX(0) - evento.GetX(1);
            float y = evento.GetY(0) - evento.GetY(1);

            return (float)Math.Sqrt(x * x + y * y);
        }

        /// <summary>
        /// Midpoint of the first two pointers, used as the pinch pivot: (100,200) and (300,400)
        /// give (200,300).
        /// </summary>
        private PointF middle(MotionEvent evento)
        {
            float x = evento.GetX(0) + evento.GetX(1);
            float y = evento.GetY(0) + evento.GetY(1);
            return new PointF(x / 2, y / 2);
        }

        private void View_Touch(object sender, View.TouchEventArgs e)
        {
            ImageView view = sender as ImageView;

            switch (e.Event.Action & e.Event.ActionMasked)
            {
                // First finger: remember the matrix and touch point so Move can translate from
                // them.
                case MotionEventActions.Down: //Touch down for CAMERA motion
                    savedMatrix.Set(matrix);
                    start.Set(e.Event.GetX(), e.Event.GetY());
                    mode = DRAG;
                    System.Console.WriteLine(mode.ToString() + "---" + e.Event.GetX().ToString());
                    break;
                // Second finger: a pinch that starts with the fingers 10 px apart or less is not
                // treated as zoom, which also keeps oldDist from being a near-zero divisor.
                case MotionEventActions.PointerDown: //Second finger down for CAMERA motion
                    oldDist = distance(e.Event);
                    if (oldDist > 10f)
                    {
                        savedMatrix.Set(matrix);
                        mid = middle(e.Event);
                        mode = ZOOM;
                    }
                    System.Console.WriteLine(mode.ToString() + "---" + oldDist.ToString());
                    break;

                // Lifting either finger ends the gesture; later Move events do nothing until a new
                // Down.
                case MotionEventActions.Up: //Release first finger
                case MotionEventActions.PointerUp: //Release second finger
                    mode = NONE;
                    break;
                case MotionEventActions.Move: //When Motion   
                    if (mode == DRAG)
                    {
                        // Each Move rebuilds from savedMatrix, so offsets are measured from the
                        // gesture start and do not pile up: start at (100,100) with the finger now
                        // at (160,80) gives a shift of (60,-20).
                        matrix.Set(savedMatrix);
                        //move image to x , y axis
                        matrix.PostTranslate(e.Event.GetX() - start.X, e.Event.GetY() - start.Y);
                    }
                    else if (mode == ZOOM)
                    {
                        float newDist = distance(e.Event);
                        if (newDist > 10f)
                        {
                            matrix.Set(savedMatrix);
                            // Scale is relative to the pinch start: fingers 100 px apart that move
                            // to 150 px give 1.5, applied around the pinch midpoint.
                            float scale = (newDist / oldDist);
                            matrix.PostScale(scale, scale, mid.X, mid.Y);
                        }
                    }
                    break;
            }
            view.ImageMatrix = matrix;

            CheckScale();
            center();
        }




        protected void CheckScale()
        {
            float[] values = new float[9];
            matrix.GetValues(values);

            if (mode == ZOOM)
            { //Prevent Zoom out from normal size
                // SetScale replaces the whole matrix, so any pan is lost when the floor applies.
                if (values[Matrix.MscaleX] < minScaleR)
                {
                    matrix.SetScale(minScaleR, minScaleR);
                }
                //Prevent zoom In
                if (values[Matrix.MscaleX] > MAX_SCALE)
                {
                    // Above 4x the matrix goes back to where the gesture started; a pinch that
                    // reaches 5x snaps back rather than stopping at 4x.
                    matrix.Set(savedMatrix);
                }
            }
        }

        protected void center()
        {
            center(true, true);
        }

        private void center(bool horizontal, bool vertical)
        {
            Matrix m = new Matrix();
            m.Set(matrix);
            // The content rectangle is taken from the Fase1criterios drawable's intrinsic size and
            // mapped through the current matrix to get its on-screen bounds.
            RectF rect = new RectF(0, 0, GetDrawable(Resource.Drawable.Fase1criterios).IntrinsicWidth,
                    GetDrawable(Resource.Drawable.Fase1criterios).IntrinsicHeight);
            m.MapRect(rect);
            float height = rect.Height();
            float width = rect.Width();

            float deltaX = 0, deltaY = 0;

            DisplayMetrics dm = Resources.DisplayMetrics;

            if (vertical)
            {
                int spaceHeight = dm.HeightPixels;

                // A rectangle shorter than the screen is centred: with screen height 2000, height
                // 1000 and top 100, deltaY is 500 - 100 = 400. A taller one is only pulled back so
                // no gap shows at the top or bottom edge.
                if (height < spaceHeight)
                {
                    deltaY = (spaceHeight - height) / 2 - rect.Top;
                }
                else if (rect.Top > 0)
                {
                    deltaY = -rect.Top;
                }
                else if (rect.Bottom < spaceHeight)
                {
                    deltaY = view.Height - rect.Bottom;
                }
            }

            if (horizontal)
            {
                int spaceWidth = dm.WidthPixels;//Screen Width


                // Same rule across: a rectangle narrower than the screen is centred, and a wider
                // one is pulled back so neither side edge leaves a gap.
                if (width < spaceWidth)
                {
                    deltaX = (spaceWidth - width) / 2 - rect.Left;
                }
                //Allow Left pan
                else if (rect.Left > 0)
                {
                    deltaX = -rect.Left;
                }
                //Allow Right Pan
                else if (rect.Right < spaceWidth)
                {
                    deltaX = spaceWidth - rect.Right;
                }
            }
            matrix.PostTranslate(deltaX, deltaY);

        }


    }
}
