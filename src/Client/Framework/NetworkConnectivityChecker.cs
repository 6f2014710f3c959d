/*
 * Tests internet access with a HEAD request to a probe URL. When the test fails, it marks the
 * client offline and adds a no-internet notice in front of a caller's message. Only static members
 * are used, and the private constructor blocks instances.
 */
using System;
using System.Net;

namespace Galritec.Client.Framework
{
    internal class NetworkConnectivityChecker
    {
        private NetworkConnectivityChecker()
        {

        }

        public static string CheckInternetAndSetErrorMessage(string message)
        {
            string galritecPossibleError = String.Empty;

            if (NetworkConnectivityChecker.CanAccessInternet())
            {
                galritecPossibleError = message;
            }
            else
            {
                galritecPossibleError = string.Format("Máquina sem acesso à internet. Verifique sua conexão: {0}", message);
            }

            return galritecPossibleError;
        }

        internal static bool CanAccessInternet()
        {
            try
            {
                // The probe URL comes from the InternetProbeUrl app setting, with a fixed
                // fallback, and the request waits at most three seconds.
                var request = (HttpWebRequest)WebRequest.Create(System.Configuration.ConfigurationManager.AppSettings["InternetProbeUrl"] ?? "http://google.com/generate_204");
                request.UserAgent = ("Mozilla/5.0 (compatible; AcmeInc/1.0");
                request.KeepAlive = false;
                request.Timeout = 3000;
                request.Method = "HEAD";

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    // Only an empty 204 counts as online. Any other response, and any exception
                    // such as a timeout or an error status, marks the client offline and returns
                    // false.
                    if (response.ContentLength == 0 && response.StatusCode == HttpStatusCode.NoContent)
                    {
                        return true;
                    }
                    Program.SetClientOffline(CoreMethods.SemAcessoAInternet);
                    return false;
                }
            }
            catch (Exception)
            {
                Program.SetClientOffline(CoreMethods.SemAcessoAInternet);
                return false;
            }
        }
    }
}
