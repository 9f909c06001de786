// Stand-in for the Android device and OS (part of stubs/Android, which stands in for Mono.Android,
// AndroidX and Xamarin.Android.Net with the members the app calls). The device launches the app's
// MainLauncher activity, runs its activities and dialogs on one UI thread, shows the screen as text
// on standard output after every change and takes commands from standard input:
//   tap <id or text>     press a view, or a button of the dialog on top
//   row <n>              pick row n (from 0) of the list on the screen
//   type <id> <text>     type into a field
//   swipe left|right     drag a finger across the screen
//   back                 the back key
//   crash                make the app crash, as `adb shell am crash` does
//   quit                 switch the device off
// Shared preferences and files live in the device's data folder.
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Xml.Linq;
using Android.App;
using Android.Content;
using Android.Views;
using Android.Widget;

namespace Android.Emulacion
{
    public static class Dispositivo
    {
        private static readonly BlockingCollection<Action> Cola = new BlockingCollection<Action>();
        private static readonly List<Activity> Pila = new List<Activity>();
        internal static readonly List<Dialog> Dialogos = new List<Dialog>();
        private static Thread HiloUi;
        private static string UltimaPantalla;

        internal static Assembly App;
        internal static string Carpeta;
        internal static XElement Manifiesto;
        internal static readonly Application Aplicacion = new Application();

        private static Activity Arriba => Pila.LastOrDefault();

        /// <summary>
        /// A dialog shows over its own activity only.
        /// </summary>
        private static List<Dialog> DialogosArriba => Dialogos.FindAll(d => d.Contexto == Arriba);

        /// <summary>
        /// Switches the device on with the app and its data folder, launches the MainLauncher
        /// activity (with Enlace as the Intent's Data) and runs the UI thread until quit.
        /// </summary>
        public static void Arrancar(Assembly App, string Carpeta, string Enlace)
        {
            Dispositivo.App = App;
            Dispositivo.Carpeta = Path.GetFullPath(Carpeta);
            Directory.CreateDirectory(Dispositivo.Carpeta);
            // The app's files (IsolatedStorage) go to the data folder too.
            Environment.SetEnvironmentVariable("XDG_DATA_HOME", Dispositivo.Carpeta);
            Manifiesto = XElement.Load(Path.Combine(AppContext.BaseDirectory, "AndroidManifest.xml"));
            HiloUi = Thread.CurrentThread;
            Intent Inicio = new Intent(Intent.ActionMain, Enlace == null ? null : Android.Net.Uri.Parse(Enlace));
            Inicio.Componente = App.GetTypes().Single(t => t.GetCustomAttribute<ActivityAttribute>()?.MainLauncher == true);
            Lanzar(null, Inicio, -1);
            new Thread(LeerOrdenes) { IsBackground = true }.Start();
            foreach (Action Accion in Cola.GetConsumingEnumerable())
            {
                try
                {
                    Accion();
                }
                catch (Exception e)
                {
                    Detener(e);
                }
                if (Cola.Count == 0)
                    Pintar();
            }
        }

        /// <summary>
        /// Outside a switched-on device (the Android library on its own) there is no UI thread to
        /// wait for, and the work is done at once.
        /// </summary>
        internal static void EnHiloUi(Action Accion)
        {
            if (HiloUi == null || Thread.CurrentThread == HiloUi)
                Accion();
            else
                Cola.Add(Accion);
        }

        internal static void Despues(Action Accion)
        {
            if (HiloUi == null)
                Accion();
            else
                Cola.Add(Accion);
        }

        /// <summary>
        /// An exception that escapes the UI thread stops the app, as on Android, once the app's
        /// handler has heard of it.
        /// </summary>
        private static void Detener(Exception e)
        {
            if (Android.Runtime.AndroidEnvironment.Avisar(e))
                return;
            Console.WriteLine(">> la aplicación se ha detenido: " + e.GetType().Name + ": " + e.Message);
            Pila.Clear();
            Dialogos.Clear();
        }

