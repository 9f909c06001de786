/*
 * Signs a user in through two chained web-service calls and reports completion through
 * DatosCargados. CargaDatos first clears NucleoNova.mDatosLogin. While DiferenciaHora still holds
 * Int64.MaxValue, it runs InicioV2 under a ten-second abort timer; otherwise it goes straight to
 * the handler that starts LoginV2. The LoginV2 handler either keeps the server's error text in
 * Warning or builds a new DatosLogin and writes any returned image files to storage. Each service
 * call goes through a fire-and-forget Invoke method that turns its result or exception into an
 * event.
 */
using System;
using WS;
using System.IO;
using System.ServiceModel;
using System.Threading.Tasks;
using System.Threading;
namespace NucleoNovaSmartPhone
{
    public class Login : BaseWS
    {
        protected NucleoNova NucleoNova;

        /// <summary>
        /// Set to true only after image files from a login have been written. Nothing in this class
        /// resets it to false.
        /// </summary>
        public Boolean ImagesPerson;

        /// <summary>
        /// Created for each InicioV2 attempt. It is disposed and set to null either by its own tick
        /// or by the InicioV2 handler, whichever runs first.
        /// </summary>
        private Timer TimerTimeOut;
        /// <summary>
        /// Holds the server's error text from the last successful LoginV2 call, or empty when the
        /// server reported none.
        /// </summary>
        public String Warning = String.Empty;

        public Login(NucleoNova NucleoNova)
        {
            this.NucleoNova = NucleoNova;
        }

        public Boolean DatosCargados_Asignado { get { return DatosCargados != null; } }
        public event EventHandler DatosCargados;


       public String Autoescuela { get; set; }
       public String Usuario { get; set; }
       public String Password { get; set; }

       public TipoNovaLogin mTipoNovaLogin;

        public override void CargaDatos()
        {
            // Clearing this first means a failed or rejected login leaves mDatosLogin null, which
            // listeners can check once DatosCargados fires.
            NucleoNova.mDatosLogin = null;
            base.CargaDatos();

            GeneraExcepcion = false;
            // DiferenciaHora belongs to the base class. InicioV2 is called first only while it
            // still equals Int64.MaxValue.
            if (DiferenciaHora == Int64.MaxValue)
            {
                IniciaWS(true);
                TimerTimeOut = new Timer(TimerTimeOut_Tick);
                // Both the due time and the period are ten seconds, but the tick disposes the
                // timer on its first run.
                TimerTimeOut.Change(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10));
                Comun.Log("Nova", "InicioV2");
                InicioV2Completed -= MyWS_InicioV2Completed;
                InicioV2Completed += new EventHandler<InicioV2CompletedEventArgs>(MyWS_InicioV2Completed);
                InicioV2Async();
            }
            else
                MyWS_InicioV2Completed(null, null);
        }
        private void TimerTimeOut_Tick(object state)
        {
            // Aborts the service client when InicioV2 has not answered within ten seconds.
            CurrentWS.Abort();
            TimerTimeOut?.Dispose();
            TimerTimeOut = null;
        }
        private void MyWS_InicioV2Completed(object sender, InicioV2CompletedEventArgs e)
        {
            // Stops the timeout as soon as InicioV2 answers, or when this handler is called
            // directly from CargaDatos.
            TimerTimeOut?.Dispose();
            TimerTimeOut = null;

            // When there are event args and TratamientoExcepcion returns false, the flow ends here
            // without starting LoginV2 or raising DatosCargados.
            if (e != null) if (!TratamientoExcepcion(e.Error, e)) return;

            // If TratamientoExcepcion returned true while an Error is present, LoginV2 is still
            // skipped and no event is raised.
            if (e == null || e.Error == null)
            {
                IniciaWS(false);
                Comun.Log("Nova", "LoginV2");
                LoginV2Completed -= MyWS_LoginCompleted;
                LoginV2Completed += new EventHandler<LoginV2CompletedEventArgs>(MyWS_LoginCompleted);
                // Sends the stored NucleoNova.VerPerson and false for SinComprobaciones. The reply
                // is handled by MyWS_LoginCompleted.
                LoginV2Async(Autoescuela, Usuario, Password, mTipoNovaLogin, NucleoNova.VerPerson, false);
                
            }
        }


        public event EventHandler<InicioV2CompletedEventArgs> InicioV2Completed;
        /// <summary>
        /// The Task from the Invoke method is discarded, so the outcome arrives only through
        /// InicioV2Completed.
        /// </summary>
        public void InicioV2Async()
        {
            Invoke_InicioV2Async();
        }
        public async Task Invoke_InicioV2Async()
        {
            try
            {
                ContenedorDatosInicio result = await CurrentWS.InicioV2Async();
                var onComplete = InicioV2Completed;
                if (onComplete != null)
                {
                    onComplete(this, new InicioV2CompletedEventArgs(result, null));
                }
            }
            catch (Exception ex)
            {
                var onComplete = InicioV2Completed;
                if (onComplete != null)
                {
                    onComplete(this, new InicioV2CompletedEventArgs(null, ex));
                }
            }
        }


