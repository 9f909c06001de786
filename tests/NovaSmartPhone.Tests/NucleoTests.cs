using NucleoNovaSmartPhone;
using static NovaSmartPhone.Tests.ServicioPrueba;

namespace NovaSmartPhone.Tests;

/// <summary>
/// The core's own classes against the web-service stand-in.
/// </summary>
public class NucleoTests
{
    private static readonly Guid AprenderAConducir = new("c0000000-0000-0000-0000-000000000001");
    private static readonly Guid PreguntasOficiales = new("c0000000-0000-0000-0000-000000000002");
    private static readonly Guid Test1 = new("e0000000-0000-0000-0000-000000000001");

    /// <summary>
    /// Builds a core on a fixed Android device, with fresh in-memory storage unless one is given,
    /// and waits for its first load.
    /// </summary>
    private static NucleoNova Nucleo(MemoriaStorage Storage = null)
    {
        NucleoNova n = new NucleoNova(new Dispositivo("id", SO.Android, "14", "Fabricante", "Modelo", 1, "1.0"), Storage ?? new MemoriaStorage());
        n.GeneraExcepcion = false;
        Esperar(h => n.DatosCargados += h, n.CargaDatos);
        return n;
    }

    /// <summary>
    /// Id is set only when given. A selector that failed to load fails the test here rather than in
    /// the caller's assertions.
    /// </summary>
    private static Selector Selector(NucleoNova n, TipoSelector Tipo, Guid? Id = null)
    {
        Selector s = new Selector(n) { GeneraExcepcion = false, TipoSelector = Tipo };
        if (Id.HasValue)
            s.Id = Id.Value;
        Esperar(h => s.DatosCargados += h, s.CargaDatos);
        Assert.Null(s.LastEx);
        return s;
    }

    /// <summary>
    /// The mode defaults to Ayuda; the repaso test passes ModoTest.Repaso.
    /// </summary>
    private static Test Test(NucleoNova n, TipoSelector Tipo, Guid Id, ModoTest Modo = ModoTest.Ayuda)
    {
        Test t = new Test(n, Tipo) { GeneraExcepcion = false, Id = Id, ModoTest = Modo };
        Esperar(h => t.DatosCargados += h, t.CargaDatos);
        return t;
    }

    [Fact]
    public void CargaDatosTraeLasPruebasYElEstadoDelAlumno()
    {
        using ServicioPrueba s = new();
        NucleoNova n = Nucleo();

        Assert.Null(n.LastEx);
        // long.MaxValue marks that the start call has not answered, so a completed load must have
        // replaced it.
        Assert.NotEqual(long.MaxValue, BaseWS.DiferenciaHora);
        Assert.Equal(new[] { "Permiso B", "Permiso A", "Permiso AM" }, n.Items.Select(i => i.Nombre));
        Assert.Equal("Permiso B", n.SelectedText);
        Assert.Equal("Hay 0 preguntas falladas", n.nErrores);
        Assert.True(n.TieneIdiomas && n.BotonAleatorias && !n.TieneFamilia);
        Assert.Equal(WS.AcionesNotificacion.SoloNotificar, n.AcionNotificacion);
        Assert.Contains("Permiso AM", n.TextoLicenciaPruebas);
        // Permiso A is in Items but not in the licence text. The trailing '<' keeps the check from
        // matching inside "Permiso AM".
        Assert.DoesNotContain("Permiso A<", n.TextoLicenciaPruebas);
    }

    [Fact]
    public void LoginRechazaLaClaveMalaYGuardaLasImagenesConLaBuena()
    {
        using ServicioPrueba s = new();
        MemoriaStorage Storage = new();
        NucleoNova n = Nucleo(Storage);
        Login l = new Login(n) { GeneraExcepcion = false, Autoescuela = "centro", Usuario = "lucia", Password = "mala" };
        Esperar(h => l.DatosCargados += h, l.CargaDatos);
        // A wrong password leaves a warning and no login data on the core.
        Assert.StartsWith("Autoescuela, usuario", l.Warning);
        Assert.Null(n.mDatosLogin);

        l.Password = "1234";
        int Avisos = 0;
        // This counter stays attached for the second load only, so more than one count within 500
        // ms would mean the reply was reported twice.
        l.DatosCargados += (o, e) => Interlocked.Increment(ref Avisos);
        Esperar(h => l.DatosCargados += h, l.CargaDatos);
        Assert.False(SpinWait.SpinUntil(() => Avisos > 1, 500));
        Assert.Equal("centro", n.BBDD);
        Assert.Equal("2", n.VerPerson);
        // A good login also saves the school's logo into the storage passed to the core.
        Assert.True(Storage.FileExists("logo_autoescuela.png"));
    }

