// Stand-in for Mono.Android's activities, intents, dialogs, preferences and device data
// (Android.App, Android.Content, Android.OS, Android.Provider, Android.Preferences; part of
// stubs/Android). The device in Dispositivo.cs runs them.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Android.Content;
using Android.Content.PM;
using Android.Content.Res;
using Android.Emulacion;
using Android.OS;
using Android.Views;

namespace Android.Content
{
    public class Context : Java.Lang.Object
    {
        public Context ApplicationContext => Dispositivo.Aplicacion;
        public Resources Resources => Resources.Pantalla;
        public LayoutInflater LayoutInflater => new LayoutInflater(this);
        public string PackageName => Dispositivo.Manifiesto.Attribute("package").Value;
        public PackageManager PackageManager => new PackageManager();
        public ContentResolver ContentResolver => new ContentResolver();

        public virtual void StartActivity(Intent intent)
        {
            Dispositivo.Lanzar(null, intent, -1);
        }
    }

    public class ContentResolver
    {
    }

    public class Intent : Java.Lang.Object
    {
        public const string ActionMain = "android.intent.action.MAIN";
        public const string ActionView = "android.intent.action.VIEW";
        public const string ActionSend = "android.intent.action.SEND";
        public const string ActionChooser = "android.intent.action.CHOOSER";
        public const string CategoryDefault = "android.intent.category.DEFAULT";
        public const string CategoryBrowsable = "android.intent.category.BROWSABLE";
        public const string ExtraText = "android.intent.extra.TEXT";
        public const string ExtraSubject = "android.intent.extra.SUBJECT";
        public const string ExtraTitle = "android.intent.extra.TITLE";

        internal Type Componente;
        internal Intent Destino;
        public string Action { get; set; }
        public Android.Net.Uri Data { get; set; }
        public string Type { get; private set; }
        public Bundle Extras { get; private set; }

        public Intent()
        {
        }

        public Intent(string action)
        {
            Action = action;
        }

        public Intent(string action, Android.Net.Uri uri)
        {
            Action = action;
            Data = uri;
        }

        public Intent(Context packageContext, Type type)
        {
            // The packageContext argument is ignored here; Android takes the package name for the
            // component from that context, while this stub keeps only the type.
            Componente = type;
        }

        public Intent SetType(string type)
        {
            Type = type;
            return this;
        }

        private Intent Pon(string name, object value)
        {
            Extras ??= new Bundle();
            Extras.Valores[name] = value;
            return this;
        }

        public Intent PutExtra(string name, int value) => Pon(name, value);
        public Intent PutExtra(string name, bool value) => Pon(name, value);
        public Intent PutExtra(string name, string value) => Pon(name, value);

        public bool GetBooleanExtra(string name, bool defaultValue) => Extras?.GetBoolean(name, defaultValue) ?? defaultValue;
        public int GetIntExtra(string name, int defaultValue) => Extras?.GetInt(name, defaultValue) ?? defaultValue;

        public static Intent CreateChooser(Intent target, string title)
        {
            Intent Chooser = new Intent(ActionChooser).PutExtra(ExtraTitle, title);
            Chooser.Destino = target;
            return Chooser;
        }
    }

    public class DialogClickEventArgs : EventArgs
    {
        public DialogClickEventArgs(int which)
        {
            Which = which;
        }

        public int Which { get; }
    }

    public interface ISharedPreferencesEditor
    {
        ISharedPreferencesEditor PutInt(string key, int value);
        ISharedPreferencesEditor PutString(string key, string value);
        ISharedPreferencesEditor PutBoolean(string key, bool value);
        bool Commit();
    }

    public interface ISharedPreferences
    {
        int GetInt(string key, int defValue);
        string GetString(string key, string defValue);
        bool GetBoolean(string key, bool defValue);
        ISharedPreferencesEditor Edit();
    }

    /// <summary>
    /// Kept as Android keeps them: an XML map in the device's data folder, written on Commit.
    /// </summary>
    internal class Preferencias : ISharedPreferences, ISharedPreferencesEditor
    {
        private readonly string Fichero;
        private readonly Dictionary<string, object> Valores = new Dictionary<string, object>();
        private readonly Dictionary<string, object> Cambios = new Dictionary<string, object>();

        internal Preferencias(string Fichero)
        {
            this.Fichero = Fichero;
            if (File.Exists(Fichero))
                foreach (XElement e in XElement.Load(Fichero).Elements())
                    Valores[(string)e.Attribute("name")] = e.Name.LocalName switch
                    {
                        "int" => (int)e.Attribute("value"),
                        "boolean" => (bool)e.Attribute("value"),
                        _ => e.Value,
                    };
        }

        private T Lee<T>(string key, T defValue)
        {
            lock (Valores)
                return Valores.TryGetValue(key, out object v) ? (T)v : defValue;
        }

