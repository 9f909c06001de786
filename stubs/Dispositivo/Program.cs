// Stand-in for the Android device that runs the app (the device itself is in stubs/Android,
// Dispositivo.cs): switches it on with the app installed and launches the app's MainLauncher
// activity, with a link as the Intent's Data when one is given.
//   dotnet run --project stubs/Dispositivo -- [--datos <data folder>] [<link, e.g. nova:...>]
using System;
using System.IO;

string Datos = Path.Combine(Path.GetTempPath(), "nova-dispositivo");
string Enlace = null;
for (int i = 0; i < args.Length; i++)
{
    if (args[i] == "--datos")
        Datos = args[++i];
    else
        Enlace = args[i];
}
Android.Emulacion.Dispositivo.Arrancar(typeof(NovaSmartPhone.Android.FormMain).Assembly, Datos, Enlace);
