/*
 * Checks the core rules without any screen. It covers a Test's score and pass mark, how each
 * answer button reads and locks in each ModoTest, and how a text is split from its link. It also
 * covers licence-gated direct links and licence texts, and settings that a second NucleoNova reads
 * back from the same MemoriaStorage.
 */
using NucleoNovaSmartPhone;

namespace NovaSmartPhone.Tests;

/// <summary>
/// The test rules the screens rest on: score and pass mark, and each answer button's state and
/// locking per mode.
/// </summary>
public class ReglasTests
{
    /// <summary>
    /// Builds three answers with only number Correcta (1 to 3) right; the counts below only add up
    /// because each new Pregunta joins t.
    /// </summary>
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
        // 2 right × 1 + 1 wrong × -0.5 + 1 blank × 0 = 1.5, under the mark of 2, so Suspenso.
        Test t = new Test(null, TipoSelector.Coleccion) { PuntuacionAcertadas = 1, PuntuacionFalladas = -0.5f, PuntuacionNoContestadas = 0, PuntuacionAprobar = 2 };
        Pregunta(t, 1).Respondio = 1;
        Pregunta(t, 1).Respondio = 1;
        Pregunta(t, 1).Respondio = 2;
        Pregunta(t, 1);
        Assert.Equal((2, 1, 1, 1.5f), (t.Acertadas, t.Falladas, t.NoContestadas, t.PuntuacionConseguida));
        Assert.Equal("Suspenso", t.TextoResultado);
        Assert.False(t.Finaliado);

        // With the mark equal to the score the result is Aprobado, so reaching the mark passes.
        t.PuntuacionAprobar = 1.5f;
        Assert.Equal("Aprobado", t.TextoResultado);
        // The same answers count as finished only in Repaso.
        t.ModoTest = ModoTest.Repaso;
        Assert.True(t.Finaliado);
    }

    [Fact]
    public void ElEnlaceSeSeparaDelTextoEnSuPrimerHttp()
    {
        // Cut before the first "http": the first part may be empty, later links stay in the
        // second, and text without one comes back whole.
        Assert.Equal(new[] { "", "https://a.example" }, NucleoNovaSmartPhone.Utils.Literales.TextoMasLink("https://a.example"));
        Assert.Equal(new[] { "Ver ", "http://a.example y http://b.example" }, NucleoNovaSmartPhone.Utils.Literales.TextoMasLink("Ver http://a.example y http://b.example"));
        Assert.Equal(new[] { "Sin enlace" }, NucleoNovaSmartPhone.Utils.Literales.TextoMasLink("Sin enlace"));
    }

    [Fact]
    public void CadaModoMuestraYBloqueaLosBotonesASuManera()
    {
        Test t = new Test(null, TipoSelector.Coleccion) { ModoTest = ModoTest.Ayuda };
        Pregunta p = Pregunta(t, 2);
        Assert.Equal(new[] { EstadoBoton.Nada, EstadoBoton.Nada, EstadoBoton.Nada }, new[] { p.Estado(1), p.Estado(2), p.Estado(3) });
        Assert.False(p.Bloquedo);
        p.Respondio = 1;
        // A wrong answer shows Errada, reveals the right one as Correcta and locks the question.
        Assert.Equal(new[] { EstadoBoton.Errada, EstadoBoton.Correcta, EstadoBoton.Nada }, new[] { p.Estado(1), p.Estado(2), p.Estado(3) });
        Assert.True(p.Bloquedo);
        // The lock does not stop Respondio being set; the right choice then reads Acertada.
        p.Respondio = 2;
        Assert.Equal(EstadoBoton.Acertada, p.Estado(2));

        // The mode is read from t at each call; Examen marks only the chosen button and hides the
        // right one.
        t.ModoTest = ModoTest.Examen;
        p.Respondio = 1;
        Assert.Equal(new[] { EstadoBoton.Respondido, EstadoBoton.Nada }, new[] { p.Estado(1), p.Estado(2) });
        Assert.False(p.Bloquedo);
        Assert.False(p.TieneAyuda);

        t.ModoTest = ModoTest.Repaso;
        // Repaso shows the right answer and locks even when nothing was answered.
        Pregunta SinContestar = Pregunta(t, 3);
        Assert.Equal(EstadoBoton.Correcta, SinContestar.Estado(3));
        Assert.True(SinContestar.Bloquedo);
    }

    private static NucleoNova Nucleo(MemoriaStorage Storage)
    {
        NucleoNova n = new NucleoNova(new Dispositivo("id", SO.Android, "14", "F", "M", 1, "1.0"), Storage);
        n.Items.Add(new ItemPrueba(1, "Permiso B", true));
        n.Items.Add(new ItemPrueba(2, "Permiso A", false));
        return n;
    }

    [Fact]
    public void UnEnlaceDaElTestDeUnaPruebaConLicencia()
    {
        NucleoNova n = Nucleo(new MemoriaStorage());
        // Read as a Guid from the first 32 characters and an item id from the last: item 1 gives
        // the Guid, a short link gives null, and unlicensed item 2 throws NoLicencia.
        Assert.Equal(new Guid("e0000000-0000-0000-0000-000000000001"), n.TestDirecto("e00000000000000000000000000000011"));
        Assert.Null(n.TestDirecto("e0000000"));
        Assert.Equal(NucleoNovaSmartPhone.Utils.Literales.NoLicencia, Assert.Throws<Exception>(() => n.TestDirecto("e00000000000000000000000000000012")).Message);
    }

    [Fact]
    public void LosTextosDeLicenciaListanLoComprado()
    {
        NucleoNova n = Nucleo(new MemoriaStorage());
        // Each "$\n" becomes "<br>", and one more closes the text.
        n.AddTextoLicencia = "Versión de prueba$\nsin compras";
        Assert.Equal("Versión de prueba<br>sin compras<br>", n.TextoLicencia);
        Assert.Equal("<b>pruebas con licencia:</b><br/>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Permiso B", n.TextoLicenciaPruebas);

        n.PruebaCompra(2);
        Assert.Equal("<b>pruebas adquiridas por pago seguro :</b><br/>&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;Permiso A<br/>", n.TextoLicencia);
        // The finally undoes the setting even when the assertion fails.
        n.SetPreproduccion(true);
        try
        {
            Assert.EndsWith("<br/><br/>Servidor de preproducción", n.TextoLicencia);
        }
        finally
        {
            n.SetPreproduccion(false);
        }
    }

    [Fact]
    public void LosAjustesSeGuardanYSeLeenConSusValoresPorDefecto()
    {
        MemoriaStorage Storage = new();
        NucleoNova n = Nucleo(Storage);
        n.CfgValoresTamanoTexto(10, 20, 30);
        // Mediano picks the middle value, and the language defaults to 1.
        Assert.Equal((Tamano.Mediano, 20, 1), (n.TamanoTexto, n.ValorTamanoText, n.idIdioma));
        n.TamanoTexto = Tamano.Grande;
        n.idIdioma = 2;
        // An empty VerPerson reads back as "0".
        n.VerPerson = "";
        // Index 1 is stored as idPrueba 2 and moves the check to the second item.
        n.SelectedIndex = 1;

        NucleoNova Otro = Nucleo(Storage);
        Assert.Equal((Tamano.Grande, 2, "0", 2), (Otro.TamanoTexto, Otro.idIdioma, Otro.VerPerson, Storage.Read("idPrueba", 0)));
        Assert.Equal(new[] { false, true }, n.Items.Select(i => i.Checked));
    }
}
