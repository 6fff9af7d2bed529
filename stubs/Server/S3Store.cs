// Stands in for the back end's side of S3: it hands out signed addresses on the S3 service the run points
// it at (moto_server on 127.0.0.1) and asks that service whether an object is there.
using System;
using System.Net;
using System.Threading.Tasks;
using Amazon.Runtime;
using Amazon.S3;
using Amazon.S3.Model;

namespace Server
{
    public sealed class S3Store
    {
        readonly AmazonS3Client client;
        readonly bool http;
        Task ready;
        public string Bucket { get; }

        public S3Store(string serviceURL, string bucket)
        {
            Bucket = bucket;
            http = serviceURL.StartsWith("http:", StringComparison.OrdinalIgnoreCase);
            client = new AmazonS3Client(new BasicAWSCredentials("server", "server"), new AmazonS3Config() { ServiceURL = serviceURL, ForcePathStyle = true, UseHttp = http });
        }

        /// <summary>
        /// The bucket is made on first use, so the S3 service may start after this server.
        /// </summary>
        Task Ready()
        {
            lock (client)
            {
                if (ready == null || ready.IsFaulted)
                {
                    ready = MakeBucket();
                }
                return ready;
            }
        }

        async Task MakeBucket()
        {
            try
            {
                await client.PutBucketAsync(new PutBucketRequest() { BucketName = Bucket });
            }
            catch (AmazonS3Exception ex) when (ex.ErrorCode == "BucketAlreadyOwnedByYou" || ex.ErrorCode == "BucketAlreadyExists")
            {
            }
        }

        string Sign(string key, HttpVerb verb)
        {
            Ready().GetAwaiter().GetResult();
            return client.GetPreSignedURL(new GetPreSignedUrlRequest()
            {
                BucketName = Bucket, Key = key, Verb = verb, Expires = DateTime.UtcNow.AddHours(2), Protocol = http ? Protocol.HTTP : Protocol.HTTPS
            });
        }

        public string PutURL(string key) => Sign(key, HttpVerb.PUT);

        public string GetURL(string key) => Sign(key, HttpVerb.GET);

        public async Task<bool> Exists(string key)
        {
            await Ready();
            try
            {
                await client.GetObjectMetadataAsync(Bucket, key);
                return true;
            }
            catch (AmazonS3Exception ex) when (ex.StatusCode == HttpStatusCode.NotFound)
            {
                return false;
            }
        }

        public async Task Put(string key, byte[] bytes)
        {
            await Ready();
            await client.PutObjectAsync(new PutObjectRequest() { BucketName = Bucket, Key = key, InputStream = new System.IO.MemoryStream(bytes) });
        }
    }
}
