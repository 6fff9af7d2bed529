/*
 * Wraps an OAuth2 web API for a company or farm, identified by a GUID: it exchanges authorization
 * codes and refresh tokens for tokens, revokes authorization, and reads, adds or removes a
 * "SYBEBEX Certified" badge. Instance methods read the server URL, client ID, secret and callback
 * base from the connection info given to the constructor, then delegate to static helpers that
 * build requests. Every request goes out through one shared static HttpClient. Token calls end in
 * ProcessAuthorizationRequest, which parses a JSON token reply; the revoke and badge calls end in
 * ProcessGeneralRequest, which returns the raw body. Both helpers turn 400 and 401 replies into
 * AuthenticationException; ProcessGeneralRequest also does this for 403.
 */
using System;
using System.Collections.Specialized;
using System.Data.Common;
using System.Dynamic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Authentication;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using RenraTec.Helper;
using Newtonsoft.Json;
using NLog;

namespace RenraTec.Combyne
{
    public class CombyneAPI
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// Shared by every instance and call, so requests reuse one client instead of creating a
        /// new one each time.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Source of APIServer, ClientID, ApplicationSecret and CallbackUrlBase for all instance
        /// methods; it is set once in the constructor.
        /// </summary>
        private CombyneAPIConnectionInfo combyneAPIConnectionInfo;

        public CombyneAPI(CombyneAPIConnectionInfo combyneAPIConnectionInfo)
        {
            this.combyneAPIConnectionInfo = combyneAPIConnectionInfo;
        }

        /// <summary>
        /// Returns the new token pair together with an absolute UTC expiry worked out by
        /// ProcessAuthorizationRequest.
        /// </summary>
        public async Task<(CombyneToken token, DateTime expiry)> RefreshTokenAsync(string refreshToken, string companyOrFarm)
        {
            // Guid.Parse throws FormatException before any request is sent if companyOrFarm is not
            // a GUID string.
            Guid companyOrFarmID = Guid.Parse(companyOrFarm);

            (string access, string refresh, string scope, DateTime expiry, string tokenType) = 
                await RefreshAccessTokenAsync(combyneAPIConnectionInfo.APIServer, 
                    combyneAPIConnectionInfo.ClientID, 
                    combyneAPIConnectionInfo.ApplicationSecret, 
                    refreshToken, 
                    companyOrFarmID);

            CombyneToken token = new CombyneToken() { Access = access, Refresh = refresh };
            // Not every refresh reply carries a refresh_token, and then the parsed value is empty;
            // the old refresh token is kept so the caller can still refresh next time.
            if (string.IsNullOrWhiteSpace(token.Refresh))
                token.Refresh = refreshToken;

            return (token, expiry);
        }

        /// <summary>
        /// Turns the code returned to the callback after GetLoginURL into tokens, sending
        /// CallbackUrlBase as redirect_uri.
        /// </summary>
        public async Task<(CombyneToken token, DateTime expiry)> ExchangeRequestTokenForAccessTokenAsync(string code, string companyOrFarm)
        {
            var callbackUrlBase = combyneAPIConnectionInfo.CallbackUrlBase;
            Guid companyOrFarmID = Guid.Parse(companyOrFarm);

            (string access, string refresh, string scope, DateTime expiry, string tokenType) = 
                await ExchangeRequestTokenForAccessTokenAsync(combyneAPIConnectionInfo.APIServer, 
                    combyneAPIConnectionInfo.ClientID, 
                    combyneAPIConnectionInfo.ApplicationSecret, 
                    code, 
                    callbackUrlBase, 
                    companyOrFarmID);

            return (new CombyneToken() { Access = access, Refresh = refresh }, expiry);
        }

