/*
 * Launcher entry point, also opened for links with the nova and novasn schemes. It hooks Android's
 * unhandled-exception event for logging, starts FormMain and keeps the launching intent's data Uri
 * in the static DataArranque. NoHistory drops this activity from the back stack once it is left.
 */
namespace NovaSmartPhone.Android
{
    using System;
    using global::Android.App;
    using global::Android.Content;
    using global::Android.Net;
    using global::Android.OS;
    using global::Android.Runtime;

    [Activity(MainLauncher = true, NoHistory = true, Theme = "@style/Theme.Splash", Label = "Nova SmartPhone")]
    [IntentFilter(new[] { global::Android.Content.Intent.ActionView }, DataScheme = "nova", Categories = new[] { global::Android.Content.Intent.CategoryDefault, global::Android.Content.Intent.CategoryBrowsable })]
    [IntentFilter(new[] { global::Android.Content.Intent.ActionView }, DataScheme = "novasn", Categories = new[] { global::Android.Content.Intent.CategoryDefault, global::Android.Content.Intent.CategoryBrowsable })]
    public class SplashActivity : Activity
    {
        public static global::Android.Net.Uri DataArranque;

        protected override void OnCreate(Bundle bundle)
        {
            global::Android.Runtime.AndroidEnvironment.UnhandledExceptionRaiser += this.AndroidEnvironment_UnhandledExceptionRaiser;
            base.OnCreate(bundle);

            this.StartActivity(typeof(FormMain));
            // StartActivity only queues the launch, so this runs before FormMain is created; Data
            // is null for a plain launcher start.
            DataArranque = this.Intent.Data;
        }

        public void AndroidEnvironment_UnhandledExceptionRaiser(object sender, global::Android.Runtime.RaiseThrowableEventArgs e)
        {
            // Each unhandled exception goes to the device log and to the core's error log.
            this.LogExcepcion(e.Exception);
            FormMain.CurrentNucleoNova.LogErrores(e.Exception);
        }

        /// <summary>
        /// Logs the excepcion.
        /// </summary>
        /// <param name="e">The e.</param>
        private void LogExcepcion(Exception e)
        {
            global::Android.Util.Log.Error("NovaSmartPhone", "Message: " + e.Message);
            global::Android.Util.Log.Error("NovaSmartPhone", "Source: " + e.Source);
            global::Android.Util.Log.Error("NovaSmartPhone", "StackTrace: " + e.StackTrace);

            // Recurses through inner exceptions, each preceded by a separator line, all under the
            // same log tag.
            if (e.InnerException != null)
            {
                global::Android.Util.Log.Error("NovaSmartPhone", "-----InnerException");
                this.LogExcepcion(e.InnerException);
            }
        }

        public void CurrentDomain_UnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
        }
    }

}
