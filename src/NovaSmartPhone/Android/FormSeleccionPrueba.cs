/*
 * Lists the entries of FormMain.CurrentNucleoNova.Items and records the chosen one as the nucleo's
 * SelectedIndex. There is no loading step: the adapter is built in OnCreate straight from the list
 * the nucleo already holds. Entries whose EnabledDemo is false are shown in grey. Tapping one only
 * shows a licence message and keeps the screen open.
 */
using System;
using System.Collections.Generic;
using Android.App;
using Android.Content;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Widget;

using NucleoNovaSmartPhone;
using Android.Content.PM;

namespace NovaSmartPhone.Android
{
    [Activity(Label = "Nova SmartPhone", NoHistory = true, ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormSeleccionPrueba : NovaActivity
    {
        #region Variables locales
        private CustomListAdapter listAdapter;
        #endregion

        #region Constructores y menus
        protected override void OnCreate(Bundle bundle)
        {
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.MailList);
            AddReciclar();
            RelativeLayout rl_Principal = (RelativeLayout)FindViewById(Resource.Id.Principal);
            RedimensionLayout(rl_Principal);


            var listView = FindViewById<ListView>(Resource.Id.lsMail);

            listAdapter = new CustomListAdapter(this);
            listView.Adapter = listAdapter;

            listView.ItemClick += listView_ItemClick;
        }

        void listView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            var mail = listAdapter.GetItemAtPosition(e.Position);
            // A disabled entry returns before SelectedIndex is touched, so the previous choice
            // stays in place.
            if (!mail.EnabledDemo)
            {
                Comun.ShowMessage("No puedes realizar esta acción, necesitas licencia");
                return;
            }
            // The position is stored, not the item, so it matches an entry only while Items keeps
            // the same order. GetView uses the same index to mark the current row.
            FormMain.CurrentNucleoNova.SelectedIndex = e.Position;
            Finish();
        }
        #endregion


        #region Clases
        public class CustomListAdapter : BaseAdapter
        {
            #region Variables locales
            public List<ItemPrueba> items;
            private Activity context;
            #endregion

            #region Constructores y Menus
            public CustomListAdapter(Activity context)
                : base()
            {
                this.context = context;
                // The adapter keeps the nucleo's own list, so Count and positions follow Items.
                this.items = FormMain.CurrentNucleoNova.Items;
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
                ItemPrueba item = items[position];

                View view = context.LayoutInflater.Inflate(Resource.Layout.custom_menu_item, parent, false) as LinearLayout;
                TextView textView = view.FindViewById(Resource.Id.Mail) as TextView;
                ImageView iconImageView = view.FindViewById(Resource.Id.Image) as ImageView;
                // The highlighted row is chosen by comparing its position with SelectedIndex; for
                // example, a SelectedIndex of 2 marks the third row.
                if (FormMain.CurrentNucleoNova.SelectedIndex == position)
                {
                    iconImageView.SetBackgroundResource(Resource.Drawable.selector_icon_selecionado);
                    iconImageView.SetPadding(NovaActivity.CurrentActivity.PxToSp(8), NovaActivity.CurrentActivity.PxToSp(8), NovaActivity.CurrentActivity.PxToSp(8), NovaActivity.CurrentActivity.PxToSp(8));
                }
                textView.Text = item.Nombre;
                // Grey text is the only visual sign that an entry is not enabled. The row can
                // still be tapped, and listView_ItemClick refuses it.
                if (!item.EnabledDemo)
                {
                    textView.SetTextColor(global::Android.Graphics.Color.Gray);
                }
                return view;
            }

            public ItemPrueba GetItemAtPosition(int position)
            {
                return items[position];
            }
            #endregion

        }
        #endregion
    }
}
