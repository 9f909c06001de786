namespace WS {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorDatosInicio {
        
        private long horaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public long Hora {
            get {
                return this.horaField;
            }
            set {
                this.horaField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorNucleoNova {
        
        private ContenedorPruebaItem[] itemsField;
        
        private int idPruebaField;
        
        private string textoLicenciaField;
        
        private string textoLicenciaPruebasField;
        
        private int nPreguntasErroresField;
        
        private bool botonAleatoriasField;
        
        private bool botonEstadisticaField;
        
        private bool tieneFamiliaField;
        
        private bool tieneIdiomasField;
        
        private AcionesNotificacion acionNotificacionField;
        
        private string textoNotificacionField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public ContenedorPruebaItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int idPrueba {
            get {
                return this.idPruebaField;
            }
            set {
                this.idPruebaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string TextoLicencia {
            get {
                return this.textoLicenciaField;
            }
            set {
                this.textoLicenciaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string TextoLicenciaPruebas {
            get {
                return this.textoLicenciaPruebasField;
            }
            set {
                this.textoLicenciaPruebasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public int nPreguntasErrores {
            get {
                return this.nPreguntasErroresField;
            }
            set {
                this.nPreguntasErroresField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public bool BotonAleatorias {
            get {
                return this.botonAleatoriasField;
            }
            set {
                this.botonAleatoriasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public bool BotonEstadistica {
            get {
                return this.botonEstadisticaField;
            }
            set {
                this.botonEstadisticaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public bool TieneFamilia {
            get {
                return this.tieneFamiliaField;
            }
            set {
                this.tieneFamiliaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public bool TieneIdiomas {
            get {
                return this.tieneIdiomasField;
            }
            set {
                this.tieneIdiomasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=9)]
        public AcionesNotificacion AcionNotificacion {
            get {
                return this.acionNotificacionField;
            }
            set {
                this.acionNotificacionField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=10)]
        public string TextoNotificacion {
            get {
                return this.textoNotificacionField;
            }
            set {
                this.textoNotificacionField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorPruebaItem {
        
        private int idField;
        
        private string nombreField;
        
        private bool enabledField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Nombre {
            get {
                return this.nombreField;
            }
            set {
                this.nombreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorSelector {
        
        private ContenedorSelectorItem[] itemsField;
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=0)]
        public ContenedorSelectorItem[] Items {
            get {
                return this.itemsField;
            }
            set {
                this.itemsField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorSelectorItem {
        
        private System.Guid idField;
        
        private string nombreField;
        
        private int vecesField;
        
        private bool aprobadoField;
        
        private bool enabledField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Nombre {
            get {
                return this.nombreField;
            }
            set {
                this.nombreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int Veces {
            get {
                return this.vecesField;
            }
            set {
                this.vecesField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool Aprobado {
            get {
                return this.aprobadoField;
            }
            set {
                this.aprobadoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public bool Enabled {
            get {
                return this.enabledField;
            }
            set {
                this.enabledField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorSelectorIdioma {
        
        private int idIdiomaField;
        
        private string nombreField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public int idIdioma {
            get {
                return this.idIdiomaField;
            }
            set {
                this.idIdiomaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Nombre {
            get {
                return this.nombreField;
            }
            set {
                this.nombreField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorSelectorDificultad {
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorTest {
        
        private string nombreField;
        
        private float puntuacionAprobarField;
        
        private float puntuacionAcertadasField;
        
        private float puntuacionFalladasField;
        
        private float puntuacionNoContestadasField;
        
        private int tiempoEmpleadoField;
        
        private Pregunta[] preguntasField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Nombre {
            get {
                return this.nombreField;
            }
            set {
                this.nombreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public float PuntuacionAprobar {
            get {
                return this.puntuacionAprobarField;
            }
            set {
                this.puntuacionAprobarField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public float PuntuacionAcertadas {
            get {
                return this.puntuacionAcertadasField;
            }
            set {
                this.puntuacionAcertadasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public float PuntuacionFalladas {
            get {
                return this.puntuacionFalladasField;
            }
            set {
                this.puntuacionFalladasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public float PuntuacionNoContestadas {
            get {
                return this.puntuacionNoContestadasField;
            }
            set {
                this.puntuacionNoContestadasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public int TiempoEmpleado {
            get {
                return this.tiempoEmpleadoField;
            }
            set {
                this.tiempoEmpleadoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=6)]
        public Pregunta[] Preguntas {
            get {
                return this.preguntasField;
            }
            set {
                this.preguntasField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Pregunta {
        
        private System.Guid idField;
        
        private System.Guid fotoField;
        
        private byte[] fotoDataField;
        
        private string textoPreguntaField;
        
        private Respuesta[] respuestasField;
        
        private Ayuda[] ayudasField;
        
        private int respondioField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public System.Guid Foto {
            get {
                return this.fotoField;
            }
            set {
                this.fotoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=2)]
        public byte[] FotoData {
            get {
                return this.fotoDataField;
            }
            set {
                this.fotoDataField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string TextoPregunta {
            get {
                return this.textoPreguntaField;
            }
            set {
                this.textoPreguntaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        public Respuesta[] Respuestas {
            get {
                return this.respuestasField;
            }
            set {
                this.respuestasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=5)]
        public Ayuda[] Ayudas {
            get {
                return this.ayudasField;
            }
            set {
                this.ayudasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int Respondio {
            get {
                return this.respondioField;
            }
            set {
                this.respondioField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Respuesta {
        
        private System.Guid idField;
        
        private string textoField;
        
        private bool correctaField;
        
        private bool respondidaField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Texto {
            get {
                return this.textoField;
            }
            set {
                this.textoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public bool Correcta {
            get {
                return this.correctaField;
            }
            set {
                this.correctaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool Respondida {
            get {
                return this.respondidaField;
            }
            set {
                this.respondidaField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class Ayuda {
        
        private string textoField;
        
        private int paginaField;
        
        private string libroField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Texto {
            get {
                return this.textoField;
            }
            set {
                this.textoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int Pagina {
            get {
                return this.paginaField;
            }
            set {
                this.paginaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string Libro {
            get {
                return this.libroField;
            }
            set {
                this.libroField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorTestFinalizado {
        
        private System.Guid idField;
        
        private int idPruebaField;
        
        private int tiempoField;
        
        private bool aptoField;
        
        private Pregunta[] preguntasField;
        
        private TipoTest tipoTestField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public System.Guid Id {
            get {
                return this.idField;
            }
            set {
                this.idField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public int idPrueba {
            get {
                return this.idPruebaField;
            }
            set {
                this.idPruebaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int Tiempo {
            get {
                return this.tiempoField;
            }
            set {
                this.tiempoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public bool Apto {
            get {
                return this.aptoField;
            }
            set {
                this.aptoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=4)]
        public Pregunta[] Preguntas {
            get {
                return this.preguntasField;
            }
            set {
                this.preguntasField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public TipoTest TipoTest {
            get {
                return this.tipoTestField;
            }
            set {
                this.tipoTestField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ContenedorTestFinalizadoV2 {
        
        private ContenedorTestFinalizado contenedorTestFinalizadoField;
        
        private bool[] preguntasVisitadasField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ContenedorTestFinalizado ContenedorTestFinalizado {
            get {
                return this.contenedorTestFinalizadoField;
            }
            set {
                this.contenedorTestFinalizadoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=1)]
        public bool[] PreguntasVisitadas {
            get {
                return this.preguntasVisitadasField;
            }
            set {
                this.preguntasVisitadasField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ImagenesData {
        
        private System.Guid idImagenField;
        
        private byte[] dataField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public System.Guid idImagen {
            get {
                return this.idImagenField;
            }
            set {
                this.idImagenField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(DataType="base64Binary", Order=1)]
        public byte[] Data {
            get {
                return this.dataField;
            }
            set {
                this.dataField = value;
            }
        }
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LogErrores", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LogErroresRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public WS.WSException[] e;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="LogErroresResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class LogErroresResponse {
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DataSetSelectorTipos", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DataSetSelectorTiposRequest {
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=0)]
        public int idPrueba;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=1)]
        public bool Enabled;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=2)]
        public string BBDD;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=3)]
        public System.Guid idAlumno;
        
        [System.ServiceModel.MessageBodyMemberAttribute(Namespace="http://tempuri.org/", Order=4)]
        public int idAlumnoEpda;
    }
    
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.ServiceModel.MessageContractAttribute(WrapperName="DataSetSelectorTiposResponse", WrapperNamespace="http://tempuri.org/", IsWrapped=true)]
    public class DataSetSelectorTiposResponse {
    }
}
