/*
 * Loads one test's questions, scores the student's answers and sends the finished result, working
 * online through the web service or offline through device storage. CargaDatos first tries
 * ReadContenedor, which replays a stored ContenedorTest into MyWS_TestCompleted; otherwise
 * TestV2Async asks the service and the same handler rebuilds Preguntas and raises DatosCargados.
 * TestFinalizado packs the answers with InfomaContenedor and either sends them or, offline, queues
 * them with GrabaContenidos as a stored file listed under the "TestFinalizadoPendientes" key.
 * TestFinalizadosPendientes resends each queued file, and a successful reply deletes the file and
 * its list entry.
 */
using System;
using System.Collections.Generic;
using NucleoNovaSmartPhone;
using NucleoNovaSmartPhone.Utils;
using WS;
using System.Threading.Tasks;

namespace NucleoNovaSmartPhone
{
    public class Test : BaseWS
    {


		/// <summary>
		/// Identifies the test in the service request and, through Comun.GuidToFileName, names the
		/// stored ContenedorTest that ReadContenedor looks for.
		/// </summary>
		public Guid Id;
		public string Nombre;
        public ModoTest ModoTest { get; set; }
		public List<Pregunta> Preguntas = new List<Pregunta>();
		/// <summary>
		/// Built in MyWS_TestCompleted as the service value padded to two digits plus ":00", e.g. 5
		/// gives "05:00" and 123 gives "123:00"; InfomaContenedor parses the part before the colon
		/// back into Tiempo.
		/// </summary>
		public string TiempoEmpleado = "";
        protected NucleoNova NucleoNova;
		/// <summary>
		/// When false, neither a stored test nor stored question photos are read, so all data comes
		/// from the service.
		/// </summary>
		protected bool LeerStorage = true;
		/// <summary>
		/// Set only by the constructor; a TipoSelector value outside its switch leaves it at the
		/// enum's default.
		/// </summary>
		private TipoTest TipoTest;
		public bool ConFotoData;
		public float PuntuacionAprobar;
		public float PuntuacionAcertadas;
		public float PuntuacionFalladas;
        public float PuntuacionNoContestadas;
		/// <summary>
		/// When true, TestFinalizado only records the visited questions: nothing is sent or queued.
		/// </summary>
		public bool DesactivaEnvio;
        /// <summary>
        /// Rebuilt by InfomaContenedor before each share or finish; a retry after a communication
        /// error resends this same content.
        /// </summary>
        private ContenedorTestFinalizado ContenedorTestFinalizado;
        public bool[] PreguntasVisitadas;
        /// <summary>
        /// Shared by every finish send from this instance, queued resends included: a communication
        /// failure of any of them uses up the retry until a successful reply resets it to 1.
        /// </summary>
        private int ReintentosTestFinalizado = 1;

		private struct TodoTestFinalizado
		{
			public WS.ContenedorTestFinalizado ContenedorTestFinalizado;
			public bool[] bPreguntasVisitadas;
			public TodoTestFinalizado(WS.ContenedorTestFinalizado ContenedorTestFinalizado, bool[] bPreguntasVisitadas)
			{
				this.ContenedorTestFinalizado = ContenedorTestFinalizado;
				this.bPreguntasVisitadas = bPreguntasVisitadas;
			}
		}

		/// <summary>
		/// Maps the screen's selector to the service's test type: both collection selectors give
		/// Coleccion and both review selectors give Repaso.
		/// </summary>
		public Test(NucleoNova NucleoNova, TipoSelector TipoSelector)
		{
			this.NucleoNova = NucleoNova;

            switch (TipoSelector)
            {
                case NucleoNovaSmartPhone.TipoSelector.Aleatorio:
                    TipoTest = TipoTest.Aleatorio;
                    break;

                case NucleoNovaSmartPhone.TipoSelector.Coleccion:
                case NucleoNovaSmartPhone.TipoSelector.TestColeccion:
                    TipoTest = TipoTest.Coleccion;
                    break;

                case NucleoNovaSmartPhone.TipoSelector.Errores:
                    TipoTest = TipoTest.Errores;
                    break;

                case NucleoNovaSmartPhone.TipoSelector.Repaso:
                case NucleoNovaSmartPhone.TipoSelector.TestRepaso:
                    TipoTest = TipoTest.Repaso;
                    break;

            }
		}

