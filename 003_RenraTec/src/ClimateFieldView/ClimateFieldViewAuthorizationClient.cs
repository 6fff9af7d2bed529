/*
 * Carries out an OAuth authorization-code login. GetListenerContextAsync starts an HttpListener on
 * the redirect URI, opens the login page in the browser and waits for the first callback.
 * GetAuthorizationCode answers the browser, which also stops the listener, and takes the code out
 * of the query string. Authorize trades that code for tokens, and ReAuthorize trades a refresh
 * token for new ones. Both build a Basic-auth POST with CreateAuthorizationRequest and read the
 * reply with ProcessAuthorizationRequest.
 */
using System;
using System.Diagnostics;
using System.Dynamic;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Runtime.InteropServices;
using System.Security.Authentication;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Web;
using NLog;
using Newtonsoft.Json;

namespace RenraTec.ClimateFieldView
{
    public static class ClimateFieldViewAuthorizationClient
    {
        private static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// This HttpClient is separate from the one in ClimateFieldViewApiClient; it is shared by
        /// every token request in this class.
        /// </summary>
        private static readonly HttpClient client = new HttpClient();


        private const string AuthorizationUri = "https://api.climate.com/api/oauth/token";

        public const string ClientId = "YOUR_CLIMATE_CLIENT_ID";
        /// <summary>
        /// The space-separated scope list is sent in the login URL that GetListenerContextAsync
        /// builds.
        /// </summary>
        public const string Scope = "imagery:write asPlanted:read fields:write soil:write rx:write fields:read asHarvested:read farmOrganizations:read resourceOwners:read asApplied:read";

        /// <summary>
        /// The grant parameters go in the URL's query string and the POST has no body. OAuth
        /// requires redirectURI to match the one the code was issued for.
        /// </summary>
        public static async Task<(string access, string refresh, dynamic user)> Authorize(string clientID, string clientSecret, string authorizationCode, string redirectURI, Guid companyOrFarmID)
        {
            // Exchange authorization code for access token
            var uriBuilder = new UriBuilder(AuthorizationUri);
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            query["grant_type"] = "authorization_code";
            query["redirect_uri"] = redirectURI;
            query["code"] = authorizationCode;
            // ParseQueryString's collection URL-encodes its values in ToString, so a redirect URI
            // containing "?" or "&" is escaped rather than splitting the query.
            uriBuilder.Query = query.ToString();

            return await ProcessAuthorizationRequest(CreateAuthorizationRequest(uriBuilder.ToString(), clientID, clientSecret), companyOrFarmID);
        }

        /// <summary>
        /// Works like Authorize, but sends grant_type=refresh_token and no redirect URI.
        /// </summary>
        public static async Task<(string access, string refresh, dynamic user)> ReAuthorize(string clientID, string clientSecret, string refreshToken, Guid companyOrFarmID)
        {
            // Exchange refresh token for access token
            var uriBuilder = new UriBuilder(AuthorizationUri);
            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            query["grant_type"] = "refresh_token";
            query["refresh_token"] = refreshToken;
            uriBuilder.Query = query.ToString();

            return await ProcessAuthorizationRequest(CreateAuthorizationRequest(uriBuilder.ToString(), clientID, clientSecret), companyOrFarmID);
        }

        public static HttpRequestMessage CreateAuthorizationRequest(string uri, string clientID, string clientSecret)
        {
            var message = new HttpRequestMessage(HttpMethod.Post, uri)
            {
                Headers = { Accept = { new MediaTypeWithQualityHeaderValue("application/json") } }
            };
            // Basic credentials are the base64 form of "clientID:clientSecret" encoded as
            // ISO-8859-1, so characters outside Latin-1 become '?'.
            string escapedString = Convert.ToBase64String(Encoding.GetEncoding("ISO-8859-1").GetBytes(clientID + ":" + clientSecret));
            message.Headers.Authorization = new AuthenticationHeaderValue("Basic", escapedString);
            return message;
        }