    [Fact]
    public void CadaSelectorListaLoQueDicenLosDatos()
    {
        using ServicioPrueba s = new();
        NucleoNova n = Nucleo();

        List<ItemSeleccion> Colecciones = Selector(n, TipoSelector.Coleccion).SeleccionItems;
        // Enabled comes from the data; the second collection is listed but not enabled.
        Assert.Equal(new[] { ("Aprender a conducir", true), ("Preguntas oficiales", false) }, Colecciones.Select(i => (i.Nombre, i.Enabled)));
        Assert.Equal(new[] { "Test 1", "Test 2" }, Selector(n, TipoSelector.TestColeccion, AprenderAConducir).SeleccionItems.Select(i => i.Nombre));
        Assert.Equal(new[] { ("Aleatorio de examen", true), ("Señales", false) }, Selector(n, TipoSelector.Aleatorio).SeleccionItems.Select(i => (i.Nombre, i.Enabled)));
        Assert.False(Selector(n, TipoSelector.Errores).SeleccionItems.Single().Enabled);
        // No test has been finished yet, so there is nothing to revise.
        Assert.Empty(Selector(n, TipoSelector.Repaso).SeleccionItems);

        // Index 2 is Permiso AM in the B, A, AM order checked above; unlike Permiso B, it has
        // families.
        n.SelectedIndex = 2;
        Selector Familias = Selector(n, TipoSelector.Familia);
        Assert.Equal(TipoSelector.Coleccion, Familias.ProximoTipoSelector);
        // The family's only item id becomes the Id of a collection selector, which lists one
        // collection.
        Assert.Equal("Normas del ciclomotor", Selector(n, TipoSelector.Coleccion, Familias.SeleccionItems.Single().Id).SeleccionItems.Single().Nombre);

        Idiomas mIdiomas = new Idiomas(n) { GeneraExcepcion = false };
        Esperar(h => mIdiomas.DatosCargados += h, mIdiomas.CargaDatos);
        Assert.Equal(new[] { "Español", "English" }, mIdiomas.Resultado.Select(i => i.Nombre));
        // Loaded again, the one reply is told once.
        int Avisos = 0;
        mIdiomas.DatosCargados += (o, e) => Interlocked.Increment(ref Avisos);
        Esperar(h => mIdiomas.DatosCargados += h, mIdiomas.CargaDatos);
        Assert.False(SpinWait.SpinUntil(() => Avisos > 1, 500));
    }

    [Fact]
    public void UnTestTerminadoSeGuardaSeCompartePasaAErroresYARepaso()
    {
        using ServicioPrueba s = new();
        NucleoNova n = Nucleo();
        Test t = Test(n, TipoSelector.TestColeccion, Test1);
        // Four questions with a pass mark of 3.
        Assert.Equal(("Test 1", 4, 3f), (t.Nombre, t.nPreguntas, t.PuntuacionAprobar));
        // Questions 0 and 1 are answered right, question 2 wrong and question 3 not at all. That
        // gives 2 correct of 4, below 3, so NO APTO, and only question 2 counts as failed.
        t.Preguntas[0].Respondio = 3;
        t.Preguntas[1].Respondio = 1;
        t.Preguntas[2].Respondio = 1;
        t.TiempoEmpleado = "02:10";

        // Finishing reloads the core, and the test waits for that reload before reading the error
        // count.
        Esperar(h => n.DatosCargados += h, () => t.TestFinalizado(new bool[4]));
        Assert.Equal(1, n.nPreguntasErrores);
        // The text is checked inside the handler, before h is forwarded, so a wrong text fails
        // before the wait ends.
        Esperar(h => t.ResultadoCompartirCargado += (o, e) => { Assert.Equal("He hecho el test \"Test 1\" con Nova SmartPhone: 2 de 4 correctas, NO APTO", o); h(o, e); }, t.ResultadoCompartir);

        // The finished test now shows one attempt, not passed.
        Assert.Equal(("Test 1", 1, false), Selector(n, TipoSelector.TestColeccion, AprenderAConducir).SeleccionItems.Select(i => (i.Nombre, i.Veces, i.Aprobado)).First());
        // The errors selector's only entry opens a test holding just the failed question.
        Test Errores = Test(n, TipoSelector.Errores, Selector(n, TipoSelector.Errores).SeleccionItems.Single().Id);
        Assert.Equal(t.Preguntas[2].Id, Errores.Preguntas.Single().Id);

        Selector Repaso = Selector(n, TipoSelector.Repaso);
        Assert.Equal(("Aprender a conducir", 1), (Repaso.SeleccionItems.Single().Nombre, Repaso.SeleccionItems.Single().Veces));
        // In Repaso mode the stored answers come back, with 0 for the unanswered question.
        Test Repasado = Test(n, TipoSelector.TestRepaso, Selector(n, TipoSelector.TestRepaso, AprenderAConducir).SeleccionItems.Single().Id, ModoTest.Repaso);
        Assert.Equal(new[] { 3, 1, 1, 0 }, Repasado.Preguntas.Select(p => p.Respondio));
        Assert.Equal("02:00", Repasado.TiempoEmpleado);
    }

