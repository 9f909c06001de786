using NucleoNovaSmartPhone.Utils;

namespace NovaSmartPhone.Tests;

/// <summary>
/// The app starting on the device stand-in.
/// </summary>
public class AppTests
{
    [Fact]
    public void LaAppArrancaYMuestraLoQueElServicioTieneParaUnDispositivoNuevo()
    {
        using ServicioPrueba s = new();
        using AppPrueba App = new(s);
        string p = App.Esperar("[lbPrueba] TextView \"Permiso B\"");
        Assert.Contains("[lbErrores] TextView \"Hay 0 preguntas falladas\"", p);
        Assert.Contains("Permiso B\\n     Permiso AM\"", p);
        Assert.Contains("pruebas descargadas:\\n    Ninguna", p);
        Assert.Contains("[BtnIdioma]", p);
        Assert.Contains("[BtnAleatorias]", p);
        // With 0 failed questions reported, the screen carries no errors button.
        Assert.DoesNotContain("[BtnErrores]", p);
    }

    [Fact]
    public void SinServicioOfreceReintentarYAlReintentarCarga()
    {
        using ServicioPrueba s = new();
        // The service is stopped before the app starts, so the app's first load fails.
        s.Parar();
        using AppPrueba App = new(s);
        App.Esperar(Literales.NoHayConexion);
        s.Arrancar();
        // The service is restarted before tapping Sí, so the retry reaches it.
        App.Orden("tap Sí");
        App.Esperar("[lbPrueba] TextView \"Permiso B\"");
    }
}
