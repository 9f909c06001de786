/*
 * Builds the shared NucleoNova from the device's id, OS version, make, model and app version, then
 * drives every load through Cargar, which shows the wait dialog, arms the sending of pending
 * results and starts CargaDatos. The answer comes to DatosCargados, which hands it with
 * RunOnUiThread to UiThreadDatosCargados. That method closes the dialog, checks for errors, fills
 * the labels and shows or hides the buttons. Login, password change, registration and licence
 * check each use their own service object in the same order: ShowWait, a DatosCargados handler run
 * on the UI thread, then CargaDatos.
 */
using System;
using Android.App;
using Android.Content;
using Android.Content.PM;
using Android.OS;
using Android.Provider;
using Android.Text;
using Android.Views;
using Android.Widget;
using NucleoNovaSmartPhone;
using NucleoNovaSmartPhone.Utils;

namespace NovaSmartPhone.Android
{
    /// <summary>
    /// The main screen: builds the NucleoNova every screen works on, shows the student's state
    /// once it has loaded and opens the other screens.
    /// </summary>
    [Activity(Label = "Nova SmartPhone", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormMain : NovaActivity
    {
        #region Variables locales
        /// <summary>
        /// Static so the other screens work on the same instance. It is replaced each time this
        /// screen's OnCreate runs.
        /// </summary>
        public static NucleoNova CurrentNucleoNova;
        /// <summary>
        /// Set by every Cargar and cleared by the first UiThreadDatosCargados after it, so pending
        /// results are sent at most once per load.
        /// </summary>
        private bool EnviarPendientes;
        #endregion

        #region Constructores y menus
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Main);
            AddReciclar();
            RedimensionLayout((RelativeLayout)FindViewById(Resource.Id.Principal));

            // Both choice screens are followed by a new load, in OnActivityResult.
            FindViewById(Resource.Id.BtnPrueba).Click += delegate { StartActivityForResult(new Intent(this, typeof(FormSeleccionPrueba)), Resource.Layout.MailList); };
            FindViewById(Resource.Id.BtnIdioma).Click += delegate { StartActivityForResult(new Intent(this, typeof(FormSeleccionIdioma)), Resource.Layout.MailList); };
            // Each selector kind goes to FormSelector as an int extra.
            FindViewById(Resource.Id.BtnAleatorias).Click += delegate { AbreSelector(TipoSelector.Aleatorio); };
            // Offline only the downloaded collections can be read, so families are skipped.
            FindViewById(Resource.Id.BtnColeccion).Click += delegate { AbreSelector(CurrentNucleoNova.TieneFamilia && CurrentNucleoNova.OnLine ? TipoSelector.Familia : TipoSelector.Coleccion); };
            FindViewById(Resource.Id.BtnErrores).Click += delegate { AbreSelector(TipoSelector.Errores); };
            FindViewById(Resource.Id.BtnRepaso).Click += delegate { AbreSelector(TipoSelector.Repaso); };
            FindViewById(Resource.Id.BtnLogin).Click += BtnLogin_Click;
            FindViewById(Resource.Id.BtnCambiaContra).Click += BtnCambiaContra_Click;
            FindViewById(Resource.Id.BtnRegistrar).Click += BtnRegistrar_Click;
            FindViewById(Resource.Id.BtnComprobar).Click += BtnComprobar_Click;
            FindViewById(Resource.Id.BtnDescarga).Click += delegate
            {
                // Only the Sí button starts Descarga. No has a null handler, so it only closes the
                // question.
                Comun.ShowPregunta(string.Format(Literales.IniciarDescarga, CurrentNucleoNova.SelectedText), Literales.CompartirTitulo, delegate { Descarga(); }, null);
            };

            // Flags 0 are enough here, because only the version code and version name are read.
            PackageInfo Info = PackageManager.GetPackageInfo(PackageName, 0);
            // The Android id from the secure settings is passed as the device's id.
            Dispositivo mDispositivo = new Dispositivo(Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId), SO.Android,
                Build.VERSION.Release, Build.Manufacturer, Build.Model, Info.VersionCode, Info.VersionName);
            CurrentNucleoNova = new NucleoNova(mDispositivo, new AndroidStorage());
            // With GeneraExcepcion off, TratamientoExcepcion stores the error in LastEx instead of
            // throwing it. DatosCargados and TratamientoExcepcionComunicaciones read that value.
            CurrentNucleoNova.GeneraExcepcion = false;
            // Subscribed before Cargar so that the first answer reaches the handler.
            CurrentNucleoNova.DatosCargados += DatosCargados;
            Cargar();

            MantenimientoProgramado mMantenimiento = new MantenimientoProgramado();
            // The message is shown only when textoMantenimiento is not null. It is posted with
            // RunOnUiThread, as every other callback here is.
            mMantenimiento.DatosCargados += delegate
            {
                if (mMantenimiento.textoMantenimiento != null)
                    RunOnUiThread(() => Comun.ShowMessage(mMantenimiento.textoMantenimiento, "mantenimiento programado"));
            };
            mMantenimiento.CargaDatos();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            // Runs after every return from the two choice screens, whatever requestCode and
            // resultCode hold, so the labels reflect the new prueba or language.
            Cargar();
        }
        #endregion