    [Fact]
    public void LasFotosDeUnaPruebaSeListanYSeGuardan()
    {
        using ServicioPrueba s = new();
        MemoriaStorage Storage = new();
        NucleoNova n = Nucleo(Storage);
        idImagenesPrueba Ids = new idImagenesPrueba { GeneraExcepcion = false, idPrueba = 1 };
        Esperar(h => Ids.DatosCargados += h, Ids.CargaDatos);
        Assert.Equal(3, Ids.idImagenes.Count);

        GetImagenes Imagenes = new GetImagenes { GeneraExcepcion = false, idImagenes = Ids.idImagenes };
        Esperar(h => Imagenes.DatosCargados += h, Imagenes.CargaDatos);
        Assert.Equal(3, Imagenes.ImagenesGrabadas);
        // The first image is read back through the core by the file name derived from its Guid.
        Assert.Equal(412, ((byte[])n.ReadObject(Comun.GuidToFileName(Ids.idImagenes[0]), typeof(byte[]))).Length);
    }

    [Fact]
    public void SinServicioSeUsaLaCopiaDescargadaYSinDescargasSeAvisa()
    {
        using ServicioPrueba s = new();
        MemoriaStorage Storage = new();
        // With the service up, this first core loads and fills the shared storage.
        Nucleo(Storage);
        s.Parar();

        // The start call is marked as unanswered for the next core.
        BaseWS.DiferenciaHora = long.MaxValue;
        NucleoNova SinDescargas = Nucleo(Storage);
        // With nothing downloaded there is no offline copy, so the core reports the communications
        // error and stays OnLine.
        Assert.True(Comun.EsErrorComunicaciones(SinDescargas.LastEx));
        Assert.True(SinDescargas.OnLine);

        // Prueba 3 downloaded, the selected prueba 1 not: the copy opens on prueba 3.
        Storage.Write("Prueba3", true);
        // The core must go offline whether or not the start call has answered.
        foreach (bool InicioRespondido in new[] { false, true })
        {
            BaseWS.DiferenciaHora = InicioRespondido ? 0 : long.MaxValue;
            NucleoNova n = new NucleoNova(new Dispositivo("id", SO.Android, "14", "F", "M", 1, "1.0"), Storage) { GeneraExcepcion = false };
            n.CargaDatos();
            // This core is loaded without Esperar, and the test polls the resulting state instead.
            Assert.True(SpinWait.SpinUntil(() => !n.OnLine && n.LastEx == null && n.Items.Count == 3, 20000));
            Assert.Equal("Permiso AM", n.SelectedText);
            // Only the downloaded prueba is enabled offline.
            Assert.Equal(new[] { false, false, true }, n.Items.Select(i => i.Enabled));
            Assert.Equal(" ", n.nErrores);
        }
    }

