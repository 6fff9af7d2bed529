/*
 * Declares a disposable HTTP response that exposes its status code, body stream and Close.
 */
using System;
using System.IO;
using System.Net;

namespace RenraTec.Http
{
    public interface ICRHttpWebResponse : IDisposable
    {
        HttpStatusCode StatusCode { get; }
        Stream GetResponseStream();

        void Close();
    }
}
