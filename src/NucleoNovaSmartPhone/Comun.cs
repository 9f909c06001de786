using System;
using System.ServiceModel;

namespace NucleoNovaSmartPhone
{
    public class Comun
    {
        public static void Concadena(ref string Texto, string Anadir)
        {
            Concadena(ref Texto, Anadir, string.Empty);
        }

        /// <summary>
        /// Appends Anadir, with the separador only between two parts.
        /// </summary>
        public static void Concadena(ref string Texto, string Anadir, string separador)
        {
            if (string.IsNullOrEmpty(Texto))
                Texto = Anadir;
            else
                Texto += separador + Anadir;
        }

        public static void Log(string Etiqueta, string Mensaje)
        {
            System.Diagnostics.Debug.WriteLine(Etiqueta + ": " + Mensaje);
        }

        public static string GuidToFileName(Guid Id)
        {
            return Id.ToString("N") + ".xml";
        }

        /// <summary>
        /// The prueba's int Id as a Guid, e.g. 3 gives 00000003-0000-0000-0000-000000000000.
        /// </summary>
        public static Guid intToGuid(int Id)
        {
            return new Guid(Id, 0, 0, new byte[8]);
        }

        /// <summary>
        /// A fault is the service's own answer; every other failure to reach it counts.
        /// </summary>
        public static bool EsErrorComunicaciones(Exception e)
        {
            return e is WebException || e.InnerException is WebException || e is System.Net.WebException || e is TimeoutException
                || (e is CommunicationException && !(e is FaultException));
        }
    }
}
