/*
 * Gives the tests a running web service and an in-memory storage for the core. ServicioPrueba
 * picks a free loopback port, writes a copy of Datos.json (edited by the optional callback) to a
 * temporary folder, points NOVA_SERVIDOR at the port and starts the service through
 * Servidor.Crear. Parar and Arrancar stop and restart it over the same data and registro files.
 * MemoriaStorage keeps settings in a dictionary, and it keeps files as byte arrays that appear
 * only once their write stream is disposed.
 */
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;
using NucleoNovaSmartPhone;
using ServicioNova;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace NovaSmartPhone.Tests;

/// <summary>
/// The web-service stand-in on a free loopback port, with its own copy of the data (changed by
/// the test when it asks) and its own registro, and NOVA_SERVIDOR pointing at it.
/// </summary>
public sealed class ServicioPrueba : IDisposable
{
    public readonly string Carpeta = Directory.CreateTempSubdirectory("nova").FullName;
    public readonly string Url;
    private readonly string FicheroDatos;
    private WebApplication App;

    public ServicioPrueba(Action<JsonNode> Cambio = null)
    {
        // Port 0 lets the system pick a free port. The listener is stopped at once so the service
        // can bind that port.
        TcpListener l = new TcpListener(IPAddress.Loopback, 0);
        l.Start();
        Url = "http://127.0.0.1:" + ((IPEndPoint)l.LocalEndpoint).Port;
        l.Stop();
        JsonNode Datos = JsonNode.Parse(File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "Datos.json")));
        Cambio?.Invoke(Datos);
        FicheroDatos = Path.Combine(Carpeta, "Datos.json");
        File.WriteAllText(FicheroDatos, Datos.ToJsonString());
        // The environment variable and the static BaseWS value are shared by the whole process, so
        // parallel tests would overwrite each other's values.
        Environment.SetEnvironmentVariable("NOVA_SERVIDOR", Url);
        BaseWS.DiferenciaHora = long.MaxValue;
        Arrancar();
    }

    public Datos Datos => App.Services.GetRequiredService<Datos>();

    public void Arrancar()
    {
        // Rebuilding the app reloads Datos from the same files, so a restart after Parar keeps
        // what the registro holds.
        App = Servidor.Crear(new[] { "--urls", Url, "--datos", FicheroDatos, "--registro", Path.Combine(Carpeta, "registro.json") });
        App.StartAsync().Wait();
    }

    public void Parar()
    {
        App.StopAsync().Wait();
    }

    public void Dispose()
    {
        // The service is stopped before the folder is deleted, because its data and registro files
        // live inside that folder.
        Parar();
        Directory.Delete(Carpeta, true);
    }

    /// <summary>
    /// Runs a load and waits for its DatosCargados.
    /// </summary>
    public static void Esperar(Action<EventHandler> Suscribir, Action Cargar)
    {
        ManualResetEventSlim Hecho = new ManualResetEventSlim();
        // The handler is subscribed before Cargar runs, so a load that finishes at once still sets
        // Hecho.
        Suscribir((s, e) => Hecho.Set());
        Cargar();
        Assert.True(Hecho.Wait(TimeSpan.FromSeconds(20)), "DatosCargados no llegó");
    }
}

/// <summary>
/// The core's storage kept in memory, for the core's own tests.
/// </summary>
public class MemoriaStorage : INucleoStorage
{
    private readonly ConcurrentDictionary<string, object> Valores = new();
    public readonly ConcurrentDictionary<string, byte[]> Ficheros = new();
    /// <summary>
    /// Runs before each file is written, to fail or hold that write.
    /// </summary>
    public Action<string> AlEscribir;

    public void Write(string Clave, int Valor) => Valores[Clave] = Valor;
    /// <summary>
    /// A key written with another type throws InvalidCastException here instead of returning
    /// Defecto.
    /// </summary>
    public int Read(string Clave, int Defecto) => Valores.TryGetValue(Clave, out object v) ? (int)v : Defecto;
    public void Write(string Clave, string Valor) => Valores[Clave] = Valor;
    public string Read(string Clave, string Defecto) => Valores.TryGetValue(Clave, out object v) ? (string)v : Defecto;
    public void Write(string Clave, bool Valor) => Valores[Clave] = Valor;
    public bool Read(string Clave, bool Defecto) => Valores.TryGetValue(Clave, out object v) ? (bool)v : Defecto;
    public Stream WriteStream(string Fichero)
    {
        AlEscribir?.Invoke(Fichero);
        return new Escritura(this, Fichero);
    }
    /// <summary>
    /// A missing file throws KeyNotFoundException. A file whose write stream is still open counts
    /// as missing.
    /// </summary>
    public Stream ReadStream(string Fichero) => new MemoryStream(Ficheros[Fichero]);
    public bool FileExists(string Fichero) => Ficheros.ContainsKey(Fichero);
    public bool DeleteFile(string Fichero) => Ficheros.TryRemove(Fichero, out _);

    private class Escritura(MemoriaStorage Storage, string Fichero) : MemoryStream
    {
        protected override void Dispose(bool disposing)
        {
            // The bytes are stored only on Dispose, which replaces any earlier content of the
            // file.
            Storage.Ficheros[Fichero] = ToArray();
            base.Dispose(disposing);
        }
    }
}
