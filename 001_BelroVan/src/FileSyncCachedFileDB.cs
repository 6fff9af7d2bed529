/*
 * Tracks the transfer state of one cached file content, keyed by its SHA-1 checksum so that each
 * distinct content has one row. Its flags record, for uploading, downloading and copying to or
 * from directories, whether the step is pending, running, finished or failed. The constructor sets
 * every flag false and fileSize to zero, and leaves the checksum empty for the caller to fill.
 */
using SQLite;

namespace BelroVan
{
    public class FileSyncCachedFileDB
    {
        /*this class for create default data and storage data FileSyncCachedFileDB sql lite table*/

        [PrimaryKey]
        public string sha1Checksum { get; set; }
        public  bool downloaded { get; set; }
        public bool downloadError { get; set; }
        public bool downloading { get; set; }        
        public long fileSize { get; set; }
        /// <summary>
        /// Uploads have needs, running, done and error flags, while downloads have no needs flag.
        /// </summary>
        public bool needsUploaded { get; set; }
        public bool uploaded { get; set; }
        public bool uploadError { get; set; }
        public bool uploading { get; set; }
        public bool needsCopiedToDirectories { get; set; }
        public bool needsCopiedFromDirectories { get; set; }
        public bool copyingToDirectories { get; set; }
        public bool copyingFromDirectories { get; set; }
        public bool copyToDirectoriesError { get; set; }
        public bool copyFromDirectoriesError { get; set; }

        /*public constructor*/
		//creating default data
        
        public FileSyncCachedFileDB()
        {
            sha1Checksum = "";
            downloaded = false;
            downloadError = false;
            downloading = false;
            fileSize = 0;
            needsUploaded = false;
            uploaded = false;
            uploadError = false;
            uploading = false;
            needsCopiedToDirectories = false;
            needsCopiedFromDirectories = false;
            copyingToDirectories = false;
            copyingFromDirectories = false;
            copyToDirectoriesError = false;
            copyFromDirectoriesError = false;

        }
		
    }
}
