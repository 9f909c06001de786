/*
 * Shows the help of one question, taken from the static FormTest.CurrentTest, which must already
 * be set when this screen starts. Every help entry becomes its text, then its book and page, with
 * a blank line between entries.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using NucleoNovaSmartPhone;

namespace NovaSmartPhone.Android
{
    /// <summary>
    /// The help of the question at the 0-based "Posicion" of FormTest's test: each text with its
    /// book and page.
    /// </summary>
    [Activity(Label = "Nova SmartPhone", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormAyuda : NovaActivity
    {
        protected override void OnCreate(Bundle bundle)
        {
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Ayuda);
            AddReciclar();
            RedimensionLayout((RelativeLayout)FindViewById(Resource.Id.Principal));

            Pregunta mPregunta = FormTest.CurrentTest.Preguntas[Intent.Extras.GetInt("Posicion")];
            string Texto = "";
            foreach (Ayuda item in mPregunta.Ayudas)
            {
                // Concadena adds the blank line only once Texto holds something, so the first
                // entry has no gap before it. A question with no help leaves the view empty.
                NucleoNovaSmartPhone.Comun.Concadena(ref Texto, item.Texto + "\n" + item.Libro + ", " + item.Pagina, "\n\n");
            }
            ((TextView)FindViewById(Resource.Id.TextoAyuda)).Text = Texto;
        }
    }
}
