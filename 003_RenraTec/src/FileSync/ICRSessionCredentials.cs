/*
 * Declares session credentials: key ID, secret, session token and expiration time, plus the bucket
 * and folder names they go with.
 */
using System;

namespace RenraTec.FileSync
{
    public interface ICRSessionCredentials
    {
        string AccessKeyID { get; set; }
        string BucketName { get; set; }
        DateTime Expiration { get; set; }
        string S3FolderName { get; set; }
        string SecretAccessKey { get; set; }
        string SessionToken { get; set; }
    }
}