        #region Funciones
        private void Cargar()
        {
            Comun.ShowWait();
            // Set before CargaDatos, so the answer to this load is the one that sends pending
            // results.
            EnviarPendientes = true;
            CurrentNucleoNova.CargaDatos();
        }

        private string Texto(int Id)
        {
            // The id must belong to a TextView, or an EditText, which is one; any other view makes
            // the cast throw.
            return ((TextView)FindViewById(Id)).Text;
        }

        private void AbreSelector(TipoSelector mTipoSelector)
        {
            Intent OIntent = new Intent(this, typeof(FormSelector));
            OIntent.PutExtra("TipoSelector", (int)mTipoSelector);
            StartActivity(OIntent);
        }

        private void DatosCargados(object sender, EventArgs e)
        {
            // A failed load with a download at hand goes on with the saved copy, which raises
            // DatosCargados again.
            if (CurrentNucleoNova.LastEx != null && CurrentNucleoNova.OffLineDisponible)
                return;
            // Views may only be touched on the UI thread, so the work is posted there.
            RunOnUiThread(UiThreadDatosCargados);
        }

        private void UiThreadDatosCargados()
        {
            Comun.ShowWaitClose();
            // On error the labels keep their earlier values, and
            // TratamientoExcepcionComunicaciones has already shown the message or the question
            // that offers a retry.
            if (!TratamientoExcepcionComunicaciones(CurrentNucleoNova))
                return;

            ((TextView)FindViewById(Resource.Id.lbPrueba)).Text = CurrentNucleoNova.SelectedText;
            ((TextView)FindViewById(Resource.Id.lbConexion)).Text = CurrentNucleoNova.OnLine ? "conectado" : Literales.EntradaModoOffLine;
            ((TextView)FindViewById(Resource.Id.lbErrores)).Text = CurrentNucleoNova.nErrores;
            ((TextView)FindViewById(Resource.Id.lbLicencia)).TextFormatted = Html.FromHtml(CurrentNucleoNova.TextoLicencia);
            ((TextView)FindViewById(Resource.Id.lbLicenciaPruebas)).TextFormatted = Html.FromHtml(CurrentNucleoNova.TextoLicenciaPruebas);
            ((TextView)FindViewById(Resource.Id.lbDescarga)).TextFormatted = Html.FromHtml(CurrentNucleoNova.TextoDescarga);
            // Offline the service is not there for languages, random tests, errors or review.
            Visible(Resource.Id.BtnIdioma, CurrentNucleoNova.TieneIdiomas && CurrentNucleoNova.OnLine);
            Visible(Resource.Id.BtnAleatorias, CurrentNucleoNova.BotonAleatorias);
            Visible(Resource.Id.BtnErrores, CurrentNucleoNova.HayErrores);
            Visible(Resource.Id.BtnRepaso, CurrentNucleoNova.OnLine);
            ((TextView)FindViewById(Resource.Id.lbLogin)).Text = CurrentNucleoNova.mDatosLogin != null ? CurrentNucleoNova.mDatosLogin.NombreCompleto : Literales.TextoLogin;
            // The password-change fields appear only while mDatosLogin is set, which is after a
            // login.
            Visible(Resource.Id.LayoutCambiaContra, CurrentNucleoNova.mDatosLogin != null);

            // Results finished offline are sent once a load reaches the service.
            if (EnviarPendientes && CurrentNucleoNova.OnLine)
                CurrentNucleoNova.TestFinalizadosPendientes();
            // Cleared even when offline, so results that are still pending wait for the next
            // Cargar that comes back online.
            EnviarPendientes = false;

            // Offline the saved copy would bring back the notification already shown.
            WS.AcionesNotificacion Accion = CurrentNucleoNova.AcionNotificacion;
            // Accion is copied into a local before the dialog opens. The button handler then acts
            // on this value, although NotificacionRealizada runs right after Show, before the user
            // presses anything.
            if (Accion != WS.AcionesNotificacion.NoNotificar && CurrentNucleoNova.OnLine)
            {
                // Tienda opens the app's store page through the market scheme with PackageName,
                // and Cerrar finishes this screen. Any other action only closes the dialog.
                new AlertDialog.Builder(this).SetTitle(Literales.CompartirTitulo).SetMessage(CurrentNucleoNova.TextoNotificacion).SetPositiveButton("Aceptar", delegate
                {
                    if (Accion == WS.AcionesNotificacion.Tienda)
                        StartActivity(new Intent(Intent.ActionView, global::Android.Net.Uri.Parse("market://details?id=" + PackageName)));
                    if (Accion == WS.AcionesNotificacion.Cerrar)
                        Finish();
                }).Show();
                // Called as soon as the dialog is shown, not when it is accepted.
                CurrentNucleoNova.NotificacionRealizada();
            }

            // A nova: or novasn: link that started the app opens its test, once.
            if (SplashActivity.DataArranque != null)
            {
                string sId = SplashActivity.DataArranque.SchemeSpecificPart.TrimStart('/');
                // Cleared before TestDirecto runs, so a later load does not try the link again
                // even when the call throws.
                SplashActivity.DataArranque = null;
                try
                {
                    // No value opens nothing. Passing false skips the licence check on the item,
                    // and any exception is reported with the no-licence message.
                    Guid? Id = CurrentNucleoNova.TestDirecto(sId);
                    if (Id.HasValue)
                        LanzadorSelector(new Selector(CurrentNucleoNova) { TipoSelector = TipoSelector.TestColeccion }, Id.Value, false);
                }
                catch (Exception)
                {
                    Comun.ShowMessage(Literales.NoLicencia);
                }
            }
        }

