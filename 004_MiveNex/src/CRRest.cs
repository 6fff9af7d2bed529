/*
 * Performs an authenticated HTTP GET and turns a JSON reply into a typed object. It returns the
 * type's default value on any other outcome.
 */
using System;
using Newtonsoft.Json;
using System.Net.Http;
using System.Diagnostics;
using System.Net;

namespace MiveNex
{
    public class CRNotificationMessage
    {
        public String Title { get; set; } = "";
        public String Body { get; set; } = "";
        public String MessageType { get; set; } = "";
        public String ConversationID { get; set; } = "";
        public String UserID { get; set; } = "";
    }

    internal static class CRRest
    {
        /// <summary>
        /// The bearer token comes from token.access_token. Only a 200 reply is read and
        /// deserialized with Newtonsoft.Json. Any other success status, or a WebException (which
        /// HttpWebRequest raises for error statuses and network failures), yields default(T), such
        /// as null for a class, so callers cannot tell these cases apart from the result alone.
        /// </summary>
        internal static T GetRequest<T>(GetTokenResponse token, string uri)
        {         
            try
            {
                var request = (HttpWebRequest)WebRequest.Create(uri);

                request.Method = "GET";
                request.KeepAlive = true;
                request.ContentType = "none";
                request.Headers.Add("Authorization", "Bearer " + token.access_token);

                using (var response = (HttpWebResponse)request.GetResponse())
                {
                    if (response.StatusCode == HttpStatusCode.OK)
                    {
                        using (var sr = new System.IO.StreamReader(response.GetResponseStream()))
                        {
                            var content = sr.ReadToEnd();
                            T retval = JsonConvert.DeserializeObject<T>(content);
                            return retval;
                        }
                    }
                }

            }
            catch (WebException exc)
            {
                // The exception is only written to debug output and never reaches the caller.
                Debug.WriteLine(exc.ToString());
            }

            return default(T);
        }
    }

}
