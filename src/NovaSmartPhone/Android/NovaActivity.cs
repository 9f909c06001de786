using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Views;
using Android.Widget;
using NucleoNovaSmartPhone;
using NucleoNovaSmartPhone.Utils;

namespace NovaSmartPhone.Android
{
    /// <summary>
    /// Base of every screen: the current activity, sizes scaled from the 640 x 1136 design, and the
    /// handling of load errors and selector choices that the screens share.
    /// </summary>
    public class NovaActivity : Activity
    {
        #region Variables locales
        public static NovaActivity CurrentActivity;
        private static List<NovaActivity> Reciclables = new List<NovaActivity>();
        #endregion

        #region Constructores y menus
        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            CurrentActivity = this;
        }

        protected override void OnResume()
        {
            base.OnResume();
            CurrentActivity = this;
        }
        #endregion

        #region Recursos
        public void AddReciclar()
        {
            Reciclables.Add(this);
        }

        /// <summary>
        /// Lets go of the screens already closed and of the cached photos.
        /// </summary>
        public void LiberarRecursos()
        {
            Reciclables.RemoveAll(a => a.IsDestroyed);
            CacheWeb.BorrarCache();
        }
        #endregion

        #region Medidas
        public int ScreenWidth
        {
            get { return Resources.DisplayMetrics.WidthPixels; }
        }

        public int DensityDpi
        {
            get { return (int)Resources.DisplayMetrics.DensityDpi; }
        }

        public int PxToRl(int Px)
        {
            return Px * Resources.DisplayMetrics.HeightPixels / 1136;
        }

        public int PxToRlH(int Px)
        {
            return Px * ScreenWidth / 640;
        }

        /// <summary>
        /// A design point is two design pixels.
        /// </summary>
        public int SpToRl(int Sp)
        {
            return PxToRl(Sp * 2);
        }

        public int SpToRlH(int Sp)
        {
            return PxToRlH(Sp * 2);
        }

        public int PxToSp(int Px)
        {
            return (int)(Px * Resources.DisplayMetrics.ScaledDensity / 2);
        }

        /// <summary>
        /// Scales the fixed sizes of the layout's children from design pixels to the screen.
        /// </summary>
        public void RedimensionLayout(RelativeLayout Layout)
        {
            for (int i = 0; i < Layout.ChildCount; i++)
            {
                ViewGroup.LayoutParams Medidas = Layout.GetChildAt(i).LayoutParameters;
                if (Medidas.Width > 0)
                    Medidas.Width = PxToRlH(Medidas.Width);
                if (Medidas.Height > 0)
                    Medidas.Height = PxToRl(Medidas.Height);
            }
        }
        #endregion

        #region Funciones
        /// <summary>
        /// True when the load had no error; otherwise tells the user, offering to load again when
        /// the service could not be reached.
        /// </summary>
        public bool TratamientoExcepcionComunicaciones(BaseWS mBaseWS)
        {
            if (mBaseWS.LastEx == null)
                return true;
            Comun.ShowWaitClose();
            if (NucleoNovaSmartPhone.Comun.EsErrorComunicaciones(mBaseWS.LastEx))
            {
                Comun.ShowPregunta(Literales.NoHayConexion, Literales.CompartirTitulo, delegate
                {
                    Comun.ShowWait();
                    mBaseWS.CargaDatos();
                }, null);
            }
            else
            {
                Comun.ShowMessage(mBaseWS.LastEx.Message);
            }
            return false;
        }

        /// <summary>
        /// Opens what follows choosing Id in mSelector: its next level, or the test, in review mode
        /// or in the examen or ayuda mode the student picks. With ComprobarLicencia a disabled
        /// item only shows the licence message.
        /// </summary>
        public void LanzadorSelector(Selector mSelector, Guid Id, bool ComprobarLicencia)
        {
            if (ComprobarLicencia && !mSelector.SeleccionItems.Find(i => i.Id == Id).Enabled)
            {
                Comun.ShowMessage(Literales.NoLicencia);
                return;
            }
            if (mSelector.ProximoTipoSelector != mSelector.TipoSelector)
            {
                Intent OIntent = new Intent(this, typeof(FormSubSelector));
                OIntent.PutExtra("TipoSelector", (int)mSelector.ProximoTipoSelector);
                OIntent.PutExtra("Id", Id.ToString());
                StartActivity(OIntent);
                return;
            }
            if (!mSelector.TieneBotonExamenAyuda)
            {
                AbreTest(mSelector, Id, mSelector.ModoTest);
                return;
            }
            Comun.ShowPregunta("¿Quieres hacer el test en modo examen?\nSi no, lo harás en modo ayuda.", mSelector.Titulo,
                delegate { AbreTest(mSelector, Id, ModoTest.Examen); }, delegate { AbreTest(mSelector, Id, ModoTest.Ayuda); });
        }

        private void AbreTest(Selector mSelector, Guid Id, ModoTest Modo)
        {
            Intent OIntent = new Intent(this, typeof(FormTest));
            OIntent.PutExtra("TipoSelector", (int)mSelector.TipoSelector);
            OIntent.PutExtra("ModoTest", (int)Modo);
            OIntent.PutExtra("Id", Id.ToString());
            OIntent.PutExtra("DesactivaEnvio", Modo == ModoTest.Repaso);
            StartActivity(OIntent);
        }
        #endregion
    }
}
