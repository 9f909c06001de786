/*
 * Loads the list of items a user picks from at each step of test selection, either from the web
 * service or, when offline, from a file in local storage. Setting TipoSelector fills in the titles
 * and flags for that step, and ProximoTipoSelector gives the step that follows. CargaDatos first
 * tries ReadContenedor, which reads storage only when offline and only for Coleccion or
 * TestColeccion; otherwise it calls SelectoresV2 on the service. Both routes end in
 * MyWS_SelectoresCompleted, which turns the container's items into ItemSeleccion entries and
 * raises DatosCargados unless a reconnection retry is pending.
 */
using System;
using System.Collections.Generic;
using WS;
using System.Threading.Tasks;

namespace NucleoNovaSmartPhone
{
    /// <summary>
    /// One selectable entry. A Veces of -1 means no count is available, which Selector sets when
    /// offline.
    /// </summary>
    public class ItemSeleccion
    {
        public Guid Id { get; set; }
        public String Nombre { get; set; }
        /// <summary>
        /// For example, Veces 1 gives "Realizado 1 Vez", Veces 3 gives "Realizado 3 Veces", and any
        /// negative value gives a single space.
        /// </summary>
        public String Descripcion
        {
            get
            {
                if (Veces >= 0)
                    return "Realizado " + Veces + (Veces == 1 ? " Vez" : " Veces");
                else
                    return " ";
            }
        }
        public Int32 Veces { get; set; }
        public Boolean Aprobado { get; set; }
        public Boolean Enabled { get; set; }
        public Boolean Apto;

        public ItemSeleccion() { }
        public ItemSeleccion(Guid Id, String Nombre, Int32 Veces, Boolean Aprobado, Boolean Enabled)
        {
            this.Id = Id; this.Nombre = Nombre; this.Veces = Veces; this.Aprobado = Aprobado; this.Enabled = Enabled;
        }
    }

    public class Selector : BaseWS
    {
        /// <summary>
        /// Null until the first completed load, and rebuilt as a new list on each successful one.
        /// </summary>
        public List<ItemSeleccion> SeleccionItems;

        public String Titulo;
        public String TituloSeleccion;
        public Guid Id { get; set; }
        public Boolean TieneBotonExamenAyuda = true;
        public Boolean TieneSubSelector = true;
        public ModoTest ModoTest;

        /// <summary>
        /// When false, ReadContenedor skips storage, so even offline the items come from the
        /// service.
        /// </summary>
        protected Boolean LeerStorage = true;

        protected NucleoNova NucleoNova;

        public Selector(NucleoNova NucleoNova)
        {
            this.NucleoNova = NucleoNova;
            // Id starts as the selected item's integer id turned into a Guid by Comun.intToGuid,
            // so NucleoNova.SelectedItem must be set before construction.
            Id = Comun.intToGuid(NucleoNova.SelectedItem.Id);
        }

        private TipoSelector _TipoSelector;
        public TipoSelector TipoSelector
        {
            get { return _TipoSelector; }
            // Each case sets all four title and flag fields. Repaso and TestRepaso also set
            // ModoTest, while the other cases leave the previous ModoTest. A value with no case
            // leaves every field as it was.
            set
            {
                _TipoSelector = value;

                switch (_TipoSelector)
                {
                    case NucleoNovaSmartPhone.TipoSelector.Familia: Titulo = "test de colección"; TituloSeleccion = "seleccione una familia"; TieneBotonExamenAyuda = true; TieneSubSelector= true; break;
                    case NucleoNovaSmartPhone.TipoSelector.Aleatorio: Titulo = "test preguntas aleatorias"; TituloSeleccion = "seleccione plantilla"; TieneBotonExamenAyuda = true; TieneSubSelector = false; break;
                    case NucleoNovaSmartPhone.TipoSelector.Coleccion: Titulo = "test de colección"; TituloSeleccion = "seleccione colección"; TieneBotonExamenAyuda = true; TieneSubSelector = true; break;
                    case NucleoNovaSmartPhone.TipoSelector.TestColeccion: Titulo = "test de colección"; TituloSeleccion = "seleccione el test"; TieneBotonExamenAyuda = true; TieneSubSelector = true; break;
                    case NucleoNovaSmartPhone.TipoSelector.Repaso: Titulo = "test de repaso"; TituloSeleccion = "seleccione colección"; TieneBotonExamenAyuda = false; TieneSubSelector = true; ModoTest = NucleoNovaSmartPhone.ModoTest.Repaso; break;
                    case NucleoNovaSmartPhone.TipoSelector.TestRepaso: Titulo = "test de repaso"; TituloSeleccion = "seleccione el test"; TieneBotonExamenAyuda = false; TieneSubSelector = true; ModoTest = NucleoNovaSmartPhone.ModoTest.Repaso; break;
                    case NucleoNovaSmartPhone.TipoSelector.Errores: Titulo = "test de errores"; TituloSeleccion = ""; TieneBotonExamenAyuda = true; TieneSubSelector = false; break;
                
                }
                
            }
        }

