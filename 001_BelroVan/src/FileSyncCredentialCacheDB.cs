using System;
using SQLite;

namespace BelroVan
{
    /// <summary>
    /// Cached credentials per topic, keyed by topicID.
    /// </summary>
    public class FileSyncCredentialCacheDB
    {
        /*this class for create default data and storage data FileSyncCredentialCacheDB sql lite table*/ 

        [PrimaryKey]
        public string topicID { get; set; }
        public string accessKeyID { get; set; }
        public string secretAccessKey { get; set; }
        public string sessionToken { get; set; }
        public string bucketName { get; set; }
        public string s3FolderName { get; set; }
        public long expiration { get; set; }

        /*public constructor*/ 
		//for creating defaul value
        public FileSyncCredentialCacheDB()
        {
            topicID = System.Guid.NewGuid().ToString();
            accessKeyID = "";
            secretAccessKey = "";
            sessionToken = "";
            bucketName = "";
            s3FolderName = "";
            // An expiration of 0 is the default for a cache entry that has not been filled in.
            expiration = 0;
    }
		
    }
}
