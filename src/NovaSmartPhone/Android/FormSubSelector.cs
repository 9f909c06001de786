/*
 * Shows the next level below a chosen item. A Selector over the shared nucleo is built for the
 * "Id" and "TipoSelector" extras and loaded asynchronously behind a wait indicator. It is listed
 * once DatosCargados fires and TratamientoExcepcionComunicaciones accepts the result. Rows show
 * the name, the description and, for items taken at least once, a pass or fail icon. Any tap
 * passes the item's Id to LanzadorSelector with true as the last argument; unlike FormSelector,
 * there is no Enabled check and no single-item shortcut.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;
using Android.Content.PM;
using NucleoNovaSmartPhone;

namespace NovaSmartPhone.Android
{
    [Activity(Label = "Nova SmartPhone", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormSubSelector : NovaActivity
    {
        #region Controles
        private CustomListAdapter listAdapter;
        private ListView ListView1;

        /// <summary>
        /// This is a separate field from FormSelector.CurrentSelector, so opening this screen does
        /// not replace the selector of the screen before it.
        /// </summary>
        public static NucleoNovaSmartPhone.Selector CurrentSelector;
        #endregion

        #region Constructores y menus
        protected override void OnCreate(Bundle bundle)
        {
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.TestList);
            AddReciclar();
            RelativeLayout rl_Principal = (RelativeLayout)FindViewById(Resource.Id.Principal);
            RedimensionLayout(rl_Principal);
            ListView1 = (ListView)FindViewById(Resource.Id.lsTest);
            ListView1.ItemClick += listView_ItemClick;

            Comun.ShowWait();
            CurrentSelector = new NucleoNovaSmartPhone.Selector(FormMain.CurrentNucleoNova);
            CurrentSelector.GeneraExcepcion = false;
            // The "Id" extra is read without a ContainsKey check, so callers have to pass it as a
            // Guid string. new Guid throws on a missing or malformed value.
            CurrentSelector.Id = new Guid(Intent.Extras.GetString("Id"));
            CurrentSelector.TipoSelector = (NucleoNovaSmartPhone.TipoSelector)Intent.Extras.GetInt("TipoSelector");
            // The handler is attached only when DatosCargados_Asignado is false.
            if (!(CurrentSelector.DatosCargados_Asignado))
                CurrentSelector.DatosCargados += new EventHandler(DatosCargados);
            CurrentSelector.CargaDatos();
            ((TextView)FindViewById(Resource.Id.Cabecera2)).Text = CurrentSelector.Titulo;
            ((TextView)FindViewById(Resource.Id.Cabecera3)).Text = CurrentSelector.TituloSeleccion;
        }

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
            Comun.ShowWaitClose();
            if (TratamientoExcepcionComunicaciones(CurrentSelector))
            {
                listAdapter = new CustomListAdapter(this);
                ListView1.Adapter = listAdapter;
            }
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var mail = listAdapter.GetItemAtPosition(e.Position);
            LanzadorSelector(CurrentSelector, mail.Id, true);
        }
        #endregion

        #region Clases
        public class CustomListAdapter : BaseAdapter
        {
            #region Variables locales
            public List<ItemSeleccion> items;
            private Activity context;
            #endregion

            #region  Constructores y Menus
            public CustomListAdapter(Activity context)
                : base()
            {
                this.context = context;
                this.items = FormSubSelector.CurrentSelector.SeleccionItems;
            }
            #endregion
            #region Funciones
            public override int Count
            {
                get { return items.Count; }
            }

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
                ItemSeleccion item = items[position];

                // A fresh row is inflated for every position and convertView is not reused, so an
                // icon set for one item never shows on another row.
                View view = context.LayoutInflater.Inflate(Resource.Layout.custom_subselector_item, parent, false) as LinearLayout;
                TextView textView = view.FindViewById(Resource.Id.Mail) as TextView;
                TextView textSubView = view.FindViewById(Resource.Id.SubMail) as TextView;
                ImageView iconImageView = view.FindViewById(Resource.Id.Image) as ImageView;
                textView.Text = item.Nombre;
                textSubView.Text = item.Descripcion;
                // When Veces is 0, the layout's default image stays. From one attempt on, Aprobado
                // picks the win or fail icon; for example, Veces 3 with Aprobado false shows
                // selector_icon_test_fail.
                if (item.Veces > 0)
                {
                    if (item.Aprobado)
                    {
                        iconImageView.SetBackgroundResource(Resource.Drawable.selector_icon_test_win);
                    }
                    else
                    {
                        iconImageView.SetBackgroundResource(Resource.Drawable.selector_icon_test_fail);
                    }
                }
                return view;
            }

            public ItemSeleccion GetItemAtPosition(int position)
            {
                return items[position];
            }
            #endregion
        }
        #endregion
    }
}
