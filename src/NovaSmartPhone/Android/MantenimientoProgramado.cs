/*
 * Asks the web service whether scheduled maintenance has started and keeps the answer in
 * enMantenimiento and textoMantenimiento. CargaDatos resets both fields and starts the call.
 * Invoke_GetMantenimientoProgramadoAsync turns the awaited result, or any exception, into a
 * GetMantenimientoProgramadoCompleted event. The handler then copies the result and raises
 * DatosCargados.
 */
using System;
using System.Threading.Tasks;
using NucleoNovaSmartPhone;
using WS;

namespace NovaSmartPhone.Android
{
    public class MantenimientoProgramado : BaseWS
    {
        #region Variables Locales
        public event EventHandler<GetMantenimientoProgramadoCompletedEventArgs> GetMantenimientoProgramadoCompleted;

        public event EventHandler DatosCargados;
        public bool enMantenimiento;
        public string textoMantenimiento;
        #endregion

        #region Funciones publicas

        public override void CargaDatos()
        {
            base.CargaDatos();
            IniciaWS(false);
            GetMantenimientoProgramadoCompleted += new EventHandler<GetMantenimientoProgramadoCompletedEventArgs>(MyWS_MantenimientoProgramadoCompleted);
            enMantenimiento = false;
            textoMantenimiento = "";
            GetMantenimientoProgramadoAsync();
        }

        private void MyWS_MantenimientoProgramadoCompleted(object sender, GetMantenimientoProgramadoCompletedEventArgs e)
        {
            // When ReintentarConexion is true, the result is ignored and DatosCargados is not
            // raised.
            if (!ReintentarConexion)
            {
                try
                {
                    // On the error path Result is null, so reading comenzado throws. The catch
                    // then sets enMantenimiento to false, and DatosCargados is not raised.
                    enMantenimiento = e.Result.comenzado;
                    // An empty text is stored as null, so listeners only need to test for null.
                    textoMantenimiento = ((string.IsNullOrEmpty(e.Result.texto)) ? null : e.Result.texto);
                    if (DatosCargados != null)
                        DatosCargados(this, null);
                }
                catch (Exception)
                {
                    enMantenimiento = false;
                }
            }
        }

        public void GetMantenimientoProgramadoAsync()
        {
            // The task is not awaited; every outcome arrives through the event.
            Invoke_GetMantenimientoProgramadoAsync();
        }

        public async Task Invoke_GetMantenimientoProgramadoAsync()
        {
            try
            {
				WS.ResultadoMantenimientoProgramado results = await CurrentWS.GetMantenimientoProgramadoAsync();
                GetMantenimientoProgramadoCompleted?.Invoke(this, new GetMantenimientoProgramadoCompletedEventArgs(results, null));
            }
            catch (Exception ex)
            {
                GetMantenimientoProgramadoCompleted?.Invoke(this, new GetMantenimientoProgramadoCompletedEventArgs(null, ex));
            }
        }
        #endregion
    }

    public class GetMantenimientoProgramadoCompletedEventArgs : EventArgs
    {
        public GetMantenimientoProgramadoCompletedEventArgs(WS.ResultadoMantenimientoProgramado result, System.Exception error)
        {
            this.Result = result;
            this.Error = error;
        }

        public WS.ResultadoMantenimientoProgramado Result { get; }

        public System.Exception Error  { get; }
    }
}
