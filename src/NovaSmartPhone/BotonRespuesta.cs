/*
 * A button that carries the question and answer indices it belongs to, both -1 until set. Texto
 * updates the shown text and keeps its own copy.
 */
using NucleoNovaSmartPhone;

namespace NovaSmartPhone;

public class BotonRespuesta : global::Android.Widget.Button
{
    public Pregunta Pregunta;
    private string _Texto = "";

    public BotonRespuesta(global::Android.Content.Context Context) : base(Context)
    {
    }

    public string Texto
    {
        get
        {
            return _Texto;
        }

        set
        {
            _Texto = value;
            Text = value;
        }
    }

    public int nRespuesta = -1;
    public int nPregunta = -1;
}
