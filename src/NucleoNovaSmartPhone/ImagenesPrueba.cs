/*
 * Two web-service wrappers built on BaseWS fetch image data for one prueba. idImagenesPrueba asks
 * the service for the image ids of a prueba. GetImagenes downloads a batch of images by id and
 * writes each one to a file named from its Guid. Both follow the same path: CargaDatos prepares
 * the service, subscribes the completion handler and starts the async call. The Invoke_ method
 * wraps either the result or the exception in event args. The handler keeps or saves the results
 * when TratamientoExcepcion accepts them, then raises DatosCargados unless a retry is pending.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace NucleoNovaSmartPhone
{
    public class idImagenesPrueba : BaseWS
    {
        /// <summary>
        /// Must be set before CargaDatos, because it is the only argument of the service call.
        /// </summary>
        public int idPrueba;

        public bool DatosCargados_Asignado
        {
            get { return DatosCargados != null; }
        }
        public event EventHandler DatosCargados;
        public override void CargaDatos()
        {
            base.CargaDatos();
            IniciaWS();
            idImagenesPruebaCompleted += MyWS_idImagenesPruebaCompleted;
            idImagenesPruebaAsync(idPrueba);
        }

        private void MyWS_idImagenesPruebaCompleted(object sender, idImagenesPruebaCompletedEventArgs e)
        {
            // When TratamientoExcepcion returns false, idImagenes keeps its earlier contents,
            // which for a new instance is the empty list from its initializer.
            if (TratamientoExcepcion(e.Error))
            {   idImagenes = new List<Guid>(e.Result);
            }
            // Raised after a success and after a final failure alike, but never while
            // ReintentarConexion still asks for another attempt.
            if (ReintentarConexion == false && DatosCargados != null)
                        DatosCargados(this, new EventArgs());
        }

        public List<Guid> idImagenes = new List<Guid>();  

        public event EventHandler<idImagenesPruebaCompletedEventArgs> idImagenesPruebaCompleted;
        public void idImagenesPruebaAsync(int idPrueba)
        {
            Invoke_idImagenesPruebaAsync(idPrueba);
        }

        /// <summary>
        /// Any exception from the service call is caught and delivered through the completed event
        /// as Error with a null Result, so the handler sees failures the same way it sees results.
        /// </summary>
        public async Task Invoke_idImagenesPruebaAsync(int idPrueba)
        {
            try
            {
                var results = await CurrentWS.idImagenesPruebaAsync(idPrueba);
                idImagenesPruebaCompleted?.Invoke(this, new idImagenesPruebaCompletedEventArgs(results, null));
            }
            catch (Exception ex)
            {
                idImagenesPruebaCompleted?.Invoke(this, new idImagenesPruebaCompletedEventArgs(null, ex));
            }
        }


    }

    public class idImagenesPruebaCompletedEventArgs : EventArgs
    {
        public idImagenesPruebaCompletedEventArgs(Guid[] result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }

        public Guid[] Result { get; private set; }

        public Exception Error { get; private set; }
    }

    public class GetImagenes : BaseWS
    {
        public List<Guid> idImagenes;
        public int ImagenesGrabadas;

        public bool DatosCargados_Asignado
        {
            get { return DatosCargados != null; }
        }
        public event EventHandler DatosCargados;
        public override void CargaDatos()
        {
            base.CargaDatos();
            IniciaWS();
            // Removing before adding keeps a single subscription when CargaDatos runs once per
            // batch on the same instance.
            GetImagenesCompleted -= MyWS_GetImagenesCompleted;
            GetImagenesCompleted += MyWS_GetImagenesCompleted;
            // Reset on every call so that ImagenesGrabadas counts only the current batch; the
            // caller adds it to its own progress after each batch.
            ImagenesGrabadas = 0;
            GetImagenesAsync(idImagenes.ToArray(), false);
        }

        private void MyWS_GetImagenesCompleted(object sender, GetImagenesCompletedEventArgs e)
        {
            if (TratamientoExcepcion(e.Error))
            {   GC.Collect();
                foreach (WS.ImagenesData o in e.Result)
                {
                    WriteObject(Comun.GuidToFileName(o.idImagen), o.Data);
                    ImagenesGrabadas++;
                }
            }
            if (ReintentarConexion == false && DatosCargados != null)
                        DatosCargados(this, new EventArgs());
        }

        public event EventHandler<GetImagenesCompletedEventArgs> GetImagenesCompleted;
        public void GetImagenesAsync(Guid[] idImagenes, bool Grande)
        {
            Invoke_GetImagenesAsync(idImagenes, Grande);
        }

        public async Task Invoke_GetImagenesAsync(Guid[] idImagenes, bool Grande)
        {
            try
            {
                var results = await CurrentWS.GetImagenesAsync(idImagenes, Grande);
                GetImagenesCompleted?.Invoke(this, new GetImagenesCompletedEventArgs(results, null));
            }
            catch (Exception ex)
            {
                GetImagenesCompleted?.Invoke(this, new GetImagenesCompletedEventArgs(null, ex));
            }
        }
    }

    public class GetImagenesCompletedEventArgs : EventArgs
    {
        public GetImagenesCompletedEventArgs(WS.ImagenesData[] result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }

        public WS.ImagenesData[] Result { get; private set; }

        public Exception Error { get; private set; }
    }

   
}
