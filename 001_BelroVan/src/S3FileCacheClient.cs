/*
 * Pairs an S3 client with the file cache's read credentials, as two plain settable properties.
 */
using RenraTec.FileSync;
using RenraTec.S3;

namespace BelroVan
{
    public class S3FileCacheClient : IS3FileCacheClient
    {
        public ICRSessionCredentials fileCacheReadCredentials { get; set; }

        public ICRS3Client s3Client { get; set; }

        public S3FileCacheClient()
        {
        }
    }
}
