/*
 * Uploads data to the remote platform in two steps. First it POSTs a JSON description to /uploads;
 * only if that returns 201 does it PUT the raw bytes to /uploads/{id}, using the upload ID read
 * from that response. Every request is built by CreateHttpRequestMessage and sent through one
 * shared static HttpClient. Responses with status 401 throw AuthenticationException, 429 throws
 * TooManyRequestsException, and any other unexpected status throws a plain Exception. A
 * WebException is passed to HandleWebExceptionAsync, which swallows protocol errors, so the method
 * then returns null.
 */
using System;
using System.Diagnostics;
using System.Security.Authentication;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using NLog;
using Newtonsoft.Json;
using System.Web;
using System.Dynamic;
using System.Net;
using System.Security.Cryptography;
using System.Reflection;

namespace RenraTec.ClimateFieldView
{
    public class ClimateFieldViewApiClient
    {
        protected static readonly Logger logger = LogManager.GetCurrentClassLogger();
        /// <summary>
        /// One HttpClient is shared by every call in this class and its subclasses, so it must
        /// never be disposed or reconfigured per request.
        /// </summary>
        protected static readonly HttpClient client = new HttpClient();

        /// <summary>
        /// Sent as the x-limit header on paged GET requests.
        /// </summary>
        private const int TokenRequestLimit = 100;
        protected const string ApiBaseUri = "https://platform.climate.com/v4";
        protected const string ApiKey = "YOUR_CLIMATE_API_KEY";

