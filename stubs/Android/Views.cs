// Stand-in for Mono.Android's views, touch and gestures (Android.Views, AndroidX.Core.View; part
// of stubs/Android), and the LayoutInflater that builds views from the app's layout XML.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Emulacion;
using Android.Util;
using Android.Widget;

namespace Android.Views
{
    public enum ViewStates
    {
        Visible = 0,
        Invisible = 4,
        Gone = 8,
    }

    [Flags]
    public enum GravityFlags
    {
        CenterHorizontal = 1,
        CenterVertical = 16,
        Center = 17,
        Top = 48,
        Bottom = 80,
        FillVertical = 112,
    }

    [Flags]
    public enum WindowManagerFlags
    {
        LayoutInScreen = 256,
        Fullscreen = 1024,
    }

    public enum MotionEventActions
    {
        Down = 0,
        Up = 1,
        Move = 2,
    }

    public enum Keycode
    {
        Back = 4,
    }

    public enum KeyEventActions
    {
        Down = 0,
    }

    public class KeyEvent : Java.Lang.Object
    {
        /// <summary>
        /// Both arguments are ignored here, while Android's KeyEvent keeps its action and key code.
        /// </summary>
        public KeyEvent(KeyEventActions action, Keycode code)
        {
        }
    }

    public class Window
    {
        internal WindowManagerFlags Flags;

        public void SetFlags(WindowManagerFlags flags, WindowManagerFlags mask)
        {
            Flags = (Flags & ~mask) | (flags & mask);
        }
    }

    public class MotionEvent : Java.Lang.Object
    {
        private float X, Y;

        public MotionEventActions Action { get; private set; }
        public long EventTime { get; private set; }

        /// <summary>
        /// The down time and meta state are dropped in this stub, whereas Android's
        /// MotionEvent.Obtain keeps both.
        /// </summary>
        public static MotionEvent Obtain(long downTime, long eventTime, MotionEventActions action, float x, float y, int metaState)
        {
            return new MotionEvent { EventTime = eventTime, Action = action, X = x, Y = y };
        }

        public float GetX() => X;
        public float GetY() => Y;
    }

