using System.Diagnostics;
using System.Text;

namespace NovaSmartPhone.Tests;

/// <summary>
/// The app on the device stand-in, in a process of its own with its own data folder and
/// NOVA_SERVIDOR pointing at the service stand-in: it types commands and waits for the screens.
/// </summary>
public sealed class AppPrueba : IDisposable
{
    private readonly Process Proceso;
    private readonly List<string> Salida = new();
    private StringBuilder Actual;
    public string Pantalla { get; private set; } = "";

    public AppPrueba(ServicioPrueba Servicio, string Enlace = null)
    {
        ProcessStartInfo Inicio = new("dotnet") { RedirectStandardInput = true, RedirectStandardOutput = true, StandardOutputEncoding = Encoding.UTF8 };
        Inicio.ArgumentList.Add(Path.Combine(AppContext.BaseDirectory, "Dispositivo.dll"));
        Inicio.ArgumentList.Add("--datos");
        Inicio.ArgumentList.Add(Path.Combine(Servicio.Carpeta, "dispositivo"));
        if (Enlace != null)
            Inicio.ArgumentList.Add(Enlace);
        Inicio.Environment["NOVA_SERVIDOR"] = Servicio.Url;
        Proceso = Process.Start(Inicio);
        Proceso.OutputDataReceived += (s, e) => Linea(e.Data);
        Proceso.BeginOutputReadLine();
    }

    /// <summary>
    /// Started on a new device, its main screen loaded and the service's notification read.
    /// </summary>
    public static AppPrueba Iniciar(ServicioPrueba Servicio)
    {
        AppPrueba App = new(Servicio);
        App.Esperar("[lbPrueba] TextView \"Permiso B\"", "[Aceptar]");
        App.Orden("tap Aceptar");
        App.Esperar(p => !p.Contains("[Aceptar]"), "la pantalla principal");
        return App;
    }

    private void Linea(string l)
    {
        if (l == null)
            return;
        lock (Salida)
        {
            Salida.Add(l);
            if (l.StartsWith("=== "))
                Actual = new StringBuilder();
            if (l == "===" && Actual != null)
            {
                Pantalla = Actual.ToString();
                Actual = null;
            }
            Actual?.Append(l + "\n");
            Monitor.PulseAll(Salida);
        }
    }

    /// <summary>
    /// Waits for a screen that holds every one of the texts and no wait dialog, and returns it.
    /// </summary>
    public string Esperar(params string[] Textos)
    {
        return Esperar(p => Textos.All(p.Contains) && !p.Contains("Espere, por favor"), string.Join(", ", Textos));
    }

    public string Esperar(Func<string, bool> Condicion, string Que)
    {
        lock (Salida)
        {
            DateTime Fin = DateTime.Now.AddSeconds(20);
            while (!Condicion(Pantalla))
                if (DateTime.Now > Fin || !Monitor.Wait(Salida, TimeSpan.FromMilliseconds(200)) && DateTime.Now > Fin)
                    Assert.Fail("No llegó " + Que + ". Última pantalla:\n" + Pantalla);
            return Pantalla;
        }
    }

    /// <summary>
    /// Waits for a line the device printed outside the screens (what was shared or opened).
    /// </summary>
    public string EsperarLinea(string Comienzo)
    {
        string l = null;
        Esperar(p => (l = Salida.FindLast(x => x.StartsWith(Comienzo))) != null, Comienzo);
        return l;
    }

    public int Lineas(string Comienzo)
    {
        lock (Salida)
            return Salida.Count(l => l.StartsWith(Comienzo));
    }

    public void Orden(string Orden)
    {
        Proceso.StandardInput.WriteLine(Orden);
    }

    public void Dispose()
    {
        Orden("quit");
        if (!Proceso.WaitForExit(5000))
            Proceso.Kill();
    }
}
