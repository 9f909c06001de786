// Stand-in for the NovaSmartPhone web service WS.ServicioSoap (part of stubs/ServicioNova): the
// operations the core calls, answered from Datos.json and from what was recorded before. The
// licence calls stand for a licence server and always refuse.
using WS;

namespace ServicioNova;

public class Servicio : ServicioSoap
{
    private const string Refusal = "Licencia no válida";
    private readonly Datos Datos;

    public Servicio(Datos Datos)
    {
        this.Datos = Datos;
    }

    private static string Alumno(string BBDD, Guid idAlumno)
    {
        return BBDD + "/" + idAlumno;
    }

    /// <summary>
    /// A prueba travels as a Guid made from its int Id (Comun.intToGuid); 0 for any other Guid.
    /// </summary>
    private static int PruebaDe(Guid Id)
    {
        int Prueba = BitConverter.ToInt32(Id.ToByteArray(), 0);
        return Id == NucleoNovaSmartPhone.Comun.intToGuid(Prueba) ? Prueba : 0;
    }

    private Prueba Prueba(int Id)
    {
        return Datos.Pruebas.Find(p => p.Id == Id) ?? throw new Exception("La prueba no existe");
    }

    public Task<ContenedorDatosInicio> InicioV2Async()
    {
        return Task.FromResult(new ContenedorDatosInicio { Hora = DateTime.Now.Ticks });
    }

    /// <summary>
    /// The notification comes only with a first load (PrimeraVez), so a device shows it once.
    /// </summary>
    public Task<ContenedorNucleoNova> NucleoNovaV2Async(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo, string BBDD, Guid idAlumnoGestion, TipoNovaLogin mTipoNovaLogin, int idIdioma)
    {
        Prueba p = Datos.Pruebas.Find(x => x.Id == idPrueba) ?? Datos.Pruebas[0];
        ContenedorNucleoNova o = new ContenedorNucleoNova
        {
            Items = Datos.Pruebas.Select(x => new ContenedorPruebaItem { Id = x.Id, Nombre = x.NombreEn(idIdioma), Enabled = x.Libre }).ToArray(),
            idPrueba = p.Id,
            TextoLicencia = Datos.TextoLicencia,
            TextoLicenciaPruebas = Datos.TextoLicenciaPruebas,
            nPreguntasErrores = Datos.Falladas(Alumno(BBDD, idAlumnoGestion), p.Id).Count,
            BotonAleatorias = p.BotonAleatorias,
            BotonEstadistica = p.BotonEstadistica,
            TieneFamilia = p.TieneFamilia,
            TieneIdiomas = p.TieneIdiomas,
        };
        if (PrimeraVez && Datos.Notificacion != null)
        {
            o.AcionNotificacion = Datos.Notificacion.Accion;
            o.TextoNotificacion = Datos.Notificacion.Texto;
        }
        return Task.FromResult(o);
    }

    public Task<ContenedorSelectorIdioma[]> SelectoresIdiomasAsync(Guid idAlumno, int idPrueba, string BBDD)
    {
        return Task.FromResult(Datos.Idiomas.ToArray());
    }

    private static ContenedorSelectorItem Item(Guid Id, string Nombre, List<Resultado> Hechos, bool Enabled)
    {
        return new ContenedorSelectorItem { Id = Id, Nombre = Nombre, Veces = Hechos.Count, Aprobado = Hechos.Count > 0 && Hechos[^1].Apto, Enabled = Enabled };
    }

    /// <summary>
    /// Where a recorded test belongs in the Repaso selector: its collection, or its plantilla or
    /// Errores prueba.
    /// </summary>
    private (Guid Id, string Nombre) Origen(Resultado r)
    {
        if (r.TipoTest != TipoTest.Coleccion)
            return (r.Test, r.TipoTest == TipoTest.Errores ? "Preguntas falladas" : Datos.Plantillas.Find(p => p.Id == r.Test).Nombre);
        Coleccion c = Datos.Colecciones.Find(c => c.Id == Datos.Tests.Find(t => t.Id == r.Test).Coleccion);
        return (c.Id, c.Nombre);
    }

