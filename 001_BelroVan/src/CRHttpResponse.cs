/*
 * Adapts two .NET response types, HttpClient's HttpResponseMessage and the older HttpWebResponse,
 * to ICRHttpWebResponse. Callers then read a status code and a body stream the same way for both.
 * Each wrapper keeps the response it was given and tolerates a null one: the status reads as
 * BadRequest and the stream comes back null.
 */
using System;
using System.Net;
using System.Net.Http;
using System.IO;

using RenraTec.Http;
using RenraTec.Logging;

namespace BelroVan
{


    public class CRHttpResponseMessage : ICRHttpWebResponse, IDisposable
    {
        HttpResponseMessage httpResponseMessage;
        public CRHttpResponseMessage(HttpResponseMessage httpResponseMessage)
        {
            this.httpResponseMessage = httpResponseMessage;
        }

        public HttpStatusCode StatusCode
        {
            get
            {
                // A null wrapped message reads as BadRequest, so a missing response shows up as a
                // failure status rather than a NullReferenceException.
                return httpResponseMessage==null? HttpStatusCode.BadRequest : httpResponseMessage.StatusCode;
            }
        }

        public void Close()
        {
            if(httpResponseMessage!=null)httpResponseMessage.Dispose();
        }

        public void Dispose()
        {
            if(httpResponseMessage!=null)httpResponseMessage.Dispose();
        }

        public Stream GetResponseStream()
        {
            if (httpResponseMessage != null)
            {
                try
                {
                    // Blocks on the asynchronous content read through Result so that the interface
                    // can stay synchronous. Any exception from the read, including an
                    // AggregateException, yields null instead of propagating.
                    return httpResponseMessage.Content.ReadAsStreamAsync().Result;
                }
                catch(Exception)
                {
                    return null;
                }
                
            }
            return null;
        }
    }

    public class CRHttpWebResponse : ICRHttpWebResponse, IDisposable
    {
        public HttpWebResponse httpWebResponse;

        public CRHttpWebResponse(HttpWebResponse httpWebResponse)
        {
            this.httpWebResponse = httpWebResponse;
        }

        public HttpStatusCode StatusCode
        {
            get
            {
                return httpWebResponse == null ? HttpStatusCode.BadRequest : httpWebResponse.StatusCode;
            }
        }

        public void Close()
        {
            // Close goes through HttpWebResponse.Close, while Dispose below calls Dispose; both
            // skip a null response.
            if (httpWebResponse != null) httpWebResponse.Close();
        }

        public void Dispose()
        {
            if (httpWebResponse != null) httpWebResponse.Dispose();
        }

        public Stream GetResponseStream()
        {
            if (httpWebResponse != null)
            {
                return httpWebResponse.GetResponseStream();
            }
            return null;
        }
    }

}