        internal static void Lanzar(Activity Origen, Intent intent, int Codigo)
        {
            if (intent.Componente == null)
            {
                Intent Enviado = intent.Destino ?? intent;
                Console.WriteLine(Enviado.Action == Intent.ActionSend
                    ? ">> compartir: " + Enviado.Extras.GetString(Intent.ExtraSubject) + ": " + Enviado.Extras.GetString(Intent.ExtraText)
                    : ">> abrir: " + Enviado.Data);
                return;
            }
            Cola.Add(() =>
            {
                Activity Nueva = (Activity)Activator.CreateInstance(intent.Componente);
                Nueva.Intent = intent;
                Nueva.Llamador = Origen;
                Nueva.CodigoPeticion = Codigo;
                Activity Anterior = Arriba;
                Anterior?.OnPause();
                Pila.Add(Nueva);
                Nueva.OnCreate(null);
                if (!Nueva.IsFinishing)
                    Nueva.OnResume();
                if (Anterior != null && Anterior.GetType().GetCustomAttribute<ActivityAttribute>().NoHistory)
                    Anterior.Finish();
            });
        }

        /// <summary>
        /// The caller hears the result before it comes back on top.
        /// </summary>
        internal static void Terminar(Activity Activity)
        {
            Cola.Add(() =>
            {
                if (!Pila.Contains(Activity))
                    return;
                bool EstabaArriba = Arriba == Activity;
                if (EstabaArriba)
                    Activity.OnPause();
                Pila.Remove(Activity);
                Dialogos.RemoveAll(d => d.Contexto == Activity);
                if (Activity.CodigoPeticion >= 0 && Pila.Contains(Activity.Llamador))
                    Activity.Llamador.OnActivityResult(Activity.CodigoPeticion, Activity.CodigoResultado, Activity.DatosResultado);
                if (EstabaArriba && Arriba != null)
                    Arriba.OnResume();
                Activity.OnDestroy();
                Activity.IsDestroyed = true;
            });
        }

        #region Pantalla
        private static IEnumerable<View> Visibles(View v)
        {
            if (v == null || v.Visibility != ViewStates.Visible)
                yield break;
            yield return v;
            if (v is ViewGroup g)
                foreach (View h in g.Hijos.ToList())
                    foreach (View d in Visibles(h))
                        yield return d;
        }

        internal static IEnumerable<string> Lineas(View v)
        {
            return Visibles(v).Select(x => x.Describir()).Where(l => l != null);
        }

        private static void Pintar()
        {
            StringBuilder s = new StringBuilder("=== " + (Arriba?.GetType().Name ?? "(ninguna aplicación)") + "\n");
            foreach (string l in Lineas(Arriba?.Contenido))
                s.Append(l + "\n");
            foreach (Dialog d in DialogosArriba)
                s.Append("--- " + d.Titulo + "\n" + d.Mensaje + "\n" + string.Concat(d.Botones.Select(b => "[" + b.Texto + "] ")) + "\n");
            s.Append("===");
            if (s.ToString() != UltimaPantalla)
                Console.WriteLine(UltimaPantalla = s.ToString());
        }
        #endregion

        #region Ordenes
        private static void LeerOrdenes()
        {
            string Linea;
            while ((Linea = Console.ReadLine()) != null)
            {
                string Orden = Linea.Trim();
                if (Orden.Length > 0)
                    Cola.Add(() => Ejecutar(Orden));
            }
            Cola.Add(() => Environment.Exit(0));
        }

