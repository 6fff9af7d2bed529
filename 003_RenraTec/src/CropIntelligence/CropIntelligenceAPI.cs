/*
 * Handles the token exchange and zone reads for a remote HTTP API through one shared static
 * HttpClient. Instance methods take their settings from CropIntelligenceAPIConnectionInfo and hand
 * them to static methods that build a JSON or bearer-authenticated request. Both token calls end
 * in ProcessAuthorizationRequest, which reads the access token, the refresh token and the
 * lifetime. Unexpected statuses become exceptions, while a caught WebException goes to
 * HandleWebExceptionAsync, and after that the caller gets empty defaults. GetLoginURL builds the
 * browser authorisation URL, and the code it yields is later exchanged through
 * ExchangeRequestTokenForAccessTokenAsync.
 */
using System;
using System.Text;
using System.Net;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Newtonsoft.Json;
using System.Threading.Tasks;
using System.Web;
using System.Collections.Specialized;
using System.Security.Authentication;
using NLog;
using System.Reflection;
using System.Dynamic;

namespace RenraTec.CropIntelligence
{
    public class CropIntelligenceAPI
    {
        /// <summary>
        /// Used only by HandleWebExceptionAsync.
        /// </summary>
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();

        public CropIntelligenceAPIConnectionInfo ciAPIConnectionInfo;

        /// <summary>
        /// Static and shared across all instances and calls; headers are set on each request, never
        /// on the client itself.
        /// </summary>
        protected static readonly HttpClient client = new HttpClient();

        public CropIntelligenceAPI(CropIntelligenceAPIConnectionInfo ciAPIConnectionInfo)
        {
            this.ciAPIConnectionInfo = ciAPIConnectionInfo;
        }

        /// <summary>
        /// apiBaseUri is joined directly to "/connect/token", so it must already contain the
        /// scheme, as APIServer does; companyOrFarmID only appears in error messages.
        /// </summary>
        public static async Task<(string accessToken, string newRefreshToken, DateTime tokenExpiry)> RefreshAccessTokenAsync(string clientID, string apiBaseUri, string clientSecret, string refreshToken, Guid companyOrFarmID)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, apiBaseUri + "/connect/token");