    public class GestureDetector
    {
        public interface IOnGestureListener
        {
            bool OnDown(MotionEvent e);
            bool OnFling(MotionEvent e1, MotionEvent e2, float velocityX, float velocityY);
            void OnLongPress(MotionEvent e);
            bool OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY);
            void OnShowPress(MotionEvent e);
            bool OnSingleTapUp(MotionEvent e);
        }
    }

    public class View : Java.Lang.Object
    {
        private IOnTouchListener OyenteTactil;
        internal int Fondo;

        public View(Context context)
        {
            Context = context;
        }

        public Context Context { get; }
        public int Id { get; set; } = -1;
        private object _Tag;
        public object Tag { get => Liberado ? throw new System.ObjectDisposedException(GetType().Name) : _Tag; set => _Tag = value; }
        public ViewStates Visibility { get; set; }
        public bool Enabled { get; set; } = true;
        public bool Clickable { get; set; }
        public ViewGroup.LayoutParams LayoutParameters { get; set; }

        public event EventHandler Click;
        public event EventHandler<TouchEventArgs> Touch;

        public interface IOnTouchListener
        {
            bool OnTouch(View v, MotionEvent e);
        }

        public class TouchEventArgs : EventArgs
        {
            public TouchEventArgs(bool handled, MotionEvent e)
            {
                Handled = handled;
                Event = e;
            }

            public bool Handled { get; set; }
            public MotionEvent Event { get; }
        }

        public void SetOnTouchListener(IOnTouchListener l)
        {
            OyenteTactil = l;
        }

        public void SetBackgroundResource(int resid)
        {
            Fondo = resid;
        }

        /// <summary>
        /// The colour is ignored here, while Android repaints the view's background with it.
        /// </summary>
        public void SetBackgroundColor(Graphics.Color color)
        {
        }

        public void SetPadding(int left, int top, int right, int bottom)
        {
        }

        /// <summary>
        /// A view with id -1 finds itself when asked for -1 in this stub, while Android returns
        /// null for View.NoId.
        /// </summary>
        public virtual View FindViewById(int id) => Id == id ? this : null;

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        internal bool TieneTactil => OyenteTactil != null || Touch != null;
        internal bool EsPulsable => Clickable || Click != null;

        public bool PerformClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
            return Click != null;
        }

        /// <summary>
        /// The touch listener first, then the Touch event, then the view's own OnTouchEvent.
        /// </summary>
        public virtual bool DispatchTouchEvent(MotionEvent e)
        {
            // The listener is called even on a disabled view in this stub, whereas Android skips
            // it unless the view is enabled.
            if (OyenteTactil != null && OyenteTactil.OnTouch(this, e))
                return true;
            if (Touch != null)
            {
                TouchEventArgs Args = new TouchEventArgs(true, e);
                Touch(this, Args);
                if (Args.Handled)
                    return true;
            }
            return OnTouchEvent(e);
        }

        /// <summary>
        /// Always false here, whereas Android's View.OnTouchEvent returns true for a clickable view
        /// and performs the click when the finger lifts.
        /// </summary>
        public virtual bool OnTouchEvent(MotionEvent e) => false;

        /// <summary>
        /// The view's line on the device's screen, or null for a view with nothing to show.
        /// </summary>
        internal virtual string Describir()
        {
            return Id != -1 && EsPulsable ? Cabecera() : null;
        }

        internal string Cabecera()
        {
            return "[" + Recursos.Nombre("Id", Id) + "] " + GetType().Name + (Fondo != 0 ? " {" + Recursos.Nombre("Drawable", Fondo) + "}" : "") + (Enabled ? "" : " (desactivado)");
        }
    }

    public class ViewGroup : View
    {
        internal readonly List<View> Hijos = new List<View>();

        public ViewGroup(Context context) : base(context)
        {
        }

        public int ChildCount => Hijos.Count;

        public View GetChildAt(int index) => Hijos[index];

        public void AddView(View child)
        {
            if (child == null)
                throw new ArgumentException("Cannot add a null child view to a ViewGroup");
            // Unlike Android, which throws if the child already has a parent, this stub adds the
            // same view again.
            Hijos.Add(child);
        }

        public void AddView(View child, LayoutParams @params)
        {
            if (child != null)
                child.LayoutParameters = @params;
            AddView(child);
        }

        public void RemoveView(View view)
        {
            Hijos.Remove(view);
        }

        public void RemoveAllViews()
        {
            Hijos.Clear();
        }

        public override View FindViewById(int id)
        {
            return base.FindViewById(id) ?? Hijos.Select(h => h.FindViewById(id)).FirstOrDefault(v => v != null);
        }

        public class LayoutParams
        {
            public const int MatchParent = -1;
            public const int WrapContent = -2;

            public LayoutParams(int width, int height)
            {
                Width = width;
                Height = height;
            }

            public int Width { get; set; }
            public int Height { get; set; }
        }

        public class MarginLayoutParams : LayoutParams
        {
            public MarginLayoutParams(int width, int height) : base(width, height)
            {
            }

            public int LeftMargin { get; set; }
            public int TopMargin { get; set; }
            public int RightMargin { get; set; }
            public int BottomMargin { get; set; }
        }
    }

    /// <summary>
    /// Builds views from Resources/layout: each element becomes the widget of its name (or the
    /// app's own class of that full name), with its id, text, tag, visibility, size and margins.
    /// </summary>
    public class LayoutInflater
    {
        private static readonly XNamespace A = "http://schemas.android.com/apk/res/android";
        private readonly Context Contexto;

        internal LayoutInflater(Context Contexto)
        {
            this.Contexto = Contexto;
        }

        public View Inflate(int resource, ViewGroup root)
        {
            return Inflate(resource, root, root != null);
        }

        public View Inflate(int resource, ViewGroup root, bool attachToRoot)
        {
            string Fichero = Path.Combine(AppContext.BaseDirectory, "Resources", "layout", Recursos.Nombre("Layout", resource) + ".xml");
            View v = Crear(XElement.Load(Fichero));
            if (attachToRoot)
                root.AddView(v);
            // Android returns root rather than the inflated view when attachToRoot is true; this
            // stub returns the inflated view either way.
            return v;
        }

        private static int Medida(string Valor)
        {
            // A missing size becomes MatchParent here, while Android throws. A dimension such as
            // "16dp" becomes 16, with its unit dropped and no conversion to pixels.
            return Valor switch
            {
                null or "match_parent" or "fill_parent" => ViewGroup.LayoutParams.MatchParent,
                "wrap_content" => ViewGroup.LayoutParams.WrapContent,
                _ => int.Parse(new string(Valor.TakeWhile(char.IsDigit).ToArray())),
            };
        }

        private View Crear(XElement e)
        {
            string Nombre = e.Name.LocalName;
            Type Tipo = Nombre.Contains('.') ? Dispositivo.App.GetType(Nombre) : typeof(TextView).Assembly.GetType("Android.Widget." + Nombre);
            View v = (View)(Nombre.Contains('.') ? Activator.CreateInstance(Tipo, Contexto, null) : Activator.CreateInstance(Tipo, Contexto));
            string Atributo(string n) => (string)e.Attribute(A + n);
            if (Atributo("id") is string Id)
                v.Id = Recursos.Valor("Id", Id.Substring(Id.IndexOf('/') + 1));
            if (Atributo("text") is string Texto)
                ((TextView)v).Text = Texto;
            v.Tag = Atributo("tag");
            v.Visibility = Atributo("visibility") switch { "gone" => ViewStates.Gone, "invisible" => ViewStates.Invisible, _ => ViewStates.Visible };
            v.Clickable = Atributo("clickable") == "true";
            if (Atributo("orientation") == "vertical")
                ((LinearLayout)v).Orientation = Orientation.Vertical;
            v.LayoutParameters = new ViewGroup.MarginLayoutParams(Medida(Atributo("layout_width")), Medida(Atributo("layout_height")))
            {
                BottomMargin = Atributo("layout_marginBottom") is string m ? Medida(m) : 0,
            };
            foreach (XElement Hijo in e.Elements())
                ((ViewGroup)v).AddView(Crear(Hijo));
            return v;
        }
    }
}

