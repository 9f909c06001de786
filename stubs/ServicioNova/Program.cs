// Stand-in for the NovaSmartPhone web service, for runs and tests on this machine: the SOAP service
// (WS.ServicioSoap, Servicio.cs) at /Servicio.asmx and the question photos at /Foto.aspx?Id=<guid>[&Size=H],
// on 127.0.0.1. Options: --urls (default http://127.0.0.1:5080), --datos (default the Datos.json
// beside it) and --registro (a file that keeps what the service records between runs).
using System.Text;
using SoapCore;

namespace ServicioNova;

public static class Servidor
{
    public static void Main(string[] args)
    {
        Crear(args).Run();
    }

    public static WebApplication Crear(string[] args)
    {
        WebApplicationBuilder builder = WebApplication.CreateBuilder(args);
        builder.WebHost.UseUrls(builder.Configuration["urls"] ?? "http://127.0.0.1:5080");
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        builder.Services.AddSoapCore();
        builder.Services.AddSingleton(Datos.Cargar(builder.Configuration["datos"] ?? Path.Combine(AppContext.BaseDirectory, "Datos.json"), builder.Configuration["registro"]));
        builder.Services.AddSingleton<Servicio>();
        WebApplication app = builder.Build();
        // SoapCore reads the items of a Guid[] parameter as <System.Guid>; the WCF client sends <guid>.
        app.Use(async (context, next) =>
        {
            if (context.Request.Headers["SOAPAction"].ToString().Contains("GetImagenes"))
            {
                string Cuerpo = await new StreamReader(context.Request.Body).ReadToEndAsync();
                byte[] Nuevo = Encoding.UTF8.GetBytes(Cuerpo.Replace("<guid>", "<System.Guid>").Replace("</guid>", "</System.Guid>"));
                context.Request.Body = new MemoryStream(Nuevo);
                context.Request.ContentLength = Nuevo.Length;
            }
            await next();
        });
        ((IApplicationBuilder)app).UseSoapEndpoint<Servicio>("/Servicio.asmx", new SoapEncoderOptions(), SoapSerializer.XmlSerializer);
        app.MapGet("/Foto.aspx", (Guid Id, string Size, Datos Datos) => Results.Bytes(Datos.Foto(Id.ToString(), Size == "H"), "image/png"));
        return app;
    }
}
