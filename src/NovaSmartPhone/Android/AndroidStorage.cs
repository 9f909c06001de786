/*
 * Implements INucleoStorage with two back ends: typed key-value settings in the app's default
 * SharedPreferences, and named files in the application's isolated storage. Each Write commits at
 * once. Each Read returns the given default when the key is absent.
 */
using System.IO;
using System.IO.IsolatedStorage;
using Android.Content;
using Android.Preferences;
using NucleoNovaSmartPhone;

namespace NovaSmartPhone.Android;

public class AndroidStorage : INucleoStorage
{
	ISharedPreferences preferenceManager;

	public AndroidStorage()
	{
		preferenceManager = PreferenceManager.GetDefaultSharedPreferences(NovaActivity.CurrentActivity.ApplicationContext);
	}

	#region INucleoStorage Members

	public void Write(string Clave, int Valor)
	{
		// Commit saves synchronously, so the value is stored before Write returns.
		ISharedPreferencesEditor editor = preferenceManager.Edit();
		editor.PutInt(Clave, Valor);
		editor.Commit();
	}

	public int Read(string Clave, int Defecto)
	{
		return preferenceManager.GetInt(Clave, Defecto);
	}

	public void Write(string Clave, string Valor)
	{
		ISharedPreferencesEditor editor = preferenceManager.Edit();
		editor.PutString(Clave, Valor);
		editor.Commit();
	}

	public string Read(string Clave, string Defecto)
	{
		return preferenceManager.GetString(Clave, Defecto);
	}

	public void Write(string Clave, bool Valor)
	{
		ISharedPreferencesEditor editor = preferenceManager.Edit();
		editor.PutBoolean(Clave, Valor);
		editor.Commit();
	}

	public bool Read(string Clave, bool Defecto)
	{
		return preferenceManager.GetBoolean(Clave, Defecto);
	}

	public Stream WriteStream(string Fichero)
	{
		// Any existing file is removed first so the new stream starts empty. The caller owns the
		// returned stream and must dispose it.
		DeleteFile(Fichero);
		
		return new IsolatedStorageFileStream(Fichero, FileMode.Create, IsolatedStorageFile.GetUserStoreForApplication());
	}

	public Stream ReadStream(string Fichero)
	{
		// FileMode.Open throws when the file does not exist, so callers check FileExists first.
		return new IsolatedStorageFileStream(Fichero, FileMode.Open, IsolatedStorageFile.GetUserStoreForApplication());
	}

	public bool FileExists(string Fichero)
	{
		bool Existe = false;
		using (var iso = IsolatedStorageFile.GetUserStoreForApplication())
		{
			Existe = iso.FileExists(Fichero);
		}

		return Existe;
	}

	public bool DeleteFile(string Fichero)
	{
		// Returns whether the file existed, so false means nothing was deleted.
		bool Existe = FileExists(Fichero);
		if (Existe)
		{
			using (var iso = IsolatedStorageFile.GetUserStoreForApplication())
			{
				iso.DeleteFile(Fichero);
			}
		}

		return Existe;
	}
	#endregion
}