		public int nPreguntas
		{
			get
			{
				return Preguntas.Count;
			}
		}

		/// <summary>
		/// Weighted sum of the three counts. Example: 30 questions with 27 right, 2 wrong and 1
		/// blank, weighted 1, -1 and 0, give 27 - 2 + 0 = 25, which Aprobado then compares with
		/// PuntuacionAprobar.
		/// </summary>
		public float PuntuacionConseguida
		{
			get
			{
				return (Acertadas * PuntuacionAcertadas)
					+ (Falladas * PuntuacionFalladas)
					+ (NoContestadas * PuntuacionNoContestadas);
			}
		}

		public int Acertadas
		{
			get
			{
				int contAcertadas = 0;
				foreach (Pregunta item in Preguntas)
				{
					if (item.Acertada)
					{
						contAcertadas += 1;
					}
				}
				return contAcertadas ;
			}
		}

		/// <summary>
		/// Counts a question only when Respondio is above zero and it is not Acertada, so a
		/// question with no reply never counts as failed here.
		/// </summary>
		public int Falladas
		{
			get
			{
				int contFalladas = 0;
				foreach (Pregunta item in Preguntas)
				{
					if (item.Respondio > 0 && ! item.Acertada)
					{
						contFalladas += 1;
					}
				}
				return contFalladas;
			}
		}

		public bool Aprobado
		{
			get
			{
				return (PuntuacionConseguida >= PuntuacionAprobar);
			}
		}

		public string TextoResultado
		{
			get
			{
				if (!(Aprobado))
				{
					return "Suspenso";
				}
				else
				{
					return "Aprobado";
				}
			}
		}

		public string ColorResultado
		{
			get
			{
				if (Aprobado)
				{
					return "#00FF00"; // verde
				}
				else
				{
					return "#FF0000"; // rojo
				}
			}
		}

		/// <summary>
		/// In Repaso mode the test counts as finished even with blank questions; in any other mode
		/// every question must be answered.
		/// </summary>
		public bool Finaliado
		{
			get
			{
				return (ModoTest == ModoTest.Repaso ||TodoContestado);
			}
		}

		public int Contestadas
		{
			get
			{
				int contContestadas = 0;
				foreach (Pregunta item in Preguntas)
				{
					if (item.Contestada)
					{
						contContestadas += 1;
					}
				}
				return contContestadas;
			}
		}

		public int NoContestadas
		{
			get
			{
				int contNoContestadas = 0;
				foreach (Pregunta item in Preguntas)
				{
					if (!(item.Contestada))
					{
						contNoContestadas += 1;
					}
				}
				return contNoContestadas;
			}
		}

		public bool TodoContestado
		{
			get
			{
				return (NoContestadas == 0);
			}
		}

		public bool AlgoContestado
		{
			get
			{
				return (Contestadas > 0);
			}
		}

        /// <summary>
        /// Lets a caller check whether any handler is subscribed to DatosCargados before loading.
        /// </summary>
        public bool DatosCargados_Asignado
        {
            get
            {
                return DatosCargados != null;
            }
        }

        public event EventHandler DatosCargados;

        /// <summary>
        /// Calls the base first, then loads from storage when it can; the service is asked only
        /// when ReadContenedor returns false. The handler is removed before it is added so repeated
        /// loads on one instance handle each reply once.
        /// </summary>
        public override void CargaDatos()
        {
            base.CargaDatos();
            if (!(ReadContenedor()))
            {
                IniciaWS(false);
                this.TestV2Completed -= MyWS_TestCompleted;
                this.TestV2Completed += new EventHandler<NucleoNovaSmartPhone.TestV2CompletedEventArgs>(MyWS_TestCompleted);
                this.TestV2Async(Id, TipoTest, ConFotoData, NucleoNova.BBDD, NucleoNova.idAlumno);

            }
        }

