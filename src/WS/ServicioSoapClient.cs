namespace WS {
    using System;
    
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    public class ServicioSoapClient : System.ServiceModel.ClientBase<WS.ServicioSoap>, WS.ServicioSoap {
        /// <summary>
        /// Initializes a new instance of the <see cref="ServicioSoapClient"/> class.
        /// </summary>
        public ServicioSoapClient(string endpointAddress) : 
                base(GetBindingForEndpoint(endpointAddress), new System.ServiceModel.EndpointAddress(endpointAddress))
        {
        }

        private static System.ServiceModel.Channels.Binding GetBindingForEndpoint(string endpointAddress) {
            if (endpointAddress.StartsWith("https://",StringComparison.OrdinalIgnoreCase)) {
                System.ServiceModel.BasicHttpsBinding binding = new System.ServiceModel.BasicHttpsBinding();
                binding.MaxReceivedMessageSize = 2147483647;
                binding.Security.Mode = System.ServiceModel.BasicHttpsSecurityMode.Transport;
                return binding;
            }

            System.ServiceModel.BasicHttpBinding binding1 = new System.ServiceModel.BasicHttpBinding();
            binding1.MaxReceivedMessageSize = 2147483647;
            binding1.Security.Mode = System.ServiceModel.BasicHttpSecurityMode.None;
            return binding1;
        }

        public System.Threading.Tasks.Task<string> CompruebaLicenciaNovaAsync(WS.TipoNovaLogin mTipoNovaLogin, string Autoescuela, string SN) {
            return base.Channel.CompruebaLicenciaNovaAsync(mTipoNovaLogin, Autoescuela, SN);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WS.LogErroresResponse> WS.ServicioSoap.LogErroresAsync(WS.LogErroresRequest request) {
            return base.Channel.LogErroresAsync(request);
        }
        
        public System.Threading.Tasks.Task<WS.LogErroresResponse> LogErroresAsync(WS.WSException[] e) {
            WS.LogErroresRequest inValue = new WS.LogErroresRequest();
            inValue.e = e;
            return ((WS.ServicioSoap)(this)).LogErroresAsync(inValue);
        }

        public System.Threading.Tasks.Task<long> InicioAsync() {
            return base.Channel.InicioAsync();
        }

        public System.Threading.Tasks.Task<WS.ContenedorDatosInicio> InicioV2Async() {
            return base.Channel.InicioV2Async();
        }

        public System.Threading.Tasks.Task<WS.ContenedorNucleoNova> NucleoNovaAsync(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo) {
            return base.Channel.NucleoNovaAsync(idPrueba, PrimeraVez, SoVersion, Fabricante, Modelo);
        }

        public System.Threading.Tasks.Task<WS.ContenedorNucleoNova> NucleoNovaV2Async(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo, string BBDD, System.Guid idAlumnoGestion, WS.TipoNovaLogin mTipoNovaLogin, int idIdioma) {
            return base.Channel.NucleoNovaV2Async(idPrueba, PrimeraVez, SoVersion, Fabricante, Modelo, BBDD, idAlumnoGestion, mTipoNovaLogin, idIdioma);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelectorIdioma> SelectorIdiomaAsync(int idIdioma) {
            return base.Channel.SelectorIdiomaAsync(idIdioma);
        }

        public System.Threading.Tasks.Task<string> RegistrarLicenciaAsync(string Licencia) {
            return base.Channel.RegistrarLicenciaAsync(Licencia);
        }

        public System.Threading.Tasks.Task<object> LeeSessionAsync(string Nombre) {
            return base.Channel.LeeSessionAsync(Nombre);
        }

        public System.Threading.Tasks.Task GrabaSessionAsync(string Nombre, object Valor) {
            return base.Channel.GrabaSessionAsync(Nombre, Valor);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelectorIdioma[]> SelectoresDificultadesAsync(int idPrueba, string BBDD) {
            return base.Channel.SelectoresDificultadesAsync(idPrueba, BBDD);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelectorDificultad[]> SelectoresDificultadesV2Async(int idPrueba, string BBDD) {
            return base.Channel.SelectoresDificultadesV2Async(idPrueba, BBDD);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelectorIdioma[]> SelectoresIdiomasAsync(System.Guid idAlumno, int idPrueba, string BBDD) {
            return base.Channel.SelectoresIdiomasAsync(idAlumno, idPrueba, BBDD);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelector> SelectoresAsync(WS.TipoSelector TipoSelector, System.Guid Id, bool Enabled) {
            return base.Channel.SelectoresAsync(TipoSelector, Id, Enabled);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelector> SelectoresV2Async(WS.TipoSelector TipoSelector, System.Guid Id, bool Enabled, string BBDD, System.Guid idAlumno) {
            return base.Channel.SelectoresV2Async(TipoSelector, Id, Enabled, BBDD, idAlumno);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelector> SelectoresV3Async(WS.TipoSelector TipoSelector, System.Guid Id, bool Enabled, string BBDD, System.Guid idAlumno, int Dificultad) {
            return base.Channel.SelectoresV3Async(TipoSelector, Id, Enabled, BBDD, idAlumno, Dificultad);
        }

        public System.Threading.Tasks.Task<WS.ContenedorSelector> SelectoresV4Async(WS.TipoSelector TipoSelector, System.Guid Id, bool Enabled, string BBDD, System.Guid idAlumno, int Dificultad, int MaxRepeticiones, bool RepeticionesNulas) {
            return base.Channel.SelectoresV4Async(TipoSelector, Id, Enabled, BBDD, idAlumno, Dificultad, MaxRepeticiones, RepeticionesNulas);
        }

        [System.ComponentModel.EditorBrowsableAttribute(System.ComponentModel.EditorBrowsableState.Advanced)]
        System.Threading.Tasks.Task<WS.DataSetSelectorTiposResponse> WS.ServicioSoap.DataSetSelectorTiposAsync(WS.DataSetSelectorTiposRequest request) {
            return base.Channel.DataSetSelectorTiposAsync(request);
        }
        
        public System.Threading.Tasks.Task<WS.DataSetSelectorTiposResponse> DataSetSelectorTiposAsync(int idPrueba, bool Enabled, string BBDD, System.Guid idAlumno, int idAlumnoEpda) {
            WS.DataSetSelectorTiposRequest inValue = new WS.DataSetSelectorTiposRequest();
            inValue.idPrueba = idPrueba;
            inValue.Enabled = Enabled;
            inValue.BBDD = BBDD;
            inValue.idAlumno = idAlumno;
            inValue.idAlumnoEpda = idAlumnoEpda;
            return ((WS.ServicioSoap)(this)).DataSetSelectorTiposAsync(inValue);
        }

        public System.Threading.Tasks.Task<System.Guid[]> idImagenesPruebaAsync(int idPrueba) {
            return base.Channel.idImagenesPruebaAsync(idPrueba);
        }

        public System.Threading.Tasks.Task<WS.ImagenesData[]> GetImagenesAsync(System.Guid[] idImagenes, bool Grande) {
            return base.Channel.GetImagenesAsync(idImagenes, Grande);
        }

        public System.Threading.Tasks.Task<System.Guid> idTestDirectoAsync(int IdTestDirecto) {
            return base.Channel.idTestDirectoAsync(IdTestDirecto);
        }

        public System.Threading.Tasks.Task<WS.ContenedorTest> TestAsync(System.Guid Id, WS.TipoTest TipoTest, bool FotoData) {
            return base.Channel.TestAsync(Id, TipoTest, FotoData);
        }

        public System.Threading.Tasks.Task<WS.ContenedorTest> TestV2Async(System.Guid Id, WS.TipoTest TipoTest, bool FotoData, string BBDD, System.Guid idAlumno) {
            return base.Channel.TestV2Async(Id, TipoTest, FotoData, BBDD, idAlumno);
        }

        public System.Threading.Tasks.Task<WS.ContenedorTest> TestV3Async(System.Guid Id, WS.TipoTest TipoTest, bool FotoData, string BBDD, System.Guid idAlumno, int Dificultad) {
            return base.Channel.TestV3Async(Id, TipoTest, FotoData, BBDD, idAlumno, Dificultad);
        }

        public System.Threading.Tasks.Task<WS.ContenedorTest> TestV4Async(byte idContenido, System.Guid Id, WS.TipoTest TipoTest, string BBDD, System.Guid idAlumno, int Dificultad) {
            return base.Channel.TestV4Async(idContenido, Id, TipoTest, BBDD, idAlumno, Dificultad);
        }

        public System.Threading.Tasks.Task<int> TestFinalizadoAsync(WS.ContenedorTestFinalizado ContenedorTestFinalizado) {
            return base.Channel.TestFinalizadoAsync(ContenedorTestFinalizado);
        }

        public System.Threading.Tasks.Task<int> TestFinalizadoV2Async(WS.ContenedorTestFinalizadoV2 ContenedorTestFinalizadoV2, string BBDD, System.Guid idAlumno) {
            return base.Channel.TestFinalizadoV2Async(ContenedorTestFinalizadoV2, BBDD, idAlumno);
        }

        public System.Threading.Tasks.Task<string> ResultadoCompartidoAsync(WS.ContenedorTestFinalizado ContenedorTestFinalizado) {
            return base.Channel.ResultadoCompartidoAsync(ContenedorTestFinalizado);
        }

        public System.Threading.Tasks.Task<WS.ResultadoLoginV2> LoginV2Async(string Ae, string Usuario, string Clave, WS.TipoNovaLogin mTipoNovaLogin, string VerPerson, bool SinComprobaciones) {
            return base.Channel.LoginV2Async(Ae, Usuario, Clave, mTipoNovaLogin, VerPerson, SinComprobaciones);
        }

        public System.Threading.Tasks.Task<WS.ResultadoLogin> LoginAsync(string Ae, string Usuario, string Clave, WS.TipoNovaLogin mTipoNovaLogin, string VerPerson, bool SinComprobaciones) {
            return base.Channel.LoginAsync(Ae, Usuario, Clave, mTipoNovaLogin, VerPerson, SinComprobaciones);
        }

        public System.Threading.Tasks.Task<string> BBDDAsync(string Ae) {
            return base.Channel.BBDDAsync(Ae);
        }

        public System.Threading.Tasks.Task<string> CambiaContraAsync(string Ae, string Usuario, string Vieja, string Nueva, string Nueva2) {
            return base.Channel.CambiaContraAsync(Ae, Usuario, Vieja, Nueva, Nueva2);
        }

        public System.Threading.Tasks.Task<WS.ResultadoMantenimientoProgramado> GetMantenimientoProgramadoAsync() {
            return base.Channel.GetMantenimientoProgramadoAsync();
        }
        
        public virtual System.Threading.Tasks.Task OpenAsync() {
            return System.Threading.Tasks.Task.Factory.FromAsync(((System.ServiceModel.ICommunicationObject)(this)).BeginOpen(null, null), new System.Action<System.IAsyncResult>(((System.ServiceModel.ICommunicationObject)(this)).EndOpen));
        }
    }
}
