/*
 * Turns a horizontal scroll view into a carousel that rests at a middle offset and moves a
 * position counter when the user drags far enough. The touch handler records the scroll offset on
 * finger down. On finger up it snaps to the middle, start or end offset, and only a snap to an end
 * subscribes to the view's ScrollChanged. When the scroll reaches an end, that handler
 * unsubscribes, moves Posicion by one and raises PosicionChange. Two chained one-shot timers then
 * jump to the opposite end and smooth-scroll back to the middle, so the content seems to keep
 * sliding the same way.
 */
using System;
using System.Threading;
using Android.OS;
using Android.Views;
using Android.Widget;


namespace NovaSmartPhone.Android.Controls
{
    public class DesplazadorScroll
    {
        

        public event EventHandler PosicionChange;
        

        ObservableScrollView horizontalScrollViewPrincipal;
        NovaActivity mNovaActivity;

        /// <summary>
        /// Moved by one for each completed slide: down on reaching the start offset, up on reaching
        /// the end; nothing here bounds it.
        /// </summary>
        public int Posicion;

        /// <summary>
        /// Minimum drag, in the same units as ScrollX, that turns a release into a panel change.
        /// </summary>
        public int DesplazCambioPanorama;
        public int DesplazMin;
        public int DesplazMed;
        public int DesplazMax;

        /// <summary>
        /// Int32.MinValue marks that no drag is being tracked; it is set on finger down and reset
        /// on finger up.
        /// </summary>
        int InicialX = Int32.MinValue;

        Timer TimerScroll;
        Timer TimerScroll2;

        /// <summary>
        /// Offset the first timer jumps to: the end opposite the one just reached.
        /// </summary>
        int TimerScroll_Desplaz = 0;

        public DesplazadorScroll(NovaActivity mNovaActivity, ObservableScrollView horizontalScrollViewPrincipal)
        {            
            this.mNovaActivity = mNovaActivity;            
            this.horizontalScrollViewPrincipal = horizontalScrollViewPrincipal;
            this.horizontalScrollViewPrincipal.Touch += this.HorizontalScroll_Touch;

            this.DesplazCambioPanorama = mNovaActivity.PxToRl(50);
            this.DesplazMin = 0;
            this.DesplazMed = mNovaActivity.SpToRlH((mNovaActivity.ScreenWidth) / 2);
            this.DesplazMax = mNovaActivity.SpToRlH(mNovaActivity.ScreenWidth);
            // These overwrite the two assignments above, so the working middle and end come from
            // PxToRlH(320) and PxToRlH(640).
            DesplazMed =  mNovaActivity.PxToRlH(320);
            DesplazMax = mNovaActivity.PxToRlH(640);

            TimerScroll = new Timer(TimerScroll_Callback);
            TimerScroll2 = new Timer(TimerScroll2_Callback);
        }

        /// <summary>
        /// Lets other views feed the same drag logic; for them the Up event stays unhandled.
        /// </summary>
        public void TouchView(View mView)
        {
            mView.Touch += HorizontalScroll_Touch;
        }

        public void ProximaPregunta()
        {
            horizontalScrollViewPrincipal.ScrollChanged += horizontalScrollViewPrincipal_ScrollChanged;
            // Jumps a quarter of DesplazMax past the middle (middle 320 and end 640 give 480),
            // then the timer's smooth scroll to the end triggers the same end-reached handling as
            // a forward drag.
            horizontalScrollViewPrincipal.ScrollTo(DesplazMed + DesplazMax /4, 0);
            Timer Tim = new Timer(TimerProximaPregunta_Callback);
            Tim.Change(TimeSpan.FromMilliseconds(400), TimeSpan.FromMilliseconds(400));
            
        }

        /// <summary>
        /// Timer(callback) passes the timer itself as state, so disposing it here makes it fire
        /// only once despite its 400 ms period.
        /// </summary>
        private void TimerProximaPregunta_Callback(Object state)
        {
            mNovaActivity.RunOnUiThread(() => horizontalScrollViewPrincipal.SmoothScrollTo(DesplazMax, 0));
            ((Timer)state).Dispose();
        }

        private void HorizontalScroll_Touch(object sender, EventArgs e)
        {
            var Event = (View.TouchEventArgs)e;
            // False lets the scroll view keep its own dragging; only the Up branch may set it
            // true.
            Event.Handled = false;


            if (InicialX == Int32.MinValue && Event.Event.Action == MotionEventActions.Down)
            {
                InicialX = horizontalScrollViewPrincipal.ScrollX;
            }
            if (InicialX != Int32.MinValue && Event.Event.Action == MotionEventActions.Up)
            {
                int IrA = DesplazMed;
                
                // Example: start 320, release at 400, threshold 50: the difference of 80 exceeds
                // it and the view snaps to the end, while any difference from -50 to 50 returns to
                // the middle.
                if ((horizontalScrollViewPrincipal.ScrollX - InicialX) > DesplazCambioPanorama)
                {
                    IrA = DesplazMax;
                    horizontalScrollViewPrincipal.ScrollChanged += horizontalScrollViewPrincipal_ScrollChanged;
                }
                else if ((horizontalScrollViewPrincipal.ScrollX - InicialX) < -DesplazCambioPanorama)
                {
                    IrA = DesplazMin;
                    horizontalScrollViewPrincipal.ScrollChanged += horizontalScrollViewPrincipal_ScrollChanged;
                }
                horizontalScrollViewPrincipal.SmoothScrollTo(IrA, 0);

                if (sender.GetType() == typeof(ObservableScrollView))
                {
                    Event.Handled = true;
                }
                InicialX = Int32.MinValue;
            }

        }

        private void horizontalScrollViewPrincipal_ScrollChanged(object sender, int x, int y, int oldx, int oldy)
        {
            if (x == DesplazMin)
            {
                // Unsubscribing first matters, because the timers later jump to the opposite end,
                // which would otherwise match the other branch and undo the count.
                horizontalScrollViewPrincipal.ScrollChanged -= horizontalScrollViewPrincipal_ScrollChanged;
                Posicion--;
                if (PosicionChange != null) PosicionChange(horizontalScrollViewPrincipal, new EventArgs());
                this.TimerScroll_Desplaz = DesplazMax;

                // One-shot: fires once after 150 ms, and a period of -1 disables repeating.
                TimerScroll.Change(150, -1);
            }

            if (x == DesplazMax)
            {
                horizontalScrollViewPrincipal.ScrollChanged -= horizontalScrollViewPrincipal_ScrollChanged;
                Posicion++;
                if (PosicionChange != null) PosicionChange(horizontalScrollViewPrincipal, new EventArgs());
                this.TimerScroll_Desplaz = DesplazMin;

                TimerScroll.Change(150, -1);
            }
        }


        /// <summary>
        /// Runs on a thread-pool thread, so the jump goes through RunOnUiThread; it then schedules
        /// the smooth return to the middle 150 ms later.
        /// </summary>
        private void TimerScroll_Callback(Object state)
        {
            mNovaActivity.RunOnUiThread(() =>
            {
                horizontalScrollViewPrincipal.ScrollTo(this.TimerScroll_Desplaz, 0);
            });

            TimerScroll2.Change(150, -1);
        }

        private void TimerScroll2_Callback(Object state)
        {
            mNovaActivity.RunOnUiThread(() =>
            {
                this.horizontalScrollViewPrincipal.SmoothScrollTo(DesplazMed, 0);
            });
        }

    }

}