            string json = "{\"refresh_token\":\"" + refreshToken +
                    "\",\"client_id\":\"" + clientID +
                    "\",\"client_secret\":\"" + clientSecret +
                    "\",\"grant_type\":\"refresh_token\"}";

            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            return await ProcessAuthorizationRequest(request, companyOrFarmID);
        }


        /// <summary>
        /// Uses the same token endpoint with the authorization_code grant; redirectURI has to match
        /// the one sent in the login URL, and the instance wrapper passes CallbackUrlBase in both
        /// places.
        /// </summary>
        public static async Task<(string accessToken, string newRefreshToken, DateTime tokenExpiry)> ExchangeRequestTokenForAccessTokenAsync(string clientID, string apiBaseUri, string clientSecret, string authorizationCode, string redirectURI, Guid companyOrFarmID)
        {
            var request = new HttpRequestMessage(HttpMethod.Post, apiBaseUri + "/connect/token");

            string json = "{\"code\":\"" + authorizationCode +
                    "\",\"client_id\":\"" + clientID +
                    "\",\"client_secret\":\"" + clientSecret +
                    "\",\"redirect_uri\":\"" + redirectURI +
                    "\",\"grant_type\":\"authorization_code\"}";

            request.Content = new StringContent(json, Encoding.UTF8, "application/json");
            return await ProcessAuthorizationRequest(request, companyOrFarmID);
        }


        public static async Task<(string accessToken, string newRefreshToken, DateTime tokenExpiry)> ProcessAuthorizationRequest(HttpRequestMessage request, Guid companyOrFarmID)
        {
            string accessToken = string.Empty;
            string refreshToken = string.Empty;
            // Expiry is measured from before the request is sent; if a WebException is recovered,
            // the caller gets empty tokens and an expiry equal to this moment.
            DateTime tokenExpiry = DateTime.UtcNow;

            try
            {
                HttpResponseMessage response = await client.SendAsync(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The body is read as one string and deserialized into an ExpandoObject, so
                    // the fields are read dynamically by name.
                    dynamic jobject = JsonConvert.DeserializeObject<ExpandoObject>(await ReadResponseAsync(await response.Content.ReadAsStreamAsync()));
                    accessToken = $"{jobject.access_token}";
                    refreshToken = $"{jobject.refresh_token}";
                    // When expires_in is missing or not an integer, the lifetime falls back to 60
                    // seconds; e.g. expires_in 3600 gives an expiry one hour after the start time.
                    if (!int.TryParse($"{jobject.expires_in}", out var seconds)) { seconds = 60; }
                    tokenExpiry = tokenExpiry.AddSeconds(seconds);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // A 400 or a 401 throws AuthenticationException tagged with the company or
                    // farm ID; these are not WebExceptions, so they reach the caller.
                    throw new AuthenticationException("Bad Request (Company=" + companyOrFarmID.ToString() + ")");
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException("Unauthorized (Company=" + companyOrFarmID.ToString() + ")");
                }
                else
                {
                    throw new Exception("Unexpected HttpClient response status code: " + response.StatusCode.ToString() + " (Company=" + companyOrFarmID.ToString() + ")");
                }
            }
            catch (WebException ex)
            {
                await HandleWebExceptionAsync(ex);
            }
            return (accessToken, refreshToken, tokenExpiry);
        }

        public static async Task<string> GetZonesAsync(string apiBaseUri, string accessToken)
        {
            var returnValue = string.Empty;

            string url = $"https://{apiBaseUri}/connect/zones";
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            try
            {
                HttpResponseMessage response = await client.SendAsync(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    returnValue = await ReadResponseAsync(await response.Content.ReadAsStreamAsync());
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    // A 401 throws an AuthenticationException with no message, so callers can tell
                    // it apart from the general Exception thrown for other statuses.
                    throw new AuthenticationException();
                }
                else
                {
                    throw new Exception("Unexpected HttpClient response status code: " + response.StatusCode.ToString());
                }
            }
            catch (WebException ex)
            {
                await HandleWebExceptionAsync(ex);
            }
            return returnValue;
        }

        public static async Task<string> GetZoneAsync(string apiBaseUri, string zoneID, string accessToken)
        {
            var returnValue = string.Empty;

            // zoneID is placed into the path exactly as given.
            string url = $"https://{apiBaseUri}/connect/zone/{zoneID}";
            var request = new HttpRequestMessage(HttpMethod.Get, url);
            request.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            try
            {
                HttpResponseMessage response = await client.SendAsync(request);
                if (response.StatusCode == HttpStatusCode.OK)
                {
                    returnValue = await ReadResponseAsync(await response.Content.ReadAsStreamAsync());
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException();
                }
                else
                {
                    throw new Exception("Unexpected HttpClient response status code: " + response.StatusCode.ToString());
                }
            }
            catch (WebException ex)
            {
                await HandleWebExceptionAsync(ex);
            }
            return returnValue;
        }

        public async Task<(CropIntelligenceToken ciTokens, DateTime tokenExpiry)> RefreshTokenAsync(string currentRefreshToken, string companyOrFarm)
        {
            // Guid.Parse throws FormatException when the text is not a GUID, before any request is
            // sent.
            Guid companyOrFarmID = Guid.Parse(companyOrFarm);
            var result = await RefreshAccessTokenAsync(ciAPIConnectionInfo.CropIntelligenceClientID, ciAPIConnectionInfo.APIServer, ciAPIConnectionInfo.ApplicationSecret, currentRefreshToken, companyOrFarmID);
            // Both returned tokens are packed into a CropIntelligenceToken and returned with the
            // expiry.
            return (new CropIntelligenceToken { Access = result.accessToken, Refresh = result.newRefreshToken }, result.tokenExpiry);
        }

        public async Task<(CropIntelligenceToken ciTokens, DateTime tokenExpiry)> ExchangeRequestTokenForAccessTokenAsync(string code, string cof)
        {
            var redirectURI = ciAPIConnectionInfo.CallbackUrlBase;
            Guid companyOrFarmID = Guid.Parse(cof); ;
            var result = await ExchangeRequestTokenForAccessTokenAsync(ciAPIConnectionInfo.CropIntelligenceClientID, ciAPIConnectionInfo.APIServer, ciAPIConnectionInfo.ApplicationSecret, code, redirectURI, companyOrFarmID);
            return (new CropIntelligenceToken { Access = result.accessToken, Refresh = result.newRefreshToken }, result.tokenExpiry);
        }

        protected static async Task HandleWebExceptionAsync(WebException ex)
        {
            // For a protocol error, the body is read and discarded and the event is logged, and
            // then control returns so the caller gives its defaults; a protocol error without an
            // HttpWebResponse returns silently, and any other status is rethrown.
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                if (ex.Response is HttpWebResponse response)
                {
                    using (var reader = new StreamReader(response.GetResponseStream()))
                    {
                        await reader.ReadToEndAsync();
                        logger.Info(ex, $"Recovering from expected ProtocolError | {MethodBase.GetCurrentMethod().DeclaringType.FullName}.{MethodBase.GetCurrentMethod().Name}");
                    }
                }
            }
            else
            {
                throw ex;
            }
        }

        protected static async Task<string> ReadResponseAsync(Stream responseStream)
        {
            // Disposing the reader also disposes the response stream passed in.
            using (var userinfoResponseReader = new StreamReader(responseStream))
            {
                return await userinfoResponseReader.ReadToEndAsync();
            }
        }

        public string GetLoginURL(Guid companyID)
        {
            //https://{your API endpoint here}/connect/auth?response_type=code&client_id={Your client ID}&redirect_uri={your callback URI}&state={Company ID of current user}
            var uriBuilder = new UriBuilder(ciAPIConnectionInfo.APIServer + "/connect/auth");
            // A port of -1 makes UriBuilder leave the port out of the resulting URL.
            uriBuilder.Port = -1;
            // The collection from ParseQueryString URL-encodes its values when turned back into a
            // string by ToString.
            NameValueCollection query = HttpUtility.ParseQueryString(uriBuilder.Query);

            query["response_type"] = "code";
            query["client_id"] = ciAPIConnectionInfo.CropIntelligenceClientID;
            query["redirect_uri"] = ciAPIConnectionInfo.CallbackUrlBase;
            // state carries the company ID as a GUID string.
            query["state"] = companyID.ToString();

            uriBuilder.Query = query.ToString();
            return uriBuilder.ToString();
        }
    }
}