        /// <summary>
        /// Shared by the service reply and by ReadContenedor's stored copy. Fields are replaced
        /// only when TratamientoExcepcion returns true for the reply's error, yet DatosCargados is
        /// raised afterwards in either case unless ReintentarConexion is set, so listeners also
        /// hear about a failed load.
        /// </summary>
        protected virtual void MyWS_TestCompleted(object sender ,TestV2CompletedEventArgs e)
        {
           if (this.TratamientoExcepcion(e.Error,null))
            {
                this.Nombre = e.Result.Nombre;
                this.PuntuacionAprobar = e.Result.PuntuacionAprobar;
                this.PuntuacionAcertadas = e.Result.PuntuacionAcertadas;
                this.PuntuacionFalladas = e.Result.PuntuacionFalladas;
                this.PuntuacionNoContestadas = e.Result.PuntuacionNoContestadas;
                // Cleared before refilling so that a second load does not append to the previous
                // questions.
                this.Preguntas.Clear();

                this.TiempoEmpleado = e.Result.TiempoEmpleado.ToString().PadLeft(2, '0') + ":00";
                foreach (WS.Pregunta item in e.Result.Preguntas)
                {
                    Pregunta miPregunta = new Pregunta(this);
                    miPregunta.Id = item.Id;
                    miPregunta.Foto = item.Foto;
                    miPregunta.FotoData = item.FotoData;
                    // A stored photo is used only when the service sent no photo data; a failed
                    // read leaves FotoData null and the question still loads.
                    if ((miPregunta.FotoData == null) && LeerStorage)
						if (NucleoNova.NucleoStorage.FileExists(Comun.GuidToFileName(miPregunta.Foto)))
							try
							{
								miPregunta.FotoData = (byte[])NucleoNova.ReadObject(Comun.GuidToFileName(miPregunta.Foto), typeof(byte[]));
							}
							catch (Exception)
							{
							}
					miPregunta.TextoPregunta = item.TextoPregunta;
                    foreach (WS.Respuesta item2 in item.Respuestas)
                    {
                        miPregunta.Respuestas.Add(new NucleoNovaSmartPhone.Respuesta(item2.Id, item2.Texto, item2.Correcta, item2.Respondida));
                    }
                    foreach (WS.Ayuda item3 in item.Ayudas)
                    {
                        // The page number becomes display text, e.g. page 12 gives "Página 12".
                        miPregunta.Ayudas.Add(new NucleoNovaSmartPhone.Ayuda(item3.Texto, "Página " + item3.Pagina, item3.Libro));
                    }
                }
            }

            if (!ReintentarConexion)
            {
                if (DatosCargados != null) DatosCargados(this, new EventArgs());
            }
        }

        #region Invoke TestV2Async

        public event EventHandler<TestV2CompletedEventArgs> TestV2Completed;

        /// <summary>
        /// Starts the call without awaiting it and returns at once; the outcome arrives only
        /// through TestV2Completed.
        /// </summary>
        public void TestV2Async(System.Guid Id,WS.TipoTest TipoTest, bool FotoData, string BBDD, System.Guid idAlumno)
        {
            this.Invoke_TestV2Async(Id, TipoTest, FotoData, BBDD, idAlumno);
        }