        private void BtnLogin_Click(object sender, EventArgs e)
        {
            Login mLogin = new Login(CurrentNucleoNova) { GeneraExcepcion = false, mTipoNovaLogin = CurrentNucleoNova.mTipoNovaLogin };
            mLogin.Autoescuela = Texto(Resource.Id.txtAutoescuela);
            mLogin.Usuario = Texto(Resource.Id.txtUsuario);
            mLogin.Password = Texto(Resource.Id.txtPassword);
            mLogin.DatosCargados += delegate
            {
                RunOnUiThread(() =>
                {
                    Comun.ShowWaitClose();
                    if (!TratamientoExcepcionComunicaciones(mLogin))
                        return;
                    // A non-empty Warning is shown and stops here, so no reload takes place.
                    if (mLogin.Warning != string.Empty)
                    {
                        Comun.ShowMessage(mLogin.Warning);
                        return;
                    }
                    // The main data is loaded again with the student's BBDD and id.
                    CurrentNucleoNova.mDatosLogin.Password = mLogin.Password;
                    Cargar();
                });
            };
            Comun.ShowWait();
            mLogin.CargaDatos();
        }

        private void BtnCambiaContra_Click(object sender, EventArgs e)
        {
            LoginCambiaContra mCambiaContra = new LoginCambiaContra(CurrentNucleoNova) { GeneraExcepcion = false, mTipoNovaLogin = CurrentNucleoNova.mTipoNovaLogin };
            mCambiaContra.Nueva = Texto(Resource.Id.txtNueva);
            mCambiaContra.Nueva2 = Texto(Resource.Id.txtNueva2);
            mCambiaContra.DatosCargados += delegate
            {
                RunOnUiThread(() =>
                {
                    Comun.ShowWaitClose();
                    if (!TratamientoExcepcionComunicaciones(mCambiaContra))
                        return;
                    // Only after an answer with no error does mDatosLogin take the new password.
                    CurrentNucleoNova.mDatosLogin.Password = mCambiaContra.Nueva;
                    Comun.ShowMessage("Contraseña cambiada");
                });
            };
            Comun.ShowWait();
            mCambiaContra.CargaDatos();
        }