    /// <summary>
    /// Id is the prueba (as a Guid) for the first level, else the item chosen one level up;
    /// Enabled is whether the student's prueba is licensed, a non-free item stays disabled and a
    /// non-free collection shows no tests.
    /// </summary>
    public Task<ContenedorSelector> SelectoresV2Async(WS.TipoSelector TipoSelector, Guid Id, bool Enabled, string BBDD, Guid idAlumno)
    {
        int prueba = PruebaDe(Id);
        List<Resultado> Hechos = Datos.ResultadosDe(Alumno(BBDD, idAlumno));
        List<Resultado> De(Func<Resultado, bool> Filtro) => Hechos.Where(Filtro).ToList();
        IEnumerable<ContenedorSelectorItem> Items = TipoSelector switch
        {
            WS.TipoSelector.Familia => Datos.Familias.Where(f => f.Prueba == prueba)
                .Select(f => Item(f.Id, f.Nombre, new List<Resultado>(), Enabled)),
            WS.TipoSelector.Coleccion => Datos.Colecciones.Where(c => prueba == 0 ? c.Familia == Id : c.Prueba == prueba)
                .Select(c => Item(c.Id, c.Nombre, De(r => r.TipoTest == TipoTest.Coleccion && Origen(r).Id == c.Id), Enabled && c.Libre)),
            WS.TipoSelector.TestColeccion => Datos.Tests.Where(t => t.Coleccion == Id && Datos.Colecciones.Find(c => c.Id == Id).Libre)
                .Select(t => Item(t.Id, t.Nombre, De(r => r.Test == t.Id), Enabled)),
            WS.TipoSelector.Aleatorio => Datos.Plantillas.Where(p => p.Prueba == prueba)
                .Select(p => Item(p.Id, p.Nombre, De(r => r.Test == p.Id), Enabled && p.Libre)),
            WS.TipoSelector.Errores => new[] { Item(Id, "Preguntas falladas", De(r => r.Test == Id), Datos.Falladas(Alumno(BBDD, idAlumno), prueba).Count > 0) },
            WS.TipoSelector.Repaso => Hechos.Where(r => r.Prueba == prueba).GroupBy(Origen)
                .Select(g => Item(g.Key.Id, g.Key.Nombre, g.ToList(), true)),
            WS.TipoSelector.TestRepaso => Hechos.Where(r => Origen(r).Id == Id)
                .Select(r => Item(r.Id, r.Nombre + " " + r.Fecha.ToString("dd/MM/yyyy HH:mm"), new List<Resultado> { r }, true)),
            _ => throw new NotSupportedException(),
        };
        return Task.FromResult(new ContenedorSelector { Items = Items.ToArray() });
    }

    private string NombreTest(Guid Id, TipoTest TipoTest)
    {
        return TipoTest switch
        {
            TipoTest.Coleccion => Datos.Tests.Find(t => t.Id == Id)?.Nombre,
            TipoTest.Aleatorio => Datos.Plantillas.Find(p => p.Id == Id)?.Nombre,
            _ => "Preguntas falladas",
        };
    }

    /// <summary>
    /// Coleccion: the test's questions; Aleatorio: drawn from the prueba's; Errores: the failed
    /// ones; Repaso: a recorded test with the answers given. Non-free tests are refused.
    /// </summary>
    public Task<ContenedorTest> TestV2Async(Guid Id, TipoTest TipoTest, bool FotoData, string BBDD, Guid idAlumno)
    {
        List<Guid> Preguntas;
        List<int> Respondio = null;
        int prueba, Tiempo = 0;
        string Nombre = NombreTest(Id, TipoTest);
        switch (TipoTest)
        {
            case TipoTest.Coleccion:
                TestDatos t = Datos.Tests.Find(t => t.Id == Id) ?? throw new Exception("El test no existe");
                Coleccion c = Datos.Colecciones.Find(c => c.Id == t.Coleccion);
                if (!c.Libre)
                    throw new Exception(NucleoNovaSmartPhone.Utils.Literales.NoLicencia);
                Preguntas = t.Preguntas;
                prueba = c.Prueba;
                break;
            case TipoTest.Aleatorio:
                Plantilla p = Datos.Plantillas.Find(p => p.Id == Id) ?? throw new Exception("El test no existe");
                if (!p.Libre)
                    throw new Exception(NucleoNovaSmartPhone.Utils.Literales.NoLicencia);
                Preguntas = Datos.PreguntasDe(p.Prueba).Select(x => x.Id).OrderBy(x => Random.Shared.Next()).Take(p.nPreguntas).ToList();
                prueba = p.Prueba;
                break;
            case TipoTest.Errores:
                prueba = PruebaDe(Id);
                Preguntas = Datos.Falladas(Alumno(BBDD, idAlumno), prueba);
                break;
            case TipoTest.Repaso:
                Resultado r = Datos.ResultadosDe(Alumno(BBDD, idAlumno)).Find(r => r.Id == Id) ?? throw new Exception("El test no existe");
                (Preguntas, Respondio, prueba, Tiempo, Nombre) = (r.Preguntas, r.Respondio, r.Prueba, r.Tiempo, r.Nombre);
                break;
            default:
                throw new NotSupportedException();
        }
        Prueba pr = Prueba(prueba);
        return Task.FromResult(new ContenedorTest
        {
            Nombre = Nombre,
            PuntuacionAprobar = (Preguntas.Count - pr.FallosPermitidos) * pr.Acertada,
            PuntuacionAcertadas = pr.Acertada,
            PuntuacionFalladas = pr.Fallada,
            PuntuacionNoContestadas = pr.NoContestada,
            TiempoEmpleado = Tiempo,
            Preguntas = Preguntas.Select((Id, i) => Pregunta(Datos.Pregunta(Id), FotoData, Respondio?[i] ?? 0)).ToArray(),
        });
    }

