// Stand-in for the web service's data (part of stubs/ServicioNova): the plain data file (Datos.json)
// and what the service records (results, changed passwords, logged errors) in its registro file.
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ServicioNova;

public class Prueba
{
    public int Id { get; set; }
    public Dictionary<string, string> Nombre { get; set; }
    public bool Libre { get; set; }
    public bool TieneFamilia { get; set; }
    public bool TieneIdiomas { get; set; }
    public bool BotonAleatorias { get; set; }
    public bool BotonEstadistica { get; set; }
    public float Acertada { get; set; }
    public float Fallada { get; set; }
    public float NoContestada { get; set; }
    public int FallosPermitidos { get; set; }

    public string NombreEn(int idIdioma)
    {
        return Nombre.TryGetValue(idIdioma.ToString(), out string s) ? s : Nombre["1"];
    }
}

public class Familia
{
    public Guid Id { get; set; }
    public int Prueba { get; set; }
    public string Nombre { get; set; }
}

public class Coleccion
{
    public Guid Id { get; set; }
    public int Prueba { get; set; }
    public Guid? Familia { get; set; }
    public string Nombre { get; set; }
    public bool Libre { get; set; }
}

public class TestDatos
{
    public Guid Id { get; set; }
    public Guid Coleccion { get; set; }
    public string Nombre { get; set; }
    public List<Guid> Preguntas { get; set; }
}

public class Plantilla
{
    public Guid Id { get; set; }
    public int Prueba { get; set; }
    public string Nombre { get; set; }
    public bool Libre { get; set; }
    public int nPreguntas { get; set; }
}

public class PreguntaDatos
{
    public Guid Id { get; set; }
    public string Texto { get; set; }
    public Guid Foto { get; set; }
    public List<string> Respuestas { get; set; }
    public int Correcta { get; set; }
    public List<WS.Ayuda> Ayudas { get; set; } = new();
}

public class Alumno
{
    public string Autoescuela { get; set; }
    public string Usuario { get; set; }
    public string Clave { get; set; }
    public string BBDD { get; set; }
    public int AluId { get; set; }
    public Guid AluNovaId { get; set; }
    public string NombreCompleto { get; set; }
    public string VerPerson { get; set; }
    public List<string> FicherosPerson { get; set; }
}

public class Aviso
{
    public WS.AcionesNotificacion Accion { get; set; }
    public string Texto { get; set; }
    public bool Comenzado { get; set; }
}

/// <summary>
/// One finished test as the service recorded it; Test is the test, the plantilla, or the prueba
/// (as a Guid) for an Errores test.
/// </summary>
public class Resultado
{
    public Guid Id { get; set; }
    public string Alumno { get; set; }
    public int Prueba { get; set; }
    public Guid Test { get; set; }
    public WS.TipoTest TipoTest { get; set; }
    public string Nombre { get; set; }
    public int Tiempo { get; set; }
    public bool Apto { get; set; }
    public DateTime Fecha { get; set; }
    public List<Guid> Preguntas { get; set; }
    public List<int> Respondio { get; set; }
}

public class Registro
{
    public List<Resultado> Resultados { get; set; } = new();
    public Dictionary<string, string> Claves { get; set; } = new();
    public List<string> Errores { get; set; } = new();
}

public class Datos
{
    private static readonly JsonSerializerOptions Opciones = new() { Converters = { new JsonStringEnumConverter() }, WriteIndented = true };

    public string TextoLicencia { get; set; }
    public string TextoLicenciaPruebas { get; set; }
    public Aviso Notificacion { get; set; }
    public Aviso Mantenimiento { get; set; }
    public List<WS.ContenedorSelectorIdioma> Idiomas { get; set; }
    public List<Prueba> Pruebas { get; set; }
    public List<Familia> Familias { get; set; }
    public List<Coleccion> Colecciones { get; set; }
    public List<TestDatos> Tests { get; set; }
    public List<Plantilla> Plantillas { get; set; }
    public List<PreguntaDatos> Preguntas { get; set; }
    public List<Alumno> Alumnos { get; set; }

    [JsonIgnore] public Registro Registro = new();
    private string FicheroRegistro;
    private string CarpetaFotos;

    /// <summary>
    /// The registro file is read when it exists and written after every change; without one,
    /// what is recorded lasts as long as the service.
    /// </summary>
    public static Datos Cargar(string Fichero, string FicheroRegistro)
    {
        Datos d = JsonSerializer.Deserialize<Datos>(File.ReadAllText(Fichero), Opciones);
        d.CarpetaFotos = Path.Combine(AppContext.BaseDirectory, "Fotos");
        d.FicheroRegistro = FicheroRegistro;
        if (FicheroRegistro != null && File.Exists(FicheroRegistro))
            d.Registro = JsonSerializer.Deserialize<Registro>(File.ReadAllText(FicheroRegistro), Opciones);
        return d;
    }

    public void Grabar(Action<Registro> Cambio)
    {
        lock (Registro)
        {
            Cambio(Registro);
            if (FicheroRegistro != null)
                File.WriteAllText(FicheroRegistro, JsonSerializer.Serialize(Registro, Opciones));
        }
    }

    public PreguntaDatos Pregunta(Guid Id)
    {
        return Preguntas.Find(p => p.Id == Id);
    }

    public IEnumerable<PreguntaDatos> PreguntasDe(int Prueba)
    {
        return Tests.Where(t => Colecciones.Exists(c => c.Id == t.Coleccion && c.Prueba == Prueba))
            .SelectMany(t => t.Preguntas).Distinct().Select(Pregunta);
    }

    /// <summary>
    /// The student's (or, with no login, the anonymous device's) questions whose last answer was
    /// wrong in that prueba; a later right answer takes a question off.
    /// </summary>
    public List<Guid> Falladas(string Alumno, int Prueba)
    {
        Dictionary<Guid, int> Ultima = new();
        lock (Registro)
        {
            foreach (Resultado r in Registro.Resultados.Where(r => r.Alumno == Alumno && r.Prueba == Prueba).OrderBy(r => r.Fecha))
                for (int i = 0; i < r.Preguntas.Count; i++)
                    if (r.Respondio[i] > 0)
                        Ultima[r.Preguntas[i]] = r.Respondio[i];
        }
        return Ultima.Where(u => u.Value != Pregunta(u.Key).Correcta).Select(u => u.Key).ToList();
    }

    public List<Resultado> ResultadosDe(string Alumno)
    {
        lock (Registro)
        {
            return Registro.Resultados.Where(r => r.Alumno == Alumno).OrderBy(r => r.Fecha).ToList();
        }
    }

    /// <summary>
    /// The Autoescuela's case is not checked; a changed password replaces the data's.
    /// </summary>
    public Alumno BuscaAlumno(string Autoescuela, string Usuario, string Clave)
    {
        lock (Registro)
        {
            return Alumnos.Find(a => string.Equals(a.Autoescuela, Autoescuela, StringComparison.OrdinalIgnoreCase) && a.Usuario == Usuario
                && (Registro.Claves.TryGetValue(a.BBDD + "/" + a.Usuario, out string c) ? c : a.Clave) == Clave);
        }
    }

    /// <summary>
    /// The photo's own file when there is one, else the blank placeholder; Grande is the zoom.
    /// </summary>
    public byte[] Foto(string Nombre, bool Grande)
    {
        string f = Path.Combine(CarpetaFotos, Nombre + (Grande ? "_H" : "") + ".png");
        return File.ReadAllBytes(File.Exists(f) ? f : Path.Combine(CarpetaFotos, Grande ? "blanco_H.png" : "blanco.png"));
    }
}
