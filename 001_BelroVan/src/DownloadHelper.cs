/*
 * Helps move data over HTTP. DownloadHelper streams a URL into a file in 4096-byte chunks and
 * reports progress through DownloadBytesProgress. InternetConnection wraps WebClient and
 * HttpWebRequest calls, and each of its retrying methods makes up to three attempts. On the final
 * failure, webClientDownloadString, webClientUploadString and webClientDownloadData rethrow, while
 * httpWebRequest returns "". Errors from every attempt are written to the console.
 */
using System;
using System.Net;
using System.IO;
using System.Timers;
using System.Globalization;
using System.Threading.Tasks;

namespace BelroVan
{
    public static class DownloadHelper
    {
        /// <summary>
        /// Create a download task
        /// </summary>
        /// <param name="urlToDownload"></param>
        /// <param name="progessReporter"></param>
        /// <param name="DestinationFileName"></param>
        /// <returns></returns>
        public static async Task<int> CreateDownloadTask(string urlToDownload, IProgress<DownloadBytesProgress> progessReporter, string DestinationFileName)
        {
            // Declared outside the try so the byte count reached so far is still returned when an
            // exception is caught.
            int receivedBytes = 0;
            try
            {
                int totalBytes = 0;
                var client = new WebClient();

                // FileMode.Create truncates any existing file before the request is even opened.
                FileStream outputfilestream = new FileStream(DestinationFileName, FileMode.Create, FileAccess.Write);
                using (var stream = await client.OpenReadTaskAsync(urlToDownload))
                {
                    var buffer = new byte[4096];
                    // The total comes from the Content-Length header. If that header is absent,
                    // int.Parse throws, the catch logs the error, and the method returns 0.
                    totalBytes = int.Parse(client.ResponseHeaders[HttpResponseHeader.ContentLength], CultureInfo.InvariantCulture);
                    while (true)
                    {
                        // A read of 0 bytes marks the end of the stream.
                        var bytesRead = await stream.ReadAsync(buffer, 0, buffer.Length);
                        if (bytesRead == 0)
                        {
                            await Task.Yield();
                            break;
                        }

                        receivedBytes += bytesRead;
                        if (progessReporter != null)
                        {
                            // A new progress object is built for each chunk. For a 10,000-byte
                            // file the reports are 4096, 8192 and then 10000.
                            DownloadBytesProgress args = new DownloadBytesProgress(urlToDownload, receivedBytes, totalBytes);
                            progessReporter.Report(args);
                        }

                        // Copies only the first bytesRead bytes, because the final chunk usually
                        // fills only part of the buffer.
                        for (int c = 0; c < bytesRead; c++)
                        {
                            outputfilestream.WriteByte(buffer[c]);
                        }
                    }
                }
                outputfilestream.Close();
            }
            catch (Exception exc)
            {
                // Exceptions are logged here and never rethrown.
                Console.WriteLine(exc.ToString());
            }
            return receivedBytes;
        }
    }

    public class DownloadBytesProgress
    {
        public DownloadBytesProgress(string fileName, int bytesReceived, int totalBytes)
        {
            Filename = fileName;
            BytesReceived = bytesReceived;
            TotalBytes = totalBytes;
        }

