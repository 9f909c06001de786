using System;
using System.Collections.Generic;
using System.IO;
using System.ServiceModel;
using System.Xml.Serialization;

namespace NucleoNovaSmartPhone
{
    /// <summary>
    /// Base of every class that calls the web service: the client, the error handling shared by
    /// the XAsync, XCompleted and DatosCargados chain, and the objects kept in NucleoNova.NucleoStorage.
    /// </summary>
    public class BaseWS
    {
        private const string ServidorProduccion = "https://portal-alumnos.example/WSNovaSmartPhone";
        private const string ServidorPreproduccion = "https://preproduccion.portal-alumnos.example/WSNovaSmartPhone";

        public static Dispositivo Dispositivo;
        public static bool? Preproduccion;
        public static string HostRedireccion;

        /// <summary>
        /// Server time less device time in ticks; long.MaxValue until InicioV2 has answered.
        /// </summary>
        public static long DiferenciaHora = long.MaxValue;

        /// <summary>
        /// The setting NOVA_SERVIDOR, when present, takes the place of the production address; a
        /// HostRedireccion replaces the host of either.
        /// </summary>
        public static string Server
        {
            get
            {
                string s = Preproduccion == true ? ServidorPreproduccion : Environment.GetEnvironmentVariable("NOVA_SERVIDOR") ?? ServidorProduccion;
                if (!string.IsNullOrEmpty(HostRedireccion))
                    s = s.Replace(new Uri(s).Authority, HostRedireccion);
                return s;
            }
        }

        public WS.ServicioSoapClient CurrentWS;
        public Exception LastEx { get; set; }
        public bool GeneraExcepcion = true;
        public bool ReintentarConexion;

        public bool Autentificado
        {
            get { return DiferenciaHora != long.MaxValue; }
        }

        public virtual void CargaDatos()
        {
            LastEx = null;
        }

        public virtual void Invocar_DatosCargados()
        {
        }

        public void IniciaWS()
        {
            IniciaWS(false);
        }

        /// <summary>
        /// Nuevo always makes a new client; otherwise an open client for the current Server is kept.
        /// </summary>
        public void IniciaWS(bool Nuevo)
        {
            string Direccion = Server + "/Servicio.asmx";
            if (Nuevo || CurrentWS == null || CurrentWS.State != CommunicationState.Opened || CurrentWS.Endpoint.Address.Uri.ToString() != Direccion)
                CurrentWS = new WS.ServicioSoapClient(Direccion);
        }

        public bool TratamientoExcepcion(Exception e)
        {
            return TratamientoExcepcion(e, null);
        }

        /// <summary>
        /// True when the call had no error. Args are the InicioV2 event args: an answer sets
        /// DiferenciaHora, and an error raises DatosCargados here, as that handler raises nothing.
        /// </summary>
        public bool TratamientoExcepcion(Exception e, object Args)
        {
            if (e == null)
            {
                if (Args is InicioV2CompletedEventArgs Inicio)
                    DiferenciaHora = Inicio.Result.Hora - DateTime.Now.Ticks;
                return true;
            }
            LastEx = e;
            Comun.Log("Nova", e.Message);
            if (GeneraExcepcion)
                throw e;
            if (Args != null)
                Invocar_DatosCargados();
            return false;
        }

        public object ReadObject(string Fichero, Type Tipo)
        {
            using (Stream Lectura = NucleoNova.NucleoStorage.ReadStream(Fichero))
            {
                return new XmlSerializer(Tipo).Deserialize(Lectura);
            }
        }

        public void WriteObject(string Fichero, object Objeto)
        {
            using (Stream Escritura = NucleoNova.NucleoStorage.WriteStream(Fichero))
            {
                new XmlSerializer(Objeto.GetType()).Serialize(Escritura, Objeto);
            }
        }

        /// <summary>
        /// Sends the exception and each inner one to the service; the answer is not awaited.
        /// </summary>
        public void LogErrores(Exception e)
        {
            List<WS.WSException> Errores = new List<WS.WSException>();
            for (Exception Ex = e; Ex != null; Ex = Ex.InnerException)
            {
                Errores.Add(new WS.WSException { Message = Ex.Message, Source = Ex.Source, StackTrace = Ex.StackTrace });
            }
            IniciaWS(false);
            CurrentWS.LogErroresAsync(Errores.ToArray());
        }
    }
}