        /// <summary>
        /// A service failure is reported as the event's Error with a null result; with no
        /// subscriber the outcome is dropped.
        /// </summary>
        public async Task Invoke_TestV2Async(System.Guid Id, WS.TipoTest TipoTest, bool FotoData, string BBDD, System.Guid idAlumno)
        {
            try
            {
                ContenedorTest ContenedorTest = await this.CurrentWS.TestV2Async(Id, TipoTest, FotoData, BBDD, idAlumno);
                if (this.TestV2Completed != null)
                {
                    this.TestV2Completed(this, new TestV2CompletedEventArgs(ContenedorTest, null));
                }
            }
            catch (Exception ex)
            {
                if (this.TestV2Completed != null)
                {
                    this.TestV2Completed(this, new TestV2CompletedEventArgs(null, ex));
                }
            }
        }


		#endregion

		/// <summary>
		/// Returns true only when offline, LeerStorage is set, the test is a collection and its
		/// stored file reads back; then MyWS_TestCompleted runs synchronously, so DatosCargados can
		/// fire before CargaDatos returns. Any failure inside the try returns false and CargaDatos
		/// falls back to the service.
		/// </summary>
		private bool ReadContenedor()
		{
			if (NucleoNova.OnLine)
			{
				return false;
			}
			if (! LeerStorage || TipoTest != WS.TipoTest.Coleccion)
			{
				return false;
			}
			if (NucleoNova.NucleoStorage.FileExists(Comun.GuidToFileName(Id)))
			{
				try
				{
					ContenedorTest contenedorTest = (ContenedorTest) ReadObject(Comun.GuidToFileName(Id), typeof(ContenedorTest));
						MyWS_TestCompleted(this,new TestV2CompletedEventArgs(contenedorTest, null));

					return true;
				}
				catch
				{

					return false;
				}

			}
			else
			{

				return false;
			}
		}

		#region Regularización test finalizado

		/// <summary>
		/// Copies only what the service needs to grade: question ids with Respondio and, per
		/// answer, Id, Respondida and Correcta; texts, photos and help are left out. idPrueba is
		/// read from NucleoNova.SelectedItem, which must be set.
		/// </summary>
		private void InfomaContenedor()
		{
			ContenedorTestFinalizado = new ContenedorTestFinalizado();
			ContenedorTestFinalizado.Id = this.Id;
            ContenedorTestFinalizado.idPrueba = this.NucleoNova.SelectedItem.Id;
			
			// Tiempo is filled only when TiempoEmpleado has a colon, e.g. "05:00" gives 5; with
			// the initial empty string it keeps its default.
			if (TiempoEmpleado.Contains(":"))
				ContenedorTestFinalizado.Tiempo = Convert.ToInt32(TiempoEmpleado.Split(':')[0]);

			ContenedorTestFinalizado.Apto = Aprobado;

			List<WS.Pregunta> tVuelta = new List<WS.Pregunta>();

			foreach (Pregunta pregunta in Preguntas)
			{
				WS.Pregunta PreguntaVuelta = new WS.Pregunta();
				PreguntaVuelta.Id = pregunta.Id;
				PreguntaVuelta.Respondio = pregunta.Respondio;

				List<WS.Respuesta> tRespuestasVuelta = new List<WS.Respuesta>();
				foreach (Respuesta respuesta in pregunta.Respuestas)
				{
					WS.Respuesta RespuestaVuelta = new WS.Respuesta();
					RespuestaVuelta.Id = respuesta.Id;
					RespuestaVuelta.Respondida = respuesta.Respondida;
					RespuestaVuelta.Correcta = respuesta.Correcta;
					tRespuestasVuelta.Add(RespuestaVuelta);
				}
				PreguntaVuelta.Respuestas = tRespuestasVuelta.ToArray();
				tVuelta.Add(PreguntaVuelta);
			}
			ContenedorTestFinalizado.Preguntas = tVuelta.ToArray();
			ContenedorTestFinalizado.TipoTest = TipoTest;
		}

        public bool ResultadoCompartirCargado_Asignado
        {
            get
            {
                return ResultadoCompartirCargado != null;
            }
        }

        /// <summary>
        /// Drops every subscriber of ResultadoCompartirCargado at once.
        /// </summary>
        public void LimpiaResultadoCompartirCargado()
        {
            ResultadoCompartirCargado = null;
        }

