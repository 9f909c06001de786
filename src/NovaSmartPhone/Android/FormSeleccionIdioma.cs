/*
 * Lets the user choose the language of the tests. OnCreate builds an Idiomas loader over the
 * shared FormMain.CurrentNucleoNova and starts CargaDatos. When DatosCargados fires, the list is
 * built on the UI thread from the loaded Resultado. Tapping a row writes that language's idIdioma
 * onto the shared nucleo and closes the screen, so the choice reaches the rest of the app through
 * that object rather than through an activity result.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using WS;
using NucleoNovaSmartPhone;
using Android.Content.Res;

namespace NovaSmartPhone.Android
{
    [Activity(Label = "Nova SmartPhone", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormSeleccionIdioma : NovaActivity
    {
        #region Controles
        private CustomListAdapter listAdapter;
        /// <summary>
        /// This is static so the nested adapter can read Resultado. It is set to null after a pick,
        /// so the rows and the taps read the list the adapter keeps.
        /// </summary>
        private static NucleoNovaSmartPhone.Idiomas NucleoIdiomas;
        #endregion

        #region Constructores y menus
        protected override void OnCreate(Bundle bundle)
        {
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MailList);
            AddReciclar();
            TextView textView = FindViewById(Resource.Id.lbCabecera) as TextView;
            textView.Text = "Seleccione idioma de los tests";
            // Only the managed wrapper is disposed after setting the text; the view itself stays
            // in the layout.
            textView.Dispose();

            RelativeLayout rl_Principal = (RelativeLayout)FindViewById(Resource.Id.Principal);
            RedimensionLayout(rl_Principal);

            NucleoIdiomas = new NucleoNovaSmartPhone.Idiomas(FormMain.CurrentNucleoNova);
            NucleoIdiomas.DatosCargados += new EventHandler(DatosCargados);
            NucleoIdiomas.CargaDatos();

        }

        /// <summary>
        /// The event can be raised from any thread, so the list work is posted to the UI thread.
        /// </summary>
        private void DatosCargados(object sender, EventArgs e)
        {
            RunOnUiThread(() =>
            {
                UiThreadDatosCargados();
            }
            );
        }

        private void UiThreadDatosCargados()
        {
            var listView = FindViewById<ListView>(Resource.Id.lsMail);

            // The adapter is built here, not in OnCreate, because its constructor takes
            // NucleoIdiomas.Resultado, which is filled once loading has finished.
            listAdapter = new CustomListAdapter(this);
            listView.Adapter = listAdapter;

            listView.ItemClick += listView_ItemClick;
        }

        /// <summary>
        /// Rows map one-to-one to adapter positions, so e.Position indexes the adapter's items
        /// directly.
        /// </summary>
        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var mail = listAdapter.GetItemAtPosition(e.Position);
            FormMain.CurrentNucleoNova.idIdioma = mail.idIdioma;
            NucleoIdiomas = null;
            Finish();
        }
        #endregion

        #region Clases
        public class CustomListAdapter : BaseAdapter
        {
            #region Variables locales
            public List<ContenedorSelectorIdioma> items;
            private Activity context;
            #endregion
            #region Constructores y Menus
            public CustomListAdapter(Activity context)
                : base()
            {
                this.context = context;
                this.items = FormSeleccionIdioma.NucleoIdiomas.Resultado;
            }
            #endregion
            #region Funciones
            public override int Count
            {
                get { return items.Count; }
            }

            /// <summary>
            /// Returns the position itself; the activity reads rows through GetItemAtPosition
            /// instead.
            /// </summary>
            public override Java.Lang.Object GetItem(int position)
            {
                return position;
            }

            public override long GetItemId(int position)
            {
                return position;
            }

            public override View GetView(int position, View convertView, ViewGroup parent)
            {
                ContenedorSelectorIdioma item = items[position];

                View view = context.LayoutInflater.Inflate(Resource.Layout.custom_menu_item, parent, false) as LinearLayout;
                TextView textView = view.FindViewById(Resource.Id.Mail) as TextView;
                ImageView iconImageView = view.FindViewById(Resource.Id.Image) as ImageView;
                // Only the row whose idIdioma equals the current language gets the selected icon
                // and a padding of PxToSp(8) on every side. Other rows keep the layout's default
                // image.
                if (item.idIdioma == FormMain.CurrentNucleoNova.idIdioma)
                {
                    iconImageView.SetBackgroundResource(Resource.Drawable.selector_icon_selecionado);
                    iconImageView.SetPadding(NovaActivity.CurrentActivity.PxToSp(8), NovaActivity.CurrentActivity.PxToSp(8), NovaActivity.CurrentActivity.PxToSp(8), NovaActivity.CurrentActivity.PxToSp(8));
                }
                textView.Text = item.Nombre;

                return view;
            }

            public ContenedorSelectorIdioma GetItemAtPosition(int position)
            {
                return items[position];
            }
            #endregion
        }
        #endregion
    }
}