        /// <summary>
        /// Returns the ExpandoObject built from the PUT response. It returns null if a
        /// protocol-error WebException was swallowed or if the PUT returned no body.
        /// </summary>
        public static async Task<object> PostFieldUploadAsync(string data, string accessToken)
        {
            object returnValue = null;

            //API PATH
            string apiPath = ApiBaseUri + "/uploads";

            var request = CreateHttpRequestMessage(HttpMethod.Post, apiPath, accessToken);

            //First we need to post the json to get the read/write token
            byte[] generatedMD5Hash = null;

            // The MD5 hash is taken over the UTF-8 bytes of data and then sent in base64 form, so
            // it matches the bytes that PostUploadData later sends.
            using (var md5 = new MD5CryptoServiceProvider())
            {
                generatedMD5Hash = md5.ComputeHash(Encoding.UTF8.GetBytes(data));
            }

            // The description is built by string concatenation, which is safe here only because
            // data itself is not included in it. Only its hash and length are written into the
            // JSON.
            var requestData = "{\"contentType\":\"application/vnd.climate.field.geojson\",\"md5\":\"" + Convert.ToBase64String(generatedMD5Hash) + "\",\"length\":" + data.Length.ToString() + ",\"metadata\":{\"additionalProp1\":{}}}";

            request.Content = new StringContent(requestData, Encoding.UTF8, "application/json");

            try
            {
                var response = await client.SendAsync(request);

                // The status-code exceptions below are not WebExceptions, so the catch below does
                // not handle them and they reach the caller.
                if (response.StatusCode == HttpStatusCode.Created)
                {
                    returnValue = await PostUploadData(Encoding.UTF8.GetBytes(data), accessToken, response);
                }

                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException();
                }
                else if (response.StatusCode == (HttpStatusCode)429)
                {
                    throw new TooManyRequestsException();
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

        /// <summary>
        /// No hash is computed in this method; the md5 field carries sourceId's string form.
        /// Because data is already a byte array, length is its byte count.
        /// </summary>
        public static async Task<object> PostGeoTiffUploadAsync(byte[] data, string accessToken, Guid sourceId)
        {
            object returnValue = null;

            //API PATH
            string apiPath = ApiBaseUri + "/uploads";

            var request = CreateHttpRequestMessage(HttpMethod.Post, apiPath, accessToken);

            //First we need to post the json to get the read/write token
            var requestData = "{\"contentType\":\"image/vnd.climate.rgb.geotiff\",\"md5\":\"" + sourceId.ToString() + "\",\"length\":" + data.Length.ToString() + ",\"metadata\":{\"additionalProp1\":{}}}";

            request.Content = new StringContent(requestData, Encoding.UTF8, "application/json");

            try
            {
                var response = await client.SendAsync(request);

                if (response.StatusCode == HttpStatusCode.Created)
                {
                    returnValue = await PostUploadData(data, accessToken, response);
                }

                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException();
                }
                else if (response.StatusCode == (HttpStatusCode)429)
                {
                    throw new TooManyRequestsException();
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

        /// <summary>
        /// The body of the first POST is read as a JSON string to get the upload ID. For example,
        /// "\"u1\"" makes the PUT target ApiBaseUri + "/uploads/u1".
        /// </summary>
        private static async Task<object> PostUploadData(byte[] data, string accessToken, HttpResponseMessage uploadRequestResponse)
        {
            object returnValue = null;

            string responseContent = await ReadResponseAsync(await uploadRequestResponse.Content.ReadAsStreamAsync());

            string uploadID = JsonConvert.DeserializeObject<string>(responseContent);


            string uploadApiPath = ApiBaseUri + "/uploads/" + uploadID;
            var request = CreateHttpRequestMessage(HttpMethod.Put, uploadApiPath, accessToken);

            request.Content = new ByteArrayContent(data);
            // The whole payload is declared as a single range; for 500 bytes the header is bytes
            // 0-499/500. An empty array gives an end position of -1, and the
            // ContentRangeHeaderValue constructor throws ArgumentOutOfRangeException for that.
            request.Content.Headers.ContentRange = new ContentRangeHeaderValue(0, data.Length - 1, data.Length);
            request.Content.Headers.ContentType = new MediaTypeHeaderValue("application/octet-stream");

            try
            {
                var response = await client.SendAsync(request);

                // Both 201 and 204 count as success. A 204 has an empty body, and Newtonsoft
                // returns null for an empty string, so the result is null in that case.
                if (response.StatusCode == HttpStatusCode.Created || response.StatusCode == HttpStatusCode.NoContent)
                {
                    string content = await ReadResponseAsync(await response.Content.ReadAsStreamAsync());

                    returnValue = JsonConvert.DeserializeObject<ExpandoObject>(content);
                }
                else if (response.StatusCode == HttpStatusCode.Unauthorized)
                {
                    throw new AuthenticationException();
                }
                else if (response.StatusCode == (HttpStatusCode)429)
                {
                    throw new TooManyRequestsException();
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

        /// <summary>
        /// x-limit is always set to 100. x-next-token is added only when a token is passed, so the
        /// first page is requested with null and later pages with the token from the previous
        /// response.
        /// </summary>
        protected static HttpRequestMessage CreateHttpGetRequestMessageWithNextToken(string requestUri, string accessToken, string nextToken)
        {
            var message = CreateHttpRequestMessage(HttpMethod.Get, requestUri, accessToken);
            message.Headers.Add("x-limit", TokenRequestLimit.ToString());

            if (nextToken != null)
            {
                message.Headers.Add("x-next-token", nextToken.ToString());
            }

            return message;
        }

        /// <summary>
        /// Every request this class sends gets a JSON Accept header, the bearer access token and
        /// the x-api-key header.
        /// </summary>
        protected static HttpRequestMessage CreateHttpRequestMessage(HttpMethod method, string requestUri, string accessToken) 
        {
            var message = new HttpRequestMessage(method, requestUri);
            message.Headers.Accept.Add(new MediaTypeWithQualityHeaderValue("application/json"));
            message.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
            message.Headers.Add("x-api-key", ApiKey);
            return message;
        }

        /// <summary>
        /// A protocol error that carries an HttpWebResponse has its body read, is logged at Info
        /// level, and then returns normally, so the caller carries on with its null result. A
        /// protocol error without an HttpWebResponse is swallowed silently. Any other status is
        /// thrown again.
        /// </summary>
        protected static async Task HandleWebExceptionAsync(WebException ex)
        {
            if (ex.Status == WebExceptionStatus.ProtocolError)
            {
                var response = ex.Response as HttpWebResponse;
                if (response != null)
                {
                    using (StreamReader reader = new StreamReader(response.GetResponseStream()))
                    {
                        Debug.Print("The server returned protocol error " + (int)response.StatusCode + ": " + response.StatusCode + ".\n");
                        await reader.ReadToEndAsync();
                        logger.Info(ex, "Recovering from expected ProtocolError | " + MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name);
                    }
                }
            }
            else
            {
                throw ex;
            }
        }

        /// <summary>
        /// The StreamReader owns the stream and disposes it once the text has been read.
        /// </summary>
        protected static async Task<string> ReadResponseAsync(Stream responseStream)
        {
            using (System.IO.StreamReader userinfoResponseReader = new StreamReader(responseStream))
            {
                return await userinfoResponseReader.ReadToEndAsync();
            }
        }
    }
}
