// Stand-in for Mono.Android's widgets, graphics and HTML text (Android.Widget, Android.Graphics,
// Android.Text; part of stubs/Android). Each widget says on the device's screen what it shows.
using System;
using System.Linq;
using System.Text.RegularExpressions;
using Android.Content;
using Android.Graphics;
using Android.Util;
using Android.Views;

namespace Android.Graphics
{
    public struct Color
    {
        private readonly int Argb;

        public Color(int argb)
        {
            Argb = argb;
        }

        public static Color White => new Color(unchecked((int)0xFFFFFFFF));
        public static Color Black => new Color(unchecked((int)0xFF000000));
        public static Color Red => new Color(unchecked((int)0xFFFF0000));
        public static Color Green => new Color(unchecked((int)0xFF00FF00));
        public static Color Gray => new Color(unchecked((int)0xFF888888));

        public static implicit operator int(Color c) => c.Argb;
    }

    public class Typeface : Java.Lang.Object
    {
        public static Typeface SansSerif { get; } = new Typeface();
    }

    public class Bitmap : Java.Lang.Object
    {
        internal int Ancho, Alto;
        public int ByteCount { get; internal set; }
    }

    public static class BitmapFactory
    {
        private static readonly byte[] Png = { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A };

        /// <summary>
        /// Reads a PNG's size from its header; anything else can't be decoded and gives null.
        /// </summary>
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            // Android's BitmapFactory also decodes JPEG, GIF, WebP and BMP and decodes the pixels.
            // This stub accepts only data that starts with the Png bytes, reads just the
            // big-endian width and height at bytes 16 and 20, and gives null for anything else.
            if (length < 24 || !data.Skip(offset).Take(8).SequenceEqual(Png))
                return null;
            int Entero(int i) => (data[offset + i] << 24) | (data[offset + i + 1] << 16) | (data[offset + i + 2] << 8) | data[offset + i + 3];
            // On Android ByteCount is the size of the decoded pixels (for ARGB_8888, width ×
            // height × 4). Here it is the length of the compressed input.
            return new Bitmap { Ancho = Entero(16), Alto = Entero(20), ByteCount = length };
        }
    }
}

namespace Android.Text
{
    public interface ISpanned
    {
    }

    /// <summary>
    /// The text of an HTML fragment: line breaks kept, tags dropped, entities decoded.
    /// </summary>
    public static class Html
    {
        private class Texto : ISpanned
        {
            internal string Valor;

            public override string ToString() => Valor;
        }

        public static ISpanned FromHtml(string source)
        {
            // Android's FromHtml keeps styling as spans and also breaks lines at paragraph tags.
            // Here only br gives a newline, and every other tag is dropped together with its
            // styling.
            string s = Regex.Replace(source ?? "", "<br\\s*/?>", "\n", RegexOptions.IgnoreCase);
            return new Texto { Valor = System.Net.WebUtility.HtmlDecode(Regex.Replace(s, "<[^>]*>", "")).Replace('\u00A0', ' ') };
        }
    }
}

namespace Android.Widget
{
    public enum Orientation
    {
        Horizontal = 0,
        Vertical = 1,
    }

    public class TextView : View
    {
        public TextView(Context context) : base(context)
        {
        }

        public enum BufferType
        {
            Normal = 0,
            Spannable = 1,
        }

        public string Text { get; set; } = "";
        public Typeface Typeface { get; set; }
        public GravityFlags Gravity { get; set; }

        public Android.Text.ISpanned TextFormatted
        {
            set { Text = value.ToString(); }
        }

        public void SetText(string text, BufferType type)
        {
            Text = text;
        }

        /// <summary>
        /// Text color, text size and minimum height are discarded by this stub, while Android
        /// applies them.
        /// </summary>
        public void SetTextColor(Color color)
        {
        }

        public void SetTextSize(ComplexUnitType unit, float size)
        {
        }

        public void SetMinHeight(int minHeight)
        {
        }

        internal override string Describir()
        {
            return Cabecera() + " \"" + Text.Replace("\n", "\\n") + "\"";
        }
    }

    public class Button : TextView
    {
        public Button(Context context) : base(context)
        {
        }
    }

    public class EditText : TextView
    {
        public EditText(Context context) : base(context)
        {
        }
    }

    public class ImageView : View
    {
        private Bitmap Imagen;

        public ImageView(Context context) : base(context)
        {
        }

