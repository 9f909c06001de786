/*
 * Drives the whole app through AppPrueba against a ServicioPrueba, with each test starting both
 * and disposing them at its end. Each step pairs an Orden, a text command such as "tap", "row",
 * "back" or "swipe", with an Esperar. Esperar blocks until the screen dump holds the given
 * fragments or meets a predicate, so the next command lands on the intended screen. AbrirTest and
 * TerminarTest1 chain these steps to reach a test's first question or its finished summary, and
 * the tests carry on from there.
 */
using NucleoNovaSmartPhone.Utils;

namespace NovaSmartPhone.Tests;

/// <summary>
/// Choosing and taking a test in the app, as a student does on the device stand-in.
/// </summary>
public class TestAppTests
{
    /// <summary>
    /// The main screen's line for the chosen prueba, used as the sign that the main form is
    /// showing.
    /// </summary>
    private const string Principal = "[lbPrueba] TextView \"Permiso B\"";

    /// <summary>
    /// From the main screen to question 1 of the collection's test, in ayuda ("No") or examen ("Sí").
    /// </summary>
    internal static void AbrirTest(AppPrueba App, int Test, string Examen = "No")
    {
        App.Esperar(Principal);
        App.Orden("tap BtnColeccion");
        App.Esperar("fila 0: [Mail] TextView \"Aprender a conducir\"");
        App.Orden("row 0");
        // Waiting for row 1 as well makes sure the list is filled before a row is picked by index.
        App.Esperar("=== FormSubSelector", "fila 1: [Image] ImageView | [Mail] TextView \"Test 2\"");
        App.Orden("row " + Test);
        App.Esperar("¿Quieres hacer el test en modo examen?");
        App.Orden("tap " + Examen);
        // The question sits behind an intro that must be accepted.
        App.Esperar("[Pregunta] TextView \"Pregunta 1\"", "[Aceptar]");
        App.Orden("tap Aceptar");
        // Waiting until Aceptar is gone keeps the next tap from reaching the intro.
        App.Esperar(p => p.Contains("\"Pregunta 1\"") && !p.Contains("[Aceptar]"), "la pregunta 1");
    }

    /// <summary>
    /// Test 1 with question 1 right, question 2 wrong and 3 and 4 blank, finished, on its summary.
    /// </summary>
    internal static void TerminarTest1(AppPrueba App)
    {
        AbrirTest(App, 0);
        // Answer 3 is right on question 1; tapping the now locked question again moves on to
        // question 2.
        App.Orden("tap Boton3");
        App.Esperar("[Boton3] Button {boton_acertada}");
        App.Orden("tap Boton1");
        App.Esperar("\"Pregunta 2\"");
        App.Orden("tap Boton2");
        // The clock is awaited too, so the question has fully shown before finishing.
        App.Esperar("[Boton2] Button {boton_erronea}", "[Tiempo] TextView \"00:");
        App.Orden("tap BtnFinalizar");
        // The confirmation counts the two blank questions, 3 and 4.
        App.Esperar(string.Format(Literales.PreguntaFinalizar, 2));
        App.Orden("tap Sí");
        App.Esperar("=== FormResumen", "[BtlCompartir]");
    }

