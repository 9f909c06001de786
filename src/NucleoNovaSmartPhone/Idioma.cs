/*
 * Loads the list of language selectors for the current student and the selected test from the web
 * service. CargaDatos prepares the service, attaches the completion handler once and starts the
 * call with NucleoNova's student id, selected item id and database name.
 * Invoke_SelectoresIdiomasAsync awaits the service and raises SelectoresIdiomasCompleted with
 * either the result or the exception. The handler copies the array into Resultado and raises
 * DatosCargados unless a reconnection retry is pending.
 */
using System;
using System.Collections.Generic;
using WS;
using System.Threading.Tasks;

namespace NucleoNovaSmartPhone
{
    public class Idiomas : BaseWS
    {
        protected NucleoNova NucleoNova;
        /// <summary>
        /// Null until the first successful load. Each success replaces it with a new list, and a
        /// failure leaves it unchanged.
        /// </summary>
        public List<ContenedorSelectorIdioma> Resultado;

        public Idiomas(NucleoNova NucleoNova) { this.NucleoNova = NucleoNova; }

        public Boolean DatosCargados_Asignado { get { return DatosCargados != null; } }
        public event EventHandler DatosCargados;


        public override void CargaDatos()
        {
            base.CargaDatos();

            IniciaWS(false);

            // Removing the handler before adding it keeps exactly one subscription even when
            // CargaDatos runs again on the same instance.
            SelectoresIdiomasCompleted -= MyWS_SelectoresIdiomasCompleted;
            SelectoresIdiomasCompleted += new EventHandler<SelectoresIdiomasCompletedEventArgs>(MyWS_SelectoresIdiomasCompleted);
            // NucleoNova.SelectedItem must be set, because its Id is read before any call is made.
            SelectoresIdiomasAsync(NucleoNova.idAlumno, NucleoNova.SelectedItem.Id, NucleoNova.BBDD);
        }

        private void MyWS_SelectoresIdiomasCompleted(object sender, SelectoresIdiomasCompletedEventArgs e)
        {
            if (TratamientoExcepcion(e.Error, null))
            {
                // The List constructor throws if the service returned a null array, so this line
                // relies on a non-null Result after a successful call.
                Resultado = new List<ContenedorSelectorIdioma>(e.Result);
            }

            if (!ReintentarConexion)
            {
                if (DatosCargados != null) DatosCargados(this, new EventArgs());
            }
        }




        public event EventHandler<SelectoresIdiomasCompletedEventArgs> SelectoresIdiomasCompleted;
        public void SelectoresIdiomasAsync(Guid idAlumno, Int32 idPrueba, String BBDD)
        {
            Invoke_SelectoresIdiomasAsync(idAlumno, idPrueba, BBDD);
        }
        public async Task Invoke_SelectoresIdiomasAsync(Guid idAlumno, Int32 idPrueba, String BBDD)
        {
            try
            {
                ContenedorSelectorIdioma[] result = await CurrentWS.SelectoresIdiomasAsync(idAlumno, idPrueba, BBDD);
                var onComplete = SelectoresIdiomasCompleted;
                if (onComplete != null)
                {
                    onComplete(this, new SelectoresIdiomasCompletedEventArgs(result, null));
                }
            }
            catch (Exception ex)
            {
                var onComplete = SelectoresIdiomasCompleted;
                if (onComplete != null) onComplete(this, new SelectoresIdiomasCompletedEventArgs(null, ex));
            }
        }
    }


    public class SelectoresIdiomasCompletedEventArgs : EventArgs
    {
        public SelectoresIdiomasCompletedEventArgs(ContenedorSelectorIdioma[] result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public ContenedorSelectorIdioma[] Result { get; }
        public Exception Error { get; }
    }
}
