using NucleoNovaSmartPhone;

namespace NovaSmartPhone.Tests;

/// <summary>
/// The test rules the screens rest on: score and pass mark, and each answer button's state and
/// locking per mode.
/// </summary>
public class ReglasTests
{
    private static Pregunta Pregunta(Test t, int Correcta)
    {
        Pregunta p = new Pregunta(t);
        for (int i = 1; i <= 3; i++)
            p.Respuestas.Add(new Respuesta(Guid.NewGuid(), "r" + i, i == Correcta, false));
        return p;
    }

    [Fact]
    public void LaPuntuacionPesaAciertosFallosYBlancosYLaNotaDeCorteAprueba()
    {
        Test t = new Test(null, TipoSelector.Coleccion) { PuntuacionAcertadas = 1, PuntuacionFalladas = -0.5f, PuntuacionNoContestadas = 0, PuntuacionAprobar = 2 };
        Pregunta(t, 1).Respondio = 1;
        Pregunta(t, 1).Respondio = 1;
        Pregunta(t, 1).Respondio = 2;
        Pregunta(t, 1);
        Assert.Equal((2, 1, 1, 1.5f), (t.Acertadas, t.Falladas, t.NoContestadas, t.PuntuacionConseguida));
        Assert.Equal("Suspenso", t.TextoResultado);
        Assert.False(t.Finaliado);

        t.PuntuacionAprobar = 1.5f;
        Assert.Equal("Aprobado", t.TextoResultado);
        t.ModoTest = ModoTest.Repaso;
        Assert.True(t.Finaliado);
    }

    [Fact]
    public void CadaModoMuestraYBloqueaLosBotonesASuManera()
    {
        Test t = new Test(null, TipoSelector.Coleccion) { ModoTest = ModoTest.Ayuda };
        Pregunta p = Pregunta(t, 2);
        Assert.Equal(new[] { EstadoBoton.Nada, EstadoBoton.Nada, EstadoBoton.Nada }, new[] { p.Estado(1), p.Estado(2), p.Estado(3) });
        Assert.False(p.Bloquedo);
        p.Respondio = 1;
        Assert.Equal(new[] { EstadoBoton.Errada, EstadoBoton.Correcta, EstadoBoton.Nada }, new[] { p.Estado(1), p.Estado(2), p.Estado(3) });
        Assert.True(p.Bloquedo);
        p.Respondio = 2;
        Assert.Equal(EstadoBoton.Acertada, p.Estado(2));

        t.ModoTest = ModoTest.Examen;
        p.Respondio = 1;
        Assert.Equal(new[] { EstadoBoton.Respondido, EstadoBoton.Nada }, new[] { p.Estado(1), p.Estado(2) });
        Assert.False(p.Bloquedo);
        Assert.False(p.TieneAyuda);

        t.ModoTest = ModoTest.Repaso;
        Pregunta SinContestar = Pregunta(t, 3);
        Assert.Equal(EstadoBoton.Correcta, SinContestar.Estado(3));
        Assert.True(SinContestar.Bloquedo);
    }
}
