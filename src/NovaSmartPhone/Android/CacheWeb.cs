/*
 * Supplies image bytes by URL through a static dictionary shared by all instances, so one download
 * serves every later request for the same URL. Carga uses bytes given by the caller, starts a
 * download, or reuses the cached copy. Each successful path raises DatosCargados with the byte
 * array as sender. Dame reads the cache without downloading, and BorrarCache empties it.
 */
using System;
using System.Net.Http;
using System.Security.Cryptography.X509Certificates;
using System.Threading.Tasks;
using Android.Graphics;
using Xamarin.Android.Net;


namespace NovaSmartPhone.Android;

public class CacheWeb
{
	private string Url;

	public event EventHandler DatosCargados;


    private static readonly HttpClient httpClient = CreateHttpClient();

    // CACHE
    private static System.Collections.Generic.Dictionary<string, byte[]> CacheImagenes =
        new System.Collections.Generic.Dictionary<string, byte[]>();
    /// <summary>
    /// Set while a download adds to the cache. Other downloads wait on it for at most five seconds.
    /// </summary>
    static bool FlagBloqueo = false;

    public void Carga(string Url)
    {
        Carga(Url, null);
    }

    public void Carga(string Url, byte[] Data)
	{
		this.Url = Url;
		// Caller-supplied bytes are reported for this call but never replace an entry already
		// cached for the URL.
		if ((Data != null && Data.Length > 0))
        {
            // En este caso, no lanzo la descarga.
            // Sólo lo añado a la caché si no está ya
            if (!CacheImagenes.ContainsKey(Url))
            {
                CacheImagenes.Add(Url, Data);
			}

			if(DatosCargados!=null)
			{
				DatosCargados(Data, new EventArgs());
			}
        }
        else if (!CacheImagenes.ContainsKey(Url))
        {
            // Lanzo la descarga
            DownloadDataAsync(Url);
            return;
        }
        else
		{
			// When the URL is already cached, the event fires before Carga returns.
			if (DatosCargados != null)
			{
				DatosCargados(CacheImagenes[Url], new EventArgs());
			}
		}
	}

    private async Task DownloadDataAsync(string url)
    {
        try
        {
            // Realiza la solicitud HTTP GET
            var data = await httpClient.GetByteArrayAsync(url);

            // Empty responses are neither cached nor reported.
            if (data.Length > 0)
            {
                // Si la descarga es exitosa, la anade a la cache
                if (!CacheImagenes.ContainsKey(url))
                {
                    try
                    {
                        DateTime startTime = DateTime.Now;
						while (FlagBloqueo)
						{
							if (DateTime.Now - startTime > TimeSpan.FromSeconds(5))
								break;
						}

                        FlagBloqueo = true;
                        // Checked again after waiting, because another download of the same URL
                        // may have added it meanwhile and Dictionary.Add throws on a duplicate
                        // key.
                        if (!CacheImagenes.ContainsKey(url))
                        {
                            CacheImagenes.Add(url, data);

                        }
					}
                    finally
                    {
                        // Cleared in finally so a failed Add cannot leave later downloads waiting.
                        FlagBloqueo = false;
                    }
				}

                // Ejecuta el evento DatosCargados
                if (DatosCargados != null)
                {
                    DatosCargados(data, new EventArgs());
                }
            }
        }
        catch (Exception)
        {
        }
    }

    private static HttpClient CreateHttpClient()
    {
        var androidHandler = new AndroidMessageHandler
        {
            ServerCertificateCustomValidationCallback = (message, cert, chain, errors) =>
            {
                // Acepta si no hay errores
                if (errors == System.Net.Security.SslPolicyErrors.None)
                {
                    return true;
                }

                // Acepta el certificado válido del servidor de imágenes aunque no lleve el nombre del host
                if (cert != null && errors == System.Net.Security.SslPolicyErrors.RemoteCertificateNameMismatch
                    && cert.GetNameInfo(X509NameType.DnsName, false) == "imagenes.example")
                {
                    return true;
                }

                // Cualquier otro caso, rechaza
                return false;
            }
        };

        return new HttpClient(androidHandler);
    }

    public static byte[] Dame(string Url)
	{
		// Returns null for a URL that has not been cached yet. It never starts a download.
		if (CacheImagenes.ContainsKey(Url))
		{
			return CacheImagenes[Url];
		}
		else
		{
			return null;
		}
	}

	public static void BorrarCache()
	{
		CacheImagenes.Clear();
		GC.Collect();
	}
}
