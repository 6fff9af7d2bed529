/*
 * Holds the JSON shape of the token endpoint's reply and a process-wide shared HttpClient.
 */
using Newtonsoft.Json;
using System.Net.Http;

namespace MiveNex
{
    /// <summary>
    /// Property names match the token reply's snake_case keys. expires_in is in seconds.
    /// </summary>
    public class GetTokenResponse
    {
        public string access_token { get; set; } = "";
        public long expires_in { get; set; } = 0;
        public string token_type { get; set; } = "";
    }

    public class HttpClientFactory
    {
        private static HttpClientHandler defaultHandler = new HttpClientHandler();
        private static HttpClient httpClient;
       
        public static HttpClient getHttpClient()
        {
            return getHttpClient(defaultHandler);
        }

        /// <summary>
        /// The first call fixes the handler. Every later call returns the same client, whatever
        /// handler it passes.
        /// </summary>
        public static HttpClient getHttpClient(HttpMessageHandler handler)
        {
            if (httpClient == null)
            {
                httpClient = new HttpClient(handler);
            }
            return httpClient;
        }
    }

}
