/*
 * Declares a cached credential row for one topic ID, holding an access key, a secret, a session
 * token, a bucket, an S3 folder and a long Expiration. Its repository rebuilds
 * ICRSessionCredentials from a saved row for either file-cache reads or bucket reads.
 * ExistsInDatabase has no setter here.
 */
using System;
using System.Threading.Tasks;
using RenraTec.FileSync;

namespace RenraTec.Models.FileSync
{
    public interface IFileSyncCredentialCache
    {
        Guid TopicID { get; set; }
        string AccessKeyID { get; set; }
        string SecretAccessKey { get; set; }
        string SessionToken { get; set; }
        string BucketName { get; set; }
        string S3FolderName { get; set; }
        long Expiration { get; set; }

        Task Save();
        Task Delete();

        Boolean ExistsInDatabase { get; }
    }

    public interface IFileSyncCredentialCacheRepository
    {
        Task<IFileSyncCredentialCache> GetByID                  (Guid id);
        IFileSyncCredentialCache CreateNew                      ();
        ICRSessionCredentials getFileCacheReadCredentialsFromSaved  (IFileSyncCredentialCache cached);
        ICRSessionCredentials getBucketReadCredentialsFromSaved (IFileSyncCredentialCache cached);
    }
}
