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
        public static NucleoNova CurrentNucleoNova;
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
            FindViewById(Resource.Id.BtnAleatorias).Click += delegate { AbreSelector(TipoSelector.Aleatorio); };
            // Offline only the downloaded collections can be read, so families are skipped.
            FindViewById(Resource.Id.BtnColeccion).Click += delegate { AbreSelector(CurrentNucleoNova.TieneFamilia && CurrentNucleoNova.OnLine ? TipoSelector.Familia : TipoSelector.Coleccion); };
            FindViewById(Resource.Id.BtnErrores).Click += delegate { AbreSelector(TipoSelector.Errores); };
            FindViewById(Resource.Id.BtnRepaso).Click += delegate { AbreSelector(TipoSelector.Repaso); };

            PackageInfo Info = PackageManager.GetPackageInfo(PackageName, 0);
            Dispositivo mDispositivo = new Dispositivo(Settings.Secure.GetString(ContentResolver, Settings.Secure.AndroidId), SO.Android,
                Build.VERSION.Release, Build.Manufacturer, Build.Model, Info.VersionCode, Info.VersionName);
            CurrentNucleoNova = new NucleoNova(mDispositivo, new AndroidStorage());
            CurrentNucleoNova.GeneraExcepcion = false;
            CurrentNucleoNova.DatosCargados += DatosCargados;
            Cargar();
        }

        protected override void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
            base.OnActivityResult(requestCode, resultCode, data);
            Cargar();
        }
        #endregion

        #region Funciones
        private void Cargar()
        {
            Comun.ShowWait();
            CurrentNucleoNova.CargaDatos();
        }

        private void AbreSelector(TipoSelector mTipoSelector)
        {
            Intent OIntent = new Intent(this, typeof(FormSelector));
            OIntent.PutExtra("TipoSelector", (int)mTipoSelector);
            StartActivity(OIntent);
        }

        private void DatosCargados(object sender, EventArgs e)
        {
            RunOnUiThread(UiThreadDatosCargados);
        }

        private void UiThreadDatosCargados()
        {
            Comun.ShowWaitClose();
            // A failed load with a download at hand goes on with the saved copy, which raises
            // DatosCargados again.
            if (CurrentNucleoNova.LastEx != null && CurrentNucleoNova.OffLineDisponible)
                return;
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
        }

        private void Visible(int Id, bool Valor)
        {
            FindViewById(Id).Visibility = Valor ? ViewStates.Visible : ViewStates.Gone;
        }
        #endregion
    }
}
