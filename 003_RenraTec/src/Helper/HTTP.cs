using System.Net;

namespace RenraTec.Helper
{
    public static class HTTP
    {
        /// <summary>
        /// The body of a GET as text. An error status throws a WebException whose message names it,
        /// for example "(403) Forbidden".
        /// </summary>
        public static string HttpGet(string url)
        {
            using (WebClient webClient = new WebClient())
            {
                return webClient.DownloadString(url);
            }
        }
    }
}