        /// <summary>
        /// Sends the access token as a Bearer header to the revoke endpoint. A 400, 401 or 403
        /// reply is caught as AuthenticationException and still yields true. Other failure statuses
        /// make ProcessGeneralRequest throw, and that exception reaches the caller.
        /// </summary>
        public async Task<bool> RevokeAuthorization(Guid companyOrFarmID, string accessToken)
        {
            bool result = false;

            string uri = combyneAPIConnectionInfo.APIServer + "/oauth2/revoke";
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

            try
            {
                await ProcessGeneralRequest(request, companyOrFarmID);
                result = true;
            }
            catch(AuthenticationException)
            {
                result = true;
            }

            return result;
        }

        /// <summary>
        /// Reads the current badge state first and sends a request only when it differs from the
        /// wanted state. For example, wanting true while the GET already returns a body sends
        /// nothing. The method returns true whenever no exception escapes.
        /// </summary>
        public async Task<bool> SetSYBEBEXCertifiedStatus(Guid companyOrFarmID, string accessToken, bool isSYBEBEXCertified)
        {
            var currentStatus = await GetSYBEBEXCertifiedStatus(companyOrFarmID, accessToken);
            if (currentStatus != isSYBEBEXCertified)
            {
                var uri = combyneAPIConnectionInfo.APIServer + "/badges";

                if (isSYBEBEXCertified)
                {
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, uri);
                    request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);

                    string name = "SYBEBEX Certified";
                    string iconUrl = "https://maps.example/static/images/SYBEBEX_256x256.png";
                    string description = "SYBEBEX Certified by Beldavio Technology Inc.";
                    string infoUrl = "www.maps.example/partner-program";

                    // Plain concatenation gives valid JSON only because none of the fixed strings
                    // contains a quote or a backslash.
                    string body = "{\"name\":\"" + name
                        + "\",\"icon_url\":\"" + iconUrl
                        + "\",\"description\":\"" + description
                        + "\",\"info_url\":\"" + infoUrl
                        + "\"}";

                    request.Content = new StringContent(body, Encoding.UTF8, "application/json");
                    await ProcessGeneralRequest(request, companyOrFarmID);
                }
                else
                {
                    // Removing the badge uses the same /badges URI with DELETE and sends no body.
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Delete, uri)
                    {
                        Headers = {Authorization = new AuthenticationHeaderValue("Bearer", accessToken)}
                    };
                    await ProcessGeneralRequest(request, companyOrFarmID);
                }
            }

            return true;
        }

        /// <summary>
        /// Any non-blank body from GET /badges counts as certified. A 404, or a 200 or 204 reply
        /// with an empty body, gives false.
        /// </summary>
        public async Task<bool> GetSYBEBEXCertifiedStatus(Guid companyOrFarmID, string accessToken)
        {
            var uri = combyneAPIConnectionInfo.APIServer + "/badges";
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, uri)
            {
                Headers = {Authorization = new AuthenticationHeaderValue("Bearer", accessToken)}
            };

            var responseString = await ProcessGeneralRequest(request, companyOrFarmID);
            bool result = false;
            if (!string.IsNullOrWhiteSpace(responseString))
                result = true;
            
            return result;
        }

        /// <summary>
        /// Sends the request and maps the status code to an outcome. A 200 or 204 returns the body
        /// text, and a 404 returns an empty string. A 400, 401 or 403 throws
        /// AuthenticationException, and any other status throws a general Exception. The company
        /// GUID is used only inside exception messages.
        /// </summary>
        public static async Task<string> ProcessGeneralRequest(HttpRequestMessage request, Guid companyOrFarmID)
        {
            string responseText = string.Empty;

            try
            {
                var response = await CombyneAPI.client.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent)
                {
                    responseText = await ReadResponseAsync(await response.Content.ReadAsStreamAsync());
                }
                else if (response.StatusCode == HttpStatusCode.NotFound)
                {
                    responseText = string.Empty;
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // The revoke caller catches this AuthenticationException type and treats it as
                    // success.
                    throw new AuthenticationException("Bad Request (Company=" + companyOrFarmID.ToString() + ")");
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException("Unauthorized (Company=" + companyOrFarmID.ToString() + ")");
                }
                else if (response.StatusCode == HttpStatusCode.Forbidden)
                {
                    throw new AuthenticationException("Forbidden (Company=" + companyOrFarmID.ToString() + ")");
                }
                else
                {
                    throw new Exception("Unexpected HttpClient response status code: " + response.StatusCode.ToString() + " (Company=" + companyOrFarmID.ToString() + ")");
                }
            }
            catch (WebException ex)
            {
                // If HandleWebExceptionAsync handles the exception without rethrowing, the method
                // returns the empty string it started with.
                await HandleWebExceptionAsync(ex);
            }

            return responseText;
        }

        /// <summary>
        /// Disposing the reader also closes the response stream passed in.
        /// </summary>
        private static async Task<string> ReadResponseAsync(Stream responseStream)
        {
            using (StreamReader userinfoResponseReader = new StreamReader(responseStream))
            {
                return await userinfoResponseReader.ReadToEndAsync();
            }
        }

        /// <summary>
        /// A ProtocolError that carries an HttpWebResponse is logged at Info level and absorbed
        /// after its error body is read, so the caller goes on with its default values. Any other
        /// WebException status is rethrown.
        /// </summary>
        protected static async Task HandleWebExceptionAsync(WebException ex)
        {
            // Need to check the Status of the WebException in order to be able to examine the Response object.
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                if (ex.Response is HttpWebResponse errResp)
                {
                    using (StreamReader errReader = new StreamReader(errResp.GetResponseStream()))
                    {
                        var responseText = await errReader.ReadToEndAsync();

                        // NOTE: THIS IS A NORMAL EXPECTED FLOW!!
                        logger.Info(ex, "Recovering from expected ProtocolError | " + MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
            else
                throw ex;
        }

        /// <summary>
        /// Builds a refresh_token grant body for POST {apiBaseUri}/oauth2/token.
        /// </summary>
        public static async Task<(string access, string refresh, string scope, DateTime expiry, string tokenType)> RefreshAccessTokenAsync(string apiBaseUri, string clientID, string clientSecret, string refresh_token, Guid companyOrFarmID)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, apiBaseUri + "/oauth2/token");

            // The token and credentials are pasted in without JSON escaping, so they must not
            // contain quotes or backslashes.
            string body = "{" +
                "\"refresh_token\":\"" + refresh_token + "\"," +
                "\"client_id\":\"" + clientID + "\"," +
                "\"client_secret\":\"" + clientSecret + "\"," +
                "\"grant_type\":\"refresh_token\"" +
                "}";

            request.Content = new StringContent(body, Encoding.UTF8, "application/json");

            return await ProcessAuthorizationRequest(request, companyOrFarmID);
        }

        /// <summary>
        /// Builds an authorization_code grant for the same token endpoint. redirectURI is sent
        /// unchanged as redirect_uri.
        /// </summary>
        public static async Task<(string access, string refresh, string scope, DateTime expiry, string tokenType)> ExchangeRequestTokenForAccessTokenAsync(string apiBaseUri, string clientID, string clientSecret, string authorizationCode, string redirectURI, Guid companyOrFarmID)
        {
            HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Post, apiBaseUri + "/oauth2/token");

            string body = "{" +
                "\"code\":\"" + authorizationCode + "\"," +
                "\"client_id\":\"" + clientID + "\"," +
                "\"client_secret\":\"" + clientSecret + "\"," +
                "\"redirect_uri\":\"" + redirectURI + "\"," +
                "\"grant_type\":\"authorization_code\"" +
                "}";

            request.Content = new StringContent(body, Encoding.UTF8, "application/json");

            return await ProcessAuthorizationRequest(request, companyOrFarmID);
        }

        /// <summary>
        /// Parses a 200 token reply into a tuple. The other handled statuses throw, as in
        /// ProcessGeneralRequest, but 403 and 204 fall into the general Exception branch here.
        /// Fields missing from the JSON stay as empty strings.
        /// </summary>
        private static async Task<(string accessToken, 
                                   string refreshToken, 
                                   string scope, 
                                   DateTime tokenExpiry, 
                                   string tokenType)> ProcessAuthorizationRequest(HttpRequestMessage request, 
                                                                                  Guid companyOrFarmID)
        {
            string accessToken = string.Empty;
            string refreshToken = string.Empty;
            string scope = string.Empty;
            string tokenType = string.Empty;
            // The base time is taken before the request is sent, so the computed expiry falls
            // slightly before the server's own expiry rather than after it.
            DateTime tokenExpiry = DateTime.UtcNow;

            try
            {
                var response = await CombyneAPI.client.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    // The reply is deserialized into an ExpandoObject so that fields can be read
                    // by name. Each read below is guarded by Dynamic.IsPropertyExtant.
                    dynamic jsonResponse = JsonConvert.DeserializeObject<ExpandoObject>(await ReadResponseAsync(await response.Content.ReadAsStreamAsync()));

                    if (Dynamic.IsPropertyExtant(jsonResponse, "access_token"))
                        accessToken = string.Format("{0}", jsonResponse.access_token);

                    if (Dynamic.IsPropertyExtant(jsonResponse, "refresh_token"))
                        refreshToken = string.Format("{0}", jsonResponse.refresh_token);

                    if (Dynamic.IsPropertyExtant(jsonResponse, "scope"))
                        scope = string.Format("{0}", jsonResponse.scope);

                    // When expires_in is missing, the expiry defaults to 60 seconds after the base
                    // time. If expires_in is 3600, the expiry is the pre-request UTC time plus one
                    // hour.
                    int expiresIn = 60;
                    if (Dynamic.IsPropertyExtant(jsonResponse, "expires_in"))
                        expiresIn = (int)jsonResponse.expires_in;

                    tokenExpiry = tokenExpiry.AddSeconds(expiresIn);

                    if (Dynamic.IsPropertyExtant(jsonResponse, "token_type"))
                        tokenType = string.Format("{0}", jsonResponse.token_type);
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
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

            // On a WebException absorbed by HandleWebExceptionAsync, this returns empty strings
            // and an expiry equal to the base time.
            return (accessToken, refreshToken, scope, tokenExpiry, tokenType);
        }

        /// <summary>
        /// Builds the authorize URL that the user is sent to. The company GUID travels inside
        /// redirect_uri as the cof query value, so the callback can tell which company the returned
        /// code belongs to.
        /// </summary>
        public string GetLoginURL(Guid companyID)
        {
            // Port = -1 leaves the port out of the generated URL, so UriBuilder does not write an
            // explicit port such as :443.
            var uriBuilder = new UriBuilder(combyneAPIConnectionInfo.APIServer + "/oauth2/authorize")
            {
                Port = -1
            };

            // Parsing the existing query keeps any parameters already present in APIServer, and
            // the four OAuth parameters are added to them.
            NameValueCollection httpValueCollection = HttpUtility.ParseQueryString(uriBuilder.Query);

            httpValueCollection["response_type"] = "code";
            httpValueCollection["client_id"] = combyneAPIConnectionInfo.ClientID;
            // For example, with a callback base ending in /cb, this gives
            // {CallbackUrlBase}/?cof={guid}, and it is URL-encoded when the collection is turned
            // into a string.
            httpValueCollection["redirect_uri"] = combyneAPIConnectionInfo.CallbackUrlBase + "/?cof=" + companyID.ToString();
            httpValueCollection["scope"] = "badges-write";
            
            // The collection returned by ParseQueryString encodes its keys and values when
            // ToString is called, so the query is built without any manual escaping.
            uriBuilder.Query = httpValueCollection.ToString();

            return uriBuilder.ToString();
        }
    }
}