        public int GetInt(string key, int defValue) => Lee(key, defValue);
        public string GetString(string key, string defValue) => Lee(key, defValue);
        public bool GetBoolean(string key, bool defValue) => Lee(key, defValue);
        /// <summary>
        /// Each call returns this same object, so pending changes from different editors are shared
        /// and one Commit writes them all; in Android each Edit call gives its own editor.
        /// </summary>
        public ISharedPreferencesEditor Edit() => this;

        private ISharedPreferencesEditor Pon(string key, object value)
        {
            lock (Valores)
                Cambios[key] = value;
            return this;
        }

        public ISharedPreferencesEditor PutInt(string key, int value) => Pon(key, value);
        public ISharedPreferencesEditor PutString(string key, string value) => Pon(key, value);
        public ISharedPreferencesEditor PutBoolean(string key, bool value) => Pon(key, value);

        public bool Commit()
        {
            lock (Valores)
            {
                foreach (KeyValuePair<string, object> c in Cambios)
                    Valores[c.Key] = c.Value;
                Cambios.Clear();
                Directory.CreateDirectory(Path.GetDirectoryName(Fichero));
                new XElement("map", Valores.Select(v => v.Value switch
                {
                    int i => new XElement("int", new XAttribute("name", v.Key), new XAttribute("value", i)),
                    bool b => new XElement("boolean", new XAttribute("name", v.Key), new XAttribute("value", b)),
                    _ => new XElement("string", new XAttribute("name", v.Key), v.Value),
                })).Save(Fichero);
            }
            // This stub always returns true, and a failed write throws out of Commit instead;
            // Android's Commit returns false when the write fails.
            return true;
        }
    }
}

namespace Android.Content.PM
{
    public enum ScreenOrientation
    {
        Unspecified = -1,
        Landscape = 0,
        Portrait = 1,
    }

    public enum PackageInfoFlags
    {
    }

    public class PackageInfo
    {
        public int VersionCode;
        public string VersionName;
    }

    /// <summary>
    /// Reads the app's version from its AndroidManifest.xml.
    /// </summary>
    public class PackageManager
    {
        public PackageInfo GetPackageInfo(string packageName, PackageInfoFlags flags)
        {
            XNamespace a = "http://schemas.android.com/apk/res/android";
            // The package name and flags are ignored here, and the version always comes from this
            // app's manifest; Android throws NameNotFoundException for a package that is not
            // installed.
            return new PackageInfo { VersionCode = (int)Dispositivo.Manifiesto.Attribute(a + "versionCode"), VersionName = (string)Dispositivo.Manifiesto.Attribute(a + "versionName") };
        }
    }
}

namespace Android.Content.Res
{
    public class Resources
    {
        internal static readonly Resources Pantalla = new Resources();
        public Android.Util.DisplayMetrics DisplayMetrics { get; } = new Android.Util.DisplayMetrics();
    }
}

namespace Android.OS
{
    public class Bundle : Java.Lang.Object
    {
        internal readonly Dictionary<string, object> Valores = new Dictionary<string, object>();

        public bool ContainsKey(string key) => Valores.ContainsKey(key);
        public int GetInt(string key) => GetInt(key, 0);
        /// <summary>
        /// A stored value of another type makes this cast throw; Android's Bundle catches the
        /// mismatch, logs a warning and returns the default value.
        /// </summary>
        public int GetInt(string key, int defaultValue) => Valores.TryGetValue(key, out object v) ? (int)v : defaultValue;
        public string GetString(string key) => Valores.TryGetValue(key, out object v) ? (string)v : null;
        public bool GetBoolean(string key) => GetBoolean(key, false);
        public bool GetBoolean(string key, bool defaultValue) => Valores.TryGetValue(key, out object v) ? (bool)v : defaultValue;
    }

    public static class Build
    {
        /// <summary>
        /// These are fixed values in this stub, while Android's Build fields describe the device it
        /// runs on.
        /// </summary>
        public const string Manufacturer = "Stand-in";
        public const string Model = "Dispositivo de texto";

        public static class VERSION
        {
            public const string Release = "14";
        }
    }
}

namespace Android.Provider
{
    public static class Settings
    {
        public static class Secure
        {
            public const string AndroidId = "android_id";

            /// <summary>
            /// The device's id is made once and kept in its data folder.
            /// </summary>
            public static string GetString(ContentResolver resolver, string name)
            {
                // Any name gets a random 16-character value that is made on first read and kept in
                // a file, and the resolver is ignored; Android returns null for a setting that
                // does not exist.
                string Fichero = Path.Combine(Dispositivo.Carpeta, name);
                if (!File.Exists(Fichero))
                    File.WriteAllText(Fichero, Guid.NewGuid().ToString("N").Substring(0, 16));
                return File.ReadAllText(Fichero);
            }
        }
    }
}

namespace Android.Preferences
{
    public static class PreferenceManager
    {
        private static readonly Dictionary<string, Preferencias> Abiertas = new Dictionary<string, Preferencias>();

