/*
 * Runs one test. It reads the selector, mode, send flag and test id from the launching intent,
 * builds a Test, and waits for its data-loaded event before showing question 1. NumeroPregunta is
 * the 1-based current question; changing it redraws the question text, image and up to four answer
 * buttons, marks the question visited and prefetches the next photo. Horizontal flings over the
 * activity or its question scroll view move to the previous or next question with wrap-around.
 * Outside review mode a clock counts elapsed seconds and stops on pause and on finishing;
 * finishing switches the test to review mode and opens the summary.
 */
namespace NovaSmartPhone.Android
{
    using System;
    using System.Collections.Generic;
    using System.Threading;
    using NucleoNovaSmartPhone;
    using AndroidX.Core.View;
    using global::Android;
    using global::Android.Content;
    using global::Android.Runtime;
    using global::Android.Views;
    using global::Android.Views.Animations;
    using global::Android.Widget;
    using global::Android.OS;
    using global::Android.App;
    using global::Android.Content.PM;
    using global::Android.Content.Res;
    using global::Android.Graphics;
    using global::Android.Animation;
    using global::Android.Graphics.Drawables.Shapes;

    [Activity(Label = "Nova SmartPhone", NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormTest : NovaActivity, GestureDetector.IOnGestureListener, View.IOnTouchListener
    {
        private GestureDetectorCompat gestureDetector;
        /// <summary>
        /// Swipe thresholds used by OnFling, in MotionEvent pixel coordinates and pixels per
        /// second.
        /// </summary>
        private readonly int SWIPE_MIN_DISTANCE = 150;
        private static int SWIPE_MAX_OFF_PATH = 150;
        private static int SWIPE_THRESHOLD_VELOCITY = 200;
        /// <summary>
        /// Static, so the loaded test is reachable through the class rather than one activity
        /// instance; each OnCreate replaces it.
        /// </summary>
        public static NucleoNovaSmartPhone.Test CurrentTest;
        private Timer TimerReloj;
        private TextView Tiempo;
        private TextView Pregunta;
        private ScrollView ScrollViewPregunta;
        private Button BtnAyudaPregunta, BtnResumen, BtnFinalizar, BtnAyuda;
        private LinearLayout LayoutPregunta;
        private FrameLayout LayoutImagen;
        private List<Button> TodosBotones = new List<Button>();
        /// <summary>
        /// One flag per question, indexed by NumeroPregunta - 1; allocated once data loads and
        /// passed to TestFinalizado on finishing.
        /// </summary>
        private bool[] PreguntasVisitadas;
        private int _NumeroPregunta;
        /// <summary>
        /// 1-based current question, 0 until data loads. The setter redraws only when the value
        /// changes, so assigning the current number again does nothing.
        /// </summary>
        protected int NumeroPregunta
        {
            get { return _NumeroPregunta; }
            set
            {
                if (value != _NumeroPregunta)
                {
                    _NumeroPregunta = value;
                    CambioPregunta();
                }
            }
        }        

        /// <summary>
        /// Elapsed seconds, advanced by each clock tick and never reset, so pausing and resuming
        /// continues the count.
        /// </summary>
        int SegTracurridos;

        protected override void OnCreate(Bundle bundle)
        {

            Window.SetFlags(WindowManagerFlags.LayoutInScreen, WindowManagerFlags.LayoutInScreen);
            base.OnCreate(bundle);
            LiberarRecursos();

            SetContentView(Resource.Layout.Test);
            AddReciclar();

            Comun.ShowWait();
            this.LayoutPregunta = (LinearLayout)FindViewById(Resource.Id.LayoutPregunta);
            // Stays hidden until RellenaPregunta fills the first question and makes it visible.
            this.LayoutPregunta.Visibility = ViewStates.Invisible;

            FormMain.CurrentNucleoNova.CfgValoresTamanoImagen(PxToRl(103+14), PxToRl(140 + 20), PxToRl(200));
            FormMain.CurrentNucleoNova.CfgValoresTamanoTexto(PxToRl(132 + 14), PxToRl(159 + 14), PxToRl(200));

            RelativeLayout mLayout= (RelativeLayout)FindViewById(Resource.Id.layoutTest);
            RedimensionLayout(mLayout);

            this.Tiempo = (TextView)FindViewById(Resource.Id.Tiempo);
            this.LayoutImagen = (FrameLayout)FindViewById(Resource.Id.LayoutImagen);
            this.ScrollViewPregunta = (ScrollView)FindViewById(Resource.Id.ScrollViewPregunta);
            this.Pregunta = (TextView)FindViewById(Resource.Id.Pregunta);
            this.BtnAyudaPregunta = (Button)FindViewById(Resource.Id.BtnAyudaPregunta);
            this.BtnResumen = (Button)FindViewById(Resource.Id.BtnResumen);
            this.BtnFinalizar = (Button)FindViewById(Resource.Id.BtnFinalizar);
            this.BtnAyuda = (Button)FindViewById(Resource.Id.BtnAyuda);

            this.BtnAyuda.Click += delegate (Object e, EventArgs s) { Comun.ShowMessage("Podrás navegar entre las preguntas arrastrando lateralmente, "
            + "con el botón \"resumen\" verás el estado de respuestas de todo el test y podrás ir directamente a la pregunta que quieras.\n\n"
            + "Cuando termines de contestar presiona en \"finalizar\" y obtendrás el resultado.\n\nEn el modo ayuda dispones de \"ayuda de pregunta\", "
            + "con textos de referencia, en la mayoría de preguntas", "hacer test"); };

            this.BtnResumen.Click += BtnResumen_Click;
            this.BtnFinalizar.Click += BtnFinalizar_Click;
            this.BtnAyudaPregunta.Click += BtnAyudaPregunta_Click;


            // Intent.Extras must be present, and the Id string read below must parse as a Guid or
            // the Guid constructor throws.
            TipoSelector selector = (TipoSelector)Intent.Extras.GetInt("TipoSelector");
            CurrentTest = new Test(FormMain.CurrentNucleoNova, selector);
            CurrentTest.GeneraExcepcion = false;
            CurrentTest.ModoTest = (ModoTest)Intent.Extras.GetInt("ModoTest");
            CurrentTest.DesactivaEnvio = Intent.Extras.GetBoolean("DesactivaEnvio");


            if (CurrentTest.ModoTest != ModoTest.Repaso)
            {
                // Created but not started; review mode gets no clock and shows the stored time
                // instead.
                this.TimerReloj = new Timer(this.TimerReloj_Tick);
            }

            // Each mode's introduction appears once: the stored flag defaults to true and is
            // cleared before the message is shown.
            if (CurrentTest.ModoTest == ModoTest.Ayuda && NucleoNova.NucleoStorage.Read("AyudaPrineraVezModoAyuda", true))
            {
                NucleoNova.NucleoStorage.Write("AyudaPrineraVezModoAyuda", false);
                Comun.ShowMessage("Cada vez que contestes a una pregunta se te mostrará la respuesta correcta, también tendrás preguntas con ayuda disponible.\n\nEs la "
                    + "mejor opción para ir adquiriendo conocimientos.\n\nRecuerda que podrás navegar entre las preguntas arrastrando lateralmente", "test en modo ayuda");
            }

            if (CurrentTest.ModoTest == ModoTest.Examen && NucleoNova.NucleoStorage.Read("AyudaPrineraVezModoExamen", true))
            {
                NucleoNova.NucleoStorage.Write("AyudaPrineraVezModoExamen", false);
                Comun.ShowMessage("Podrás cambiar la respuesta tantas veces como quieras, pero no sabrás la respuesta correcta hasta que finalices el test.\n\n"
                    + "Vas a  realizar el test de la misma forma en que tendrás que enfrentarte al examen oficial.\n\nRecuerda que podrás navegar entre las pregunta arrastrando lateralmente", "test en modo examen");
            }

            CurrentTest.Id = new Guid(Intent.Extras.GetString("Id"));
            if (!CurrentTest.DatosCargados_Asignado) CurrentTest.DatosCargados += DatosCargados;

            // Completion arrives through DatosCargados, which marshals to the UI thread because
            // the event may be raised from another thread.
            CurrentTest.CargaDatos();

            gestureDetector = new GestureDetectorCompat(this, this);

            // Routing the question scroll view's touches into the same gesture detector lets
            // swipes over the question text change questions too.
            ScrollViewPregunta.SetOnTouchListener(this);


        }

        public override bool OnTouchEvent(MotionEvent e)
        {
            // Each event goes to the gesture detector first; the base handler is consulted only
            // when the detector did not handle it.
            return !gestureDetector.OnTouchEvent(e) && base.OnTouchEvent(e);
        }        

        protected override void OnResume()
        {

            base.OnResume();
            // Questions stay empty until loading finishes, so the clock does not restart before
            // the first question is shown, nor once the test is finished and only reviewed.
            if ((CurrentTest.Preguntas.Count > 0) && (this.TimerReloj != null) && (CurrentTest.ModoTest != ModoTest.Repaso))
            {
                // Pairs with OnPause: the first tick comes after one second, then one every
                // second.
                this.TimerReloj.Change(TimeSpan.FromSeconds(1), TimeSpan.FromSeconds(1));
            }
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
        }

        private void BtnAyudaPregunta_Click(object sender, EventArgs e)
        {
            Intent OIntent = new Intent(this, typeof(FormAyuda));
            // FormAyuda receives a zero-based index, unlike NumeroPregunta.
            OIntent.PutExtra("Posicion", NumeroPregunta - 1);
            this.StartActivity(OIntent);
        }

        private void BtnResumen_Click(object sender, EventArgs e)
        {
            Intent OIntent = new Intent(this, typeof(FormResumen));
            // Opened with Resumen true here and false from IrFinalizar; the layout id serves as
            // the request code that OnActivityResult checks.
            OIntent.PutExtra("Resumen", true);
            this.StartActivityForResult(OIntent, Resource.Layout.Resumen);
        }

        private void BtnFinalizar_Click(object sender, EventArgs e)
        {
            // Until the test reports itself finished, the user must confirm, seeing the count of
            // unanswered questions; IrFinalizar is the accept callback.
            if (!CurrentTest.Finaliado)
            {
                Comun.ShowPregunta(String.Format("Aún quedan {0} preguntas sin contestar.\n¿Seguro que deseas dar por finalizado el test?",
                    CurrentTest.NoContestadas), "¿Finalizar test?", IrFinalizar, null);
                return;
            }
            IrFinalizar(null, null);
        }

        private void IrFinalizar(object sender, EventArgs e)
        {
            // If no answer was given, the activity just closes without recording a result or
            // opening the summary.
            if (CurrentTest.AlgoContestado == false)
            {
                Finish();
                return;
            }
            // Runs once: switching the mode to Repaso makes later calls skip this block and keeps
            // OnResume from restarting the clock. The displayed clock text is saved as the time
            // used before the timer stops.
            if (CurrentTest.ModoTest != ModoTest.Repaso)
            {
                CurrentTest.TiempoEmpleado = Tiempo.Text;
                CurrentTest.ModoTest = ModoTest.Repaso;
                if (this.TimerReloj != null)
                {
                    this.TimerReloj.Change(Timeout.Infinite, Timeout.Infinite);
                }
                CurrentTest.TestFinalizado(PreguntasVisitadas);
            }

            // Reached both on first finishing and on later calls in review mode, so the summary
            // can be opened again.
            Intent OIntent = new Intent(this, typeof(FormResumen));
            OIntent.PutExtra("Resumen", false);
            this.StartActivityForResult(OIntent, Resource.Layout.Resumen);
        }

        public override bool OnKeyDown([GeneratedEnum] Keycode keyCode, KeyEvent evento)
        {
            if (keyCode == Keycode.Back)
            {
                // Back is consumed and routed through the finish button's flow.
                BtnFinalizar_Click(null, null);
                return true;
            }
            return base.OnKeyDown(keyCode, evento);
        }

        protected override void OnPause()
        {
            base.OnPause();
            if (this.TimerReloj != null)
            {
                this.TimerReloj.Change(Timeout.Infinite, Timeout.Infinite);
            }
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // The summary returns either a question to jump to or a request to close.
            if ((requestCode == Resource.Layout.Resumen) && (resultCode == Result.Ok))
            {
                if (!data.GetBooleanExtra("Finalizado", false))
                {
                    // Posicion defaults to 1; a number equal to the current one does not redraw.
                    NumeroPregunta = data.GetIntExtra("Posicion", 1);
                }
                else
                {
                    this.Finish();
                }

            }
        }

        private void DatosCargados(object sender, EventArgs e)
        {
            // Views may only be touched on the UI thread, so the handling is marshalled there.
            this.RunOnUiThread(UiThreadDatosCargados);
        }
        private void UiThreadDatosCargados()
        {
            // The test is set up only when TratamientoExcepcionComunicaciones returns true.
            if (TratamientoExcepcionComunicaciones(CurrentTest))
            {
                // Must come before NumeroPregunta = 1, whose redraw writes into this array.
                PreguntasVisitadas = new bool[CurrentTest.Preguntas.Count];
                Pregunta.Tag = 1;
                // Changing from 0 to 1 triggers the first CambioPregunta.
                NumeroPregunta = 1;
                Comun.ShowWaitClose();
                if (this.TimerReloj != null)
                {
                    // The first tick comes after 100 ms so the clock shows almost at once, then
                    // one tick every second.
                    this.TimerReloj.Change(TimeSpan.FromMilliseconds(100), TimeSpan.FromSeconds(1));
                }
                else
                {
                    // Review mode has no clock; it shows the time saved when the test was
                    // finished.
                    this.Tiempo.Text = CurrentTest.TiempoEmpleado;
                }
            }
        }

        private void EsperaAnimacion(Animation animation)
        {
            // Blocks the calling thread, polling every 100 ms until the animation reports it has
            // ended.
            while (!animation.HasEnded)
                System.Threading.Thread.Sleep(100);
        }

        public void SiguientePregunta()
        {
            // Wraps forward: with 30 questions, question 30 goes to 1.
            if (NumeroPregunta== CurrentTest.Preguntas.Count)
            {
                NumeroPregunta= 1;
            }
            else
            {
                NumeroPregunta++;
            }
        }

        public void AnteriorPregunta()
        {
            // Wraps backward: question 1 goes to the last question.
            if (NumeroPregunta == 1)
            {
                NumeroPregunta = CurrentTest.Preguntas.Count;
            }
            else
            {
                NumeroPregunta--;
            }

        }
        public void CambioPregunta()
        {
            Pregunta.Text = "Pregunta " + NumeroPregunta.ToString();
            this.PreguntasVisitadas[NumeroPregunta - 1] = true;

            RellenaPregunta();
            // Prefetches the next question's photo: Preguntas[NumeroPregunta] is the following
            // question, so at question 3 it checks index 3, the fourth. The bound check skips the
            // last question, and the load happens only online, for a photo id with no data loaded
            // yet.
            if (FormMain.CurrentNucleoNova.OnLine && NumeroPregunta < CurrentTest.Preguntas.Count && CurrentTest.Preguntas[NumeroPregunta].Foto != Guid.Empty && CurrentTest.Preguntas[NumeroPregunta].FotoData == null)
            {
                CacheWeb CurrentCache = new CacheWeb();
                string Url = BaseWS.Server + "/Foto.aspx?Id=" + CurrentTest.Preguntas[NumeroPregunta].Foto;
                CurrentCache.Carga(Url);
            }

            this.EstadoBotonAyuda();

            
        }

        private void RellenaPregunta()
        {
            Pregunta PreguntaSel = CurrentTest.Preguntas[NumeroPregunta - 1];

            // Removes the previous question's image view, recycling it first when it is an
            // ImagenWeb.
            ImageView ivc = this.LayoutImagen.FindViewById(Resource.Id.Imagen) as ImageView;
            ImagenWeb MiBase= ivc as ImagenWeb;
            MiBase?.Reciclar();
            this.LayoutImagen.RemoveView(ivc);

            // A new image view is added only when the question has a photo id.
            if (PreguntaSel.Foto != Guid.Empty)
            {
                ImageView myImage = AnadirIU.Imagen(PreguntaSel, NumeroPregunta);
                myImage.Click += MyImage_Click;
                this.LayoutImagen.AddView(myImage);
            }
            (this.LayoutPregunta.FindViewById(Resource.Id.TextoPregunta) as TextView).Text = PreguntaSel.TextoPregunta;
            (this.LayoutPregunta.FindViewById(Resource.Id.LayoutRespuesta1) as LinearLayout).Visibility = ViewStates.Gone;
            (this.LayoutPregunta.FindViewById(Resource.Id.LayoutRespuesta2) as LinearLayout).Visibility = ViewStates.Gone;
            (this.LayoutPregunta.FindViewById(Resource.Id.LayoutRespuesta3) as LinearLayout).Visibility = ViewStates.Gone;
            (this.LayoutPregunta.FindViewById(Resource.Id.LayoutRespuesta4) as LinearLayout).Visibility = ViewStates.Gone;

            // i is the 1-based answer number; it picks the row ids and asks Estado for the button
            // state. Rows beyond the answer count stay hidden.
            int i = 0;

            // Rebuilt on each redraw so Boton_Click restyles exactly the buttons now shown.
            PreguntaSel.Botones.Clear();
            foreach (Respuesta item in PreguntaSel.Respuestas)
            {
                i++;
                int Layout = 0, Boton = 0, Textos = 0;
                switch (i)
                {
                    case 1: Layout = Resource.Id.LayoutRespuesta1; Boton = Resource.Id.Boton1; Textos = Resource.Id.TextoRespuesta1; break;
                    case 2: Layout = Resource.Id.LayoutRespuesta2; Boton = Resource.Id.Boton2; Textos = Resource.Id.TextoRespuesta2; break;
                    case 3: Layout = Resource.Id.LayoutRespuesta3; Boton = Resource.Id.Boton3; Textos = Resource.Id.TextoRespuesta3; break;
                    case 4: Layout = Resource.Id.LayoutRespuesta4; Boton = Resource.Id.Boton4; Textos = Resource.Id.TextoRespuesta4; break;
                }

                View itemView = (this.LayoutPregunta.FindViewById(Layout) as LinearLayout);
                itemView.Visibility = ViewStates.Visible;
                Button boton = itemView.FindViewById(Boton) as Button;
                AnadirIU.CambiaBoton(boton, PreguntaSel.Estado(i));
                // The same button views are reused for every question, so removing the handler
                // first keeps it attached only once.
                boton.Click -= Boton_Click;
                boton.Click += Boton_Click;
                PreguntaSel.Botones.Add(boton);
                (itemView.FindViewById(Textos) as TextView).Text = item.Texto;

            }
            this.LayoutPregunta.Visibility = ViewStates.Visible;



        }
        private void Boton_Click(object sender, EventArgs e)
        {
            Button btn = (Button)sender;
            Pregunta PreguntaSel = CurrentTest.Preguntas[NumeroPregunta - 1];
            // Each button's Tag holds its answer number as a string.
            int i = Convert.ToInt32((string)btn.Tag);
            // Tapping a locked question, or the answer already chosen, moves on to the next
            // question instead of changing the answer.
            if (PreguntaSel.Bloquedo || (PreguntaSel.Respondio == i))
            {
                SiguientePregunta();
                return;
            }
            PreguntaSel.Respondio = Convert.ToInt32((string)btn.Tag);
            // After a new answer, every shown button is restyled, so the previously chosen one is
            // redrawn too.
            for (int ib = 0; ib < PreguntaSel.Botones.Count; ib++)
            {
                Button aux = (Button)PreguntaSel.Botones[ib];
                AnadirIU.CambiaBoton(aux, PreguntaSel.Estado(Convert.ToInt32((string)aux.Tag)));
            }
        }

        private void MyImage_Click(object sender, EventArgs e)
        {
            ImageView img = (ImageView)sender;
            Intent OIntent = new Intent(this, typeof(FormImagen));
            // The image's Tag is read as an int position and passed on.
            OIntent.PutExtra("Posicion", (int)img.Tag);
            this.StartActivity(OIntent);
        }

        private void TimerReloj_Tick(Object state)
        {

            // Runs on a thread-pool thread; only the text update goes to the UI thread. Example:
            // 125 seconds gives 2 minutes and 5 seconds, shown as 02:05; past 99 minutes the
            // minute part just grows wider.
            SegTracurridos++;
            int MinTrans = SegTracurridos / 60;
            int SegTrans = SegTracurridos - (MinTrans * 60);
            string MinSeg = (MinTrans.ToString().PadLeft(2, '0') + ":" + SegTrans.ToString().PadLeft(2, '0'));
            this.RunOnUiThread(() =>
            {
                this.Tiempo.Text = MinSeg;
            });
        }

        private void EstadoBotonAyuda()
        {
            // NumeroPregunta is 0 before the data loads, when there is no question to check.
            if (NumeroPregunta != 0)
            {
                this.BtnAyudaPregunta.Enabled = CurrentTest.Preguntas[NumeroPregunta - 1].TieneAyuda;
            }
        }

        bool GestureDetector.IOnGestureListener.OnDown(MotionEvent e)
        {
            return false;
        }

        bool GestureDetector.IOnGestureListener.OnFling(MotionEvent e1, MotionEvent e2,float velocityX, float velocityY)
        {
            try
            {
                // A swipe counts when horizontal travel exceeds vertical, vertical drift is at
                // most 150, horizontal travel is over 150 and horizontal speed is over 200.
                // Example: dx -200, dy 40, vx -500 passes, and being leftward it goes to the next
                // question; rightward swipes go to the previous one.
                float diffY = e2.GetY() - e1.GetY();
                float diffX = e2.GetX() - e1.GetX();
                if (Math.Abs(diffX) > Math.Abs(diffY))
                {
                    if (Math.Abs(diffY) > SWIPE_MAX_OFF_PATH)
                        return false;
                    if ((Math.Abs(diffX) > SWIPE_MIN_DISTANCE)
                            && (Math.Abs(velocityX) > SWIPE_THRESHOLD_VELOCITY))
                    {
                        if (diffX > 0)
                            AnteriorPregunta();
                        else
                            SiguientePregunta();
                        
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Any exception is written to the console and the fling is reported as unhandled.
                Console.WriteLine(ex.Message);
            }


            return false;
        }

        void GestureDetector.IOnGestureListener.OnLongPress(MotionEvent e)
        {
            return;
        }

        /// <summary>
        /// The remaining listener callbacks do nothing and report events as unhandled.
        /// </summary>
        bool GestureDetector.IOnGestureListener.OnScroll(MotionEvent e1, MotionEvent e2, float distanceX, float distanceY)
        {
            return false;
        }

        void GestureDetector.IOnGestureListener.OnShowPress(MotionEvent e)
        {
            return;
        }

        bool GestureDetector.IOnGestureListener.OnSingleTapUp(MotionEvent e)
        {
            return false;
        }

        bool View.IOnTouchListener.OnTouch(View v, MotionEvent e)
        {
            // Same routing as OnTouchEvent, applied to the question scroll view; a true result
            // stops that view's own handling of the event.
            return !gestureDetector.OnTouchEvent(e) && base.OnTouchEvent(e);
        }

    }

}
