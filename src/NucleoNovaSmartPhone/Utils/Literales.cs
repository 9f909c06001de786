/*
 * Holds the app's user-facing Spanish texts as constants: connection and licence messages, help
 * texts for each screen, confirmation prompts, login and sharing texts, plus a property that
 * builds the share body and a helper that separates a link from its text.
 */
using System;

namespace NucleoNovaSmartPhone.Utils
{
	public class Literales
	{
        public const string NoLicencia = "No puedes realizar esta acción, necesitas licencia";

        /// <summary>
        /// Same message as NoHayConexion but without the retry question, for places that only
        /// inform; NoHayConexion ends in a question meant for a yes/no dialog.
        /// </summary>
        public const string NoHayConexionSinPregunta="No hay conexión con el servidor";

        public const string NoHayConexion = "No hay conexión con el servidor.\n¿Quieres reintentar la conexión?";

        public const string EntradaModoOffLine = "No hay conexión con el servidor\nEstás en modo offline";


		/// <summary>
		/// The help texts use \n for blank lines between paragraphs and \t to indent the example
		/// lists, so they are meant to be shown as multi-line text.
		/// </summary>
		public const string AyuPruebas = "Podrás cambiar el tipo de prueba al que te enfrentas, de la licencia que tengas depende poder acceder a los diferentes tipos de pruebas\n\nLo más común es que te enfrentes a \"Prueba Teórico Común\"";

		public const string AyuCompra = "Podrás comprar nuevos test y ver cuáles tienes comprados";

		public const string AyuAleatorias = "Te encontrarás con preguntas escogidas de manera aleatoria, esto permite un mejor aprendizaje al no repetirse la misma pregunta. Podrás elegir la plantilla (algunas pruebas no disponen de test aleatorios)\n\n Ejemplo:\n\tSeñales\n\tNormativa\n\tAleatorio de examen";
		public const string AyuColeccion = "Las preguntas están ordenadas por temas, lo que te ayudará a afianzar los conocimientos relativos a un tema concreto. Podrás elegir la colección en función de tu licencia\n\nEjemplo:\n\tAprender a conducir\n\tPreguntas oficiales\n\tMás test de examen";
		public const string AyuErrores = "Se genera un test con las preguntas que hayas ido fallando en otros test, al contestarlas correctamente te vas superando a ti mismo";
		public const string AyuRepaso = "Tienes la oportunidad de repasar los test realizados previamente, comprueba tus contestaciones y respuestas correctas, así podrás aprender de tus errores";
		public const string AyuAyuda = "Cada vez que contestes a una pregunta se te mostrará la respuesta correcta, también tendrás preguntas con ayuda disponible.\n\nEs la mejor opción para ir adquiriendo conocimientos.\n\nRecuerda que podrás navegar entre las preguntas arrastrando lateralmente";
		public const string AyuExamen = "Podrás cambiar la respuesta tantas veces como quieras, pero no sabrás la respuesta correcta hasta que finalices el test.\n\nVas a  realizar el test de la misma forma en que tendrás que enfrentarte al examen oficial.\n\nRecuerda que podrás navegar entre las pregunta arrastrando lateralmente";
		public const string AyuRealizarTest = "Podrás navegar entre las preguntas arrastrando lateralmente, con el botón \"resumen\" verás el estado de respuestas de todo el test y podrás ir directamente a la pregunta que quieras.\n\nCuando termines de contestar presiona en \"finalizar\" y obtendrás el resultado.\n\nEn el modo ayuda dispones de \"ayuda de pregunta\", con textos de referencia, en la mayoría de preguntas";
		public const string AyuDescarga = "Puedes descargarte los test para seguir trabajando cuando no tengas conexión y minimizarás las comunicaciones con el servidor incluso en el modo online (las fotografías se guardan en el teléfono), sólo el zoom de las fotografías generará comunicaciones significativas.\n\nAsegúrate de tener espacio libre en tu teléfono.\n\nTe aconsejamos que lo hagas sólo si estás conectado por WIFI, la descarga tardará varios minutos";
		/// <summary>
		/// {0} is filled with string.Format, e.g. with the name of the set of tests about to be
		/// downloaded.
		/// </summary>
		public const string IniciarDescarga = "¿Estás seguro de descargar los test de \"{0}\"?\n Aconsejamos que sólo se realice cuando estés conectado por WIFI, la descarga tardará varios minutos.\nAsegúrate de tener espacio libre en tu teléfono";
		public const string AyuConexion = "Esta aplicación trabaja normalmente conectada a nuestro servidor, pero tienes la posibilidad de descargarte los test y trabajar offline.\n\nAccede desde herramientas cuando estés conectado por WIFI.\n\nEn modo offline sólo podrás realizar test de colección, únicamente se requiere conexión para el zoom de las fotografías";
		public const string GiraPantalla = "Gira la pantalla para ver a pantalla completa";

		/// <summary>
		/// {0} takes the count of unanswered questions, e.g. 3 gives "Aún quedan 3 preguntas sin
		/// contestar."
		/// </summary>
		public const string PreguntaFinalizar = "Aún quedan {0} preguntas sin contestar.\n¿Seguro que deseas dar por finalizado el test?";

		public const string CompartirTitulo = "Nova SmartPhone";
		private const string _CompartirCuerpo = "Nova SmartPhone. Aplicación para hacer test de autoescuela disponible para IPhone y Android. https://portal-alumnos.example/WSNovaSmartPhone/NovaSmartPhone";
		/// <summary>
		/// Computed on each read by passing the body through string.Format with the server address
		/// from BaseWS.Server as its argument.
		/// </summary>
		public static string CompartirCuerpo {
			get { return string.Format(_CompartirCuerpo, BaseWS.Server + "/NovaSmartPhone"); }
		}

		public const string TextoLogin = "Los datos de acceso a los test Nova de tu autoescuela sirven además para trabajar en otras plataformas Nova: test por internet (pruebas-online.example), Nova Smartphone o Nova Tablet.\n\n¡Elige la plataforma Nova qué más se adapte a ti en cada momento! Los test que realices, preguntas falladas o estadísticas se sincronizan entre sí.\n\nSi tu autoescuela no tiene la aplicación Nova, o no dispones de datos de acceso, puedes trabajar de manera independiente con Nova Smartphone.";

		public const string CompartirResultadoTitulo = "Nova SmartPhone";



        /// <summary>
        /// Used to show a text and its link apart. Example: "Ver http a http b" gives "Ver " and
        /// "http a http b"; a text that starts with "http" gives an empty first element, and a null
        /// input throws.
        /// </summary>
        public static string[] TextoMasLink(string Entrada)
        {
            // Splits at the first "http" only: the text before it, then the link and all after it.
            // With no link there is only the text.
            string[] Salida = Entrada.Split(new string[] { "http" }, 2, StringSplitOptions.None);
            // Split removes the separator, so "http" is put back on the front of the link part.
            if (Salida.Length > 1)
                Salida[1] = "http" + Salida[1];

            return Salida;
        }


    }
}