        public int TotalBytes { get; private set; }
        public int BytesReceived { get; private set; }
        public float PercentComplete
        {
            // Returns a fraction from 0 to 1, not a percentage: 512 of 2048 gives 0.25. A
            // TotalBytes of zero gives float NaN or Infinity.
            get { return (float)BytesReceived / (float)TotalBytes; }
        }
        public string Filename { get; private set; }
        /// <summary>
        /// True only when the received count equals the header's total exactly.
        /// </summary>
        public bool IsFinished
        {
            get
            {
                return BytesReceived == TotalBytes;
            }
        }
    }
    public class InternetConnection
    {
        int numberOfAttempt { get; set; }
        public InternetConnection()
        {
            // The count is fixed at 3 here and can only be set inside the class.
            numberOfAttempt = 3;
        }
        public string webClientDownloadString(string url, int timeout = 0)
        {
            // Attempts run as 0, 1 and 2 with no pause between them. Earlier failures are logged
            // and retried, and the failure on attempt 2 is rethrown.
            for (uint current = 0; current < numberOfAttempt; current++)
            {
                try
                {
                    HttpWebRequest request = WebRequest.Create(url) as HttpWebRequest;

                    request.Method = "Get";
                    request.KeepAlive = true;
                    // A timeout of zero or less leaves the request's default timeout in place.
                    if (timeout > 0)
                    {
                        request.Timeout = timeout;
                    }

                    string responseText = "";
                    using (HttpWebResponse response = request.GetResponse() as HttpWebResponse)
                    {
                        using (var responseStream = response.GetResponseStream())
                        {
                            responseText = new StreamReader(responseStream).ReadToEnd();
                            responseStream.Close();
                        }
                        response.Close();
                    }

                    return responseText;
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.ToString());
                    if (current == numberOfAttempt-1)
                    {
                        throw exc;
                    }
                }
            }
            // With three attempts the loop always returns or throws, so this line would be reached
            // only with an attempt count of zero.
            return "";
        }
        public string webClientUploadString(string url, string method, string data)
        {
            for (uint current = 0; current < numberOfAttempt; current++)
            {
                try
                {
                    // Each attempt uses a new WebClient and returns the response body of the
                    // upload.
                    using (WebClient wClient = new WebClient())
                    {
                        return wClient.UploadString(url, method, data);
                    }
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.ToString());
                    if (current == numberOfAttempt-1)
                    {
                        throw exc;
                    }
                }   
            }
            return "";
        }                

        public string httpWebRequest(string url, string contentType, string method, string data, int timeout, string acceptstring = "")
        {
            for (uint current = 0; current < numberOfAttempt; current++)
            {
                // A new request is built on every attempt, because an HttpWebRequest cannot be
                // sent twice.
                HttpWebRequest httpWReq = (HttpWebRequest)WebRequest.Create(url);
                try
                {
                    string result = "";
                    // A null or empty content type, method or accept value leaves that request
                    // default in place. The default method is GET.
                    if (contentType != null && contentType.Length > 0)
                    {
                        httpWReq.ContentType = contentType;
                    }
                    if (method != null && method.Length > 0)
                    {
                        httpWReq.Method = method;
                    }
                    if (acceptstring != null && acceptstring.Length > 0)
                    {
                        httpWReq.Accept = acceptstring;
                    }
                    if (timeout > 0)
                    {
                        httpWReq.Timeout = timeout;
                    }
                    // Any non-null data, including "", opens the request stream. HttpWebRequest
                    // does not allow a body with GET, so a method such as POST has to be given
                    // along with data.
                    if(data != null)
                    {
                        using (var streamWriter = new StreamWriter(httpWReq.GetRequestStream()))
                        {
                            streamWriter.Write(data);
                            streamWriter.Flush();
                            streamWriter.Close();
                        }
                    }
                    else
                    {
                        httpWReq.ContentLength = 0;
                    }

                    using (var response = (HttpWebResponse)httpWReq.GetResponse())
                    {
                        using (var responseStream = response.GetResponseStream())
                        {
                            using (var sr = new StreamReader(responseStream))
                            {
                                result = sr.ReadToEnd();
                                sr.Close();
                            }
                            responseStream.Flush();
                            responseStream.Close();
                        }
                        response.Close();
                    }
                    return result;

                }
                catch (Exception ex ) {
                    Console.WriteLine("Error in InternetConnection.httpWebRequest : URL=" + url  + " Error=" + ex.ToString());

                    if (current == numberOfAttempt - 1)
                    {
                        // After the last failed attempt the loop exits and the method returns "",
                        // without throwing.
                        break;
                    }
                }
                finally
                {
                    // This also runs after a successful return, aborting the request once its
                    // response has been read.
                    httpWReq.Abort();
                }
            }
            return "";
        }

        public event DownloadDataCompletedEventHandler complete;

        /// <summary>
        /// Throws if no complete handler is attached. The handler is attached to a WebClient that
        /// the using block disposes right after DownloadDataAsync starts.
        /// </summary>
        public void webClientDownloadDataAsync(string url)
        {
            if (complete == null)
            {
                throw new Exception("please add event to complete");
            }
            using (WebClient wb = new WebClient())
            {
                wb.DownloadDataCompleted += complete;                
                wb.DownloadDataAsync(new Uri(url));
                
            }
        }

        /// <summary>
        /// Returns the response body as bytes and rethrows the error on the third failure.
        /// </summary>
        public byte[] webClientDownloadData(string url)
        {
            for (uint current = 0; current < numberOfAttempt; current++)
            {
                try
                {
                    using (WebClient wb = new WebClient())
                    {
                        return wb.DownloadData(new Uri(url));
                    }
                }
                catch (Exception exc)
                {
                    Console.WriteLine(exc.ToString());
                    if (current == numberOfAttempt-1)
                    {
                        throw exc;
                    }
                }
            }
            return null;
        }
    }
}
