namespace RenraTec.S3
{
    // Provides a mechanism to access AWS S3 using different methods
    public interface ICRS3
    {
        // should not be used with default Xamarin implementation because timeout not implemented
        bool DownloadFile(ICRS3Client crS3Client, string bucketName, string key, string destinationFileName);

        // use as an alternative to Xamarian's DefaultClient.
        // We use our <see cref="RenraTec.FileSync.ICRSessionCredentials"/> for our sessionCredentials.
        // This is a REST api call doing GetObject command of the API
        System.Threading.Tasks.Task<bool> DownloadFileREST(RenraTec.FileSync.ICRSessionCredentials crSessionCredentials, string key, RenraTec.Models.FilePathApp destinationFileName, string sha1Checksum);

        /// <summary>
        /// Call this before transfers so that several can run at once.
        /// </summary>
        void SetupConnectionLimits();

        // this is a REST api call doing HeadObject command of the API
        System.DateTime GetFileLastModifiedDate2(RenraTec.FileSync.ICRSessionCredentials crSessionCredentials, string key);

        // creates our implementation of the Xamarin AmazonS3Client interface
        ICRS3Client GetICRS3Client(RenraTec.FileSync.ICRSessionCredentials crSessionCredentials);
        /// <summary>
        /// The credentials are tied to one bucket and folder, and they expire at the time given.
        /// </summary>
        RenraTec.FileSync.ICRSessionCredentials CreateNewSessionCredentials(string accessKeyId, string secretAccessKey, string sessionToken, System.DateTime expiration, string bucketName, string s3FolderName);
    }
}