    [Fact]
    public void UnaColeccionQueFallaInterrumpeLaDescargaYLaSiguienteEmpiezaDeNuevo()
    {
        using ServicioPrueba s = new();
        MemoriaStorage Storage = new();
        NucleoNova n = Nucleo(Storage);
        List<string> Mensajes = new();
        // Only non-empty user messages are collected, so progress events without a message are
        // ignored.
        n.DescargaTest.EventoProgreso += (o, e) =>
        {
            lock (Mensajes)
                if (n.DescargaTest.MensajeUsuario != "")
                    Mensajes.Add(n.DescargaTest.MensajeUsuario);
        };
        // Aprender a conducir can't be saved, and Preguntas oficiales answers after that.
        Storage.AlEscribir = Fichero =>
        {
            // The exception is thrown on the write of the first collection's file.
            if (Fichero == Comun.GuidToFileName(AprenderAConducir))
                throw new IOException("No queda espacio");
            // The second collection's write is held until the first message has been recorded, so
            // the order of messages is fixed.
            if (Fichero == Comun.GuidToFileName(PreguntasOficiales))
                SpinWait.SpinUntil(() => Mensajes.Count > 0, 20000);
        };
        n.DescargaTest.Descarga();
        Assert.True(SpinWait.SpinUntil(() => Mensajes.Count == 2, 20000));
        // Both collections end interrupted, and the prueba is not marked as downloaded.
        Assert.Equal(new[] { "Descarga interrumpida", "Descarga interrumpida" }, Mensajes);
        Assert.False(Storage.Read("Prueba1", false));

        // With the hook removed, a second download runs from the start and completes.
        Storage.AlEscribir = null;
        n.DescargaTest.Descarga();
        Assert.True(SpinWait.SpinUntil(() => Mensajes.Count == 3, 20000));
        Assert.Equal("La descarga se completó con éxito", Mensajes[2]);
        Assert.True(Storage.Read("Prueba1", false));
    }

    [Fact]
    public void LaColaGuardaCadaResultadoYSeVaciaAlEnviarlos()
    {
        using ServicioPrueba s = new();
        MemoriaStorage Storage = new();
        NucleoNova n = Nucleo(Storage);
        Test t = Test(n, TipoSelector.TestColeccion, Test1);
        t.Preguntas[0].Respondio = 1;
        t.TestFinalizado(new bool[4]);
        // While online, the finished result goes straight to the service.
        Assert.True(SpinWait.SpinUntil(() => s.Datos.Registro.Resultados.Count == 1, 20000));

        // Offline, the two finishes are queued instead of sent.
        n.OnLine = false;
        t.TestFinalizado(new bool[4]);
        t.TestFinalizado(new bool[4]);
        // Each entry ends with '|', so two entries split into three parts, the last one empty.
        // Each entry names a file kept in storage.
        string[] Cola = Storage.Read("TestFinalizadoPendientes", "").Split('|');
        Assert.Equal(3, Cola.Length);
        Assert.Equal("", Cola[2]);
        Assert.True(Storage.FileExists(Cola[0]) && Storage.FileExists(Cola[1]));

        n.OnLine = true;
        // Finished while the service is down, the result is queued once its retry fails too.
        s.Parar();
        t.TestFinalizado(new bool[4]);
        // Four parts means three queued entries.
        Assert.True(SpinWait.SpinUntil(() => Storage.Read("TestFinalizadoPendientes", "").Split('|').Length == 4, 20000));
        s.Arrancar();

        // Before the start call has answered, the queue is left as it is.
        long Diferencia = BaseWS.DiferenciaHora;
        BaseWS.DiferenciaHora = long.MaxValue;
        n.TestFinalizadosPendientes();
        Assert.Equal(4, Storage.Read("TestFinalizadoPendientes", "").Split('|').Length);
        // The real offset is restored so the next call can send.
        BaseWS.DiferenciaHora = Diferencia;

        int Avisos = 0;
        n.DatosCargados += (o, e) => Interlocked.Increment(ref Avisos);
        n.TestFinalizadosPendientes();
        // The default "x" tells a missing key from the emptied queue.
        Assert.True(SpinWait.SpinUntil(() => Storage.Read("TestFinalizadoPendientes", "x") == "", 20000));
        Assert.False(Storage.FileExists(Cola[0]) || Storage.FileExists(Cola[1]));
        // One result sent directly plus three from the queue.
        Assert.Equal(4, s.Datos.Registro.Resultados.Count);
        // No more than three notifications arrive while the queue is sent.
        Assert.False(SpinWait.SpinUntil(() => Avisos > 3, 500));
    }
}