        /// <summary>
        /// Familia leads to Coleccion, Coleccion to TestColeccion and Repaso to TestRepaso; any
        /// other type returns itself.
        /// </summary>
        public TipoSelector ProximoTipoSelector
        {
            get 
            {
                if (TipoSelector == TipoSelector.Familia) return TipoSelector.Coleccion; 
                if (TipoSelector == TipoSelector.Coleccion) return TipoSelector.TestColeccion;
                if (TipoSelector == TipoSelector.Repaso) return TipoSelector.TestRepaso;
                return TipoSelector;
            }
        }



        public Boolean DatosCargados_Asignado { get { return DatosCargados != null; } }
        public event EventHandler DatosCargados;


        public override void CargaDatos()
        {
            base.CargaDatos();

            // A true return means the handler has already run on stored data, so no service call
            // is made.
            if (!ReadContenedor())
            {
                IniciaWS(false);

                SelectoresV2Completed -= MyWS_SelectoresCompleted;
                SelectoresV2Completed += new EventHandler<SelectoresV2CompletedEventArgs>(MyWS_SelectoresCompleted);
                // The local TipoSelector is cast by value to the service enum, so both enums must
                // keep matching underlying values.
                SelectoresV2Async((WS.TipoSelector)TipoSelector, Id, NucleoNova.SelectedItem.Enabled, NucleoNova.BBDD, NucleoNova.idAlumno);
            }
        }

        /// <summary>
        /// Protected and virtual, so a subclass can replace how the container becomes
        /// SeleccionItems. Both the service and the storage route call it.
        /// </summary>
        protected virtual void MyWS_SelectoresCompleted(object sender, SelectoresV2CompletedEventArgs e)
        {
            if (TratamientoExcepcion(e.Error, null))
            {
                ContenedorSelector mContenedorSelector = e.Result;

                // On success the list is replaced even when the container is null, which leaves it
                // empty. On failure the previous list stays.
                SeleccionItems = new List<ItemSeleccion>();
                if (mContenedorSelector != null)
                {
                    foreach (ContenedorSelectorItem Item in mContenedorSelector.Items)
                    {
                        // When offline, Veces becomes -1 and Aprobado false, so Descripcion shows
                        // a blank instead of a count.
                        SeleccionItems.Add(new ItemSeleccion(Item.Id, Item.Nombre, NucleoNova.OnLine ? Item.Veces : -1, NucleoNova.OnLine ? Item.Aprobado : false , Item.Enabled));
                    }
                }
            }

            if (!ReintentarConexion)
            {
                if (DatosCargados != null) DatosCargados(this, new EventArgs());
            }
        }






        public event EventHandler<SelectoresV2CompletedEventArgs> SelectoresV2Completed;
        public void SelectoresV2Async(WS.TipoSelector TipoSelector, Guid Id, Boolean Enabled, String BBDD, Guid idAlumno)
        {
            Invoke_SelectoresV2Async(TipoSelector, Id, Enabled, BBDD, idAlumno);
        }
        public async Task Invoke_SelectoresV2Async(WS.TipoSelector TipoSelector, Guid Id, Boolean Enabled, String BBDD, Guid idAlumno)
        {
            try
            {
                ContenedorSelector result = await CurrentWS.SelectoresV2Async(TipoSelector, Id, Enabled, BBDD, idAlumno);
                var onComplete = SelectoresV2Completed;
                if (onComplete != null)
                {
                    onComplete(this, new SelectoresV2CompletedEventArgs(result, null));
                }
            }
            catch (Exception ex)
            {
                var onComplete = SelectoresV2Completed;
                if (onComplete != null) onComplete(this, new SelectoresV2CompletedEventArgs(null, ex));
            }
        }


        /// <summary>
        /// Returns true only when offline, LeerStorage is true, the type is Coleccion or
        /// TestColeccion, and a file named from Id exists and deserializes. Any exception in the
        /// try, including one from the handler or a DatosCargados subscriber, returns false, and
        /// CargaDatos then calls the service.
        /// </summary>
        private Boolean ReadContenedor()
        {
            if (NucleoNova.OnLine) return false;

            if (!LeerStorage || (TipoSelector != TipoSelector.Coleccion && TipoSelector != TipoSelector.TestColeccion)) return false;

            if (NucleoNova.NucleoStorage.FileExists(Comun.GuidToFileName(Id)))
            {
                try
                {
                    ContenedorSelector mContenedorSelector = (ContenedorSelector)ReadObject(Comun.GuidToFileName(Id), typeof(ContenedorSelector));
                    // Feeds the stored container through the same handler as a service reply, with
                    // no error.
                    MyWS_SelectoresCompleted(this, new SelectoresV2CompletedEventArgs(mContenedorSelector, null));
                    return true;
                }
                catch { return false; }
            }
            else
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Carries the SelectoresV2 container or the exception, with the other one left null by the
    /// Invoke method.
    /// </summary>
    public class SelectoresV2CompletedEventArgs : EventArgs
    {
        public SelectoresV2CompletedEventArgs(ContenedorSelector result, Exception error)
        {
            this.Result = result;
            this.Error = error;
        }
        public ContenedorSelector Result { get; }
        public Exception Error { get; }
    }
}
