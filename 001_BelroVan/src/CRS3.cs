/*
 * Fetches objects from an S3 bucket in two ways: through the AWS SDK's TransferUtility when given
 * a CRS3Client, and through hand-built REST requests signed with HMAC-SHA1 from the session's
 * access key, secret and token. CRS3 is the entry point. It builds session credentials and SDK
 * clients, downloads objects into files under Global.dataDirectory, can check a SHA-1 checksum
 * afterward, and reads an object's Last-Modified time with a HEAD request. The static CRS3Rest
 * extensions do the signing and sending, and every REST URL starts from ServiceURL. Its GET path
 * picks an HttpClient or an HttpWebRequest sender by Global.platform and wraps either reply in
 * ICRHttpWebResponse.
 */
using System;
using System.Data;
using System.Globalization;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Transfer;
using Amazon.S3.Model;
using System.Security.Cryptography;
using System.Threading.Tasks;
using RenraTec.S3;
using RenraTec.FileSync;
using System.Net.Http;
using System.Net;
using System.IO;
using RenraTec.Models;
using RenraTec.Http;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    /// <summary>
    /// Holds no state apart from the static ServiceURL: every method takes its credentials or
    /// client as arguments, so one instance can serve several sessions or buckets.
    /// </summary>
    public class CRS3 : ICRS3
    {
        /// <summary>
        /// The S3 service's address: the AWS setting AWS_ENDPOINT_URL_S3 when it is set, else Amazon's.
        /// </summary>
        public static string ServiceURL => Environment.GetEnvironmentVariable("AWS_ENDPOINT_URL_S3") ?? "https://s3.amazonaws.com";

        /// <summary>
        /// Downloads bucketName/key into destinationFileName, taken relative to
        /// Global.dataDirectory, through the SDK client held by a CRS3Client; the call blocks until
        /// the transfer ends.
        /// </summary>
        public bool DownloadFile(ICRS3Client crS3Client, string bucketName, string key, string destinationFileName)
        {
            try
            {
                // Only a CRS3Client exposes an AmazonS3Client, so any other ICRS3Client
                // implementation is refused with false.
                if (crS3Client is CRS3Client)
                {

                    string destinationFileNameFull = System.IO.Path.Combine(Global.dataDirectory, destinationFileName);
                    AmazonS3Client _s3Client = ((CRS3Client)crS3Client).AmazonS3Client;
                    // A new TransferUtility is made on each call, limited to one service request
                    // at a time.
                    TransferUtility _tUtility = new TransferUtility(_s3Client, new TransferUtilityConfig() { ConcurrentServiceRequests = 1 });

                    var _request = new TransferUtilityDownloadRequest
                    {
                        BucketName = bucketName,
                        FilePath = destinationFileNameFull,
                        Key = key
                    };

                    // Wait() turns the async download into a blocking call; a failed transfer
                    // surfaces here as an exception and is handled by the catch below.
                    _tUtility.DownloadAsync(_request).Wait();

                    return true;
                }
                else
                {
                    return false; 
                }
            }
            catch (Exception ex)
            {
                // The access-denied message is printed only for this one HResult; every caught
                // exception is then printed in full.
                if (ex.HResult == -2146233088)
                {
                    Console.WriteLine("Transfer Utility - Access Denied to " + bucketName + " " + key);
                }
                Console.WriteLine(ex.ToString());
            }
            return true; 
        }

        /// <summary>
        /// Downloads key from the session's bucket with a signed REST GET and writes it to
        /// destinationFileName under Global.dataDirectory after CRPath.ToDeviceSpecificPath.
        /// Returns true only when the reply is 200 OK, the body is written, and, if sha1Checksum is
        /// not empty, the file's SHA-1 equals it; any exception yields false.
        /// </summary>
        public async Task<bool> DownloadFileREST(ICRSessionCredentials crSessionCredentials, string key, FilePathApp destinationFileName, string sha1Checksum)
        {
            bool retval = false;
            try
            {
                String destinationFileNameFull = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destinationFileName.ToString()));

                String AWSAccessKey = crSessionCredentials.AccessKeyID;
                String AWSSecretKey = crSessionCredentials.SecretAccessKey;
                String BucketName = crSessionCredentials.BucketName;

                DateTime now = DateTime.UtcNow;
                // HTTP date form with en-US names, so day and month abbreviations stay English
                // whatever the device culture; UtcNow is what makes the literal GMT suffix
                // correct. The same string goes into the signature and the X-Amz-Date header, so
                // they always match.
                String dateString = now.ToString("ddd, dd MMM yyyy HH:mm:ss ", CultureInfo.CreateSpecificCulture("en-US")) + "GMT";
                String Resource = "/" + BucketName + "/" + key;
                String amzHeaders = "x-amz-security-token:" + crSessionCredentials.SessionToken;
                String dateHeader = "x-amz-date:" + dateString;
                // Canonical string: the verb, then empty Content-MD5, Content-Type and Date lines
                // (the date travels as x-amz-date instead), then the x-amz headers in sorted
                // order, then the resource. For bucket photos and key a/b.jpg the last line is
                // /photos/a/b.jpg. Any change here must match the headers actually sent, or the
                // server's signature check fails.
                String StringToSign = "GET\n\n\n\n" + dateHeader + "\n" + amzHeaders + "\n" + Resource;

                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                HMACSHA1 signature = new HMACSHA1();
                // The HMAC key is the UTF-8 bytes of the secret access key; the Base64 of the
                // digest over the canonical string becomes the signature.
                signature.Key = encoding.GetBytes(AWSSecretKey);
                byte[] messageToSignBytes = encoding.GetBytes(StringToSign);
                string base64EncodedSignature = Convert.ToBase64String(signature.ComputeHash(messageToSignBytes));
                string Authorization = base64EncodedSignature;
                // Path-style URL: the bucket is a path segment after ServiceURL, which matches the
                // Resource that was signed.
                string a = CRS3.ServiceURL + "/" + BucketName + "/" + key;
                // SendAsync with the default completion option reads the whole body into memory
                // before returning, so the file is fully buffered before it is written.
                using (HttpClient httpClient = new HttpClient())
                {
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, a);
                    request.Headers.Add("User-Agent", "dotnet");
                    request.Headers.Add("x-amz-security-token", crSessionCredentials.SessionToken);
                    request.Headers.Add("X-Amz-Date", dateString);
                    // The header takes the form AWS <access key>:<signature>; the token and date
                    // sent here are the same values that went into the signed string.
                    request.Headers.Add("Authorization", "AWS " + AWSAccessKey + ":" + Authorization);

                    using (HttpResponseMessage response = await httpClient.SendAsync(request).ConfigureAwait(false))
                    {
                        if (response != null)
                        {
                            // Any status other than 200 only prints an error code and leaves
                            // retval false, so no file is written.
                            if (response.StatusCode == HttpStatusCode.OK)
                            {
                                using (Stream instream = await response.Content.ReadAsStreamAsync().ConfigureAwait(false))
                                {
                                  using (Stream output = File.OpenWrite(destinationFileNameFull))
                                  {
                                        await instream.CopyToAsync(output).ConfigureAwait(false);
                                  }
                                }
                                retval = true;
                            }
                            else
                            {
                                System.Console.WriteLine(String.Format("Error3033 - Could Not download file {0} - Response.StatusCode= {1} - Key={2}", destinationFileNameFull, response.StatusCode.ToString(), key));
                            }

                        }
                    }
                }

                // The checksum check runs only after a successful write, and only when the caller
                // passes a non-empty expected value.
                if ((retval == true) && (sha1Checksum != ""))
                {
                    CRFileIO crIO = new CRFileIO();
                    // The hash is computed through CRFileIO from the FilePathApp, not from the
                    // combined full path used for writing.
                    String download_sha1Checksum = crIO.SHA1CHecksum(destinationFileName);
                    if (sha1Checksum != download_sha1Checksum)
                    {
                        String log1 = String.Format("Error3039 - Could Not download file {0} - SHA1Checksums do not match expected '{1}' but found '{2}' ", destinationFileName.ToString(), sha1Checksum, download_sha1Checksum);
                        Global.Logger?.LogError(log1);
                        // Deleting the mismatched file is best effort; a failed delete is ignored
                        // and the method still returns false.
                        try
                        {
                            if (crIO.Exists(destinationFileName))
                            {
                                crIO.Delete(destinationFileName);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        retval = false;
                    }
                }
            }
            catch (Exception ex)
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Same contract as DownloadFileREST, but the path arrives as a string and the request goes
        /// through the S3GetRequest extension, which picks its sender by platform; the body is
        /// copied synchronously from the wrapped response stream.
        /// </summary>
        public async Task<bool> DownloadFileRESTOLD(ICRSessionCredentials crSessionCredentials, string key, string destinationFileName, string sha1Checksum)
        {
            bool retval = false;
            try
            {
                // The FilePathApp form is needed only for the CRFileIO checksum, exists and delete
                // calls below.
                FilePathApp destinationFileNameApp = new FilePathApp(destinationFileName);
                String destinationFileNameFull = System.IO.Path.Combine(Global.dataDirectory, CRPath.ToDeviceSpecificPath(destinationFileName));

                using (ICRHttpWebResponse response = await crSessionCredentials.S3GetRequest(key).ConfigureAwait(false))
                {
                    if (response != null)
                    {
                        if (response.StatusCode == HttpStatusCode.OK)
                        {
                            using (Stream output = File.OpenWrite(destinationFileNameFull))
                            {
                                using (Stream instream = response.GetResponseStream())
                                {
                                    instream.CopyTo(output);
                                    retval = true;
                                }
                            }
                        }
                        else
                        {
                            System.Console.WriteLine(String.Format("Error3033 - Could Not download file {0} - Response.StatusCode= {1} - Key={2}", destinationFileNameFull, response.StatusCode.ToString(),key));
                        }
                        response.Close();
                    }
                }

                if ((retval == true) && (sha1Checksum != ""))
                {
                    CRFileIO crIO = new CRFileIO();
                    String download_sha1Checksum = crIO.SHA1CHecksum(destinationFileNameApp);
                    if (sha1Checksum != download_sha1Checksum)
                    {
                        String log1 = String.Format("Error3039 - Could Not download file {0} - SHA1Checksums do not match expected '{1}' but found '{2}' ", destinationFileName, sha1Checksum, download_sha1Checksum);
                        Global.Logger?.LogError(log1);
                        try
                        {
                            if (crIO.Exists(destinationFileNameApp))
                            {
                                crIO.Delete(destinationFileNameApp);
                            }
                        }
                        catch (Exception)
                        {
                        }
                        retval = false;
                    }
                }
            }
            catch (Exception ex)
            {
                retval = false;
            }
            return retval;
        }

        /// <summary>
        /// Returns the object's Last-Modified time in UTC from a signed HEAD request. It returns
        /// DateTime.MinValue when the header is absent or the request fails, since S3HeadRequest
        /// yields null on any exception.
        /// </summary>
        public DateTime GetFileLastModifiedDate(ICRS3Client crS3Client, ICRSessionCredentials sessionCredentials, string key)
        {
            DateTime retval = DateTime.MinValue;
            string bucketName = sessionCredentials.BucketName;
            System.Console.WriteLine("GetFileLastModifiedDate " + bucketName + " " + key);
            // A using block on a null response is allowed by the language and simply skips
            // disposal.
            using (HttpWebResponse resp = CRS3Rest.S3HeadRequest(sessionCredentials, key))
            {
                if (resp != null)
                {
                    var last_modified = resp.Headers["Last-Modified"];
                    if (last_modified != null)
                    {
                        // Parsing the HTTP date as a DateTimeOffset with invariant culture and
                        // taking UtcDateTime gives a value whose Kind is Utc, whatever the
                        // device's time zone.
                        retval = DateTimeOffset.Parse(last_modified, CultureInfo.InvariantCulture).UtcDateTime;
                    }
                    resp.Close();
                }
            }
            return retval;
        }

        /// <summary>
        /// Same result as GetFileLastModifiedDate, but takes no client and prints the outcome after
        /// the request, including MinValue on failure.
        /// </summary>
        public DateTime GetFileLastModifiedDate2(ICRSessionCredentials crSessionCredentials, string key)
        {
            DateTime retval = DateTime.MinValue;
            string bucketName = crSessionCredentials.BucketName;
            using (HttpWebResponse resp = CRS3Rest.S3HeadRequest(crSessionCredentials, key))
            {
                if (resp != null)
                {
                    var last_modified = resp.Headers["Last-Modified"];
                    if (last_modified != null)
                    {
                        retval = DateTimeOffset.Parse(last_modified, CultureInfo.InvariantCulture).UtcDateTime;
                    }
                    resp.Close();
                }
            }
            System.Console.WriteLine(String.Format("GetFileLastModifiedDate2 {0} {1} - {2}", bucketName, key, retval));
            return retval;
        }

        /// <summary>
        /// The cast means only CRSessionCredentials are accepted; any other implementation throws
        /// InvalidCastException. The SDK client is bound to the US East 1 region.
        /// </summary>
        public ICRS3Client GetICRS3Client(ICRSessionCredentials crSessionCredentials)
        {
            AmazonS3Client s3Client = new AmazonS3Client(((CRSessionCredentials)crSessionCredentials).SessionAWSCredentials, RegionEndpoint.USEast1);
            return new CRS3Client(s3Client);
        }

        /// <summary>
        /// Stores the keys twice: as SDK SessionAWSCredentials for GetICRS3Client, and as raw
        /// strings that the REST helpers read to sign requests by hand.
        /// </summary>
        public ICRSessionCredentials CreateNewSessionCredentials(string accessKeyId, string secretAccessKey, string sessionToken, DateTime expiration, string bucketName, string s3FolderName)
        {
            return new CRSessionCredentials()
            {
                SessionAWSCredentials = new SessionAWSCredentials(accessKeyId, secretAccessKey, sessionToken),
                Expiration = expiration,
                BucketName = bucketName,
                S3FolderName = s3FolderName,
                AccessKeyID = accessKeyId,
                SecretAccessKey = secretAccessKey,
                SessionToken = sessionToken,
            };
        }

        /// <summary>
        /// The cache client gets the read credentials and an SDK client built from those same
        /// credentials, so both work on one session; the cast fails for any other credentials type.
        /// </summary>
        public IS3FileCacheClient GetS3FileCacheClient(ICRSessionCredentials icrSessionCredentials)
        {
            S3FileCacheClient crS3FileCacheClient = new S3FileCacheClient();
            CRSessionCredentials crSessionCredentials = (CRSessionCredentials)icrSessionCredentials;
            crS3FileCacheClient.fileCacheReadCredentials = crSessionCredentials;
            crS3FileCacheClient.s3Client = GetICRS3Client(crSessionCredentials);
            return crS3FileCacheClient;
        }

        /// <summary>
        /// Sets ServicePointManager's process-wide default connection limit to 10; a failure is
        /// logged with code ERR5544 and not rethrown.
        /// </summary>
        public void SetupConnectionLimits()
        {
            try
            {
                System.Net.ServicePointManager.DefaultConnectionLimit = 10;
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError("ERR5544 - " + ex.ToString());
            }
        }
    }


    /// <summary>
    /// Thin holder that lets an AmazonS3Client pass through the ICRS3Client interface;
    /// CRS3.DownloadFile casts back to this type to reach it.
    /// </summary>
    public class CRS3Client : ICRS3Client
    {
        public CRS3Client(AmazonS3Client amazonS3Client)
        {
            AmazonS3Client = amazonS3Client;
        }

        public AmazonS3Client AmazonS3Client { get; set; }
    }

    /// <summary>
    /// Extension methods on ICRSessionCredentials that sign and send S3 requests by hand. Each one
    /// repeats the same HMAC-SHA1 signing steps, changing only the verb.
    /// </summary>
    public static class CRS3Rest
    {
        /// <summary>
        /// Sends a signed HEAD for key and returns the raw response, or null on any exception.
        /// HttpWebRequest.GetResponse throws for error statuses such as 404, so callers see null
        /// rather than an error response. The caller owns the response and must dispose it.
        /// </summary>
        public static HttpWebResponse S3HeadRequest(this ICRSessionCredentials sessionCredentials, String key)
        {
            HttpWebResponse retval = null;
            try
            {
                String AWSAccessKey = sessionCredentials.AccessKeyID;
                String AWSSecretKey = sessionCredentials.SecretAccessKey;
                String BucketName = sessionCredentials.BucketName;

                DateTime now = DateTime.UtcNow;
                String dateString = now.ToString("ddd, dd MMM yyyy HH:mm:ss ", CultureInfo.CreateSpecificCulture("en-US")) + "GMT";
                String Resource = "/" + BucketName + "/" + key;
                String amzHeaders = "x-amz-security-token:" + sessionCredentials.SessionToken;
                String dateHeader = "x-amz-date:" + dateString ;
                // HEAD must be the verb both in the signed string and in s3Request.Method; if they
                // differ, the signature check fails.
                String StringToSign = "HEAD\n\n\n\n" + dateHeader + "\n" + amzHeaders + "\n" + Resource;

                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                HMACSHA1 signature = new HMACSHA1();
                signature.Key = encoding.GetBytes(AWSSecretKey);
                byte[] messageToSignBytes = encoding.GetBytes(StringToSign);
                string base64EncodedSignature = Convert.ToBase64String(signature.ComputeHash(messageToSignBytes));
                string Authorization = base64EncodedSignature;


                HttpWebRequest s3Request = (HttpWebRequest)WebRequest.Create(CRS3.ServiceURL + "/" + BucketName + "/" + key);
                s3Request.UserAgent = "dotnet";

                s3Request.Headers.Add("x-amz-security-token", sessionCredentials.SessionToken);
                s3Request.Headers.Add("X-Amz-Date", dateString);
                s3Request.Headers.Add("Authorization", "AWS " + AWSAccessKey + ":" + Authorization);
                s3Request.Method = "HEAD";
                retval = (HttpWebResponse)s3Request.GetResponse();

            }
            catch (Exception ex)
            {
            }
            return retval;
        }

        /// <summary>
        /// Dispatches on Global.platform: only the exact string iOS uses the HttpClient sender, and
        /// every other value uses HttpWebRequest. Both wrap the reply in ICRHttpWebResponse, so
        /// callers read either one the same way.
        /// </summary>
        public static async Task<ICRHttpWebResponse> S3GetRequest(this ICRSessionCredentials sessionCredentials, String key)
        {
            if (Global.platform == "iOS")
            {
                return await S3GetRequestNew(sessionCredentials, key).ConfigureAwait(false);
            }
            else
            {
                return await S3GetRequestOriginal(sessionCredentials, key).ConfigureAwait(false);
            }
        }

        /// <summary>
        /// HttpClient sender; on any exception the wrapper is built around a null response.
        /// </summary>
        private static async Task<ICRHttpWebResponse> S3GetRequestNew(this ICRSessionCredentials sessionCredentials, String key)
        {
            HttpResponseMessage retval = null;
            try
            {
                String AWSAccessKey = sessionCredentials.AccessKeyID;
                String AWSSecretKey = sessionCredentials.SecretAccessKey;
                String BucketName = sessionCredentials.BucketName;

                DateTime now = DateTime.UtcNow;
                String dateString = now.ToString("ddd, dd MMM yyyy HH:mm:ss ", CultureInfo.CreateSpecificCulture("en-US")) + "GMT";
                String Resource = "/" + BucketName + "/" + key;
                String amzHeaders = "x-amz-security-token:" + sessionCredentials.SessionToken;
                String dateHeader = "x-amz-date:" + dateString;
                String StringToSign = "GET\n\n\n\n" + dateHeader + "\n" + amzHeaders + "\n" + Resource;

                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                HMACSHA1 signature = new HMACSHA1();
                signature.Key = encoding.GetBytes(AWSSecretKey);
                byte[] messageToSignBytes = encoding.GetBytes(StringToSign);
                string base64EncodedSignature = Convert.ToBase64String(signature.ComputeHash(messageToSignBytes));
                string Authorization = base64EncodedSignature;
                string a = CRS3.ServiceURL + "/" + BucketName + "/" + key;
                // Disposing the HttpClient right after SendAsync leaves the response readable,
                // because the default completion option has already buffered its content.
                using (HttpClient httpClient = new HttpClient())
                {
                    HttpRequestMessage request = new HttpRequestMessage(HttpMethod.Get, a);
                    request.Headers.Add("User-Agent", "dotnet");
                    request.Headers.Add("x-amz-security-token", sessionCredentials.SessionToken);
                    request.Headers.Add("X-Amz-Date", dateString);
                    request.Headers.Add("Authorization", "AWS " + AWSAccessKey + ":" + Authorization);

                    retval = await httpClient.SendAsync(request).ConfigureAwait(false);
                }

            }
            catch (Exception ex)
            {
            }
            return new CRHttpResponseMessage(retval);
        }

        /// <summary>
        /// Contains no await, so it runs synchronously: GetResponse blocks and finishes before the
        /// task is returned. Error statuses throw inside GetResponse, and the method then returns a
        /// wrapper around null.
        /// </summary>
        private static async Task<ICRHttpWebResponse> S3GetRequestOriginal(this ICRSessionCredentials sessionCredentials, String key)
        {
            HttpWebResponse retval = null;
            try
            {
                String AWSAccessKey = sessionCredentials.AccessKeyID;
                String AWSSecretKey = sessionCredentials.SecretAccessKey;
                String BucketName = sessionCredentials.BucketName;

                DateTime now = DateTime.UtcNow;
                String dateString = now.ToString("ddd, dd MMM yyyy HH:mm:ss ", CultureInfo.CreateSpecificCulture("en-US")) + "GMT";
                String Resource = "/" + BucketName + "/" + key;
                String amzHeaders = "x-amz-security-token:" + sessionCredentials.SessionToken;
                String dateHeader = "x-amz-date:" + dateString;
                String StringToSign = "GET\n\n\n\n" + dateHeader + "\n" + amzHeaders + "\n" + Resource;

                System.Text.UTF8Encoding encoding = new System.Text.UTF8Encoding();
                HMACSHA1 signature = new HMACSHA1();
                signature.Key = encoding.GetBytes(AWSSecretKey);
                byte[] messageToSignBytes = encoding.GetBytes(StringToSign);
                string base64EncodedSignature = Convert.ToBase64String(signature.ComputeHash(messageToSignBytes));
                string Authorization = base64EncodedSignature;


                HttpWebRequest s3Request = (HttpWebRequest)WebRequest.Create(CRS3.ServiceURL + "/" + BucketName + "/" + key);
                s3Request.UserAgent = "dotnet";

                s3Request.Headers.Add("x-amz-security-token", sessionCredentials.SessionToken);
                s3Request.Headers.Add("X-Amz-Date", dateString);
                s3Request.Headers.Add("Authorization", "AWS " + AWSAccessKey + ":" + Authorization);
                s3Request.Method = "GET";
                retval = (HttpWebResponse)s3Request.GetResponse();

            }
            catch (Exception ex)
            {
            }
            return new CRHttpWebResponse(retval);
        }
    }
}
