using System.Text.Json.Nodes;
using System.Xml.Linq;
using NovaSmartPhone.Android;
using NovaSmartPhone.Android.Controls;
using NucleoNovaSmartPhone.Utils;
using ServicioNova;

namespace NovaSmartPhone.Tests;

/// <summary>
/// The parts the main screen starts besides the tests: login, licence, download and offline work,
/// links, maintenance and notifications, crash logging; and the scroll control.
/// </summary>
public class PartesTests
{
    /// <summary>
    /// The main screen with its default prueba, used to wait for the app's return to it.
    /// </summary>
    private const string Principal = "[lbPrueba] TextView \"Permiso B\"";
    private const string Notificacion = "Hay nuevos test en la colección Aprender a conducir";

    /// <summary>
    /// Fills the school, user and password fields, then taps login; the caller waits for the
    /// outcome.
    /// </summary>
    private static void Entrar(AppPrueba App, string Clave)
    {
        App.Orden("type txtAutoescuela centro");
        App.Orden("type txtUsuario lucia");
        App.Orden("type txtPassword " + Clave);
        App.Orden("tap BtnLogin");
    }

    [Fact]
    public void EntrarRechazaLaClaveMalaYConLaBuenaCargaLosDatosDelAlumno()
    {
        using ServicioPrueba s = new();
        // Seeds one stored result for a student, so after login the error count shows 1.
        s.Datos.Grabar(g => g.Resultados.Add(new Resultado
        {
            Alumno = "centro/a1a1a1a1-0000-0000-0000-000000000007", Prueba = 1, Test = new Guid("e0000000-0000-0000-0000-000000000001"),
            TipoTest = WS.TipoTest.Coleccion, Preguntas = new() { new Guid("d0000000-0000-0000-0000-000000000101") }, Respondio = new() { 1 },
        }));
        using AppPrueba App = AppPrueba.Iniciar(s);
        // Before login, the main screen shows the prompt for login details.
        App.Esperar("[lbErrores] TextView \"Hay 0 preguntas falladas\"", "[lbLogin] TextView \"Los datos de acceso");
        Entrar(App, "mala");
        App.Esperar("Autoescuela, usuario o contraseña incorrectos");
        App.Orden("tap Aceptar");
        Entrar(App, "1234");
        // A good login shows the student's name and error count, and offers a password change.
        App.Esperar("[lbLogin] TextView \"Lucía Pérez\"", "[lbErrores] TextView \"Hay 1 pregunta fallada\"", "[BtnCambiaContra]");
        // Exactly one logo file is saved anywhere under the device's data folder.
        Assert.Single(Directory.GetFiles(Path.Combine(s.Carpeta, "dispositivo"), "logo_autoescuela.png", SearchOption.AllDirectories));
    }