        /// <summary>
        /// Only a 200 response is parsed. A 200 body that lacks any of access_token, refresh_token
        /// or user makes the dynamic member access throw a RuntimeBinderException.
        /// </summary>
        public static async Task<(string access, string refresh, dynamic user)> ProcessAuthorizationRequest(HttpRequestMessage request, Guid companyOrFarmID)
        {
            string accessToken = string.Empty;
            string refreshToken = string.Empty;
            dynamic user = null;

            try
            {
                //Post request is being sent here
                var response = await client.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.OK)
                {
                    dynamic content = JsonConvert.DeserializeObject<ExpandoObject>(await ReadResponseAsync(await response.Content.ReadAsStreamAsync()));

                    accessToken = $"{content.access_token}";
                    refreshToken = $"{content.refresh_token}";
                    // user is whatever Newtonsoft built for the nested value; a JSON object
                    // becomes an ExpandoObject.
                    user = content.user;
                }
                else if (response.StatusCode == HttpStatusCode.BadRequest)
                {
                    // 400 and 401 both become AuthenticationException, and the company-or-farm ID
                    // is put in the message for diagnosis.
                    throw new AuthenticationException("Bad Request (Company=" + companyOrFarmID.ToString() + ")");
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException("Unauthorized (Company=" + companyOrFarmID.ToString() + ")");
                }
                else if (response.StatusCode == (HttpStatusCode)429)
                {
                    throw new TooManyRequestsException();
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

            // If a protocol-error WebException was swallowed, the tokens are empty strings and
            // user is null.
            return (accessToken, refreshToken, user);
        }

        private static async Task<string> ReadResponseAsync(Stream responseStream)
        {
            using (System.IO.StreamReader userinfoResponseReader = new StreamReader(responseStream))
            {
                return await userinfoResponseReader.ReadToEndAsync();
            }
        }

        private static async Task HandleWebExceptionAsync(WebException ex)
        {
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        dynamic errors = JsonConvert.DeserializeObject<ExpandoObject>(await reader.ReadToEndAsync());
                        Debug.Print("The server returned protocol error " + (int)response.StatusCode + ": " + response.StatusCode + ".\n");

                        logger.Info(ex, "Recovering from expected ProtocolError | " + System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
            else
            {
                throw ex;
            }
        }


        //Reads the authorization code from the listener context; SendResponseToBrowser closes the HTTP listener
        public static (string authorizationCode, string message) GetAuthorizationCode((HttpListenerContext, HttpListener) contextHTTPPair)
        {
            string message = string.Empty;
            string authorizationCode = string.Empty;

            // The browser is answered before the query is read. This still works because the
            // request was already received, even though the listener is stopped once the write
            // finishes.
            SendResponseToBrowser(contextHTTPPair.Item1, contextHTTPPair.Item2);

            if (contextHTTPPair.Item1.Request.QueryString.Get("error") != null)
            {
                message = "OAuth authorization error: " + contextHTTPPair.Item1.Request.QueryString.Get("error") + ".";
            }
            else if (contextHTTPPair.Item1.Request.QueryString.Get("code") == null)
            {
                message = "Malformed authorization response. " + contextHTTPPair.Item1.Request.QueryString?.ToString();
            }
            else
            {
                authorizationCode = contextHTTPPair.Item1.Request.QueryString.Get("code");
            }

            return (authorizationCode, message);
        }



        // Sends an HTTP response to the browser.
        private static void SendResponseToBrowser(HttpListenerContext context, HttpListener http)
        {
            HttpListenerResponse response = context.Response;

            // The page shown to the user redirects after 10 seconds.
            const string htmlResponse = "<html><head><meta http-equiv='refresh' content='10;url=https://www.fieldledger.example/'></head><body>Please return to the app.</body></html>";

            byte[] buffer = System.Text.Encoding.UTF8.GetBytes(htmlResponse);
            // ContentLength64 must be set before the first write, because the headers go out with
            // it.
            response.ContentLength64 = buffer.Length;
            System.IO.Stream output = response.OutputStream;

            // The write is not awaited, so this method returns at once. The continuation runs
            // whether or not the write failed. It closes the stream and stops the listener, after
            // which the listener accepts no further requests.
            output.WriteAsync(buffer, 0, buffer.Length).ContinueWith(task =>
            {
                Debug.Print("Close Output Response");
                output.Close();
                http.Stop();
                Console.WriteLine("HTTP server stopped.");
            });
        }



        //This method starts the HTTP listener on the redirect URI, opens the login page in the browser
        //and waits for the redirect to come back
        public static async Task<(HttpListenerContext, HttpListener)> GetListenerContextAsync(string redirectURI)
        {
            Output("redirect URI: " + redirectURI);

            var http = new HttpListener();
            http.Prefixes.Add(redirectURI);

            Output("Listening..");
            http.Start();

            //Redirect to new Climate FieldView login page with query coming in
            //UriBuilder class allows for no port
            var uriBuilder = new UriBuilder("https://climate.com/static/app-login/index.html") { Port = -1 }; 

            var query = HttpUtility.ParseQueryString(uriBuilder.Query);
            query["scope"] = Scope;
            query["page"] = "oidcauthn";
            query["response_type"] = "code";
            query["redirect_uri"] = redirectURI;
            query["client_id"] = ClientId;



            uriBuilder.Query = query.ToString();

            OpenURLInBrower(uriBuilder.ToString());


            // Waits for the first incoming request only. The listener is returned still running,
            // so the pair should be passed to GetAuthorizationCode, which stops it.
            var context = await http.GetContextAsync();


            return (context, http);
        }



        /// <summary>
        /// Linux uses xdg-open and macOS uses open. Otherwise cmd's start is used, and there
        /// "&amp;" must become "^&amp;" or cmd would treat it as a command separator; for example,
        /// "a=1&amp;b=2" becomes "a=1^&amp;b=2".
        /// </summary>
        private static void OpenURLInBrower(string url)
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Linux))
            {
                System.Diagnostics.Process.Start("xdg-open", url);
                return;
            }

            if (RuntimeInformation.IsOSPlatform(OSPlatform.OSX))
            {
                System.Diagnostics.Process.Start("open", url);
                return;
            }


            url = url.Replace("&", "^&");
            Process.Start(new ProcessStartInfo("cmd", $"/c start {url}") { CreateNoWindow = true });
        }


        private static void Output(string output)
        {
        }

        /// <summary>
        /// Binding to port 0 on loopback makes the OS pick a free port. The listener is stopped
        /// before the port number is returned, so the caller can bind that port itself.
        /// </summary>
        public static int GetRandomUnusedPort()
        {
            var listener = new System.Net.Sockets.TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }
}
