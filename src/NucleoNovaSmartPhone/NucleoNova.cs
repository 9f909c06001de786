/*
 * Holds the app's central state for the current user and the list of pruebas, loads it either from
 * the web service or from files saved for offline use, and downloads a whole prueba for offline
 * work. NucleoNova keeps its settings in the static NucleoStorage key-value store. Online,
 * CargaDatos runs InicioV2 under a timeout and then NucleoNovaV2; offline, it reads the saved
 * container. In both cases MyWS_NucleoNovaCompleted rebuilds Items and the licence texts before
 * raising DatosCargados. DescargaTest chains several service wrappers: image ids, the collection
 * list, each collection's tests, each test, then image batches, and it tracks Progreso against
 * Maximum. dSelector and dTest save each service result to a file before passing it on.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Net;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using System.IO.IsolatedStorage;

namespace NucleoNovaSmartPhone
{
    public class NucleoNova : BaseWS
    {
        /// <summary>
        /// Static and shared with DescargaTest; the constructor assigns it, and the settings below
        /// read and write through it, so they cannot be used before a NucleoNova has been
        /// constructed.
        /// </summary>
        public static INucleoStorage NucleoStorage;

        public bool EstiloNova
        {
            get { return NucleoStorage.Read("EstiloNova", true); }
            set { NucleoStorage.Write("EstiloNova", value); }
        }

        private int[] _CfgValoresTamanoTexto = new int[3];
        /// <summary>
        /// Fills the three-entry table that ValorTamanoText indexes by the Tamano value; indexes 0,
        /// 1 and 2 take Pequeno, Mediano and Grande.
        /// </summary>
        public void CfgValoresTamanoTexto(int Pequeno, int Mediano, int Grande)
        {   _CfgValoresTamanoTexto[0] = Pequeno;
            _CfgValoresTamanoTexto[1] = Mediano;
            _CfgValoresTamanoTexto[2] = Grande;
        }
        /// <summary>
        /// Example: after CfgValoresTamanoTexto(12, 16, 20) and a stored TamanoTexto of 1, this
        /// returns 16; the stored value must be 0, 1 or 2, or the array index throws.
        /// </summary>
        public int ValorTamanoText
        {   get { return _CfgValoresTamanoTexto[(int)TamanoTexto]; }
        }

        private int[] _CfgValoresTamanoImagen = new int[3];
        public void CfgValoresTamanoImagen(int Pequeno, int Mediano, int Grande)
        {
            _CfgValoresTamanoImagen[0] = Pequeno;
            _CfgValoresTamanoImagen[1] = Mediano;
            _CfgValoresTamanoImagen[2] = Grande;
        }
        public int ValorTamanoImagen
        {
            get { return _CfgValoresTamanoImagen[(int)TamanoImagen]; }
        }

        /// <summary>
        /// int.MaxValue marks the value as not yet read; the first get loads it from storage with a
        /// default of 1 and caches it, and the setter writes storage and cache together.
        /// </summary>
        private int _TamanoTexto = int.MaxValue;
        public Tamano TamanoTexto 
        {
            get
            {
                if (_TamanoTexto == int.MaxValue)
                {   _TamanoTexto = NucleoStorage.Read("TamanoTexto", 1);
                }
                return (Tamano)_TamanoTexto; 
            }
            set 
            {   NucleoStorage.Write("TamanoTexto", (int)value);
                _TamanoTexto = (int)value; 
            }
        }

        private int _TamanoImagen = int.MaxValue;
        public Tamano TamanoImagen
        {
            get
            {
                if (_TamanoImagen == int.MaxValue)
                {   _TamanoImagen = NucleoStorage.Read("TamanoImagen", 1);
                }
                return (Tamano)_TamanoImagen; 
            }
            set 
            {   NucleoStorage.Write("TamanoImagen", (int)value);
                _TamanoImagen = (int)value; 
            }
        }

        private string _TextoLicencia;
        private string _TextoLicenciaPruebas;
        public bool BotonEstadistica;
        public int nPreguntasErrores;
        private bool _BotonAleatorias;
        public bool AutoInicio;
        /// <summary>
        /// A public field; writing it directly skips the PrimeraVez reset that the OnLine setter
        /// does.
        /// </summary>
        public bool _OnLine = true;
        /// <summary>
        /// True until the first accepted load; while it holds, NucleoNovaV2 receives device data
        /// and an online result is saved to Nucleo.xml.
        /// </summary>
        private bool PrimeraVez = true;

        public bool BtnAdminVisible
        {   get { return NucleoStorage.Read("BtnAdminVisible", true); }
            set { NucleoStorage.Write("BtnAdminVisible", value); }
        }

        public string VerPerson
        {
            get 
            {   return NucleoStorage.Read("VerPerson.ver", "0");
            }
            set
            {   string s = value;
                // An empty string is stored as "0", the same value the getter returns when nothing
                // is stored.
                if (s.Length == 0)
                    s = "0";
                NucleoStorage.Write("VerPerson.ver", s);
            }
        }

        private string Tabulador = "&nbsp;&nbsp;&nbsp;&nbsp;&nbsp;";

        public bool _TieneFamilia;
        public bool _TieneIdiomas;
        public int idIdioma
        {
            get
            {
                // -1 marks the value as not yet read; the first get loads it from storage with a
                // default of 1.
                if (_idIdioma == -1)
                    _idIdioma = NucleoStorage.Read("idIdioma", 1);
                return _idIdioma;
            }
            set
            {   _idIdioma = value;
                NucleoStorage.Write("idIdioma",value);
            }
        }
        private int _idIdioma = -1;

        public WS.TipoNovaLogin mTipoNovaLogin = WS.TipoNovaLogin.NovaSmartPhone; 

        public List<ItemPrueba> Items;

       private string _AddTextoLicencia = "";
       public string AddTextoLicencia
       {
           get 
           {   return _AddTextoLicencia;
           }
           set 
           {
               // Empty input is kept as is. Otherwise every $ is dropped, newlines become <br> and
               // a trailing <br> is added, so "a$b\nc" becomes "ab<br>c<br>".
               if (value == string.Empty)
               {   _AddTextoLicencia = value;
                   return;
               }

               _AddTextoLicencia = value.Replace("$", "").Replace("\n", "<br>") + "<br>";
           }
       } 

        /// <summary>
        /// Lists the items bought through the store under a header, followed by the server text.
        /// When none were bought, the header is dropped and AddTextoLicencia plus the server text
        /// is used instead. A preproduction note is appended in both cases.
        /// </summary>
        public string TextoLicencia
        {
            get
            {
                string a = "<b>pruebas adquiridas por pago seguro :</b><br/>";
                string txt = "";
                foreach (ItemPrueba o in Items)
                {
                    if (o.CompradaTienda)
                        Comun.Concadena(ref txt, Tabulador + o.Nombre, "<br/>");
                }

                if (txt != string.Empty)
                    a += txt + "<br/>" + _TextoLicencia;
                else
                    a = _AddTextoLicencia + _TextoLicencia;

                if (GetPreproduccion()) 
                    Comun.Concadena(ref a, "<br/>Servidor de preproducción");

                return a;
            }
        }

        /// <summary>
        /// Same pattern for licensed (Enabled) items; when there are none, the server's
        /// _TextoLicenciaPruebas replaces the whole text, header included.
        /// </summary>
        public string TextoLicenciaPruebas
        {
            get
            {
                string txt = "";
                string a = "<b>pruebas con licencia:</b><br/>";

                foreach (ItemPrueba o in Items)
                {   
                    if (o.Enabled)
                        Comun.Concadena(ref  txt, Tabulador + o.Nombre, "<br/>");
                }

                if (txt != string.Empty)
                    a += txt;
                else
                    a = _TextoLicenciaPruebas;

               return a;
            }
        }

        /// <summary>
        /// Marks every item with the given Id as licensed and bought; an unknown Id changes
        /// nothing.
        /// </summary>
        public void PruebaCompra(int Id)
        {
            foreach (ItemPrueba o in Items)
                if (o.Id == Id)
                {
                    o.Enabled = true;
                    o.CompradaTienda = true;
                }
        }

        public bool TieneIdiomas
        {
            get { return _TieneIdiomas; }
        }

        public bool TieneFamilia
        {
            get { return _TieneFamilia; }
        }

        public NucleoNova(Dispositivo Dispositivo, INucleoStorage NucleoStorage)
        {   
            // Assigned first because GetPreproduccion on the next line reads from it.
            NucleoNova.NucleoStorage = NucleoStorage;
            GetPreproduccion();
            BaseWS.Dispositivo = Dispositivo;
            DescargaTest = new DescargaTest(this);
            Items = new List<ItemPrueba>();
        }

        /// <summary>
        /// Preproduccion caches the stored flag after the first read, with a default of false;
        /// SetPreproduccion updates the cache and storage together.
        /// </summary>
        public bool GetPreproduccion()
        {
            if (!Preproduccion.HasValue)
            {   
                Preproduccion = NucleoStorage.Read("Preproduccion", false);
            }
            return Preproduccion.Value;
        }

        public void SetPreproduccion(bool value)
        {   Preproduccion = value;
            NucleoStorage.Write("Preproduccion", value);
        }

        public void CambiarServidor()
        {   
            SetPreproduccion(!GetPreproduccion());
        }

        private int _SelectedIndex = 0;
        /// <summary>
        /// Throws when Items is empty or the index is out of range.
        /// </summary>
        public ItemPrueba SelectedItem 
        {
            get { return Items[_SelectedIndex]; }
        }
        
        public int SelectedIndex
        {
            get
            {   return _SelectedIndex;
            }
            // Persists the selected Id as idPrueba, which the next NucleoNovaV2 call and
            // ReadContenedor use to restore the selection.
            set 
            {   _SelectedIndex = value;
                ReCheckItem();
                NucleoStorage.Write("idPrueba", SelectedItem.Id);
            }
        }

        /// <summary>
        /// Leaves exactly one item Checked, the selected one, and does nothing on an empty list.
        /// </summary>
        private void ReCheckItem()
        {   
            if (Items.Count == 0)
                return;
            for (int i = 0; i < Items.Count; i++)
            {   Items[i].Checked = false;
            }
            Items[_SelectedIndex].Checked = true;
        }

        public string SelectedText
        {
            get 
            {
                // Any failure, such as an empty list or an index out of range, yields an empty
                // string.
                try
                {   return Items[_SelectedIndex].Nombre;
                }
                catch
                {   return string.Empty;
                }
            }
        }

        public string ItemsLista
        {
            get
            {   string txt = "";
                // Lists only licensed items, one name per line.
                for (int i = 0; i < Items.Count; i++)
                {   if (Items[i].Enabled)
                    Comun.Concadena(ref txt, Items[i].Nombre, Environment.NewLine);
                }
                return txt;
            }
        }

        public string nErrores 
        {
            get 
            {   if (_OnLine == false)
                    return " ";
                // Example: 1 gives "Hay 1 pregunta fallada" and 3 gives "Hay 3 preguntas
                // falladas"; offline the getter returns a single space instead.
                return "Hay " + nPreguntasErrores.ToString() + (nPreguntasErrores == 1 ? " pregunta fallada" : " preguntas falladas");
            }
        }

        public bool HayErrores
        {
            get 
            {   return nPreguntasErrores > 0 && _OnLine == true;
            }
        }

        public bool BotonAleatorias
        {
            // Needs the server flag, a licensed selected item and online mode, all three together.
            get { return _BotonAleatorias && SelectedItem.Enabled && OnLine == true; }
        }

        public string TextoDescarga
        {
            get { return DescargaTest.TextPruebasDescargadas; }
        }

        public bool OffLineDisponible
        {
            get { return DescargaTest.HayDescargas; }
        }

        public bool OnLine
        {
            get { return _OnLine; }
            // Resets PrimeraVez so that the next load sends device data again and, when online,
            // rewrites Nucleo.xml.
            set
            {   _OnLine = value;
                PrimeraVez = true;
            }
        }

        public void DatosCargados_Libera()
        {
            DatosCargados = null;
        }

        public bool DatosCargados_Asignado
        {
            get { return DatosCargados != null; }
        }

        public event EventHandler DatosCargados;
        public override void CargaDatos()
        {
            base.CargaDatos();
            // Offline, data comes only from the saved container and no service call is made.
            if (_OnLine == false)
            {   ReadContenedor(true);
                return;
            }

            // While DiferenciaHora still holds long.MaxValue, the InicioV2 step runs first.
            // Otherwise it is skipped by calling its handler with null args, which goes straight
            // to NucleoNovaV2.
            if (DiferenciaHora == long.MaxValue)
            {   IniciaWS(true);
                // The timer fires after 10 s, aborts CurrentWS and disposes itself; a completion
                // that arrives before then disposes it first.
                TimerTimeOut = new System.Threading.Timer(TimerTimeOut_Tick);
                TimerTimeOut.Change(TimeSpan.FromSeconds(10), TimeSpan.FromSeconds(10));
                Comun.Log("Nova", "InicioV2");
                // Removing before adding keeps a single handler across repeated CargaDatos calls;
                // the same holds for NucleoNovaV2Completed below.
                InicioV2Completed -= MyWS_InicioV2Completed;
                InicioV2Completed += MyWS_InicioV2Completed;
                InicioV2Async();
            }
            else
                MyWS_InicioV2Completed(null, null);
        }

        private System.Threading.Timer TimerTimeOut;
        /// <summary>
        /// Runs on a thread-pool thread, so it can race with MyWS_InicioV2Completed disposing the
        /// same timer; each reads the field once.
        /// </summary>
        private void TimerTimeOut_Tick(object state)
        {   CurrentWS.Abort();
            TimerTimeOut?.Dispose();
            TimerTimeOut = null;
        }

        public event EventHandler<InicioV2CompletedEventArgs> InicioV2Completed;
        public void InicioV2Async()
        {
            Invoke_InicioV2Async();
        }

        /// <summary>
        /// Exceptions are caught and handed to the completed event as Error with a null Result.
        /// </summary>
        public async Task Invoke_InicioV2Async()
        {
            try
            {
                var results = await CurrentWS.InicioV2Async();
                InicioV2Completed?.Invoke(this, new InicioV2CompletedEventArgs(results, null));
            }
            catch (Exception ex)
            {
                InicioV2Completed?.Invoke(this, new InicioV2CompletedEventArgs(null, ex));
            }
        }

        private WS.AcionesNotificacion _AcionNotificacion;

        private void MyWS_InicioV2Completed(object sender, InicioV2CompletedEventArgs e)
        {
            // Disposed first so the timeout cannot abort the NucleoNovaV2 call started below.
            TimerTimeOut?.Dispose();
            TimerTimeOut = null;

            // A rejected InicioV2 error falls back to the saved container when downloads exist and
            // no retry is pending; either way the NucleoNovaV2 step is not started.
            if (e != null && TratamientoExcepcion(e.Error, e) == false)
            {   if (ReintentarConexion == false && OffLineDisponible)
                {   ReadContenedor(true);
                }
                return;
            }

            // Reached with null args from CargaDatos, or after an InicioV2 that completed without
            // error.
            if (e == null || e.Error == null)
            {   
                IniciaWS(false);
                NucleoNovaV2Completed -= MyWS_NucleoNovaCompleted;
                NucleoNovaV2Completed += MyWS_NucleoNovaCompleted;
                int idPrueba = NucleoStorage.Read("idPrueba", 0);
                Comun.Log("Nova", "NucleoNovaV2");
                // Device OS, maker and model are sent only on the first load; later loads send
                // empty strings.
                if (PrimeraVez)
                {   NucleoNovaV2Async(idPrueba, true, Dispositivo.SoVersion, Dispositivo.Fabricante, Dispositivo.Modelo, BBDD, idAlumno, mTipoNovaLogin, idIdioma);
                }
                else
                {
                    NucleoNovaV2Async(idPrueba, false, string.Empty, string.Empty, string.Empty, BBDD, idAlumno, mTipoNovaLogin, idIdioma);
                }
            }
        }

        public DescargaTest DescargaTest;
        /// <summary>
        /// These login-derived values are empty when mDatosLogin is null, which ReadContenedor
        /// forces for offline work.
        /// </summary>
        public string BBDD
        {   
            get 
            {   if (mDatosLogin != null)
                    return mDatosLogin.BBDD;
                return string.Empty;
            }
        }

        public string Autoescuela
        {
            get 
            {
                if (mDatosLogin != null)
                    return mDatosLogin.Autoescuela;
                return string.Empty;
            }
        }

        public string Usuario
        {
            get
            {   if (mDatosLogin != null)
                    return mDatosLogin.Usuario;
                return string.Empty;
            }
        }

        public string NovaLicencia
        {
            get
            {
                if (mDatosLogin != null)
                    return mDatosLogin.NovaLicencia;
                return string.Empty;
            }
        }

        public DatosLogin mDatosLogin;
        public Guid idAlumno
        {
            get 
            {   if (mDatosLogin != null)
                    return mDatosLogin.AluNovaId;
                return Guid.Empty;
            }
        }

        public string TextoNotificacion
        {
            get { return _TextoNotificacion; }
        }
        private string _TextoNotificacion = string.Empty;

        public WS.AcionesNotificacion AcionNotificacion
        {
            get { return _AcionNotificacion; }
        }

        /// <summary>
        /// Clears the pending notification action and its text.
        /// </summary>
        public void NotificacionRealizada()
        {   _AcionNotificacion = WS.AcionesNotificacion.NoNotificar;
            _TextoNotificacion = string.Empty;
        }

        private void MyWS_NucleoNovaCompleted(object sender, NucleoNovaV2CompletedEventArgs e)
        {
            // False only when AutoInicio asks for a second load after the first one.
            bool InvocadoNow = true;

            // Goes ahead on an accepted result, or on a failure when downloads exist and no retry
            // is pending. In the failure case ReadContenedor cannot return null, because
            // OffLineDisponible has already found a download, and it also switches to offline
            // mode.
            if (TratamientoExcepcion(e.Error) || (OffLineDisponible == true && ReintentarConexion == false))
            {
                WS.ContenedorNucleoNova o;
                if (e.Error == null)
                    o = e.Result;
                else
                    o = ReadContenedor(false);
                Items.Clear();
                foreach (WS.ContenedorPruebaItem item in o.Items)
                {   Items.Add(new ItemPrueba(item.Id, item.Nombre, item.Enabled));
                }
                // The last item whose Id matches wins; with no match, _SelectedIndex keeps its
                // earlier value and ReCheckItem uses that.
                int selectedID = o.idPrueba;
                for (int i = 0; i < Items.Count; i++)
                {   if (Items[i].Id == selectedID)
                    {   _SelectedIndex = i;
                    }
                }
                ReCheckItem();
                _TextoLicencia = o.TextoLicencia;
                _TextoLicenciaPruebas = o.TextoLicenciaPruebas;
                nPreguntasErrores = o.nPreguntasErrores;
                _BotonAleatorias = o.BotonAleatorias;
                BotonEstadistica = o.BotonEstadistica;
                _TieneFamilia = o.TieneFamilia;
                _TieneIdiomas = o.TieneIdiomas;
                _AcionNotificacion = o.AcionNotificacion;
                _TextoNotificacion = o.TextoNotificacion;

                // The container is saved only on the first online load; a fallback load has
                // already set offline mode, so it is not saved again.
                if (PrimeraVez == true && OnLine == true)
                {   WriteContenedor(o);
                }
                // With AutoInicio, the first load ends by calling CargaDatos again instead of
                // raising DatosCargados; PrimeraVez is false by then, so the second pass raises
                // the event.
                if (AutoInicio == true && PrimeraVez == true)
                {   InvocadoNow = false;
                }

                PrimeraVez = false;
            }
            // While a retry is pending, neither the event nor a reload happens.
            if (ReintentarConexion == false)
            {   if (InvocadoNow)
                {   Invocar_DatosCargados();
                }
                else
                {   CargaDatos();
                }
            }
        }

        public event EventHandler<NucleoNovaV2CompletedEventArgs> NucleoNovaV2Completed;
        public void NucleoNovaV2Async(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo, string BBDD, Guid idAlumnoGestion, WS.TipoNovaLogin mTipoNovaLogin, int idIdioma)
        {
            Invoke_NucleoNovaV2Async(idPrueba, PrimeraVez, SoVersion, Fabricante, Modelo, BBDD, idAlumnoGestion, mTipoNovaLogin, idIdioma);
        }

        public async Task Invoke_NucleoNovaV2Async(int idPrueba, bool PrimeraVez, string SoVersion, string Fabricante, string Modelo, string BBDD, Guid idAlumnoGestion, WS.TipoNovaLogin mTipoNovaLogin, int idIdioma)
        {
            try
            {
                var results = await CurrentWS.NucleoNovaV2Async(idPrueba, PrimeraVez, SoVersion, Fabricante, Modelo, BBDD, idAlumnoGestion, mTipoNovaLogin, idIdioma);
                NucleoNovaV2Completed?.Invoke(this, new NucleoNovaV2CompletedEventArgs(results, null));
            }
            catch (Exception ex)
            {
                NucleoNovaV2Completed?.Invoke(this, new NucleoNovaV2CompletedEventArgs(null, ex));
            }
        }

        public void TestFinalizadosPendientes()
        {
            new Test(this, TipoSelector.Coleccion).TestFinalizadosPendientes();
        }

        /// <summary>
        /// With no downloads at all, it stays online, records LastEx, raises DatosCargados and
        /// returns null.
        /// </summary>
        private WS.ContenedorNucleoNova ReadContenedor(bool Invoca)
        {   _OnLine = false;
            if (DescargaTest.HayDescargas == false)
            {   _OnLine = true;
                LastEx = new Exception("No hay tests descargados para trabajar offline", new WebException());
                Invocar_DatosCargados();
                return null;
            }

            LastEx = null;

            WS.ContenedorNucleoNova o = (WS.ContenedorNucleoNova)ReadObject("Nucleo.xml", typeof(WS.ContenedorNucleoNova));
            int PrimerValor = int.MaxValue;
            bool Encontrado = false;
            int idPrueba = NucleoStorage.Read("idPrueba", 0);
            foreach (WS.ContenedorPruebaItem item in o.Items)
            {   item.Enabled = NucleoStorage.Read("Prueba" + item.Id.ToString(), false);
                if (PrimerValor == int.MaxValue)
                {   if (item.Enabled == true)
                        PrimerValor = item.Id;
                }
                if (item.Id == idPrueba)
                {   if (item.Enabled == true)
                        Encontrado = true;
                }
            }
            
            // Clearing the login data makes BBDD, Usuario and idAlumno empty while offline.
            mDatosLogin = null;
            // Example: with items 1, 2 and 3, where 2 and 3 are downloaded, a stored idPrueba of 1
            // selects 2, the first downloaded item, while a stored 3 is kept.
            if (Encontrado == false)
                o.idPrueba = PrimerValor;
            else
                o.idPrueba = idPrueba;

            // With Invoca, the container goes through the normal completion path as a result
            // without error.
            if (Invoca)
            {   MyWS_NucleoNovaCompleted(this, new NucleoNovaV2CompletedEventArgs(o, null));
            }
            
            return o;
        }

        public void WriteContenedor(WS.ContenedorNucleoNova ContenedorNucleoNova)
        {   WriteObject("Nucleo.xml", ContenedorNucleoNova);
        }

        public override void Invocar_DatosCargados()
        {
            // Exceptions thrown by subscribers are swallowed and do not reach the caller.
            if (DatosCargados_Asignado)
            {   // Invoca al evento
                try
                {   DatosCargados(this, new EventArgs());
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Expects the 32 hex digits of a Guid without hyphens, followed by one digit for the
        /// prueba Id; hyphens are inserted as 8-4-4-4-12 groups. Returns the Guid when an enabled
        /// item has that Id and null when the string cannot be parsed. When parsing works but no
        /// licensed item matches, it throws, because that throw lies outside the try.
        /// </summary>
        public Guid? TestDirecto(string sId)
        {   Guid idTema;
            int idPrueba;

            try
            {   idPrueba = Convert.ToInt32(sId.Substring(32, 1));
                sId = sId.Substring(0, 8) + "-" + sId.Substring(8, 4) + "-" + sId.Substring(12, 4) + "-" + sId.Substring(16, 4) + "-" + sId.Substring(20, 12);
                idTema = new Guid(sId);
                foreach (ItemPrueba o in Items)
                {   if (o.Id == idPrueba && o.Enabled)
                    {   return idTema;
                    }
                }
            }
            catch
            {   return null;
            }
            throw new Exception("No puedes realizar esta acción, necesitas licencia");
        }


    }

    public class DescargaTest
    {
        public bool Activo
        {
            // True when idle, with Progreso at 0 as after Cancelado, or when Progreso has reached
            // Maximum.
            get { return Maximum == Progreso || Progreso == 0; }
        }
        public int Maximum = 100;
        public string MensajeUsuario = string.Empty;
        public event EventHandler EventoProgreso;
        public int Progreso;
        public bool Cancelar = false;

        private NucleoNova NucleoNova;
        /// <summary>
        /// HayDescargas checks only the keys Prueba0 to Prueba29.
        /// </summary>
        const int MaxPruebas = 30;

        public DescargaTest(NucleoNova NucleoNova)
        {   this.NucleoNova = NucleoNova;
        }
        
        public bool HayDescargas
        {   get
            {   
                for (int i = 0; i < MaxPruebas; i++)
                {   if (NucleoNova.NucleoStorage.Read("Prueba" + i.ToString(), false))
                    {   return true;
                    }
                }
                return false;
            }
        }

        public string TextPruebasDescargadas
        {
            get
            {
                StringBuilder s = new StringBuilder();
                s.Append("<b>pruebas descargadas:</b>");
                // With no items, only the header is returned; with items but none downloaded,
                // Ninguna is added.
                if (NucleoNova.Items.Count == 0)
                    return s.ToString();

                bool Alguna = false;
                foreach (ItemPrueba i in NucleoNova.Items)
                {
                    if (NucleoNova.NucleoStorage.Read("Prueba" + i.Id.ToString(), false))
                    {   s.Append("<br>&nbsp;&nbsp;&nbsp;&nbsp;" + i.Nombre);
                        Alguna = true;
                    }
                }
                if (Alguna == false)
                    s.Append("<br>&nbsp;&nbsp;&nbsp;&nbsp;Ninguna");
                return s.ToString();
            }
        }

        /// <summary>
        /// Progress units counted for each test; each image counts as one unit.
        /// </summary>
        private const int DiferenciadosTest = 4;
        private List<Guid> ListaTest = new List<Guid>();

        public void Descarga()
        {   ListaTest = new List<Guid>();
            Cancelar = false;
            // The flag is cleared first and set again only after a complete download, so an
            // interrupted one leaves the prueba unavailable offline.
            NucleoNova.NucleoStorage.Write("Prueba" + NucleoNova.SelectedItem.Id.ToString(), false);
            nColecciones = 0;
            nColeccionesCargadas = 0;

            midImagenesPrueba = new idImagenesPrueba();
            midImagenesPrueba.GeneraExcepcion = false;
            midImagenesPrueba.DatosCargados += midImagenesPrueba_DatosCargados;
            midImagenesPrueba.idPrueba = NucleoNova.SelectedItem.Id;
            midImagenesPrueba.CargaDatos();
            // Shows a small nonzero progress until ColeccionFinalizado computes the real Maximum.
            Progreso = 1;
            Maximum = 1000;
            InvokaProgreso(string.Empty);
        }

        private void InvokaProgreso(string Mensaje)
        {   MensajeUsuario = Mensaje;
            // Raised without a null check, so a handler must be attached before Descarga runs.
            EventoProgreso(this, null);
        }

        private idImagenesPrueba midImagenesPrueba;
        private int nColecciones;
        private int nColeccionesCargadas;

        /// <summary>
        /// Once the image ids are known, the collection list of the selected prueba is requested
        /// and saved under a file name built from its Id.
        /// </summary>
        private void midImagenesPrueba_DatosCargados(object sender, EventArgs e)
        {
            dSelector mSelector = new dSelector(NucleoNova);
            mSelector.GeneraExcepcion = false;
            mSelector.DatosCargados += mSelector_DatosCargados;
            mSelector.TipoSelector = TipoSelector.Coleccion;
            mSelector.Fichero = Comun.GuidToFileName(Comun.intToGuid(NucleoNova.SelectedItem.Id));
            mSelector.CargaDatos();
        }

        private void mSelector_DatosCargados(object sender, EventArgs e)
        {
            Selector mSelector = (Selector)sender;
            // A failed collection list reports the interruption and starts nothing further.
            if (mSelector.LastEx != null)
            {   Cancelado();
                return;
            }
            // Each collection loads on its own; the counters let ColeccionFinalizado wait for the
            // last one, counted before any can answer.
            nColecciones = mSelector.SeleccionItems.Count;
            foreach (ItemSeleccion item in mSelector.SeleccionItems)
            {
                dSelector mTestSelector = new dSelector(NucleoNova);
                mTestSelector.GeneraExcepcion = false;
                mTestSelector.Id = item.Id;
                mTestSelector.DatosCargados += mSelectorTest_DatosCargados;
                mTestSelector.TipoSelector = TipoSelector.TestColeccion;
                mTestSelector.Fichero = Comun.GuidToFileName(item.Id);
                mTestSelector.CargaDatos();
            }
            if (nColecciones == 0)
                ColeccionFinalizado();
        }

        private void mSelectorTest_DatosCargados(object sender, EventArgs e)
        {
            // Answers arrive on their own threads, one at a time through here.
            lock (ListaTest) {
            nColeccionesCargadas++;
            Selector mSelector = (Selector)sender;
            if (mSelector.LastEx != null)
            {   // The collections that answer later find Cancelar set and download nothing.
                Cancelar = true;
                Cancelado();
                return;
            }
            foreach (ItemSeleccion item in mSelector.SeleccionItems)
            {   ListaTest.Add(item.Id);
            }
            ColeccionFinalizado();
            }
        }

        private void ColeccionFinalizado()
        {
            // Waits until every collection has answered; with no collections at all it runs at
            // once.
            if (nColecciones != nColeccionesCargadas)
                return;

            // Example: 5 tests and 7 images give 5 * 4 + 7 = 27 units.
            Maximum = (ListaTest.Count * DiferenciadosTest) + midImagenesPrueba.idImagenes.Count;
            mTest = new dTest(NucleoNova, TipoSelector.TestColeccion);
            mTest.DatosCargados += mTest_DatosCargados;
            mTest.ConFotoData = false;
            mTest.GeneraExcepcion = false;
            Progreso = 0;
            DescargaProximoTest();
        }

        private dTest mTest;
        /// <summary>
        /// Takes tests one at a time from the front of ListaTest and reuses mTest, whose completion
        /// calls back here; once the list is empty, it switches to image batches.
        /// </summary>
        private void DescargaProximoTest()
        {
            if (Cancelar)
            {   Cancelado();
                return;
            }
            if (ListaTest.Count == 0)
            {   mGetImagenes = new GetImagenes();
                mGetImagenes.DatosCargados += DescargaProximaImagen;
                // A null sender marks the first call, so nothing is added to Progreso yet.
                DescargaProximaImagenCore(null, null);
                return;
            }
            // No event is raised for the very first test, since Progreso is still 0.
            if (Progreso > 0)
            {   InvokaProgreso(string.Empty);
            }

            Guid TestID = ListaTest[0];
            ListaTest.RemoveAt(0);
            mTest.Id = TestID;
            mTest.Fichero = Comun.GuidToFileName(TestID);
            mTest.CargaDatos();
        }

        private GetImagenes mGetImagenes;
        private void DescargaProximaImagenCore(object sender, EventArgs e)
        {
            if (Cancelar)
            {   Cancelado();
                return;
            }
            if (sender != null)
                Progreso += mGetImagenes.ImagenesGrabadas;

            // With all batches done, only an exact Progreso == Maximum counts as success: 27 of 27
            // marks the prueba downloaded, while 26 or 28 reports an interruption.
            if (midImagenesPrueba.idImagenes.Count == 0)
            {   if (Progreso > Maximum)
                {   Cancelado();
                    return;
                }
                if (Progreso < Maximum)
                {   Cancelado();
                    return;
                }
                NucleoNova.NucleoStorage.Write("Prueba" + NucleoNova.SelectedItem.Id.ToString(), true);
                InvokaProgreso("La descarga se completó con éxito");
                return;
            }
            InvokaProgreso(string.Empty);
            List<Guid> Lista = new List<Guid>();
            // i runs from 0 to 10, so a batch holds up to 11 ids; 25 ids go out as 11, 11 and 3.
            for (int i = 0; i <= 10; i++)
            {   if (midImagenesPrueba.idImagenes.Count == 0)
                    break;
                Lista.Add(midImagenesPrueba.idImagenes[0]); 
                midImagenesPrueba.idImagenes.RemoveAt(0);
            }
            
            mGetImagenes.idImagenes = Lista;
            mGetImagenes.CargaDatos();
        }

        private void DescargaProximaImagen(object sender, EventArgs e)
        {   DescargaProximaImagenCore(sender, e);
        }

        private void Cancelado()
        {
            // Progreso 0 makes Activo true again.
            Progreso = 0;
            InvokaProgreso("Descarga interrumpida");
        }

        private void mTest_DatosCargados(object sender, EventArgs e)
        {
            // A failed or cancelled test sets Cancelar; the next DescargaProximoTest then reports
            // the interruption and ends the chain.
            if (((Test)sender).LastEx != null || Cancelar)
            {   Cancelar = true;
                DescargaProximoTest();
                return;
            }
            Progreso += DiferenciadosTest;
            DescargaProximoTest();
        }
    }

    class dSelector : Selector
    {
        public string Fichero;

        public dSelector(NucleoNova NucleoNova)
            : base(NucleoNova)
        {
            LeerStorage = false;
        }

        /// <summary>
        /// Saves a result without error to Fichero before the base handler runs. A failing write is
        /// passed on as an error with LastEx set, and finally makes the base handler run in every
        /// case.
        /// </summary>
        protected override void MyWS_SelectoresCompleted(object sender, SelectoresV2CompletedEventArgs e)
        {
            try
            {
                if (e.Error == null)
                    NucleoNova.WriteObject(Fichero, e.Result);
            }
            catch (Exception ex)
            {
                e = new SelectoresV2CompletedEventArgs(null, ex);
                LastEx = ex;
            }
            finally
            {   base.MyWS_SelectoresCompleted(sender, e);
            }
        }
    }

    class dTest : Test
    {
        private System.ComponentModel.BackgroundWorker GrabadoBack;

        public string Fichero;

        public dTest(NucleoNova NucleoNova, TipoSelector TipoSelector) : base(NucleoNova, TipoSelector)
        {
            LeerStorage = false;
        }

        private Exception LocalEx;
        /// <summary>
        /// Same save-then-forward pattern as dSelector; the early return inside try still runs
        /// finally, so the base handler receives the replaced args.
        /// </summary>
        protected override void MyWS_TestCompleted(object sender, TestV2CompletedEventArgs e)
        {
            try
            {
                if (LocalEx != null)
                {
                    e = new TestV2CompletedEventArgs(null, LocalEx);
                    LastEx = LocalEx;
                    return;
                }
                else if (e.Error == null)
                {   GC.Collect(); 
                    NucleoNova.WriteObject(Fichero, e.Result);
                }
            }
            catch (Exception ex)
            {
                e = new TestV2CompletedEventArgs(null, ex);
                LastEx = ex;
            }
            finally
            {   base.MyWS_TestCompleted(sender, e);
            }
        }
    }
}
