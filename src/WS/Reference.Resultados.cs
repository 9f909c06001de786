namespace WS {
    
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class WSException {
        
        private string messageField;
        
        private string sourceField;
        
        private string stackTraceField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string Message {
            get {
                return this.messageField;
            }
            set {
                this.messageField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Source {
            get {
                return this.sourceField;
            }
            set {
                this.sourceField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public string StackTrace {
            get {
                return this.stackTraceField;
            }
            set {
                this.stackTraceField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ResultadoMantenimientoProgramado {
        
        private bool comenzadoField;
        
        private string textoField;
        
        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public bool comenzado {
            get {
                return this.comenzadoField;
            }
            set {
                this.comenzadoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string texto {
            get {
                return this.textoField;
            }
            set {
                this.textoField = value;
            }
        }
    }
    
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public class ResultadoLogin {
        
        private string nombreCompletoField;
        
        private string emailField;
        
        private int prfIdField;
        
        private string profesorField;
        
        private string emailProfesorField;
        
        private string bBDDField;
        
        private int aluIdField;
        
        private System.Guid aluNovaIdField;
        
        private string verPersonField;
        
        private string[] ficherosPersonField;
        
        private byte[][] imagesPersonField;
        
        private string supNombreField;
        
        private string supPasswordField;
        
        private string novaLicenciaField;
        
        private int licenciaEpdaField;
        
        private int licenciaSmartPhoneField;
        
        private string autoescuelaField;
        
        private string usuarioField;
        
        private int aluSecIdField;
        
        private TipoUsuario tipoUsuarioField;
        
        private string tipoAEField;

        private int curIdField;

        [System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public string NombreCompleto {
            get {
                return this.nombreCompletoField;
            }
            set {
                this.nombreCompletoField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=1)]
        public string Email {
            get {
                return this.emailField;
            }
            set {
                this.emailField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=2)]
        public int PrfId {
            get {
                return this.prfIdField;
            }
            set {
                this.prfIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=3)]
        public string Profesor {
            get {
                return this.profesorField;
            }
            set {
                this.profesorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=4)]
        public string EmailProfesor {
            get {
                return this.emailProfesorField;
            }
            set {
                this.emailProfesorField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=5)]
        public string BBDD {
            get {
                return this.bBDDField;
            }
            set {
                this.bBDDField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=6)]
        public int AluId {
            get {
                return this.aluIdField;
            }
            set {
                this.aluIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=7)]
        public System.Guid AluNovaId {
            get {
                return this.aluNovaIdField;
            }
            set {
                this.aluNovaIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=8)]
        public string VerPerson {
            get {
                return this.verPersonField;
            }
            set {
                this.verPersonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=9)]
        public string[] FicherosPerson {
            get {
                return this.ficherosPersonField;
            }
            set {
                this.ficherosPersonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlArrayAttribute(Order=10)]
        public byte[][] ImagesPerson {
            get {
                return this.imagesPersonField;
            }
            set {
                this.imagesPersonField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=11)]
        public string SupNombre {
            get {
                return this.supNombreField;
            }
            set {
                this.supNombreField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=12)]
        public string SupPassword {
            get {
                return this.supPasswordField;
            }
            set {
                this.supPasswordField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=13)]
        public string NovaLicencia {
            get {
                return this.novaLicenciaField;
            }
            set {
                this.novaLicenciaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=14)]
        public int LicenciaEpda {
            get {
                return this.licenciaEpdaField;
            }
            set {
                this.licenciaEpdaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=15)]
        public int LicenciaSmartPhone {
            get {
                return this.licenciaSmartPhoneField;
            }
            set {
                this.licenciaSmartPhoneField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=16)]
        public string Autoescuela {
            get {
                return this.autoescuelaField;
            }
            set {
                this.autoescuelaField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=17)]
        public string Usuario {
            get {
                return this.usuarioField;
            }
            set {
                this.usuarioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=18)]
        public int AluSecId {
            get {
                return this.aluSecIdField;
            }
            set {
                this.aluSecIdField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=19)]
        public TipoUsuario tipoUsuario {
            get {
                return this.tipoUsuarioField;
            }
            set {
                this.tipoUsuarioField = value;
            }
        }
        
        [System.Xml.Serialization.XmlElementAttribute(Order=20)]
        public string TipoAE {
            get {
                return this.tipoAEField;
            }
            set {
                this.tipoAEField = value;
            }
        }

        [System.Xml.Serialization.XmlElementAttribute(Order = 21)]
        public int CurId
        {
            get
            {
                return this.curIdField;
            }
            set
            {
                this.curIdField = value;
            }
        }
    }

	[System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
	[System.Diagnostics.DebuggerStepThroughAttribute()]
	[System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
	public class ResultadoLoginV2 {
		
        private ResultadoLogin resultadoLoginField;
		
        private string errorField;
		
		[System.Xml.Serialization.XmlElementAttribute(Order=0)]
        public ResultadoLogin ResultadoLogin {
			get {
                return this.resultadoLoginField;
			}
			set {
                this.resultadoLoginField = value;
			}
		}
		
		[System.Xml.Serialization.XmlElementAttribute(Order=1)]
		public string Error {
			get {
				return this.errorField;
			}
			set {
				this.errorField = value;
			}
		}
	}
}