        public event EventHandler ResultadoCompartirCargado;

        /// <summary>
        /// The container is rebuilt from the current answers before the request, so the shared
        /// result reflects the state at this call.
        /// </summary>
        public void ResultadoCompartir()
        {
            GeneraExcepcion = false;
            InfomaContenedor();

            IniciaWS(false);
            this.ResultadoCompartidoCompleted -= MyWS_ResultadoCompartidoCompleted;
            this.ResultadoCompartidoCompleted += new EventHandler<NucleoNovaSmartPhone.ResultadoCompartidoCompletedEventArgs>(MyWS_ResultadoCompartidoCompleted);

            this.ResultadoCompartidoAsync(ContenedorTestFinalizado);
        }

        /// <summary>
        /// The result string travels as the sender of ResultadoCompartirCargado and a failure sends
        /// null, so a listener tells success from failure by checking the sender.
        /// </summary>
        private void MyWS_ResultadoCompartidoCompleted(object sender, ResultadoCompartidoCompletedEventArgs e)
        {
            if (e.Error == null)
            {
                if (ResultadoCompartirCargado != null) ResultadoCompartirCargado(e.Result, new EventArgs());
            }
            else
            {
                if (ResultadoCompartirCargado != null) ResultadoCompartirCargado(null, new EventArgs());
            }
        }


        #region Invoke ResultadoCompartidoAsync

        public event EventHandler<ResultadoCompartidoCompletedEventArgs> ResultadoCompartidoCompleted;

        public void ResultadoCompartidoAsync(ContenedorTestFinalizado ContenedorTestFinalizado)
        {
            this.Invoke_ResultadoCompartidoAsync(ContenedorTestFinalizado);
        }

        /// <summary>
        /// An exception becomes the event's Error with a null Result, as in Invoke_TestV2Async.
        /// </summary>
        public async Task Invoke_ResultadoCompartidoAsync(ContenedorTestFinalizado ContenedorTestFinalizado)
        {
            try
            {
                string Result = await this.CurrentWS.ResultadoCompartidoAsync(ContenedorTestFinalizado);
                if (this.ResultadoCompartidoCompleted != null)
                {
                    this.ResultadoCompartidoCompleted(this, new ResultadoCompartidoCompletedEventArgs(Result, null));
                }
            }
            catch (Exception ex)
            {
                if (this.ResultadoCompartidoCompleted != null)
                {
                    this.ResultadoCompartidoCompleted(this, new ResultadoCompartidoCompletedEventArgs(null, ex));
                }
            }
        }
         #endregion


        /// <summary>
        /// Builds a new wrapper on each read, pairing the last container from InfomaContenedor with
        /// the current PreguntasVisitadas.
        /// </summary>
        private ContenedorTestFinalizadoV2 mContenedorTestFinalizadoV2
        {
            get
            {
                ContenedorTestFinalizadoV2 result = new ContenedorTestFinalizadoV2();
                result.ContenedorTestFinalizado = ContenedorTestFinalizado;
                result.PreguntasVisitadas = PreguntasVisitadas;
                return result;
            }
        }

		/// <summary>
		/// Called when the student finishes. Offline the result is queued for a later resend;
		/// online it is sent with a null file name, which marks a live send so its reply deletes no
		/// queue file.
		/// </summary>
		public void TestFinalizado(bool[] PreguntasVisitadas)
		{
			this.PreguntasVisitadas = PreguntasVisitadas;
			GeneraExcepcion = false;
			if (DesactivaEnvio)
			{
				return;
			}


			this.InfomaContenedor();

			if (!this.NucleoNova.OnLine)
			{
        		GrabaContenidos(mContenedorTestFinalizadoV2);
			}
			else
			{
				IniciaWS(false);
				this.TestFinalizadoV2Completed -= MyWS_TestFinalizadoCompleted;
				this.TestFinalizadoV2Completed += new EventHandler<NucleoNovaSmartPhone.TestFinalizadoV2CompletedEventArgs>(MyWS_TestFinalizadoCompleted);

				this.TestFinalizadoV2Async(mContenedorTestFinalizadoV2, NucleoNova.BBDD, NucleoNova.idAlumno,null);
            }

		}

