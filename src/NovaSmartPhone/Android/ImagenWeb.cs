using System;
using Android.Content;
using Android.Graphics;
using Android.Widget;

namespace NovaSmartPhone.Android
{
    /// <summary>
    /// A question photo: the given bytes when there are any, else loaded from its url through
    /// CacheWeb.
    /// </summary>
    public class ImagenWeb : ImageView
    {
        private CacheWeb Cache = new CacheWeb();

        public ImagenWeb(Context Context, string Url, byte[] Data) : base(Context)
        {
            Cache.DatosCargados += DatosCargados;
            Cache.Carga(Url, Data);
        }

        private void DatosCargados(object sender, EventArgs e)
        {
            byte[] Data = (byte[])sender;
            NovaActivity.CurrentActivity.RunOnUiThread(() => SetImageBitmap(BitmapFactory.DecodeByteArray(Data, 0, Data.Length)));
        }

        public void Reciclar()
        {
            Cache.DatosCargados -= DatosCargados;
            SetImageBitmap(null);
        }
    }
}