        public void SetImageBitmap(Bitmap bm)
        {
            Imagen = bm;
        }

        internal override string Describir()
        {
            return Cabecera() + (Imagen != null ? " imagen " + Imagen.Ancho + "x" + Imagen.Alto + ", " + Imagen.ByteCount + " bytes" : "");
        }
    }

    public class LinearLayout : ViewGroup
    {
        public LinearLayout(Context context) : base(context)
        {
        }

        public Orientation Orientation { get; set; }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class RelativeLayout : ViewGroup
    {
        public RelativeLayout(Context context) : base(context)
        {
        }
    }

    public class FrameLayout : ViewGroup
    {
        public FrameLayout(Context context) : base(context)
        {
        }

        public new class LayoutParams : MarginLayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }

            public GravityFlags Gravity { get; set; }
        }
    }

    public class TableLayout : LinearLayout
    {
        public TableLayout(Context context) : base(context)
        {
        }
    }

    public class TableRow : LinearLayout
    {
        public TableRow(Context context) : base(context)
        {
        }

        public void SetGravity(GravityFlags gravity)
        {
        }

        public new class LayoutParams : LinearLayout.LayoutParams
        {
            public LayoutParams(int width, int height) : base(width, height)
            {
            }
        }
    }

    public class ScrollView : FrameLayout
    {
        public ScrollView(Context context) : base(context)
        {
        }

        /// <summary>
        /// This view consumes every touch but never scrolls, unlike Android's ScrollView.
        /// </summary>
        public override bool OnTouchEvent(MotionEvent e) => true;
    }

    /// <summary>
    /// Dragging scrolls it by the finger's travel; SmoothScrollTo arrives on the UI thread's next
    /// turn, as an animation would end; every change of ScrollX reaches OnScrollChanged.
    /// </summary>
    public class HorizontalScrollView : FrameLayout
    {
        private float UltimaX;

        public HorizontalScrollView(Context context) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs) : base(context)
        {
        }

        public HorizontalScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context)
        {
        }

        public int ScrollX { get; private set; }

        public void ScrollTo(int x, int y)
        {
            int Anterior = ScrollX;
            // Android also clamps at the far end of the child's width. Here only negative values
            // are clamped.
            ScrollX = Math.Max(0, x);
            if (ScrollX != Anterior)
                OnScrollChanged(ScrollX, 0, Anterior, 0);
        }

        public void SmoothScrollTo(int x, int y)
        {
            Android.Emulacion.Dispositivo.Despues(() => ScrollTo(x, y));
        }

        public virtual void Fling(int velocityY)
        {
            // Android starts a decelerating scroll. Here the view jumps a tenth of the velocity
            // ahead, for example from 100 to 400 at a velocity of 3000.
            SmoothScrollTo(ScrollX + velocityY / 10, 0);
        }

        protected virtual void OnScrollChanged(int l, int t, int oldl, int oldt)
        {
        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            if (e.Action == MotionEventActions.Move)
                ScrollTo(ScrollX + (int)(UltimaX - e.GetX()), 0);
            UltimaX = e.GetX();
            return true;
        }
    }

    public abstract class BaseAdapter : Java.Lang.Object
    {
        public abstract int Count { get; }
        public abstract Java.Lang.Object GetItem(int position);
        public abstract long GetItemId(int position);
        public abstract View GetView(int position, View convertView, ViewGroup parent);
    }

    public class AdapterView : ViewGroup
    {
        public AdapterView(Context context) : base(context)
        {
        }

        public class ItemClickEventArgs : EventArgs
        {
            public ItemClickEventArgs(int position)
            {
                Position = position;
            }

            public int Position { get; }
        }
    }

    /// <summary>
    /// Shows one line a row, each row as its adapter builds it.
    /// </summary>
    public class ListView : AdapterView
    {
        public ListView(Context context) : base(context)
        {
        }

        public BaseAdapter Adapter { get; set; }

        public event EventHandler<ItemClickEventArgs> ItemClick;

        internal void Pulsar(int Posicion)
        {
            ItemClick?.Invoke(this, new ItemClickEventArgs(Posicion));
        }

        internal override string Describir()
        {
            string s = Cabecera();
            for (int i = 0; i < (Adapter?.Count ?? 0); i++)
                s += "\n  fila " + i + ": " + string.Join(" | ", Android.Emulacion.Dispositivo.Lineas(Adapter.GetView(i, null, this)));
            return s;
        }
    }
}
