/*
 * Queries and bulk-updates the file-sync cache tables that drive download and upload work. Rows in
 * fileSyncCachedFileDB carry in-progress, needs-work and error flags. The two GetFilesTo methods
 * pick idle rows that still need work, the SetAll…Errored2 methods turn rows left in progress into
 * errored rows, and the Reset methods clear error flags so rows can be picked again. Two further
 * queries list the FileSyncFileDB entries that share a cached file's SHA-1 checksum, split by
 * whether they are downloaded.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using RenraTec;
using RenraTec.FileSync;
using RenraTec.Models.FileSync;
using RenraTec.Models;

namespace BelroVan
{
    public class FileSyncCachedFileRepository : IFileSyncCachedFileRepository
    {
        private CRDataContext dataContext;
        public FileSyncCachedFileRepository(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
        }
        public IFileSyncCachedFile CreateNew()
        {
            return new FileSyncCachedFile(dataContext);
        }
        /// <summary>
        /// The argument is bound to the sha1Checksum column, so it is matched as checksum text. The
        /// first matching row is wrapped, and no match returns null.
        /// </summary>
        public async Task<IFileSyncCachedFile> GetByFileName(string FileName)
        {

            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            string query = "SELECT * FROM FileSyncCachedFileDB WHERE sha1Checksum=?";

            //get all data where sha1checksum = sha1Checksum
            List<FileSyncCachedFileDB> cachedFileDB = sqlConnection.Query<FileSyncCachedFileDB>(query, FileName);

            if (cachedFileDB != null && cachedFileDB.Count > 0)
                return new FileSyncCachedFile(dataContext, cachedFileDB[0]);
            else
                return null;
        }

        public async Task<List<IFileSyncCachedFile>> GetFilesToDownload(int MaxFiles)
        {
            List<IFileSyncCachedFile> output = new List<IFileSyncCachedFile>();
            List<FileSyncCachedFileDB> cachedFilesDB = new List<FileSyncCachedFileDB>();
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            try
            {
                string query;
                // A row qualifies only when it is neither downloading nor copying to directories,
                // still needs downloading or copying out, and has neither error flag set. For
                // example, downloaded=1 with needsCopiedToDirectories=1 and both errors 0 still
                // qualifies. In SQLite a MaxFiles of 0 returns nothing and a negative value
                // removes the limit.
                query = "SELECT * FROM fileSyncCachedFileDB WHERE downloading=0 and copyingToDirectories=0 and (downloaded=0 or needsCopiedToDirectories=1) and downloadError=0 and copyToDirectoriesError=0 LIMIT ?";
                cachedFilesDB = sqlConnection.Query<FileSyncCachedFileDB>(query, MaxFiles);

                foreach (FileSyncCachedFileDB fileSyncCachedFileDB in cachedFilesDB)
                {
                    output.Add(new FileSyncCachedFile(dataContext, fileSyncCachedFileDB));
                }

            }
            catch (Exception ex)
            {
                // Errors are logged rather than thrown. The method then returns whatever was
                // wrapped before the failure, which may be an empty list.
                dataContext.Logger.Error("FileSyncCachedFileRepository - GetFilesToDownload - " + ex.ToString());
            }
            return output;
        }

        public async Task<List<IFileSyncCachedFile>> GetFilesToUpload(int MaxFiles)
        {
            List<IFileSyncCachedFile> output = new List<IFileSyncCachedFile>();
            List<FileSyncCachedFileDB> cachedFilesDB = new List<FileSyncCachedFileDB>();
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            try
            {
                string query;
                // A row qualifies when neither uploading nor copyingFromDirectories is set and it
                // needs uploading or copying in from directories. LIMIT caps the batch at
                // MaxFiles.
                query = "SELECT * FROM fileSyncCachedFileDB WHERE uploading=0 and copyingFromDirectories=0 and (needsUploaded=1 or needsCopiedFromDirectories=1) LIMIT ?";
                cachedFilesDB = sqlConnection.Query<FileSyncCachedFileDB>(query, MaxFiles);

                foreach (FileSyncCachedFileDB fileSyncCachedFileDB in cachedFilesDB)
                {
                    output.Add(new FileSyncCachedFile(dataContext, fileSyncCachedFileDB));
                }

            }
            catch (Exception ex)
            {
                // As in GetFilesToDownload, a failure only reaches the log, and the partial or
                // empty list is returned.
                dataContext.Logger.Error("FileSyncCachedFileRepository - GetFilesToUpload - " + ex.ToString());
            }
            return output;
        }

        public async Task<List<IFileSyncFile>> GetFileSyncFilesNotDownloaded(IFileSyncCachedFile fileSyncCachedFile)
        {
            try
            {
                List<IFileSyncFile> output = new List<IFileSyncFile>();
                DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
                List<FileSyncFileDB> fileSyncFileDBList = new List<FileSyncFileDB>();

                // An empty checksum skips the query entirely and returns an empty list.
                if (fileSyncCachedFile.SHA1Checksum != "")
                {
                    string sha1checksum = fileSyncCachedFile.SHA1Checksum;
                    // Matches files with this checksum that are not yet downloaded, have sync
                    // enabled and have either download flag set. autoDownload and manualDownload
                    // are tested directly as truth values.
                    string query = "SELECT * FROM FileSyncFileDB WHERE sha1Checksum=? and downloaded = 0 and syncEnabled=1 and (autoDownload or manualDownload)";
                    foreach (FileSyncFileDB fileDB in sqlConnection.Query<FileSyncFileDB>(query, sha1checksum))
                    {
                        output.Add(new FileSyncFile(dataContext, fileDB));
                    }
                }

                return output;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<List<IFileSyncFile>> GetFileSyncFilesDownloaded(IFileSyncCachedFile fileSyncCachedFile)
        {
            try
            {
                List<IFileSyncFile> output = new List<IFileSyncFile>();
                DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
                List<FileSyncFileDB> fileSyncFileDBList = new List<FileSyncFileDB>();

                if (fileSyncCachedFile.SHA1Checksum != "")
                {
                    string sha1checksum = fileSyncCachedFile.SHA1Checksum;
                    // Unlike the not-downloaded query, this one has no syncEnabled or
                    // download-flag filter, so every downloaded file with the checksum is
                    // returned.
                    string query = "SELECT * FROM FileSyncFileDB WHERE sha1Checksum=? and downloaded = 1";
                    foreach (FileSyncFileDB fileDB in sqlConnection.Query<FileSyncFileDB>(query, sha1checksum))
                    {
                        output.Add(new FileSyncFile(dataContext, fileDB));
                    }
                }

                return output;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }


        /// <summary>
        /// Marks each row left mid-download or mid-copy-to-directories as errored and clears its
        /// in-progress flag. GetFilesToDownload then skips those rows until ResetDownloadErrors
        /// runs. The two UPDATEs run as separate statements.
        /// </summary>
        public async Task SetAllDownloadingFilesToErrored2()
        {
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            string query = "UPDATE fileSyncCachedFileDB SET downloadError=1, downloading=0 WHERE downloading=1;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);

            query = "UPDATE fileSyncCachedFileDB SET copyToDirectoriesError=1, copyingToDirectories=0 WHERE copyingToDirectories=1;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);
        }

        /// <summary>
        /// Upload counterpart: rows left uploading get uploadError set, and rows left copying from
        /// directories get copyFromDirectoriesError set. In both cases the in-progress flag is
        /// cleared.
        /// </summary>
        public async Task SetAllUploadingFilesToErrored2()
        {
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            string query = "UPDATE fileSyncCachedFileDB SET uploadError=1, uploading=0 WHERE uploading=1;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);

            query = "UPDATE fileSyncCachedFileDB SET copyFromDirectoriesError=1, copyingFromDirectories=0 WHERE copyingFromDirectories=1;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);

        }

        /// <summary>
        /// Delegates the lookup to the FileSyncCachedFile constructor that takes a checksum string.
        /// </summary>
        public async Task<IFileSyncCachedFile> GetBySha1Checksum(string sha1Checksum)
        {
            return new FileSyncCachedFile(dataContext, sha1Checksum);

        }

        /// <summary>
        /// Empties the cached-file table only, and FileSyncFileDB rows are untouched.
        /// </summary>
        public async Task DeleteAll()
        {
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            string query = "DELETE FROM fileSyncCachedFileDB;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);

        }

        /// <summary>
        /// Clears both download-side error flags. Those rows can then satisfy the
        /// GetFilesToDownload filter again, as long as they still need work and are not in
        /// progress.
        /// </summary>
        public async Task ResetDownloadErrors()
        {
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            string query;
            query = "UPDATE fileSyncCachedFileDB SET downloadError=0 WHERE downloadError=1;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);

            query = "UPDATE fileSyncCachedFileDB SET copyToDirectoriesError=0 WHERE copyToDirectoriesError=1;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);

        }

        /// <summary>
        /// Clears uploadError and uploading on errored rows. copyFromDirectoriesError is left as it
        /// is.
        /// </summary>
        public async Task ResetUploadErrors()
        {
            DatabaseWrapper sqlConnection = dataContext.FileSyncDatabase.getCon();
            string query = "UPDATE fileSyncCachedFileDB SET uploadError=0, uploading=0 WHERE uploadError=1;";
            sqlConnection.Query<FileSyncCachedFileDB>(query);
        }
    }
}
