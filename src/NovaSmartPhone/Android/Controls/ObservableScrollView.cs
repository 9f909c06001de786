/*
 * Horizontal scroll view that reports each scroll offset change through its ScrollChanged event,
 * after the base handling, and slows flings to a quarter of their velocity. The carousel
 * controller subscribes to that event to detect arrival at either end.
 */
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Widget;

namespace NovaSmartPhone.Android.Controls
{
    public class ObservableScrollView : HorizontalScrollView
    {

        public delegate void ScrollChangedEventHandler(object sender, int x, int y, int oldx, int oldy);
        public event ScrollChangedEventHandler ScrollChanged;


        public ObservableScrollView(Context context) : base(context)
        {
        }

        public ObservableScrollView(Context context, IAttributeSet attrs, int defStyle) : base(context, attrs, defStyle)
        {
        }

        public ObservableScrollView(Context context, IAttributeSet attrs) : base(context, attrs)
        {
        }

        

        public override void Fling(int velocityY)
        {
            // Dividing the velocity by four shortens how far a fling travels.
            base.Fling(velocityY / 4);
        }

        protected override void OnScrollChanged(int x, int y, int oldx, int oldy)
        {
            base.OnScrollChanged(x, y, oldx, oldy);
            if (ScrollChanged != null) ScrollChanged(this, x, y, oldx, oldy);
        }



    }
}
