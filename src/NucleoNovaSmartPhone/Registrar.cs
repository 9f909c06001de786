/*
 * Registers a licence string with the web service and reports the outcome through DatosCargados.
 * CargaDatos prepares the service, subscribes the completion handler and sends Licencia. The
 * fire-and-forget Invoke method turns the reply or the exception into RegistrarLicenciaCompleted.
 * The handler keeps the reply in Resultado, except that a reply starting with the redirection
 * prefix sets HostRedireccion and empties Resultado.
 */
using System;
using WS;
using System.Threading.Tasks;

namespace NucleoNovaSmartPhone
{
    public class Registrar : BaseWS
    {
        /// <summary>
        /// Empty until a call succeeds. After a success it holds the server reply, which may be
        /// null, or an empty string after a redirection reply. A failed call leaves it unchanged.
        /// </summary>
        public String Resultado =String.Empty;

        public Boolean DatosCargados_Asignado { get { return DatosCargados != null; } }
        public event EventHandler DatosCargados;


        public String Licencia { get; set; }

        public override void CargaDatos()
        {
            base.CargaDatos();

            IniciaWS(false);

            // No -= precedes this +=, so each CargaDatos call on the same instance adds one more
            // subscription of the handler.
            RegistrarLicenciaCompleted += new EventHandler<RegistrarLicenciaCompletedEventArgs>(MyWS_RegistrarLicenciaCompleted);
            RegistrarLicenciaAsync(Licencia);
        }

        private void MyWS_RegistrarLicenciaCompleted(object sender, RegistrarLicenciaCompletedEventArgs e)
        {
            if (TratamientoExcepcion(e.Error, null))
            {
                Resultado = e.Result;
                if (!String.IsNullOrEmpty(Resultado))
                {
                    if (Resultado.StartsWith("HostRedireccion "))
                    {
                        // The prefix includes its trailing space. For example, a reply
                        // "HostRedireccion abc" stores "abc" in the inherited HostRedireccion and
                        // clears Resultado.
                        HostRedireccion=Resultado.Substring("HostRedireccion ".Length);
                        Resultado = "";
                    }
                }
            }

            if (!ReintentarConexion)
            {
                if (DatosCargados != null) DatosCargados(this, new EventArgs());
            }
        }





        public event EventHandler<RegistrarLicenciaCompletedEventArgs> RegistrarLicenciaCompleted;
        public void RegistrarLicenciaAsync(string Licencia)
        {
            Invoke_RegistrarLicenciaAsync(Licencia);
        }
        public async Task Invoke_RegistrarLicenciaAsync(string Licencia)
        {
            try
            {
                String result = await CurrentWS.RegistrarLicenciaAsync(Licencia);
                var onComplete = RegistrarLicenciaCompleted;
                if (onComplete != null)
                {
                    onComplete(this, new RegistrarLicenciaCompletedEventArgs(result, null));
                }
            }
            catch (Exception ex)
            {
                var onComplete = RegistrarLicenciaCompleted;
                if (onComplete != null)
                {
                    onComplete(this, new RegistrarLicenciaCompletedEventArgs(null, ex));
                }
            }
        }
    }
    /// <summary>
    /// Carries the registration reply or the exception, with the other one left null by
    /// Invoke_RegistrarLicenciaAsync.
    /// </summary>
    public class RegistrarLicenciaCompletedEventArgs : EventArgs
    {
        public RegistrarLicenciaCompletedEventArgs(String result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public String Result { get; }
        public Exception Error { get; }
    }
}