        private static void Ejecutar(string Orden)
        {
            string[] p = Orden.Split(' ', 2);
            string Resto = p.Length > 1 ? p[1] : "";
            Activity a = Arriba;
            if (DialogosArriba.Count > 0 && (p[0] == "row" || p[0] == "type" || p[0] == "swipe"))
            {
                Console.WriteLine(">> hay un diálogo delante");
                return;
            }
            switch (p[0])
            {
                case "tap":
                    Tocar(a, Resto);
                    break;
                case "row":
                    ListView Lista = Visibles(a?.Contenido).OfType<ListView>().FirstOrDefault();
                    if (Lista == null)
                        Console.WriteLine(">> no hay ninguna lista");
                    else
                        Lista.Pulsar(int.Parse(Resto));
                    break;
                case "type":
                    string[] c = Resto.Split(' ', 2);
                    ((EditText)Visibles(a.Contenido).First(v => v is EditText && Recursos.Nombre("Id", v.Id) == c[0])).Text = c.Length > 1 ? c[1] : "";
                    break;
                case "swipe":
                    Deslizar(a, Resto == "left");
                    break;
                case "back":
                    Dialog d = DialogosArriba.LastOrDefault();
                    if (d != null)
                    {
                        if (d.Cancelable)
                            Dialogos.Remove(d);
                    }
                    else
                    {
                        a?.OnKeyDown(Keycode.Back, new KeyEvent(KeyEventActions.Down, Keycode.Back));
                    }
                    break;
                case "crash":
                    throw new InvalidOperationException("am crash");
                case "quit":
                    Environment.Exit(0);
                    break;
                default:
                    Console.WriteLine(">> orden desconocida: " + Orden);
                    break;
            }
        }

        /// <summary>
        /// A dialog takes every tap while it shows; otherwise the view with that id, or the
        /// pressable view showing that text, is pressed.
        /// </summary>
        private static void Tocar(Activity a, string Objetivo)
        {
            Dialog d = DialogosArriba.LastOrDefault();
            if (d != null)
            {
                foreach (var b in d.Botones.Where(b => b.Texto == Objetivo))
                {
                    Dialogos.Remove(d);
                    b.Accion?.Invoke(d, new DialogClickEventArgs(b.Cual));
                    return;
                }
                Console.WriteLine(">> hay un diálogo delante");
                return;
            }
            View v = Visibles(a?.Contenido).FirstOrDefault(x => Recursos.Nombre("Id", x.Id) == Objetivo)
                ?? Visibles(a?.Contenido).FirstOrDefault(x => x.EsPulsable && (x as TextView)?.Text == Objetivo);
            if (v == null || !v.Enabled)
                Console.WriteLine(">> no se puede pulsar: " + Objetivo);
            else
                v.PerformClick();
        }

        /// <summary>
        /// A quick drag across the screen, to the view that listens for touches or else to the
        /// activity.
        /// </summary>
        private static void Deslizar(Activity a, bool Izquierda)
        {
            float Desde = Izquierda ? 600 : 100, Hasta = Izquierda ? 100 : 600;
            long t = Environment.TickCount64;
            View Destino = Visibles(a.Contenido).LastOrDefault(v => v.TieneTactil);
            foreach (MotionEvent e in new[]
            {
                MotionEvent.Obtain(t, t, MotionEventActions.Down, Desde, 500, 0),
                MotionEvent.Obtain(t, t + 50, MotionEventActions.Move, (Desde + Hasta) / 2, 505, 0),
                MotionEvent.Obtain(t, t + 100, MotionEventActions.Up, Hasta, 510, 0),
            })
            {
                if (Destino == null || !Destino.DispatchTouchEvent(e))
                    a.OnTouchEvent(e);
            }
        }
        #endregion
    }

    /// <summary>
    /// The app's resource ids by kind and name, read from its generated ResourceConstant.
    /// </summary>
    internal static class Recursos
    {
        private static readonly ConcurrentDictionary<string, Dictionary<string, int>> Tipos = new ConcurrentDictionary<string, Dictionary<string, int>>();

        private static Dictionary<string, int> Tipo(string Nombre)
        {
            return Tipos.GetOrAdd(Nombre, n => Dispositivo.App.GetType("_Microsoft.Android.Resource.Designer.ResourceConstant+" + n)
                .GetFields().ToDictionary(f => f.Name, f => (int)f.GetValue(null)));
        }

        internal static int Valor(string Tipo, string Nombre) => Recursos.Tipo(Tipo)[Nombre];

        internal static string Nombre(string Tipo, int Valor) => Recursos.Tipo(Tipo).FirstOrDefault(p => p.Value == Valor).Key ?? "";
    }
}