    [Fact]
    public void ElegirPruebaRechazaLaQueNoTieneLicenciaYCambiaALaOtra()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        App.Esperar(Principal);
        App.Orden("tap BtnPrueba");
        // Permiso B is marked as the current prueba.
        App.Esperar("fila 0: [Image] ImageView {selector_icon_selecionado} | [Mail] TextView \"Permiso B\"", "fila 1: [Image] ImageView | [Mail] TextView \"Permiso A\"");
        App.Orden("row 1");
        App.Esperar(Literales.NoLicencia);
        App.Orden("tap Aceptar");
        // The refusal keeps the current prueba; the list returns once the message is gone.
        App.Esperar(p => p.StartsWith("=== FormSeleccionPrueba") && !p.Contains(Literales.NoLicencia), "la lista otra vez");
        App.Orden("row 2");
        string p = App.Esperar("[lbPrueba] TextView \"Permiso AM\"");
        // Permiso AM's main screen has neither the language nor the random-test button.
        Assert.DoesNotContain("[BtnIdioma]", p);
        Assert.DoesNotContain("[BtnAleatorias]", p);
    }

    [Fact]
    public void ElegirIdiomaCambiaElIdiomaDeLosDatos()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        App.Esperar(Principal);
        App.Orden("tap BtnIdioma");
        App.Esperar("fila 0: [Image] ImageView {selector_icon_selecionado} | [Mail] TextView \"Español\"", "fila 1: [Image] ImageView | [Mail] TextView \"English\"");
        App.Orden("row 1");
        App.Esperar("[lbPrueba] TextView \"Licence B\"");
        // A quick second tap, before the list has closed, picks the same.
        App.Orden("tap BtnIdioma");
        // The list now marks English as chosen.
        App.Esperar("fila 1: [Image] ImageView {selector_icon_selecionado} | [Mail] TextView \"English\"");
        App.Orden("row 0\nrow 0");
        App.Esperar("[lbPrueba] TextView \"Permiso B\"");
    }

    [Fact]
    public void CadaSelectorLlevaAlSiguienteNivelOAlTestYPideLicencia()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        App.Esperar(Principal);
        App.Orden("tap BtnColeccion");
        App.Esperar("fila 1: [Mail] TextView \"Preguntas oficiales\"");
        App.Orden("row 1");
        // This collection lacks a licence, so it is refused and the screen is left with back.
        App.Esperar(Literales.NoLicencia);
        App.Orden("tap Aceptar");
        App.Orden("back");
        App.Esperar(Principal);
        App.Orden("tap BtnAleatorias");
        App.Esperar("[Cabecera3] TextView \"seleccione plantilla\"", "fila 0: [Mail] TextView \"Aleatorio de examen\"");
        App.Orden("row 0");
        App.Esperar("¿Quieres hacer el test en modo examen?");
        App.Orden("tap Sí");
        // A template leads straight to FormTest once the mode is chosen.
        App.Esperar("=== FormTest", "[Aceptar]");
        App.Orden("tap Aceptar");
        App.Esperar(p => p.StartsWith("=== FormTest") && !p.Contains("[Aceptar]"), "el test");
        App.Orden("back");
        // Only the first ten characters are matched, so any count formatted into the message still
        // matches.
        App.Esperar(Literales.PreguntaFinalizar.Substring(0, 10));
        App.Orden("tap Sí");

        // Prueba 3 has one family, which opens at once, on to its collections and their tests.
        App.Esperar(Principal);
        App.Orden("tap BtnPrueba");
        App.Esperar("fila 2: [Image] ImageView | [Mail] TextView \"Permiso AM\"");
        App.Orden("row 2");
        App.Esperar("[lbPrueba] TextView \"Permiso AM\"");
        App.Orden("tap BtnColeccion");
        App.Esperar("=== FormSubSelector", "fila 0: [Image] ImageView | [Mail] TextView \"Normas del ciclomotor\"");
        App.Orden("row 0");
        App.Esperar("[Cabecera3] TextView \"seleccione el test\"", "\"Test ciclomotor\"");
    }

    [Fact]
    public void ErroresYRepasoAbrenLoQueYaSeHizo()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        TerminarTest1(App);
        // Leaves the summary for the main screen, where BtnErrores now shows.
        App.Orden("tap BtlFinalizar");
        App.Esperar("[BtnErrores]");
        App.Orden("tap BtnErrores");
        App.Esperar("¿Quieres hacer el test en modo examen?");
        App.Orden("tap No");
        // The errors test holds only the question failed in test 1.
        App.Esperar("[TextoPregunta] TextView \"¿Qué indica una señal triangular con borde rojo?\"");
        App.Orden("back");
        // Its single question was left blank, so the count is 1.
        App.Esperar(string.Format(Literales.PreguntaFinalizar, 1));
        App.Orden("tap Sí");

        App.Esperar("[BtnRepaso]", "[BtnErrores]");
        App.Orden("tap BtnRepaso");
        // Its one collection opens at once.
        App.Esperar("=== FormSubSelector", "[Cabecera2] TextView \"test de repaso\"", "[Mail] TextView \"Test 1 ");
        App.Orden("row 0");
        // The repaso test opens with its clock at zero and question 1's right answer already
        // marked.
        App.Esperar("=== FormTest", "\"Pregunta 1\"", "[Tiempo] TextView \"00:00\"", "[Boton3] Button {boton_acertada}");
    }

    [Fact]
    public void HacerUnTestEnModoAyuda()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        AbrirTest(App, 0);
        // The clock runs from the start, before any answer.
        App.Esperar("[Tiempo] TextView \"00:01\"");
        App.Orden("tap Boton3");
        // The right button is marked and loses its text, while the others stay unselected.
        App.Esperar("[Boton3] Button {boton_acertada} \"\"", "[Boton1] Button {boton_noseleccionado} \"A\"");
        // A locked question moves on.
        App.Orden("tap Boton1");
        App.Esperar("[Pregunta] TextView \"Pregunta 2\"", "[Imagen] ImagenWeb imagen 240x180");
        App.Orden("tap Boton2");
        // A wrong choice marks both it and the right answer at once.
        App.Esperar("[Boton1] Button {boton_correcta} \"A\"", "[Boton2] Button {boton_erronea} \"\"");
        App.Orden("tap BtnAyudaPregunta");
        // The help shows the explanation, with its source on a new line.
        App.Esperar("=== FormAyuda", "Las señales de advertencia de peligro son triangulares con borde rojo.\\nManual de señales, Página 80");
        App.Orden("back");
        App.Esperar("=== FormTest", "\"Pregunta 2\"");
        App.Orden("tap Imagen");
        // Tapping the picture opens it at a larger size.
        App.Esperar("=== FormImagen", "imagen 640x480");
        App.Orden("back");
        App.Esperar("=== FormTest", "\"Pregunta 2\"");
        // Swiping right goes back one question and wraps from question 1 to the last.
        App.Orden("swipe right");
        App.Esperar("\"Pregunta 1\"");
        App.Orden("swipe right");
        // Question 4 has no help, so its button is disabled.
        App.Esperar("\"Pregunta 4\"", "[BtnAyudaPregunta] Button (desactivado)");
        App.Orden("swipe left");
        App.Esperar("\"Pregunta 1\"");
        App.Orden("tap BtnResumen");
        // The summary has one numbered button per question, styled right, wrong or blank.
        App.Esperar("=== FormResumen", "[] Button {btn_acertado} \"1\"", "[] Button {btn_fallado} \"2\"", "[] Button {btn_off} \"3\"");
        App.Orden("tap 3");
        // The clock stops while the summary shows and goes on from where it was.
        App.Esperar("=== FormTest", "\"Pregunta 3\"", "[Tiempo] TextView \"00:02\"");
    }

    [Fact]
    public void TerminarMuestraElResultadoDejaRepasarYCuentaLosErrores()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        TerminarTest1(App);
        // One right, one wrong and two blank fail the test.
        string p = App.Esperar("[ResponseText] TextView \"Suspenso\"");
        Assert.Contains("[ResponseA] TextView \"1\"\n", p);
        Assert.Contains("[ResponseF] TextView \"1\"\n", p);
        Assert.Contains("[ResponseNC] TextView \"2\"\n", p);
        Assert.Contains("[ResponseMPTotal] TextView \"3\"\n", p);
        Assert.Contains("[ResponseMP] TextView \"1\"\n", p);
        // Only the shape of the time is checked, because its seconds vary from run to run.
        Assert.Matches("\\[ResponseSecs\\] TextView \"00:[0-5][0-9]\"", p);
        App.Orden("tap BtlRepasar");
        // Repasar reopens the test with the wrong answer still marked.
        App.Esperar("=== FormTest", "[Boton2] Button {boton_erronea}");
        App.Orden("tap BtnFinalizar");
        App.Esperar("=== FormResumen", "[BtlFinalizar]");
        App.Orden("tap BtlFinalizar");
        // The main screen counts the one failed question, and the service holds a single result.
        App.Esperar("[lbErrores] TextView \"Hay 1 pregunta fallada\"", "[BtnErrores]");
        Assert.Single(s.Datos.Registro.Resultados);
    }

    [Fact]
    public void CompartirEnviaElTextoDelServicioUnaVezPorCanal()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        TerminarTest1(App);
        // The message every channel is expected to carry for this result: one of four right,
        // failed.
        const string Texto = "He hecho el test \"Test 1\" con Nova SmartPhone: 1 de 4 correctas, NO APTO";
        App.Orden("tap BtlCompartir");
        // The system share puts the app name before the message.
        Assert.Equal(">> compartir: Nova SmartPhone: " + Texto, App.EsperarLinea(">> compartir"));
        App.Orden("tap BtlFacebook");
        // The Facebook link carries the escaped message as its quote.
        Assert.Contains("&quote=" + Uri.EscapeDataString(Texto), App.EsperarLinea(">> abrir: https://www.facebook.com/sharer/sharer.php?u="));
        App.Orden("tap BtlTwitter");
        App.EsperarLinea(">> abrir: https://twitter.com/intent/tweet?text=" + Uri.EscapeDataString(Texto));
        App.Orden("tap BtlFinalizar");
        App.Esperar("=== FormMain");
        // Three taps give exactly three output lines, so each channel was sent once and none
        // twice.
        Assert.Equal(3, App.Lineas(">> "));
    }
}