        public static ISharedPreferences GetDefaultSharedPreferences(Context context)
        {
            string Fichero = Path.Combine(Dispositivo.Carpeta, "shared_prefs", context.PackageName + "_preferences.xml");
            lock (Abiertas)
                return Abiertas.TryGetValue(Fichero, out Preferencias p) ? p : Abiertas[Fichero] = new Preferencias(Fichero);
        }
    }
}

namespace Android.App
{
    public enum Result
    {
        Canceled = 0,
        Ok = -1,
        FirstUser = 1,
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class ActivityAttribute : Attribute
    {
        public string Label { get; set; }
        public bool MainLauncher { get; set; }
        public bool NoHistory { get; set; }
        public string Theme { get; set; }
        public ScreenOrientation ScreenOrientation { get; set; }
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public class IntentFilterAttribute : Attribute
    {
        /// <summary>
        /// The actions argument is dropped, so this stub has no Actions property; Xamarin's
        /// attribute keeps the actions for the generated manifest.
        /// </summary>
        public IntentFilterAttribute(string[] actions)
        {
        }

        public string DataScheme { get; set; }
        public string[] Categories { get; set; }
    }

    public class Application : Context
    {
    }

    /// <summary>
    /// A screen of the app; the device calls its lifecycle methods on the UI thread.
    /// </summary>
    public class Activity : Context
    {
        internal View Contenido;
        internal Activity Llamador;
        internal int CodigoPeticion = -1;
        internal Result CodigoResultado = Result.Canceled;
        internal Intent DatosResultado;

        public Intent Intent { get; internal set; }
        public Window Window { get; } = new Window();
        public bool IsFinishing { get; internal set; }
        public bool IsDestroyed { get; internal set; }

        protected internal virtual void OnCreate(Bundle savedInstanceState)
        {
        }

        protected internal virtual void OnResume()
        {
        }

        protected internal virtual void OnPause()
        {
        }

        protected internal virtual void OnDestroy()
        {
        }

        protected internal virtual void OnActivityResult(int requestCode, Result resultCode, Intent data)
        {
        }

        public virtual bool OnKeyDown(Keycode keyCode, KeyEvent e)
        {
            if (keyCode != Keycode.Back)
                return false;
            OnBackPressed();
            return true;
        }

        public virtual void OnBackPressed()
        {
            Finish();
        }

        public virtual bool OnTouchEvent(MotionEvent e)
        {
            return false;
        }

        public void SetContentView(int layoutResID)
        {
            Contenido = LayoutInflater.Inflate(layoutResID, null);
        }

        public View FindViewById(int id) => Contenido?.FindViewById(id);

        public T FindViewById<T>(int id) where T : View => (T)FindViewById(id);

        public void RunOnUiThread(Action action)
        {
            Dispositivo.EnHiloUi(action);
        }

        public void StartActivity(Type type)
        {
            StartActivity(new Intent(this, type));
        }

        public override void StartActivity(Intent intent)
        {
            Dispositivo.Lanzar(this, intent, -1);
        }

        public void StartActivityForResult(Intent intent, int requestCode)
        {
            Dispositivo.Lanzar(this, intent, requestCode);
        }

        public void SetResult(Result resultCode)
        {
            SetResult(resultCode, null);
        }

        public void SetResult(Result resultCode, Intent data)
        {
            CodigoResultado = resultCode;
            DatosResultado = data;
        }

        public void Finish()
        {
            IsFinishing = true;
            Dispositivo.Terminar(this);
        }
    }

    public class Dialog : Java.Lang.Object
    {
        internal Context Contexto;
        internal string Titulo;
        internal string Mensaje;
        internal bool Cancelable = true;
        internal readonly List<(string Texto, int Cual, EventHandler<DialogClickEventArgs> Accion)> Botones = new();

        public void Show()
        {
            Dispositivo.EnHiloUi(() => Dispositivo.Dialogos.Add(this));
        }

        public void Dismiss()
        {
            Dispositivo.EnHiloUi(() => Dispositivo.Dialogos.Remove(this));
        }
    }

    public class AlertDialog : Dialog
    {
        public class Builder
        {
            private readonly AlertDialog Dialogo = new AlertDialog();

            public Builder(Context context)
            {
                Dialogo.Contexto = context;
            }

            public Builder SetTitle(string title)
            {
                Dialogo.Titulo = title;
                return this;
            }

            public Builder SetMessage(string message)
            {
                Dialogo.Mensaje = message;
                return this;
            }

            public Builder SetPositiveButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                Dialogo.Botones.Add((text, -1, handler));
                return this;
            }

            public Builder SetNegativeButton(string text, EventHandler<DialogClickEventArgs> handler)
            {
                Dialogo.Botones.Add((text, -2, handler));
                return this;
            }

            public AlertDialog Show()
            {
                Dialogo.Show();
                return Dialogo;
            }
        }
    }

    public class ProgressDialog : AlertDialog
    {
        public static ProgressDialog Show(Context context, string title, string message)
        {
            ProgressDialog Dialogo = new ProgressDialog { Contexto = context, Titulo = title, Mensaje = message, Cancelable = false };
            Dialogo.Show();
            return Dialogo;
        }
    }
}