		/// <summary>
		/// Resend of a queued result, reached through TestFinalizadoReadContenedor with the queue
		/// file's name; it sends only when Autentificado is true.
		/// </summary>
		public void TestFinalizado(ContenedorTestFinalizadoV2 ContenedorTestFinalizadoV2, string TestFinalizadoFichero)
		{
			if (this.Autentificado)
			{
				IniciaWS(false);
				this.TestFinalizadoV2Completed -= MyWS_TestFinalizadoCompleted;
				this.TestFinalizadoV2Completed += new EventHandler<NucleoNovaSmartPhone.TestFinalizadoV2CompletedEventArgs>(MyWS_TestFinalizadoCompleted);

				this.TestFinalizadoV2Async(ContenedorTestFinalizadoV2, NucleoNova.BBDD, NucleoNova.idAlumno,TestFinalizadoFichero);
			}
			else if (string.IsNullOrEmpty(TestFinalizadoFichero))
			{
				// Not authenticated: a result not yet queued is queued; a queued one keeps its file
				// and list entry.
				GrabaContenidos(ContenedorTestFinalizadoV2);
			}

		}

        /// <summary>
        /// Communication errors get one retry (ReintentosTestFinalizado starts at 1), then the
        /// result is queued (a queued one stays queued); any other error goes to TratamientoExcepcion.
        /// </summary>
        private void MyWS_TestFinalizadoCompleted(object sender, TestFinalizadoV2CompletedEventArgs e)
        {
			if (e.Error != null)
			{
				if (Comun.EsErrorComunicaciones(e.Error))
				{
					if (ReintentosTestFinalizado > 0)
					{
						// nº intentos =2
						ReintentosTestFinalizado--;
						// The retry goes through the event path again, with the queued container
						// when the failed send was a resend.
						if (!string.IsNullOrEmpty(e.TestFinalizadoFichero))
							TestFinalizadoReadContenedor(e.TestFinalizadoFichero);
						else
							this.TestFinalizadoV2Async(mContenedorTestFinalizadoV2, NucleoNova.BBDD, NucleoNova.idAlumno, null);
					}
					else if (string.IsNullOrEmpty(e.TestFinalizadoFichero))
					{
						GrabaContenidos(mContenedorTestFinalizadoV2);
					}
				}
				else
					TratamientoExcepcion(e.Error);
			}
			else
			{
				string TestFinalizadoFichero = e.TestFinalizadoFichero;
				if (!string.IsNullOrEmpty(TestFinalizadoFichero)) {
					// eliminamos el fichero
					NucleoNova.NucleoStorage.DeleteFile(TestFinalizadoFichero);
					
					// y del listado; the replies to several resends come together, so one at a time
					lock (NucleoNova.NucleoStorage) {
					string TestFinalizadoPendientes = NucleoNova.NucleoStorage.Read("TestFinalizadoPendientes", string.Empty);
					// Entries have the form "name|", so removing "name|" drops just that entry,
					// e.g. "a|b|" becomes "a|" once b succeeds.
					TestFinalizadoPendientes = TestFinalizadoPendientes.Replace(TestFinalizadoFichero + "|", "");
					NucleoNova.NucleoStorage.Write("TestFinalizadoPendientes", TestFinalizadoPendientes);
					}
				}

				ReintentosTestFinalizado = 1;
                // The reply value is stored as nPreguntasErrores before NucleoNova notifies its
                // listeners.
                NucleoNova.nPreguntasErrores = e.Result;
				NucleoNova.Invocar_DatosCargados();
			}
		}
		
		#region Invoke TestFinalizadoV2Async