    /// <summary>
    /// Answer Ids are made from the question's, with the answer's number in the last byte.
    /// </summary>
    private WS.Pregunta Pregunta(PreguntaDatos d, bool FotoData, int Respondio)
    {
        return new WS.Pregunta
        {
            Id = d.Id,
            Foto = d.Foto,
            FotoData = FotoData && d.Foto != Guid.Empty ? Datos.Foto(d.Foto.ToString(), false) : null,
            TextoPregunta = d.Texto,
            Respuestas = d.Respuestas.Select((Texto, i) => new WS.Respuesta
            {
                Id = new Guid(d.Id.ToString("N")[..30] + (i + 1).ToString("x2")),
                Texto = Texto,
                Correcta = i + 1 == d.Correcta,
                Respondida = i + 1 == Respondio,
            }).ToArray(),
            Ayudas = d.Ayudas.ToArray(),
        };
    }

    /// <summary>
    /// Records the answers and returns the student's count of failed questions in that prueba.
    /// </summary>
    public Task<int> TestFinalizadoV2Async(ContenedorTestFinalizadoV2 ContenedorTestFinalizadoV2, string BBDD, Guid idAlumno)
    {
        ContenedorTestFinalizado f = ContenedorTestFinalizadoV2.ContenedorTestFinalizado;
        Resultado r = new Resultado
        {
            Id = Guid.NewGuid(),
            Alumno = Alumno(BBDD, idAlumno),
            Prueba = f.idPrueba,
            Test = f.Id,
            TipoTest = f.TipoTest,
            Nombre = NombreTest(f.Id, f.TipoTest),
            Tiempo = f.Tiempo,
            Apto = f.Apto,
            Fecha = DateTime.Now,
            Preguntas = f.Preguntas.Select(p => p.Id).ToList(),
            Respondio = f.Preguntas.Select(p => p.Respondio).ToList(),
        };
        Datos.Grabar(g => g.Resultados.Add(r));
        return Task.FromResult(Datos.Falladas(r.Alumno, r.Prueba).Count);
    }

    public Task<string> ResultadoCompartidoAsync(ContenedorTestFinalizado ContenedorTestFinalizado)
    {
        WS.Pregunta[] p = ContenedorTestFinalizado.Preguntas;
        int Acertadas = p.Count(x => x.Respondio > 0 && x.Respondio == Datos.Pregunta(x.Id).Correcta);
        return Task.FromResult("He hecho el test \"" + NombreTest(ContenedorTestFinalizado.Id, ContenedorTestFinalizado.TipoTest) + "\" con Nova SmartPhone: "
            + Acertadas + " de " + p.Length + " correctas, " + (ContenedorTestFinalizado.Apto ? "APTO" : "NO APTO"));
    }

    /// <summary>
    /// The person images come only when the app's VerPerson is older than the data's.
    /// </summary>
    public Task<ResultadoLoginV2> LoginV2Async(string Ae, string Usuario, string Clave, TipoNovaLogin mTipoNovaLogin, string VerPerson, bool SinComprobaciones)
    {
        Alumno a = Datos.BuscaAlumno(Ae, Usuario, Clave);
        if (a == null)
            return Task.FromResult(new ResultadoLoginV2 { Error = "Autoescuela, usuario o contraseña incorrectos" });
        bool Nuevas = int.Parse(VerPerson) < int.Parse(a.VerPerson);
        return Task.FromResult(new ResultadoLoginV2
        {
            ResultadoLogin = new ResultadoLogin
            {
                NombreCompleto = a.NombreCompleto,
                BBDD = a.BBDD,
                AluId = a.AluId,
                AluNovaId = a.AluNovaId,
                Autoescuela = a.Autoescuela,
                Usuario = a.Usuario,
                VerPerson = Nuevas ? a.VerPerson : "",
                FicherosPerson = Nuevas ? a.FicherosPerson.ToArray() : new string[0],
                ImagesPerson = Nuevas ? a.FicherosPerson.Select(f => Datos.Foto(Path.GetFileNameWithoutExtension(f), false)).ToArray() : new byte[0][],
            },
        });
    }

