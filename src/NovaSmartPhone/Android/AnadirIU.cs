/*
 * Builds the Android views for a test question screen: the question image, question and answer
 * text, a horizontal answer row, and a square letter button whose background shows its state.
 * Every factory creates views on NovaActivity.CurrentActivity and reads sizes from
 * FormMain.CurrentNucleoNova, so both must be set before any call. CambiaBoton styles a new button
 * and restyles it later when its state changes.
 */
using System;
using Android.Content;
using Android.Graphics;
using Android.Media;
using Android.Util;
using Android.Views;
using Android.Widget;
using NucleoNovaSmartPhone;

namespace NovaSmartPhone.Android;

class AnadirIU
{
	public static global::Android.Widget.ImageView Imagen(NucleoNovaSmartPhone.Pregunta mPregunta, int Posicion)
	{
		ImagenWeb a = new(NovaActivity.CurrentActivity, mPregunta.UrlImagen, mPregunta.FotoData) { Id = Resource.Id.Imagen };
		int Tam = FormMain.CurrentNucleoNova.ValorTamanoImagen;
		// The frame keeps a 4:3 ratio. Height is ValorTamanoImagen and width is Tam * 4 / 3 in
		// integer math, so Tam 300 gives 400 x 300 and Tam 100 gives 133 x 100.
		global::Android.Widget.FrameLayout.LayoutParams View1 = new(Tam * 4 / 3, Tam);
		View1.Gravity = global::Android.Views.GravityFlags.CenterHorizontal;
		a.LayoutParameters = View1;
		a.Tag = Posicion;

		return a;
	}
	public static global::Android.Widget.TextView Texto(string mTexto)
	{
		return TextoPregunta(mTexto, false, false);
	}
	public static global::Android.Widget.TextView TextoPregunta(string mTexto, bool Titulo, bool sHtml)
	{
		global::Android.Widget.TextView a = new(NovaActivity.CurrentActivity);
		// With sHtml the string is stored in a Spannable buffer. Otherwise it is set as plain
		// Text. In both cases the string is used as given.
		if (sHtml)
		{
			a.SetText(mTexto, global::Android.Widget.TextView.BufferType.Spannable);

		}
		else
		{
			a.Text = mTexto;
		}
		global::Android.Widget.LinearLayout.LayoutParams View1 = new(global::Android.Widget.LinearLayout.LayoutParams.MatchParent, global::Android.Widget.LinearLayout.LayoutParams.WrapContent);
		View1.RightMargin = NovaActivity.CurrentActivity.SpToRl(4);
		// Titles get a left indent. Other text fills vertically instead.
		if (Titulo)
		{
			View1.LeftMargin = NovaActivity.CurrentActivity.SpToRl(6);
		}
		else
		{
			View1.Gravity = global::Android.Views.GravityFlags.FillVertical;
		}
		a.LayoutParameters = View1;
		a.SetTextColor(Color.White);
		// ValorTamanoText is divided by ten and applied in raw pixels, so 450 gives 45 px text.
		a.SetTextSize(global::Android.Util.ComplexUnitType.Px, FormMain.CurrentNucleoNova.ValorTamanoText / 10f);
		a.Typeface = Typeface.SansSerif;
		return a;
	}


	public static global::Android.Widget.LinearLayout LayoutRespuesta()
	{
		// The row lays its children left to right across the full parent width. Its margins pass
		// through SpToRl before use.
		global::Android.Widget.LinearLayout b = new(NovaActivity.CurrentActivity);
		b.Orientation = global::Android.Widget.Orientation.Horizontal;
		global::Android.Widget.LinearLayout.LayoutParams a = new(global::Android.Widget.LinearLayout.LayoutParams.MatchParent, global::Android.Widget.LinearLayout.LayoutParams.WrapContent);
		a.TopMargin = NovaActivity.CurrentActivity.SpToRl(4);
		a.RightMargin = NovaActivity.CurrentActivity.SpToRl(4);
		a.LeftMargin = NovaActivity.CurrentActivity.SpToRl(2);
		b.LayoutParameters = a;

		return b;
	}

	public static int DpToPx(int dp)
	{
		// Scales by DensityDpi over the 160 dpi baseline and rounds, so 40 dp at 480 dpi gives 40
		// * 3 = 120 px.
		return (int)Math.Round(dp * (float)NovaActivity.CurrentActivity.DensityDpi / 160);
	}

	public static BotonRespuesta BotonRespuesta(int nPregunta, int nRespuesta, EstadoBoton Estado)
	{
		// The letter comes from the answer index through Comun.LetraTest and is kept in Texto.
		// CambiaBoton may later blank the visible text.
		string Texto = Comun.LetraTest(nRespuesta);
		BotonRespuesta MyButton = new(NovaActivity.CurrentActivity);
		MyButton.nPregunta = nPregunta;
		MyButton.nRespuesta = nRespuesta;

		// The button is a 40 dp square. TextoRespuesta uses the same 40 dp as its minimum height,
		// so answer text is never shorter than the button.
		int ButtonSize = DpToPx(40);

		global::Android.Widget.LinearLayout.LayoutParams View1 = new(ButtonSize, ButtonSize);
		View1.Gravity = global::Android.Views.GravityFlags.Top;
		MyButton.LayoutParameters = View1;
		MyButton.SetTextSize(ComplexUnitType.Dip, 22);
		MyButton.Texto = Texto;

		MyButton.Typeface = Typeface.SansSerif;

		CambiaBoton(MyButton, Estado);


		return MyButton;
	}


	public static TextView TextoRespuesta(string mTexto)
	{
		TextView MyTextView = new(NovaActivity.CurrentActivity) { Text = mTexto };

		LinearLayout.LayoutParams View1 = new(LinearLayout.LayoutParams.MatchParent, LinearLayout.LayoutParams.WrapContent);
		View1.Gravity = GravityFlags.Bottom;
		MyTextView.LayoutParameters = View1;
		MyTextView.Gravity = GravityFlags.CenterVertical;
		MyTextView.SetMinHeight(DpToPx(40));
		MyTextView.SetBackgroundColor(Color.Red);
		MyTextView.SetTextColor(Color.White);
		MyTextView.SetTextSize(ComplexUnitType.Px, FormMain.CurrentNucleoNova.ValorTamanoText / 10f);
		MyTextView.Typeface = Typeface.SansSerif;


		return MyTextView;
	}

	public static void CambiaBoton(global::Android.Widget.Button MyButton, EstadoBoton Estado)
	{
		switch (Estado)
		{
			case EstadoBoton.Nada:
				// Nada and Correcta show the letter parsed from the button's Tag, which must hold
				// the index as a string because it is cast and converted. The other states clear
				// the text and show only the background drawable.
				MyButton.Text = Comun.LetraTest(Convert.ToInt32((string)MyButton.Tag));
				MyButton.SetBackgroundResource(Resource.Drawable.boton_noseleccionado);
				break;

			case EstadoBoton.Correcta:
				MyButton.Text = Comun.LetraTest(Convert.ToInt32((string)MyButton.Tag));
				MyButton.SetBackgroundResource(Resource.Drawable.boton_correcta);
				break;

			case EstadoBoton.Acertada:
				MyButton.Text = "";

				MyButton.SetBackgroundResource(Resource.Drawable.boton_acertada);
				break;

			case EstadoBoton.Errada:
				MyButton.Text = "";

				MyButton.SetBackgroundResource(Resource.Drawable.boton_erronea);
				break;

			case EstadoBoton.Respondido:
				MyButton.Text = "";

				MyButton.SetBackgroundResource(Resource.Drawable.boton_respondida);
				break;

		}
	}
}
