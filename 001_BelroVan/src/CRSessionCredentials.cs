/*
 * Holds temporary AWS session credentials for S3 access, together with the bucket and folder they
 * apply to and their expiration time, as plain settable properties with no checks.
 */
using System;
using Amazon.Runtime;
using RenraTec.FileSync;

namespace BelroVan
{
    public class CRSessionCredentials : ICRSessionCredentials
    {
        public SessionAWSCredentials SessionAWSCredentials { get; set; }
        public DateTime Expiration { get; set; }
        public string BucketName { get; set; }
        public string S3FolderName { get; set; }
        public string AccessKeyID { get; set; }
        public string SecretAccessKey { get; set; }
        public string SessionToken { get; set; }

        public CRSessionCredentials()
        {
        }
    }
}