        private void BtnRegistrar_Click(object sender, EventArgs e)
        {
            // Unlike the login, Registrar is built without the NucleoNova. It sends only the
            // licence typed in txtLicencia.
            Registrar mRegistrar = new Registrar { GeneraExcepcion = false, Licencia = Texto(Resource.Id.txtLicencia) };
            mRegistrar.DatosCargados += delegate
            {
                RunOnUiThread(() =>
                {
                    Comun.ShowWaitClose();
                    if (!TratamientoExcepcionComunicaciones(mRegistrar))
                        return;
                    // An empty answer is a move to HostRedireccion, where the data is loaded again.
                    if (mRegistrar.Resultado == string.Empty)
                        Cargar();
                    else
                        Comun.ShowMessage(mRegistrar.Resultado);
                });
            };
            Comun.ShowWait();
            mRegistrar.CargaDatos();
        }

        private void BtnComprobar_Click(object sender, EventArgs e)
        {
            CompruebaLicenciaNova mComprueba = new CompruebaLicenciaNova { GeneraExcepcion = false, mTipoNovaLogin = CurrentNucleoNova.mTipoNovaLogin };
            mComprueba.Autoescuela = CurrentNucleoNova.Autoescuela;
            // Reads the same txtLicencia field as the registration, paired with the NucleoNova's
            // Autoescuela.
            mComprueba.SN = Texto(Resource.Id.txtLicencia);
            mComprueba.DatosCargados += delegate
            {
                RunOnUiThread(() =>
                {
                    Comun.ShowWaitClose();
                    // The result appears only when the call had no error.
                    if (TratamientoExcepcionComunicaciones(mComprueba))
                        Comun.ShowMessage(mComprueba.Resultado);
                });
            };
            Comun.ShowWait();
            mComprueba.CargaDatos();
        }

        private void Descarga()
        {
            // Removing the handler before adding it keeps repeated downloads from subscribing
            // EventoProgreso twice. Removing a handler that is not there does nothing.
            CurrentNucleoNova.DescargaTest.EventoProgreso -= EventoProgreso;
            CurrentNucleoNova.DescargaTest.EventoProgreso += EventoProgreso;
            CurrentNucleoNova.DescargaTest.Descarga();
        }

        /// <summary>
        /// Raised on the thread of each answer; a message marks the end of the download.
        /// </summary>
        private void EventoProgreso(object sender, EventArgs e)
        {
            // Progreso and Mensaje are read here on the answer's thread and captured, so the label
            // shows this event's values.
            DescargaTest mDescarga = CurrentNucleoNova.DescargaTest;
            string Progreso = "descargando " + mDescarga.Progreso + " de " + mDescarga.Maximum;
            string Mensaje = mDescarga.MensajeUsuario;
            RunOnUiThread(() =>
            {
                ((TextView)FindViewById(Resource.Id.lbProgreso)).Text = Mensaje != string.Empty ? Mensaje : Progreso;
                ((TextView)FindViewById(Resource.Id.lbDescarga)).TextFormatted = Html.FromHtml(CurrentNucleoNova.TextoDescarga);
            });
        }

        private void Visible(int Id, bool Valor)
        {
            // Gone rather than Invisible, so a hidden button takes up no space in the layout.
            FindViewById(Id).Visibility = Valor ? ViewStates.Visible : ViewStates.Gone;
        }
        #endregion
    }
}
