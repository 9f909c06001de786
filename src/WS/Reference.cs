namespace WS {
    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum ModoTest : int {
        
        Ayuda = 0,
        
        Examen = 1,
        
        Repaso = 2,
    }

    [System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.Tools.ServiceModel.Svcutil", "8.0.0")]
    [System.Xml.Serialization.XmlTypeAttribute(Namespace="http://tempuri.org/")]
    public enum AcionesNotificacion : int {
        
        NoNotificar = 0,
        
        Tienda = 1,
        
        Cerrar = 2,
        
        SoloNotificar = 3,
    }
}

namespace NucleoNovaSmartPhone {
    /// <summary>
    /// Estado de botón en test
    /// </summary>
    public enum EstadoBoton : int
    {
        
        Nada = 0,

        Correcta = 1,

        Acertada = 2,

        Errada = 3,

        Respondido = 4,
    }

    /// <summary>
    /// Modo de test
    /// </summary>
    public enum ModoTest : int
    {
        
        Ayuda = 0,

        Examen = 1,

        Repaso = 2,
    }

    /// <summary>
    /// Sistema operativo
    /// </summary>
    public enum SO : int
    {
        
        WindowsPhone = 0,

        Android = 1,

        IOS = 2,
    }

    /// <summary>
    /// Tamaño texto
    /// </summary>
    public enum Tamano : int
    {
        
        Pequeno = 0,

        Mediano = 1,

        Grande = 2,
    }

    public enum TipoSelector : int {
        
        Aleatorio = 0,
        
        Coleccion = 1,
        
        TestColeccion = 2,
        
        Errores = 3,
        
        Repaso = 4,
        
        TestRepaso = 5,
        
        Familia = 6,
    }
}