    /// <summary>
    /// A wrong old password, or new ones that differ, are faults: the client only sees faults.
    /// </summary>
    public Task<string> CambiaContraAsync(string Ae, string Usuario, string Vieja, string Nueva, string Nueva2)
    {
        Alumno a = Datos.BuscaAlumno(Ae, Usuario, Vieja) ?? throw new Exception("La contraseña actual no es correcta");
        if (Nueva != Nueva2)
            throw new Exception("Las contraseñas nuevas no coinciden");
        Datos.Grabar(g => g.Claves[a.BBDD + "/" + a.Usuario] = Nueva);
        return Task.FromResult("Contraseña cambiada");
    }

    public Task<string> CompruebaLicenciaNovaAsync(TipoNovaLogin mTipoNovaLogin, string Autoescuela, string SN)
    {
        return Task.FromResult(Refusal);
    }

    public Task<string> RegistrarLicenciaAsync(string Licencia)
    {
        return Task.FromResult(Refusal);
    }

    public Task<Guid[]> idImagenesPruebaAsync(int idPrueba)
    {
        return Task.FromResult(Datos.PreguntasDe(idPrueba).Where(p => p.Foto != Guid.Empty).Select(p => p.Foto).Distinct().ToArray());
    }

    public Task<ImagenesData[]> GetImagenesAsync(Guid[] idImagenes, bool Grande)
    {
        return Task.FromResult(idImagenes.Select(id => new ImagenesData { idImagen = id, Data = Datos.Foto(id.ToString(), Grande) }).ToArray());
    }

    public Task<ResultadoMantenimientoProgramado> GetMantenimientoProgramadoAsync()
    {
        return Task.FromResult(new ResultadoMantenimientoProgramado { comenzado = Datos.Mantenimiento.Comenzado, texto = Datos.Mantenimiento.Texto });
    }

    public Task<LogErroresResponse> LogErroresAsync(LogErroresRequest request)
    {
        foreach (WSException e in request.e)
        {
            Console.Error.WriteLine("LogErrores: " + e.Message + " (" + e.Source + ")");
            Datos.Grabar(g => g.Errores.Add(e.Message + "\n" + e.Source + "\n" + e.StackTrace));
        }
        return Task.FromResult(new LogErroresResponse());
    }

    // Operations the core never calls.
    public Task<long> InicioAsync() => throw new NotSupportedException();
    public Task<ContenedorNucleoNova> NucleoNovaAsync(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo) => throw new NotSupportedException();
    public Task<ContenedorSelectorIdioma> SelectorIdiomaAsync(int idIdioma) => throw new NotSupportedException();
    public Task<object> LeeSessionAsync(string Nombre) => throw new NotSupportedException();
    public Task GrabaSessionAsync(string Nombre, object Valor) => throw new NotSupportedException();
    public Task<ContenedorSelectorIdioma[]> SelectoresDificultadesAsync(int idPrueba, string BBDD) => throw new NotSupportedException();
    public Task<ContenedorSelectorDificultad[]> SelectoresDificultadesV2Async(int idPrueba, string BBDD) => throw new NotSupportedException();
    public Task<ContenedorSelector> SelectoresAsync(WS.TipoSelector TipoSelector, Guid Id, bool Enabled) => throw new NotSupportedException();
    public Task<ContenedorSelector> SelectoresV3Async(WS.TipoSelector TipoSelector, Guid Id, bool Enabled, string BBDD, Guid idAlumno, int Dificultad) => throw new NotSupportedException();
    public Task<ContenedorSelector> SelectoresV4Async(WS.TipoSelector TipoSelector, Guid Id, bool Enabled, string BBDD, Guid idAlumno, int Dificultad, int MaxRepeticiones, bool RepeticionesNulas) => throw new NotSupportedException();
    public Task<DataSetSelectorTiposResponse> DataSetSelectorTiposAsync(DataSetSelectorTiposRequest request) => throw new NotSupportedException();
    public Task<Guid> idTestDirectoAsync(int IdTestDirecto) => throw new NotSupportedException();
    public Task<ContenedorTest> TestAsync(Guid Id, TipoTest TipoTest, bool FotoData) => throw new NotSupportedException();
    public Task<ContenedorTest> TestV3Async(Guid Id, TipoTest TipoTest, bool FotoData, string BBDD, Guid idAlumno, int Dificultad) => throw new NotSupportedException();
    public Task<ContenedorTest> TestV4Async(byte idContenido, Guid Id, TipoTest TipoTest, string BBDD, Guid idAlumno, int Dificultad) => throw new NotSupportedException();
    public Task<int> TestFinalizadoAsync(ContenedorTestFinalizado ContenedorTestFinalizado) => throw new NotSupportedException();
    public Task<ResultadoLogin> LoginAsync(string Ae, string Usuario, string Clave, TipoNovaLogin mTipoNovaLogin, string VerPerson, bool SinComprobaciones) => throw new NotSupportedException();
    public Task<string> BBDDAsync(string Ae) => throw new NotSupportedException();
}
