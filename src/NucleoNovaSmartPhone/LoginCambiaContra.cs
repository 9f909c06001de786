/*
 * Changes the logged-in user's password through the web service and signals the end through
 * DatosCargados. CargaDatos reads the school, user and current password from
 * NucleoNova.mDatosLogin and sends them together with the two new-password values, Nueva and
 * Nueva2. The service call returns no value, so the completion event carries only a possible
 * exception. The handler passes that exception to TratamientoExcepcion and then notifies listeners
 * unless a reconnection retry is pending.
 */
using System;
using WS;
using System.ServiceModel;
using System.Threading.Tasks;

namespace NucleoNovaSmartPhone
{
    public class LoginCambiaContra : BaseWS
    {
        protected NucleoNova NucleoNova;

        public String Warning = String.Empty;

        public LoginCambiaContra(NucleoNova NucleoNova)
        {
            this.NucleoNova = NucleoNova;
        }

        public Boolean DatosCargados_Asignado { get { return DatosCargados != null; } }
        public event EventHandler DatosCargados;

        public String Nueva { get; set; }
        public String Nueva2 { get; set; }

        public TipoNovaLogin mTipoNovaLogin;

        public override void CargaDatos()
        {
            base.CargaDatos();

            IniciaWS(false);
            GeneraExcepcion = false;

            CambiaContraCompleted -= MyWS_CambiaContraCompleted;
            CambiaContraCompleted += new EventHandler<CambiaContraCompletedEventArgs>(MyWS_CambiaContraCompleted);
            // NucleoNova.mDatosLogin must be non-null, which means a login has completed. Its
            // Password must also have been assigned, because DatosLogin does not copy one.
            CambiaContraAsync(NucleoNova.mDatosLogin.Autoescuela, NucleoNova.mDatosLogin.Usuario, NucleoNova.mDatosLogin.Password, Nueva, Nueva2);
        }

        private void MyWS_CambiaContraCompleted(Object sender, CambiaContraCompletedEventArgs e)
        {
            // The return value is ignored. Success and failure both lead to the same notification,
            // and any error is dealt with inside TratamientoExcepcion.
            TratamientoExcepcion(e.Error, null);

            if (!ReintentarConexion)
            {
                if (DatosCargados != null) DatosCargados(this, new EventArgs());
            }
        }







        public event EventHandler<CambiaContraCompletedEventArgs> CambiaContraCompleted;
        public void CambiaContraAsync(String Ae, String Usuario, String Vieja, String Nueva, String Nueva2)
        {
            Invoke_CambiaContraAsync(Ae, Usuario, Vieja, Nueva, Nueva2);
        }
        /// <summary>
        /// Passes a null error on success. An exception thrown by a subscriber in the try block is
        /// reported as a second event that carries that exception.
        /// </summary>
        public async Task Invoke_CambiaContraAsync(String Ae, String Usuario, String Vieja, String Nueva, String Nueva2)
        {
            try
            {
                await CurrentWS.CambiaContraAsync(Ae, Usuario, Vieja, Nueva, Nueva2);
                var onComplete = CambiaContraCompleted;
                if (onComplete != null)
                {
                    onComplete(this, new CambiaContraCompletedEventArgs(null));
                }
            }
            catch (Exception ex)
            {
                var onComplete = CambiaContraCompleted;
                if (onComplete != null)
                {
                    onComplete(this, new CambiaContraCompletedEventArgs(ex));
                }
            }
        }
    }


    /// <summary>
    /// Holds only an exception, because the password-change call returns no value; a null Error
    /// means the call succeeded.
    /// </summary>
    public class CambiaContraCompletedEventArgs : EventArgs
    {
        public CambiaContraCompletedEventArgs(Exception error)
        {
            this.Error = error;
        }
        public Exception Error { get; }
    }
}
