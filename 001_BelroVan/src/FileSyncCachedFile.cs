/*
 * Wraps a FileSyncCachedFileDB row keyed by SHA-1 checksum, keeping a cached file's size and its
 * upload, download and directory-copy state as boolean flags. An object is built empty, from a row
 * already loaded (treated as stored), or by looking up a checksum. Flag changes stay on the row
 * object until Save or a FastInsert call runs SaveQuery. SaveQuery updates when a row with the
 * same checksum exists and inserts otherwise, logging any failure and rethrowing it. TableName and
 * the CompareTo overloads support sorting among batch-updated rows.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;

namespace BelroVan
{
    public class FileSyncCachedFile : IFileSyncCachedFile, IBaseRow_FastUpdate, IBaseRow_FastUpdate3
    {
        /// <summary>
        /// Backing row for every property. It holds the checksum key that Delete and SaveQuery use.
        /// </summary>
        FileSyncCachedFileDB fileSyncCachedFileDB = null;
        private bool _ExistsInDatabase;
        private CRDataContext dataContext;

        public Guid UniqueRowID
        {
            get { return _UniqueRowID; }
        }
        /// <summary>
        /// Made once per instance and never stored, so it tells objects apart rather than database
        /// rows.
        /// </summary>
        private Guid _UniqueRowID = Guid.NewGuid();

        public FileSyncCachedFile(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            this.fileSyncCachedFileDB = new FileSyncCachedFileDB();
        }

        /// <summary>
        /// The caller must pass a row that came from the database, because it is marked as stored
        /// without a check.
        /// </summary>
        public FileSyncCachedFile(CRDataContext dataContext, FileSyncCachedFileDB fileSyncCachedFileDB)
        {
            this.dataContext = dataContext;
            this.fileSyncCachedFileDB = fileSyncCachedFileDB;
            _ExistsInDatabase = true;

        }

        /// <summary>
        /// The checksum is the lookup key. If zero or several rows match, the object gets a new
        /// unsaved row that carries this checksum.
        /// </summary>
        public FileSyncCachedFile(CRDataContext dataContext, string sha1Checksum)
        {
            this.dataContext = dataContext;

            var flds = dataContext.FileSyncDatabase.getCon().Query<FileSyncCachedFileDB>("select * from FileSyncCachedFileDB where sha1Checksum=?", sha1Checksum);

            if (flds.Count() == 1)
            {
                fileSyncCachedFileDB = flds[0];
                _ExistsInDatabase = true;
            }
            else
            {
                fileSyncCachedFileDB = new FileSyncCachedFileDB();
                fileSyncCachedFileDB.sha1Checksum = sha1Checksum;
                _ExistsInDatabase = false;
            }
        }


        /// <summary>
        /// Each flag is set on its own, and setting one never clears another, so callers must keep
        /// pairs such as Downloading and Downloaded consistent.
        /// </summary>
        public bool Downloaded { get { return fileSyncCachedFileDB.downloaded; } set { fileSyncCachedFileDB.downloaded = value; } }
        public bool DownloadError { get { return fileSyncCachedFileDB.downloadError; } set { fileSyncCachedFileDB.downloadError = value; } }
        public bool Downloading { get { return fileSyncCachedFileDB.downloading; } set { fileSyncCachedFileDB.downloading = value; } }
        public bool ExistsInDatabase { get { return _ExistsInDatabase; } set => _ExistsInDatabase = value; }
        public long FileSize { get { return fileSyncCachedFileDB.fileSize; } set { fileSyncCachedFileDB.fileSize = value; } }
        public bool NeedsUploaded { get { return fileSyncCachedFileDB.needsUploaded; } set { fileSyncCachedFileDB.needsUploaded = value; } }
        public string SHA1Checksum { get { return fileSyncCachedFileDB.sha1Checksum; } set { fileSyncCachedFileDB.sha1Checksum = value; } }
        public bool Uploaded { get { return fileSyncCachedFileDB.uploaded; } set { fileSyncCachedFileDB.uploaded = value; } }
        public bool UploadError { get { return fileSyncCachedFileDB.uploadError; } set { fileSyncCachedFileDB.uploadError = value; } }
        public bool Uploading { get { return fileSyncCachedFileDB.uploading; } set { fileSyncCachedFileDB.uploading = value; } }
        public bool NeedsCopiedToDirectories { get { return fileSyncCachedFileDB.needsCopiedToDirectories; } set { fileSyncCachedFileDB.needsCopiedToDirectories = value; } }
        public bool NeedsCopiedFromDirectories { get { return fileSyncCachedFileDB.needsCopiedFromDirectories; } set { fileSyncCachedFileDB.needsCopiedFromDirectories = value; } }
        public bool CopyingToDirectories { get { return fileSyncCachedFileDB.copyingToDirectories; } set { fileSyncCachedFileDB.copyingToDirectories = value; } }
        public bool CopyingFromDirectories { get { return fileSyncCachedFileDB.copyingFromDirectories; } set { fileSyncCachedFileDB.copyingFromDirectories = value; } }
        public bool CopyToDirectoriesError { get { return fileSyncCachedFileDB.copyToDirectoriesError; } set { fileSyncCachedFileDB.copyToDirectoriesError = value; } }
        public bool CopyFromDirectoriesError { get { return fileSyncCachedFileDB.copyFromDirectoriesError; } set { fileSyncCachedFileDB.copyFromDirectoriesError = value; } }
        /// <summary>
        /// Deletes every row with this checksum, then marks the object as not stored.
        /// </summary>
        public async Task Delete()
        {
            dataContext.FileSyncDatabase.getCon().Query<FileSyncCachedFileDB>("delete from FileSyncCachedFileDB where sha1Checksum=?", fileSyncCachedFileDB.sha1Checksum);
            _ExistsInDatabase = false;
        }

        public async Task Save()
        {
            SaveQuery();
        }


        /// <summary>
        /// Updates or inserts keyed on sha1Checksum: the SELECT decides, and an insert happens only
        /// when no row has this checksum.
        /// </summary>
        private void SaveQuery()
        {
            try
            {

                DatabaseWrapper dbWrapper = dataContext.FileSyncDatabase.getCon();

                bool updated = false;
                var flds = dbWrapper.Query<FileSyncCachedFileDB>("select * from FileSyncCachedFileDB where sha1Checksum=?", fileSyncCachedFileDB.sha1Checksum);

                if (flds != null && flds.Count > 0)
                {
                    // Passing the runtime type tells the wrapper which table mapping to use for
                    // this row object.
                    dbWrapper.Update(fileSyncCachedFileDB, fileSyncCachedFileDB.GetType());
                    updated = true;
                }

                if (!updated)
                {
                    dbWrapper.Insert(fileSyncCachedFileDB, fileSyncCachedFileDB.GetType());
                }
                // Set only after the write succeeds. A failure skips it, leaving the earlier
                // value.
                _ExistsInDatabase = true;
            }
            catch (Exception ex)
            {
                // The null-conditional skips logging when Global.Logger is null. The exception is
                // still rethrown, so Save and the FastInsert calls see the failure.
                Global.Logger?.LogError("ERR55556 - File Sync Cached File - " + ex.ToString());
                throw ex;
            }
        }

        /// <summary>
        /// Both fast-insert entry points ignore their arguments and do a single-row select and
        /// write through SaveQuery.
        /// </summary>
        public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
        {
            SaveQuery();
        }

        public void FastInsert3(ICommandWrapper commandWrapper, bool CreateParameters)
        {
            SaveQuery();
        }

        public string TableName
        {
            get { return "FileSyncCachedFileDB"; }
        }

        /// <summary>
        /// Only the table name is compared, so all cached-file rows compare as equal and group
        /// together when sorted.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {
            return StringLogicalComparer.Compare(TableName, baserow2.TableName);
        }

        public int CompareTo(IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(TableName, baserow2.TableName);
        }
    }
}
