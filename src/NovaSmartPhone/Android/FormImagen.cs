/*
 * Shows one question's zoomed photo in an ImagenWeb added to the LayoutImagen frame. The view is
 * kept in a field so that OnDestroy can call Reciclar, which unhooks the cache callback and clears
 * the bitmap.
 */
using System;
using Android.App;
using Android.OS;
using Android.Views;
using Android.Widget;
using Android.Content.PM;

namespace NovaSmartPhone.Android
{
    /// <summary>
    /// The zoomed photo of the question at the 1-based "Posicion" of FormTest's test.
    /// </summary>
    [Activity(Label = "Nova SmartPhone", ScreenOrientation = ScreenOrientation.Portrait)]
    public class FormImagen : NovaActivity
    {
        private ImagenWeb Imagen;

        protected override void OnCreate(Bundle bundle)
        {
            Window.SetFlags(WindowManagerFlags.Fullscreen, WindowManagerFlags.Fullscreen);
            base.OnCreate(bundle);
            SetContentView(Resource.Layout.Imagen);
            AddReciclar();
            RedimensionLayout((RelativeLayout)FindViewById(Resource.Id.Principal));

            // The extra is 1-based, so Posicion 1 reads Preguntas[0]. Null bytes make ImagenWeb
            // fetch the photo from UrlImagenZoom.
            Imagen = new ImagenWeb(this, FormTest.CurrentTest.Preguntas[Intent.Extras.GetInt("Posicion") - 1].UrlImagenZoom, null);
            ((FrameLayout)FindViewById(Resource.Id.LayoutImagen)).AddView(Imagen);
        }

        protected override void OnDestroy()
        {
            Imagen.Reciclar();
            base.OnDestroy();
        }
    }
}
