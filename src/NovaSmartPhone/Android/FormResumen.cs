/*
 * Shows the end-of-test screen for FormTest.CurrentTest or, when the "Resumen" extra is true, only
 * a grid of numbered question buttons. In full mode it fills the score fields, colours the verdict
 * and wires three share buttons. Each share button starts ResultadoCompartir and waits for
 * ResultadoCompartirCargado to hand back the text to share. Grid buttons get their colours from
 * the answer state through ColorPregunta and ColorTextoPregunta. The activity ends with a result
 * the caller reads: Ok with a 1-based "Posicion", Ok with "Finalizado" true, or Canceled.
 */
using System;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using NucleoNovaSmartPhone;
using Android.Graphics;

namespace NovaSmartPhone.Android
{
    [Activity(Label = "Nova SmartPhone", NoHistory = false, ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormResumen : NovaActivity
    {
        #region Controles
        private LinearLayout LayoutResultado;
        private LinearLayout LayoutBotones;
        private TableLayout LayoutPreguntas;
        private LinearLayout BtlCompartir;
        private LinearLayout BtlFacebook;
        private LinearLayout BtlTwitter;

        public static NucleoNovaSmartPhone.Selector CurrentSelector;
        /// <summary>
        /// True when the screen was opened only to show the question grid. It is read from the
        /// intent in OnCreate and checked again in OnKeyDown.
        /// </summary>
        private bool Resumen;
        #endregion

        #region Constructores y menus
        protected override void OnCreate(Bundle bundle)
        {
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Resumen);
            AddReciclar();
            // A missing extra gives false, which selects the full result screen.
            Resumen = Intent.Extras.GetBoolean("Resumen", false);
            RelativeLayout rl_Principal = (RelativeLayout)FindViewById(Resource.Id.Principal);
            RedimensionLayout(rl_Principal);

            ((TextView)FindViewById(Resource.Id.Cabecera2)).Text = FormTest.CurrentTest.Nombre;
            LayoutResultado = (LinearLayout)FindViewById(Resource.Id.LayoutResultado);
            LayoutPreguntas = (TableLayout)FindViewById(Resource.Id.LayoutPreguntas);
            LayoutBotones = (LinearLayout)FindViewById(Resource.Id.LayoutBotones);

            // Summary mode hides the result and button panels and sets the scroll view's bottom
            // margin to 0, so the grid's scroll area reaches the bottom of the screen.
            if (Resumen)
            {
                LayoutResultado.Visibility = ViewStates.Gone;
                LayoutBotones.Visibility = ViewStates.Gone;
                ScrollView sw = (ScrollView)FindViewById(Resource.Id.SCSeleccion);
                ViewGroup.MarginLayoutParams param = sw?.LayoutParameters as ViewGroup.MarginLayoutParams;
                param.BottomMargin = 0;
            }
            else
            {
                BtlCompartir = (LinearLayout)FindViewById(Resource.Id.BtlCompartir);
                BtlFacebook = (LinearLayout)FindViewById(Resource.Id.BtlFacebook);
                BtlTwitter = (LinearLayout)FindViewById(Resource.Id.BtlTwitter);
                // The three share buttons all run the same sequence: show the wait indicator, call
                // LimpiaResultadoCompartirCargado, attach a handler to ResultadoCompartirCargado,
                // then call ResultadoCompartir. The handler is attached before the call, so a
                // listener is in place however soon the event is raised. The handler closes the
                // wait indicator and passes the sender's string form as the text to share.
                BtlCompartir.Click += delegate {
                    Comun.ShowWait();
                    FormTest.CurrentTest.LimpiaResultadoCompartirCargado();
                    FormTest.CurrentTest.ResultadoCompartirCargado += delegate (object s, EventArgs e)
                    {
                        Comun.ShowWaitClose();
                        // With a null sender the wait indicator is still closed, but nothing is
                        // shared.
                        if (s != null)
                            RunOnUiThread(() =>
                            {
                                // The share call goes through RunOnUiThread because the handler
                                // runs on whatever thread raises the event.
                                Comun.Compartir("Nova SmartPhone", s.ToString());
                            });
                    };
                    FormTest.CurrentTest.ResultadoCompartir();
                };
                BtlFacebook.Click += delegate {
                    Comun.ShowWait();
                    FormTest.CurrentTest.LimpiaResultadoCompartirCargado();
                    FormTest.CurrentTest.ResultadoCompartirCargado += delegate (object s, EventArgs e)
                    {
                        Comun.ShowWaitClose();
                        if (s != null)
                            RunOnUiThread(() =>
                            {
                                Comun.CompartirFacebook("Nova SmartPhone", s.ToString());
                            });
                    };
                    FormTest.CurrentTest.ResultadoCompartir();
                };
                BtlTwitter.Click += delegate {
                    Comun.ShowWait();
                    FormTest.CurrentTest.LimpiaResultadoCompartirCargado();
                    FormTest.CurrentTest.ResultadoCompartirCargado += delegate (object s, EventArgs e)
                    {
                        Comun.ShowWaitClose();
                        if (s != null)
                            RunOnUiThread(() =>
                            {
                                Comun.CompartirTwitter("Nova SmartPhone", s.ToString());
                            });
                    };
                    FormTest.CurrentTest.ResultadoCompartir();
                };

                ((TextView)FindViewById(Resource.Id.ResponseText)).Text = FormTest.CurrentTest.TextoResultado;
                // The verdict colour depends only on Aprobado, not on the score fields filled
                // below.
                if (FormTest.CurrentTest.Aprobado)
                {
                    ((TextView)FindViewById(Resource.Id.ResponseText)).SetTextColor(Color.Green);
                }
                else
                {
                    ((TextView)FindViewById(Resource.Id.ResponseText)).SetTextColor(Color.Red);
                }

                ((TextView)FindViewById(Resource.Id.ResponseA)).Text = FormTest.CurrentTest.Acertadas.ToString();
                ((TextView)FindViewById(Resource.Id.ResponseF)).Text = FormTest.CurrentTest.Falladas.ToString();
                ((TextView)FindViewById(Resource.Id.ResponseNC)).Text = FormTest.CurrentTest.NoContestadas.ToString();
                ((TextView)FindViewById(Resource.Id.ResponseSecs)).Text = FormTest.CurrentTest.TiempoEmpleado;
                ((TextView)FindViewById(Resource.Id.ResponseMPTotal)).Text = FormTest.CurrentTest.PuntuacionAprobar.ToString();
                ((TextView)FindViewById(Resource.Id.ResponseMP)).Text = FormTest.CurrentTest.PuntuacionConseguida.ToString();

                ((Button)FindViewById(Resource.Id.BtlRepasar)).Click += Repasar_Click;
                ((Button)FindViewById(Resource.Id.BtlFinalizar)).Click += Finalizar_Click;
            }

            // The grid is rebuilt from scratch on every OnCreate, in both modes.
            LayoutPreguntas.RemoveAllViews();
            int height = PxToRl(42);
            int width = PxToRlH(42);
            int textSize = PxToRl(18);
            TableRow btlRow = null;

            // Buttons go five to a row. A new row starts whenever i is a multiple of 5, and the
            // previous row is added at that point. With 12 questions, rows are added at i = 5
            // (questions 1-5) and at i = 10 (questions 6-10), and the last row (11-12) is added
            // after the loop.
            for (int i = 0; i < FormTest.CurrentTest.nPreguntas; i++)
            {
                Pregunta pregunta = FormTest.CurrentTest.Preguntas[i];

                if ((i % 5) == 0)
                {
                    if (btlRow != null)
                        LayoutPreguntas.AddView(btlRow);
                    btlRow = new TableRow(this);
                    btlRow.SetGravity(GravityFlags.CenterHorizontal);
                }

                Button btnNumber = new Button(this);
                btnNumber.SetBackgroundResource(ColorPregunta(pregunta));
                btnNumber.SetTextColor(ColorTextoPregunta(pregunta));
                btnNumber.Text = (i + 1).ToString();
                // The same LayoutParams object is set on the button and later passed to AddView,
                // so margins set through the cast below reach the row. The cast works because
                // TableRow.LayoutParams derives from MarginLayoutParams.
                TableRow.LayoutParams p = new TableRow.LayoutParams(width, height);
                btnNumber.LayoutParameters = p;
                ViewGroup.MarginLayoutParams param = btnNumber.LayoutParameters as ViewGroup.MarginLayoutParams;
                param.BottomMargin = PxToRl(2);
                param.LeftMargin = PxToRlH(12);
                param.RightMargin = PxToRlH(12);
                param.TopMargin = PxToRl(2);

                // From question 100 onward the label has three digits and is drawn 10 px smaller
                // than textSize. For example, question 100 uses textSize - 10.
                if ((i + 1) < 100)
                {
                    btnNumber.SetTextSize(global::Android.Util.ComplexUnitType.Px, textSize);
                }
                else
                {
                    btnNumber.SetTextSize(global::Android.Util.ComplexUnitType.Px, (textSize - 10));
                }
                // The tag holds the 1-based number, which MyBoton_Click returns unchanged as
                // "Posicion".
                btnNumber.Tag = i+1;
                btnNumber.Click += MyBoton_Click;
                btlRow.AddView(btnNumber, p);
            }

            LayoutPreguntas.AddView(btlRow);
        }

        /// <summary>
        /// Returns the tapped question and closes. The caller gets the 1-based number, so the first
        /// question arrives as 1, not 0.
        /// </summary>
        private void MyBoton_Click(object sender, EventArgs e)
        {
            Button b = (Button)sender;
            Intent intent = new Intent();
            intent.PutExtra("Posicion", (int)b.Tag);
            SetResult(Result.Ok, intent);
            Finish();
        }

        private void Finalizar_Click(object sender, EventArgs e)
        {
            Intent intent = new Intent();
            intent.PutExtra("Finalizado", true);
            SetResult(Result.Ok, intent);
            Finish();
        }

        /// <summary>
        /// In full mode, Back acts like Finalizar and the key is consumed. In summary mode the
        /// default handling ends the activity without a result set here, so the caller sees
        /// Canceled.
        /// </summary>
        public override bool OnKeyDown(Keycode keyCode, KeyEvent evento)
        {
            if ((keyCode == Keycode.Back) && (!Resumen))
            {
                Finalizar_Click(null, null);
                return true;
            }
            else
                return base.OnKeyDown(keyCode, evento);
        }

        /// <summary>
        /// Canceled with no data is the result the caller tells apart from the two Ok results by
        /// its result code.
        /// </summary>
        private void Repasar_Click(object sender, EventArgs e)
        {
            SetResult(Result.Canceled);
            Finish();
        }

        /// <summary>
        /// Picks a button background from the answer state. A Respondio above 0 counts as answered;
        /// 0 or below keeps btn_off. In exam mode an answered question only shows as marked, so
        /// correctness is not shown. In other modes, Respondio equal to Correcta gives
        /// btn_acertado, and any other answer gives btn_fallado.
        /// </summary>
        public int ColorPregunta(Pregunta mPregunta)
        {
            int resultado = Resource.Drawable.btn_off;
            if (mPregunta.Respondio > 0)
            {
                if (FormTest.CurrentTest.ModoTest == ModoTest.Examen)
                {
                    resultado = Resource.Drawable.btn_marcado;
                }
                else
                {
                    if (mPregunta.Respondio == mPregunta.Correcta)
                    {
                        resultado = Resource.Drawable.btn_acertado;
                    }
                    else
                    {
                        resultado = Resource.Drawable.btn_fallado;
                    }
                }
            }
            return resultado;
        }

        /// <summary>
        /// Matches ColorPregunta: black only for a correct answer outside exam mode, and white in
        /// every other case, including unanswered and exam-mode questions.
        /// </summary>
        public Color ColorTextoPregunta(Pregunta mPregunta)
        {
            Color resultado = Color.White;
            if (mPregunta.Respondio > 0)
            {
                if (FormTest.CurrentTest.ModoTest == ModoTest.Examen)
                {
                    resultado = Color.White;
                }
                else
                {
                    if (mPregunta.Respondio == mPregunta.Correcta)
                    {
                        resultado = Color.Black;
                    }
                    else
                    {
                        resultado = Color.White;
                    }
                }
            }
            return resultado;
        }
        #endregion
    }
}
