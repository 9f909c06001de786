/*
 * Opens the alert, question and progress dialogs and the share intents the screens use, each
 * against NovaActivity.CurrentActivity, so it appears over whichever screen last ran OnCreate or
 * OnResume. A single progress dialog is held in the static Espera field. ShowWait closes any
 * earlier one before opening its own, and ShowWaitClose dismisses and forgets it, so the paired
 * calls around each load do not stack spinners. The Facebook and Twitter shares build a web
 * address and pass it to Abrir, which opens it with a view intent.
 */
using System;
using Android.App;
using Android.Content;
using NucleoNovaSmartPhone.Utils;

namespace NovaSmartPhone.Android
{
    /// <summary>
    /// Dialogs, sharing and answer letters shared by the screens; dialogs open over
    /// NovaActivity.CurrentActivity.
    /// </summary>
    public static class Comun
    {
        /// <summary>
        /// The progress dialog on screen, or null. It is static so the callback of any screen can
        /// close the dialog that ShowWait opened.
        /// </summary>
        private static ProgressDialog Espera;

        public static void ShowWait()
        {
            // Closing first keeps two ShowWait calls in a row from leaving the earlier dialog open
            // with no reference left to dismiss it.
            ShowWaitClose();
            Espera = ProgressDialog.Show(NovaActivity.CurrentActivity, Literales.CompartirTitulo, "Espere, por favor...");
        }

        public static void ShowWaitClose()
        {
            Espera?.Dismiss();
            Espera = null;
        }

        public static void ShowMessage(string Texto)
        {
            ShowMessage(Texto, Literales.CompartirTitulo);
        }

        public static void ShowMessage(string Texto, string Titulo)
        {
            // With a null click handler the button only closes the dialog.
            new AlertDialog.Builder(NovaActivity.CurrentActivity).SetTitle(Titulo).SetMessage(Texto).SetPositiveButton("Aceptar", (EventHandler<DialogClickEventArgs>)null).Show();
        }

        /// <summary>
        /// Si or No runs when its button is pressed; either may be null.
        /// </summary>
        public static void ShowPregunta(string Texto, string Titulo, EventHandler Si, EventHandler No)
        {
            new AlertDialog.Builder(NovaActivity.CurrentActivity).SetTitle(Titulo).SetMessage(Texto)
                .SetPositiveButton("Sí", (s, e) => Si?.Invoke(s, e))
                .SetNegativeButton("No", (s, e) => No?.Invoke(s, e)).Show();
        }

        public static void Compartir(string Titulo, string Texto)
        {
            Intent OIntent = new Intent(Intent.ActionSend);
            OIntent.SetType("text/plain");
            OIntent.PutExtra(Intent.ExtraSubject, Titulo);
            OIntent.PutExtra(Intent.ExtraText, Texto);
            NovaActivity.CurrentActivity.StartActivity(Intent.CreateChooser(OIntent, Titulo));
        }

        /// <summary>
        /// Facebook and Twitter share the text with the app's link from Literales.CompartirCuerpo.
        /// </summary>
        public static void CompartirFacebook(string Titulo, string Texto)
        {
            // Index 1 of what TextoMasLink returns is used as the link. The link and the text are
            // both escaped because they go into the query string.
            Abrir("https://www.facebook.com/sharer/sharer.php?u=" + Uri.EscapeDataString(Literales.TextoMasLink(Literales.CompartirCuerpo)[1]) + "&quote=" + Uri.EscapeDataString(Texto));
        }

        public static void CompartirTwitter(string Titulo, string Texto)
        {
            Abrir("https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(Texto) + "&url=" + Uri.EscapeDataString(Literales.TextoMasLink(Literales.CompartirCuerpo)[1]));
        }

        private static void Abrir(string Url)
        {
            NovaActivity.CurrentActivity.StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse(Url)));
        }

        /// <summary>
        /// The answer's letter, e.g. 1 gives "A".
        /// </summary>
        public static string LetraTest(int nRespuesta)
        {
            return ((char)('A' + nRespuesta - 1)).ToString();
        }
    }
}
