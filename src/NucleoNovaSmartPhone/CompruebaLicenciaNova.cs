/*
 * Asks the web service for a licence check and reports the answer through the DatosCargados event.
 * CargaDatos prepares the service, subscribes the completion handler and starts the call.
 * Invoke_CompruebaLicenciaNovaAsync awaits the service and raises CompruebaLicenciaNovaCompleted
 * with either the result or the caught exception. The handler stores the answer, or the error
 * message, in Resultado and then notifies listeners unless a reconnection retry is pending.
 */
using System;
using WS;
using System.Threading.Tasks;

namespace NucleoNovaSmartPhone
{
    public class CompruebaLicenciaNova : BaseWS
    {
        protected NucleoNova NucleoNova;
        /// <summary>
        /// Keeps its initial text until a call completes. A successful call replaces it with the
        /// service answer, and a failed call with no retry pending replaces it with the exception
        /// message.
        /// </summary>
        public String Resultado = "Sin licencia";

        public Boolean DatosCargados_Asignado { get { return DatosCargados != null; } }
        public event EventHandler DatosCargados;


        public String Autoescuela { get; set; }
        public String SN { get; set; }
        public TipoNovaLogin mTipoNovaLogin { get; set; }

        public override void CargaDatos()
        {
            base.CargaDatos();

            IniciaWS(false);

            // No -= precedes this +=, so each CargaDatos call on the same instance adds one more
            // subscription of the handler.
            CompruebaLicenciaNovaCompleted += new EventHandler<CompruebaLicenciaNovaCompletedEventArgs>(MyWS_CompruebaLicenciaNovaCompleted);
            CompruebaLicenciaNovaAsync(mTipoNovaLogin, Autoescuela, SN);
        }

        private void MyWS_CompruebaLicenciaNovaCompleted(object sender, CompruebaLicenciaNovaCompletedEventArgs e)
        {
            if (TratamientoExcepcion(e.Error, null)) Resultado = e.Result;

            if (!ReintentarConexion)
            {
                if (e.Error != null) Resultado = e.Error.Message;

                if (DatosCargados != null) DatosCargados(this, new EventArgs());
            }
        }





        public event EventHandler<CompruebaLicenciaNovaCompletedEventArgs> CompruebaLicenciaNovaCompleted;
        /// <summary>
        /// The Task returned by the Invoke method is discarded here, so results reach callers only
        /// through the CompruebaLicenciaNovaCompleted event.
        /// </summary>
        public void CompruebaLicenciaNovaAsync(TipoNovaLogin mTipoNovaLogin, String Autoescuela, String SN)
        {
            Invoke_CompruebaLicenciaNovaAsync(mTipoNovaLogin, Autoescuela, SN);
        }
        public async Task Invoke_CompruebaLicenciaNovaAsync(TipoNovaLogin mTipoNovaLogin, String Autoescuela, String SN)
        {
            try
            {
                String result = await CurrentWS.CompruebaLicenciaNovaAsync(mTipoNovaLogin, Autoescuela, SN);
                // Copying the delegate to a local means an unsubscribe between the null check and
                // the call cannot lead to invoking null.
                var onComplete = CompruebaLicenciaNovaCompleted;
                if (onComplete != null)
                {
                    onComplete(this, new CompruebaLicenciaNovaCompletedEventArgs(result, null));
                }
            }
            catch (Exception ex)
            {
                // The catch covers the whole try block, so an exception thrown by a subscriber is
                // also reported here, as a second event with a null Result.
                var onComplete = CompruebaLicenciaNovaCompleted;
                if (onComplete != null) onComplete(this, new CompruebaLicenciaNovaCompletedEventArgs(null, ex));
            }
        }
    }
    /// <summary>
    /// On failure Invoke passes a null result with the exception, and on success the result with a
    /// null error.
    /// </summary>
    public class CompruebaLicenciaNovaCompletedEventArgs : EventArgs
    {
        public CompruebaLicenciaNovaCompletedEventArgs(String result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public String Result { get; }
        public Exception Error { get; }
    }
}
