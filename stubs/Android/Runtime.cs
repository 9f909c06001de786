// Stand-in for Mono.Android's Android.Runtime, Android.Util, Android.Net.Uri and
// Xamarin.Android.Net (part of stubs/Android).
using System;

namespace Android.Runtime
{
    public class RaiseThrowableEventArgs : EventArgs
    {
        public RaiseThrowableEventArgs(Exception e)
        {
            Exception = e;
        }

        public Exception Exception { get; }
        public bool Handled { get; set; }
    }

    /// <summary>
    /// UnhandledExceptionRaiser hears of an exception that escapes the UI thread, before the app is
    /// stopped.
    /// </summary>
    public static class AndroidEnvironment
    {
        public static event EventHandler<RaiseThrowableEventArgs> UnhandledExceptionRaiser;

        internal static bool Avisar(Exception e)
        {
            RaiseThrowableEventArgs Args = new RaiseThrowableEventArgs(e);
            UnhandledExceptionRaiser?.Invoke(null, Args);
            return Args.Handled;
        }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue | AttributeTargets.Property)]
    public class GeneratedEnumAttribute : Attribute
    {
    }
}

namespace Android.Util
{
    public enum ComplexUnitType
    {
        Px = 0,
        Dip = 1,
        Sp = 2,
    }

    public enum DisplayMetricsDensity
    {
        Xhigh = 320,
    }

    public interface IAttributeSet
    {
    }

    public class DisplayMetrics
    {
        public int WidthPixels = 720;
        public int HeightPixels = 1280;
        public DisplayMetricsDensity DensityDpi = DisplayMetricsDensity.Xhigh;
        public float ScaledDensity = 2;
    }

    /// <summary>
    /// Writes to the console's error stream, so the screen on standard output stays readable.
    /// </summary>
    public static class Log
    {
        public static int Error(string Etiqueta, string Mensaje)
        {
            Console.Error.WriteLine("E/" + Etiqueta + ": " + Mensaje);
            return 0;
        }
    }
}

namespace Android.Net
{
    public class Uri : Java.Lang.Object
    {
        private readonly string Texto;

        private Uri(string Texto)
        {
            this.Texto = Texto;
        }

        public static Uri Parse(string Texto)
        {
            return new Uri(Texto);
        }

        public string SchemeSpecificPart => Texto.Substring(Texto.IndexOf(':') + 1);

        public override string ToString()
        {
            return Texto;
        }
    }
}

namespace Xamarin.Android.Net
{
    /// <summary>
    /// The platform's HTTP handler; here .NET's own does the work.
    /// </summary>
    public class AndroidMessageHandler : System.Net.Http.HttpClientHandler
    {
    }
}