namespace Android.Views.Animations
{
    public class Animation : Java.Lang.Object
    {
        /// <summary>
        /// True from the start in this stub, while a new Android Animation reports false until it
        /// has run.
        /// </summary>
        public bool HasEnded { get; internal set; } = true;
    }
}

namespace AndroidX.Core.View
{
    using Android.Content;
    using Android.Views;

    /// <summary>
    /// Tells its listener of a press (OnDown), a drag (OnScroll), and on release a fling, with the
    /// speed of the whole gesture, or a tap.
    /// </summary>
    public class GestureDetectorCompat
    {
        private const float VelocidadMinima = 50;
        private readonly GestureDetector.IOnGestureListener Oyente;
        private MotionEvent Abajo;
        private MotionEvent Ultimo;

        public GestureDetectorCompat(Context context, GestureDetector.IOnGestureListener listener)
        {
            Oyente = listener;
        }

        public bool OnTouchEvent(MotionEvent e)
        {
            switch (e.Action)
            {
                case MotionEventActions.Down:
                    Abajo = Ultimo = e;
                    return Oyente.OnDown(e);
                case MotionEventActions.Move:
                    if (Abajo == null)
                        return false;
                    bool Movido = Oyente.OnScroll(Abajo, e, Ultimo.GetX() - e.GetX(), Ultimo.GetY() - e.GetY());
                    Ultimo = e;
                    return Movido;
                default:
                    if (Abajo == null)
                        return false;
                    // The fling speed is the average over the whole gesture against a fixed 50
                    // here, whereas Android's detector tracks the release velocity and compares it
                    // with the device's minimum fling speed.
                    float Segundos = Math.Max(e.EventTime - Abajo.EventTime, 1) / 1000f;
                    float vx = (e.GetX() - Abajo.GetX()) / Segundos, vy = (e.GetY() - Abajo.GetY()) / Segundos;
                    MotionEvent Inicio = Abajo;
                    Abajo = null;
                    return Math.Max(Math.Abs(vx), Math.Abs(vy)) > VelocidadMinima ? Oyente.OnFling(Inicio, e, vx, vy) : Oyente.OnSingleTapUp(e);
            }
        }
    }
}

// The app has using directives for these namespaces and uses nothing of them; one type each
// makes the namespace exist.
namespace Android.Animation
{
    public class ValueAnimator : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Drawables.Shapes
{
    public class Shape : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public class MediaPlayer : Java.Lang.Object
    {
    }
}

namespace Android.Webkit
{
    public class WebView : Java.Lang.Object
    {
    }
}
