#pragma warning disable 1591

namespace WS {
    using System;
    
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TipoUsuario {
        
        /// <remarks/>
        Alumno,
        
        /// <remarks/>
        SuperUsuario,
        
        /// <remarks/>
        Profesor,
        
        /// <remarks/>
        Inspector,
        
        /// <remarks/>
        Gestion,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TipoNovaLogin {
        
        /// <remarks/>
        Activo,
        
        /// <remarks/>
        NovaTest,
        
        /// <remarks/>
        NovaWeb,
        
        /// <remarks/>
        NovaTablet,
        
        /// <remarks/>
        NovaSmartPhone,
        
        /// <remarks/>
        NovaSmartDisplay,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TipoSelector {
        
        /// <remarks/>
        Aleatorio,
        
        /// <remarks/>
        Coleccion,
        
        /// <remarks/>
        TestColeccion,
        
        /// <remarks/>
        Errores,
        
        /// <remarks/>
        Repaso,
        
        /// <remarks/>
        TestRepaso,
        
        /// <remarks/>
        Familia,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum TipoTest {
        
        /// <remarks/>
        Nada,
        
        /// <remarks/>
        Aleatorio,
        
        /// <remarks/>
        Coleccion,
        
        /// <remarks/>
        Errores,
        
        /// <remarks/>
        Repaso,
        
        /// <remarks/>
        Tutorial,
        
        /// <remarks/>
        CasosPracticos,
        
        /// <remarks/>
        VideoCurso,
        
        /// <remarks/>
        Examen,
    }
    
    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="WS.ServicioSoap")]
    public interface ServicioSoap {

        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CompruebaLicenciaNova", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> CompruebaLicenciaNovaAsync(TipoNovaLogin mTipoNovaLogin, string Autoescuela, string SN);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LogErrores", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<LogErroresResponse> LogErroresAsync(LogErroresRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Inicio", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<long> InicioAsync();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/InicioV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorDatosInicio> InicioV2Async();
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/NucleoNova", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorNucleoNova> NucleoNovaAsync(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/NucleoNovaV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorNucleoNova> NucleoNovaV2Async(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo, string BBDD, System.Guid idAlumnoGestion, TipoNovaLogin mTipoNovaLogin, int idIdioma);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SelectorIdioma", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelectorIdioma> SelectorIdiomaAsync(int idIdioma);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/RegistrarLicencia", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> RegistrarLicenciaAsync(string Licencia);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LeeSession", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<object> LeeSessionAsync(string Nombre);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GrabaSession", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task GrabaSessionAsync(string Nombre, object Valor);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SelectoresDificultades", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelectorIdioma[]> SelectoresDificultadesAsync(int idPrueba, string BBDD);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SelectoresDificultadesV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelectorDificultad[]> SelectoresDificultadesV2Async(int idPrueba, string BBDD);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SelectoresIdiomas", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelectorIdioma[]> SelectoresIdiomasAsync(System.Guid idAlumno, int idPrueba, string BBDD);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Selectores", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelector> SelectoresAsync(TipoSelector TipoSelector, System.Guid Id, bool Enabled);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SelectoresV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelector> SelectoresV2Async(TipoSelector TipoSelector, System.Guid Id, bool Enabled, string BBDD, System.Guid idAlumno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SelectoresV3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelector> SelectoresV3Async(TipoSelector TipoSelector, System.Guid Id, bool Enabled, string BBDD, System.Guid idAlumno, int Dificultad);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/SelectoresV4", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorSelector> SelectoresV4Async(TipoSelector TipoSelector, System.Guid Id, bool Enabled, string BBDD, System.Guid idAlumno, int Dificultad, int MaxRepeticiones, bool RepeticionesNulas);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/DataSetSelectorTipos", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<DataSetSelectorTiposResponse> DataSetSelectorTiposAsync(DataSetSelectorTiposRequest request);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/idImagenesPrueba", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<System.Guid[]> idImagenesPruebaAsync(int idPrueba);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetImagenes", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ImagenesData[]> GetImagenesAsync(System.Guid[] idImagenes, bool Grande);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/idTestDirecto", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<System.Guid> idTestDirectoAsync(int IdTestDirecto);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Test", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorTest> TestAsync(System.Guid Id, TipoTest TipoTest, bool FotoData);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TestV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorTest> TestV2Async(System.Guid Id, TipoTest TipoTest, bool FotoData, string BBDD, System.Guid idAlumno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TestV3", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorTest> TestV3Async(System.Guid Id, TipoTest TipoTest, bool FotoData, string BBDD, System.Guid idAlumno, int Dificultad);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TestV4", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ContenedorTest> TestV4Async(byte idContenido, System.Guid Id, TipoTest TipoTest, string BBDD, System.Guid idAlumno, int Dificultad);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TestFinalizado", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<int> TestFinalizadoAsync(ContenedorTestFinalizado ContenedorTestFinalizado);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/TestFinalizadoV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<int> TestFinalizadoV2Async(ContenedorTestFinalizadoV2 ContenedorTestFinalizadoV2, string BBDD, System.Guid idAlumno);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ResultadoCompartido", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> ResultadoCompartidoAsync(ContenedorTestFinalizado ContenedorTestFinalizado);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/LoginV2", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ResultadoLoginV2> LoginV2Async(string Ae, string Usuario, string Clave, TipoNovaLogin mTipoNovaLogin, string VerPerson, bool SinComprobaciones);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/Login", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ResultadoLogin> LoginAsync(string Ae, string Usuario, string Clave, TipoNovaLogin mTipoNovaLogin, string VerPerson, bool SinComprobaciones);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/BBDD", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> BBDDAsync(string Ae);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/CambiaContra", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<string> CambiaContraAsync(string Ae, string Usuario, string Vieja, string Nueva, string Nueva2);
        
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/GetMantenimientoProgramado", ReplyAction="*")]
        [System.ServiceModel.XmlSerializerFormatAttribute(SupportFaults=true)]
        System.Threading.Tasks.Task<ResultadoMantenimientoProgramado> GetMantenimientoProgramadoAsync();
    }
}

#pragma warning restore 1591