        private void MyWS_LoginCompleted(object sender, LoginV2CompletedEventArgs e)
        {
            if (TratamientoExcepcion(e.Error, null))
            {
                // e.Result is dereferenced here, so a successful call must return a non-null
                // ResultadoLoginV2.
                Comun.Log("Nova", "LoginV2 respondio " + e.Result.ToString());

                Warning = String.Empty;

                ResultadoLoginV2 mResultado = e.Result;

                // Any non-empty Error string counts as a rejected login. The text goes to Warning
                // and no DatosLogin is created, so mDatosLogin stays null.
                if (mResultado.Error != null && mResultado.Error !=String.Empty)
                {
                    Warning = mResultado.Error;
                    mResultado = null;
                }
                else
                {
                    Comun.Log("Nova", "LoginV2 NucleoNova inicio ");
                    // The new DatosLogin copies the login fields but leaves Password unset.
                    NucleoNova.mDatosLogin = new DatosLogin(mResultado.ResultadoLogin);
                    // A non-empty VerPerson in the reply triggers the image writes. FicherosPerson
                    // and ImagesPerson are read as parallel arrays by the same index, so
                    // ImagesPerson needs at least as many entries as FicherosPerson.
                    if (mResultado.ResultadoLogin.VerPerson.Length > 0)
                    {
                        for (int i = 0; i < mResultado.ResultadoLogin.FicherosPerson.Length; i++)
                        {
                            byte[] Data = mResultado.ResultadoLogin.ImagesPerson[i];
                            String FileName = mResultado.ResultadoLogin.FicherosPerson[i];
                            // Each image is written under its file name through NucleoStorage. The
                            // using block disposes the stream even if Write throws.
                            using (Stream FicheroOut = NucleoNova.NucleoStorage.WriteStream(FileName))
                            {
                                FicheroOut.Write(Data, 0, Data.Length);
                                FicheroOut.Close();
                            }
                        }
                        // Assigned only after every file is written, so an exception while writing
                        // leaves the previous VerPerson in place.
                        NucleoNova.VerPerson = mResultado.ResultadoLogin.VerPerson;
                        ImagesPerson = true;
                    }

                    Comun.Log("Nova", "LoginV2 NucleoNova fin ");
                }

            }

            // DatosCargados fires whenever no retry is pending, including after a rejected login,
            // so listeners need to inspect Warning and mDatosLogin.
            if (!ReintentarConexion)
            {
                Comun.Log("Nova", "Invocar_DatosCargados login");
                Invocar_DatosCargados();
            }
        }


        public event EventHandler<LoginV2CompletedEventArgs> LoginV2Completed;
        public void LoginV2Async(String Ae, String Usuario, String Clave, TipoNovaLogin mTipoNovaLogin, String VerPerson, Boolean SinComprobaciones)
        {
            Invoke_LoginV2Async(Ae, Usuario, Clave, mTipoNovaLogin, VerPerson, SinComprobaciones);
        }
        public async Task Invoke_LoginV2Async(String Ae, String Usuario, String Clave, TipoNovaLogin mTipoNovaLogin, String VerPerson, Boolean SinComprobaciones)
        {
            try
            {
                ResultadoLoginV2 result = await CurrentWS.LoginV2Async(Ae, Usuario, Clave, mTipoNovaLogin, VerPerson, SinComprobaciones);
                var onComplete = LoginV2Completed;
                if (onComplete != null)
                {
                    onComplete(this, new LoginV2CompletedEventArgs(result, null));
                }
            }
            catch (Exception ex)
            {
                var onComplete = LoginV2Completed;
                if (onComplete != null)
                {
                    onComplete(this, new LoginV2CompletedEventArgs(null, ex));
                }
            }
        }


        /// <summary>
        /// Overrides the base method; it raises DatosCargados with empty args when there is at
        /// least one subscriber.
        /// </summary>
        public override void Invocar_DatosCargados()
        {
            if (DatosCargados != null) DatosCargados(this, new EventArgs());
        }
    }

    /// <summary>
    /// Carries the InicioV2 container or the exception, with the other one left null by
    /// Invoke_InicioV2Async.
    /// </summary>
    public class InicioV2CompletedEventArgs : EventArgs
    {
        public InicioV2CompletedEventArgs(ContenedorDatosInicio result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public ContenedorDatosInicio Result { get; }
        public Exception Error { get; }
    }

    /// <summary>
    /// Carries the LoginV2 reply or the exception, with the other one left null by
    /// Invoke_LoginV2Async.
    /// </summary>
    public class LoginV2CompletedEventArgs : EventArgs
    {
        public LoginV2CompletedEventArgs(ResultadoLoginV2 result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public ResultadoLoginV2 Result { get; }
        public Exception Error { get; }
    }
}
