/*
 * Describes a reply carrying temporary cache credentials and a storage location, plus a plain
 * result wrapper. Under OptIn, Json.NET reads Success, AccessKeyId, SecretAccessKey, SessionToken,
 * Expiration, BucketName and S3FolderName, and each string starts empty.
 * GetFileSyncCacheTempCredentialsResult holds that reply in Result next to Errors and
 * ErrorMessage.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSyncGetFileSyncCacheTempCredentialsResult_V1
    {
        [JsonProperty]
        public bool Success
        {
            get { return _Success; }
            set { _Success = value; }
        }
        private bool _Success;

        [JsonProperty]
        public string AccessKeyId
        {
            get { return _AccessKeyId; }
            set { _AccessKeyId = value; }
        }
        private string _AccessKeyId = "";

        [JsonProperty]
        public string SecretAccessKey
        {
            get { return _SecretAccessKey; }
            set { _SecretAccessKey = value; }
        }
        private string _SecretAccessKey = "";

        [JsonProperty]
        public string SessionToken
        {
            get { return _SessionToken; }
            set { _SessionToken = value; }
        }
        private string _SessionToken = "";

        [JsonProperty]
        public DateTime Expiration
        {
            get { return _Expiration; }
            set { _Expiration = value; }
        }
        /// <summary>
        /// Defaults to the UTC time the object was built, so a reply whose JSON lacks Expiration
        /// looks due at once. The value is not refreshed afterwards.
        /// </summary>
        private DateTime _Expiration = DateTime.UtcNow;

        [JsonProperty]
        public string BucketName
        {
            get { return _BucketName; }
            set { _BucketName = value; }
        }
        private string _BucketName = "";

        [JsonProperty]
        public string S3FolderName
        {
            get { return _S3FolderName; }
            set { _S3FolderName = value; }
        }
        private string _S3FolderName = "";

    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncCacheTempCredentialsResult
    {
        /// <summary>
        /// Null until assigned, since this class-typed field has no initializer.
        /// </summary>
        public FileSyncGetFileSyncCacheTempCredentialsResult_V1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }
}