    [Fact]
    public void CambiarLaClaveMuestraElResultadoYLaNuevaSirveParaEntrar()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        Entrar(App, "1234");
        App.Esperar("[lbLogin] TextView \"Lucía Pérez\"");
        App.Orden("type txtNueva nueva");
        App.Orden("type txtNueva2 otra");
        App.Orden("tap BtnCambiaContra");
        // Mismatched new passwords give a message, and only txtNueva2 is retyped after it.
        App.Esperar("Las contraseñas nuevas no coinciden");
        App.Orden("tap Aceptar");
        App.Orden("type txtNueva2 nueva");
        App.Orden("tap BtnCambiaContra");
        App.Esperar("Contraseña cambiada");
        App.Orden("tap Aceptar");
        // After the change, the old password is refused.
        Entrar(App, "1234");
        App.Esperar("Autoescuela, usuario o contraseña incorrectos");
        App.Orden("tap Aceptar");
        Entrar(App, "nueva");
        App.Esperar("[lbLogin] TextView \"Lucía Pérez\"", "[BtnCambiaContra]");
    }

    [Fact]
    public void RegistrarYComprobarUnaLicenciaSonRechazados()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        App.Orden("type txtLicencia ABCD-1234");
        App.Orden("tap BtnRegistrar");
        App.Esperar("--- Nova SmartPhone\nLicencia no válida");
        App.Orden("tap Aceptar");
        // Waiting for the message to close keeps the next wait from matching the first dialog.
        App.Esperar(p => !p.Contains("Licencia no válida"), "que se cierre el mensaje");
        App.Orden("tap BtnComprobar");
        App.Esperar("--- Nova SmartPhone\nLicencia no válida");
    }

    [Fact]
    public void DescargadaLaPruebaSeTrabajaOfflineYLoHechoSeEnviaAlVolver()
    {
        using ServicioPrueba s = new();
        using (AppPrueba App = AppPrueba.Iniciar(s))
        {
            App.Orden("tap BtnDescarga");
            App.Esperar(string.Format(Literales.IniciarDescarga, "Permiso B"));
            App.Orden("tap Sí");
            // The download ends and the main screen lists Permiso B as downloaded.
            App.Esperar("[lbProgreso] TextView \"La descarga se completó con éxito\"", "pruebas descargadas:\\n    Permiso B");
        }

        // With the service stopped, a new app over the same folder has to use the download.
        s.Parar();
        using (AppPrueba App = new(s))
        {
            // Screens print line breaks as "\n", so the literal's breaks are escaped to match.
            string p = App.Esperar(Principal, "[lbConexion] TextView \"" + Literales.EntradaModoOffLine.Replace("\n", "\\n") + "\"");
            Assert.DoesNotContain("[BtnRepaso]", p);
            TestAppTests.AbrirTest(App, 0);
            App.Orden("tap Boton1");
            // Boton1 is shown as the wrong answer.
            App.Esperar("[Boton1] Button {boton_erronea}");
            // The photo comes from the download.
            App.Orden("swipe left");
            App.Esperar("\"Pregunta 2\"", "[Imagen] ImagenWeb imagen 240x180");
            App.Orden("tap BtnFinalizar");
            App.Orden("tap Sí");
            App.Esperar("=== FormResumen", "[BtlFinalizar]");
            App.Orden("tap BtlFinalizar");
            App.Esperar(Principal);
        }
        // Nothing reached the service while it was stopped.
        Assert.Empty(s.Datos.Registro.Resultados);

        s.Arrancar();
        using (AppPrueba App = new(s))
        {
            // On starting connected, the queued result is sent and the error count shows 1.
            App.Esperar("[lbConexion] TextView \"conectado\"", "[lbErrores] TextView \"Hay 1 pregunta fallada\"");
            Assert.Single(s.Datos.Registro.Resultados);
        }
        XElement Preferencias = XElement.Load(Directory.GetFiles(Path.Combine(s.Carpeta, "dispositivo", "shared_prefs")).Single());
        // The queue key in the device's preferences file is empty once the result is sent.
        Assert.Equal("", Preferencias.Elements().Single(e => (string)e.Attribute("name") == "TestFinalizadoPendientes").Value);
    }

    [Fact]
    public void UnEnlaceAbreSuTestOPideLicencia()
    {
        using ServicioPrueba s = new();
        // The first link form opens its test after the exam-mode question is declined; the second
        // form leads to the no-licence message.
        using (AppPrueba App = new(s, "nova:e00000000000000000000000000000011"))
        {
            App.Esperar("¿Quieres hacer el test en modo examen?");
            App.Orden("tap No");
            App.Esperar("=== FormTest", "[TextoPregunta] TextView \"¿Cuál es la velocidad máxima de un turismo en autopista?\"");
        }
        using (AppPrueba App = new(s, "novasn://e00000000000000000000000000000012"))
            App.Esperar(Literales.NoLicencia);
    }

    [Fact]
    public void ElMantenimientoYLaNotificacionSeMuestranUnaVez()
    {
        using ServicioPrueba s = new(d => d["Mantenimiento"] = new JsonObject { ["Comenzado"] = true, ["Texto"] = "Mantenimiento del servidor de 2:00 a 3:00" });
        using AppPrueba App = new(s);
        // Maintenance shows first; the notification follows after Aceptar.
        App.Esperar("--- mantenimiento programado\nMantenimiento del servidor de 2:00 a 3:00");
        App.Orden("tap Aceptar");
        App.Esperar(Principal, Notificacion);
        App.Orden("tap Aceptar");
        App.Orden("tap BtnPrueba");
        App.Esperar("=== FormSeleccionPrueba");
        App.Orden("back");
        App.Esperar(Principal);
        App.Orden("tap BtnRepaso");
        App.Esperar("=== FormSelector");
        App.Orden("back");
        string p = App.Esperar(Principal);
        // After visiting two screens and returning, neither message shows again.
        Assert.DoesNotContain(Notificacion, p);
        Assert.DoesNotContain("Mantenimiento del servidor", p);
    }

    [Fact]
    public void UnFalloDeLaAppSeEnviaAlServicio()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = AppPrueba.Iniciar(s);
        // The crash command stops the app, and the report must reach the service.
        App.Orden("crash");
        App.EsperarLinea(">> la aplicación se ha detenido");
        Assert.True(SpinWait.SpinUntil(() => s.Datos.Registro.Errores.Count > 0, 10000));
        Assert.StartsWith("am crash", s.Datos.Registro.Errores.Single());
    }

    /// <summary>
    /// A finger's drag on the view: down at Desde, moving to Hasta, up there.
    /// </summary>
    private static void Arrastrar(ObservableScrollView v, float Desde, float Hasta)
    {
        // The three events are down at Desde, move to Hasta and up at Hasta, all at y 0.
        foreach ((global::Android.Views.MotionEventActions Accion, float x) in new[] { (global::Android.Views.MotionEventActions.Down, Desde), (global::Android.Views.MotionEventActions.Move, Hasta), (global::Android.Views.MotionEventActions.Up, Hasta) })
            v.DispatchTouchEvent(global::Android.Views.MotionEvent.Obtain(0, 0, Accion, x, 0, 0));
    }

    [Fact]
    public void ElDesplazadorSeAjustaASusParadasYCuentaLaPosicion()
    {
        NovaActivity Activity = new NovaActivity();
        ObservableScrollView v = new ObservableScrollView(Activity, null);
        DesplazadorScroll d = new DesplazadorScroll(Activity, v);
        // The view starts at the DesplazMed offset.
        v.ScrollTo(d.DesplazMed, 0);

        // A 100-pixel drag left moves to position 1, and the view settles back to DesplazMed.
        Arrastrar(v, 300, 200);
        Assert.Equal(1, d.Posicion);
        Assert.True(SpinWait.SpinUntil(() => v.ScrollX == d.DesplazMed, 2000));
        // A 20-pixel drag changes neither the position nor the offset.
        Arrastrar(v, 300, 280);
        Assert.Equal((1, d.DesplazMed), (d.Posicion, v.ScrollX));
        // A 200-pixel drag right moves back to position 0.
        Arrastrar(v, 200, 400);
        Assert.Equal(0, d.Posicion);
        Assert.True(SpinWait.SpinUntil(() => v.ScrollX == d.DesplazMed, 2000));
        // ProximaPregunta advances the position to 1.
        d.ProximaPregunta();
        Assert.True(SpinWait.SpinUntil(() => d.Posicion == 1, 2000));
    }
}
