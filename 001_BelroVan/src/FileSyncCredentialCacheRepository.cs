/*
 * Creates and loads FileSyncCredentialCache objects and turns a saved cache entry into live
 * session credentials. That includes an AWS SessionAWSCredentials built from the stored key ID,
 * secret key and session token. The bucket-read and file-cache-read conversions have identical
 * bodies.
 */
using RenraTec;
using System;
using RenraTec.FileSync;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using Amazon.Runtime;

namespace BelroVan
{
    public class FileSyncCredentialCacheRepository : IFileSyncCredentialCacheRepository
    {
        private CRDataContext dataContext;
        public FileSyncCredentialCacheRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }

        public IFileSyncCredentialCache CreateNew()
        {
            return new FileSyncCredentialCache(dataContext);
        }

        /// <summary>
        /// Copies each field across. Expiration is treated as ticks, so 0 gives DateTime.MinValue
        /// and a value outside the DateTime range throws ArgumentOutOfRangeException. The AWS
        /// credentials are built from the values just copied.
        /// </summary>
        public ICRSessionCredentials getBucketReadCredentialsFromSaved(IFileSyncCredentialCache cached)
        {
            CRSessionCredentials sessionCreds = new CRSessionCredentials();
            sessionCreds.AccessKeyID = cached.AccessKeyID;
            sessionCreds.BucketName = cached.BucketName;
            sessionCreds.Expiration = new DateTime(cached.Expiration);
            sessionCreds.S3FolderName = cached.S3FolderName;
            sessionCreds.SecretAccessKey = cached.SecretAccessKey;
            sessionCreds.SessionToken = cached.SessionToken;
            sessionCreds.SessionAWSCredentials = new Amazon.Runtime.SessionAWSCredentials(sessionCreds.AccessKeyID, sessionCreds.SecretAccessKey, sessionCreds.SessionToken);
            return sessionCreds;
        }

        /// <summary>
        /// Never returns null: an unknown topic gives a new unsaved cache object for that topic.
        /// </summary>
        public async Task<IFileSyncCredentialCache> GetByID(Guid id)
        {
            return new FileSyncCredentialCache(dataContext, id);
        }

        /// <summary>
        /// Same mapping as getBucketReadCredentialsFromSaved, field for field.
        /// </summary>
        public ICRSessionCredentials getFileCacheReadCredentialsFromSaved(IFileSyncCredentialCache cached)
        {
            CRSessionCredentials sessionCreds = new CRSessionCredentials();
            sessionCreds.AccessKeyID = cached.AccessKeyID;
            sessionCreds.BucketName = cached.BucketName;
            sessionCreds.Expiration = new DateTime(cached.Expiration);
            sessionCreds.S3FolderName = cached.S3FolderName;
            sessionCreds.SecretAccessKey = cached.SecretAccessKey;
            sessionCreds.SessionToken = cached.SessionToken;
            sessionCreds.SessionAWSCredentials = new Amazon.Runtime.SessionAWSCredentials(sessionCreds.AccessKeyID, sessionCreds.SecretAccessKey, sessionCreds.SessionToken);
            return sessionCreds;
        }
    }
}
