namespace RenraTec.S3
{
    // object that holds our file cache Amazon S3 implementation of the AWS s3Client 
    public interface IS3FileCacheClient
    {
        /// <summary>
        /// Read credentials for the file cache, paired with the client that uses them.
        /// </summary>
        RenraTec.FileSync.ICRSessionCredentials fileCacheReadCredentials { get; set; }
        /// <summary>
        /// The client used for file cache access.
        /// </summary>
        ICRS3Client s3Client { get; set; }
    }
}
