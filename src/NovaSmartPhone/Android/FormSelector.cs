/*
 * Shows one level of selectable items for a Selector built from the shared nucleo. The kind of
 * selector comes from the "TipoSelector" extra, and an optional parent comes from "Id". Loading
 * runs asynchronously behind a wait indicator. When DatosCargados fires,
 * TratamientoExcepcionComunicaciones checks the result and the list is filled. Tapping an enabled
 * item, or a list with exactly one item, passes that item's Id to LanzadorSelector with false as
 * the last argument.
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
using Android.Webkit;
using Android.Content.PM;
using NucleoNovaSmartPhone;

namespace NovaSmartPhone.Android
{
    [Activity(Label = "Nova SmartPhone", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormSelector : NovaActivity
    {
        #region Controles
        private CustomListAdapter listAdapter;
        private ListView ListView1;

        /// <summary>
        /// Static so the nested adapter can read SeleccionItems. Every OnCreate replaces it with a
        /// new Selector.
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
            // GeneraExcepcion is cleared before loading starts. The outcome goes to
            // TratamientoExcepcionComunicaciones once the data arrives.
            CurrentSelector.GeneraExcepcion = false;
            CurrentSelector.TipoSelector = (NucleoNovaSmartPhone.TipoSelector)Intent.Extras.GetInt("TipoSelector");
            // Id is optional here; without the extra, the selector keeps whatever Id it starts
            // with.
            if (Intent.Extras.ContainsKey("Id"))
                CurrentSelector.Id = new Guid(Intent.Extras.GetString("Id"));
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
            // The list is filled only when TratamientoExcepcionComunicaciones returns true.
            // Otherwise the list stays empty once the wait indicator closes.
            if (TratamientoExcepcionComunicaciones(CurrentSelector))
            {
                // With exactly one item, the selector is launched for it at once. The adapter is
                // still set afterwards, so the list shows that single row as well.
                if (CurrentSelector.SeleccionItems.Count == 1)
                {
                    LanzadorSelector(CurrentSelector, CurrentSelector.SeleccionItems[0].Id, false);
                }
                listAdapter = new CustomListAdapter(this);
                ListView1.Adapter = listAdapter;
            }
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var mail = listAdapter.GetItemAtPosition(e.Position);
            // When Enabled is false, the screen stays open with a licence message and the item is
            // not launched.
            if (!mail.Enabled)
            {
                Comun.ShowMessage("No puedes realizar esta acción, necesitas licencia");
                return;
            }
            LanzadorSelector(CurrentSelector, mail.Id, false);
        }
        #endregion

        #region Clases
        public class CustomListAdapter : BaseAdapter
        {
            #region Variables locales
            public List<ItemSeleccion> items;
            private Activity context;
            #endregion

            #region Constructores y Menus
            public CustomListAdapter(Activity context)
                : base()
            {
                this.context = context;
                this.items = FormSelector.CurrentSelector.SeleccionItems;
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

                // convertView is ignored and a fresh row is inflated each time, so the grey text of a
                // disabled item never carries over to a recycled row.
                View view = context.LayoutInflater.Inflate(Resource.Layout.custom_selector_item, parent, false) as LinearLayout;
                TextView textView = view.FindViewById(Resource.Id.Mail) as TextView;
                textView.Text = item.Nombre;
                if (!item.Enabled)
                {
                    textView.SetTextColor(global::Android.Graphics.Color.Gray);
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