        public event EventHandler<TestFinalizadoV2CompletedEventArgs> TestFinalizadoV2Completed;

        public void TestFinalizadoV2Async(ContenedorTestFinalizadoV2 ContenedorTestFinalizadoV2, string BBDD, System.Guid idAlumno, string TestFinalizadoFichero)
        {
            this.Invoke_TestFinalizadoV2Async(ContenedorTestFinalizadoV2, BBDD, idAlumno, TestFinalizadoFichero);
        }

        /// <summary>
        /// On failure Result is 0, so handlers must check Error before using it.
        /// </summary>
        public async Task Invoke_TestFinalizadoV2Async(ContenedorTestFinalizadoV2 ContenedorTestFinalizadoV2, string BBDD, System.Guid idAlumno, string TestFinalizadoFichero)
        {
            try
            {
                int result = await this.CurrentWS.TestFinalizadoV2Async(ContenedorTestFinalizadoV2, BBDD, idAlumno);

                if (this.TestFinalizadoV2Completed != null)
                {
                    this.TestFinalizadoV2Completed(this, new TestFinalizadoV2CompletedEventArgs(result, null, TestFinalizadoFichero));
                }
            }
            catch (Exception ex)
            {
                if (this.TestFinalizadoV2Completed != null)
                {
                    // A failed resend keeps its file name, so it can be retried; only success deletes
                    // its queue entry.
                    this.TestFinalizadoV2Completed(this, new TestFinalizadoV2CompletedEventArgs(0, ex, TestFinalizadoFichero));
                }
            }
        }

       #endregion

		/// <summary>
		/// Each call writes under a fresh Guid file name and appends "name|" to the pending list,
		/// so queuing the same result twice gives two entries; a null container queues nothing.
		/// </summary>
		public void GrabaContenidos(ContenedorTestFinalizadoV2 ContenedorTestFinalizadoVuelta)
		{
			if (ContenedorTestFinalizadoVuelta != null)
			{ 
				string FicheroGrabar = Comun.GuidToFileName(Guid.NewGuid());
				WriteObject(FicheroGrabar, ContenedorTestFinalizadoVuelta);
				string lista = NucleoNova.NucleoStorage.Read("TestFinalizadoPendientes", string.Empty);
				lista = lista + FicheroGrabar + "|";
                NucleoNova.NucleoStorage.Write("TestFinalizadoPendientes", lista);
			}
		}


		/// <summary>
		/// Splits the list on '|' and drops empty pieces, so "a|b|" yields a and b; each is resent
		/// in turn without waiting for replies, which may then arrive together.
		/// </summary>
		public void TestFinalizadosPendientes()
		{
			string[] li = NucleoNova.NucleoStorage.Read("TestFinalizadoPendientes", string.Empty).Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries);
			for (int n = 0; n < li.Length; n++)
			{
				TestFinalizadoReadContenedor(li[n]);
			}

		}

		/// <summary>
		/// Returns false when the file is missing, cannot be read as ContenedorTestFinalizadoV2 or
		/// holds no inner container, and such entries stay listed. True means the resend was
		/// started or, when not authenticated, left queued.
		/// </summary>
		private bool TestFinalizadoReadContenedor(string TestFinalizadoFichero)
		{
			if (NucleoNova.NucleoStorage.FileExists(TestFinalizadoFichero))
			{
				try
				{
					ContenedorTestFinalizadoV2 ContenedorTestFinalizadoVuelta = (ContenedorTestFinalizadoV2) ReadObject(TestFinalizadoFichero, typeof(ContenedorTestFinalizadoV2));
					if (ContenedorTestFinalizadoVuelta.ContenedorTestFinalizado == null)
					{
						return false;
					}
					else
					{
						TestFinalizado(ContenedorTestFinalizadoVuelta,TestFinalizadoFichero);
						return true;
					}
				}
				catch 
				{

					return false;
				}

			}
			else
			{

				return false;
			}
		}
		#endregion

    }
}
