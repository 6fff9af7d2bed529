/*
 * Wraps one FileSyncFileDB row from the file sync database in an object that exposes its columns
 * as typed properties and can store, delete and re-read itself. Guid columns are stored as strings
 * and parsed on every get, and path columns are rebuilt as FilePathApp values from their stored
 * strings. The constructors start a blank row, adopt a row a caller has already read, or look one
 * up by ID, and each sets ExistsInDatabase to match. Save, Delete and Reload all find the row by
 * fileSyncFileID through the data context's connection, so that value decides which database row
 * they act on.
 */
using System;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;

namespace BelroVan
{
    public class FileSyncFile: IFileSyncFile
    {
        /// <summary>
        /// Source of the connection for every query here; the same context is handed out through
        /// CRDataContext.
        /// </summary>
        private CRDataContext dataContext;
        /// <summary>
        /// The wrapped row: every property reads and writes it directly, and Reload replaces it
        /// with a freshly read instance.
        /// </summary>
        private FileSyncFileDB fileSyncFileDB;
        /// <summary>
        /// Created once per wrapper and never written to the row, so two wrappers over the same
        /// database row report different UniqueRowID values.
        /// </summary>
        private Guid _UniqueRowID = Guid.NewGuid();
        /// <summary>
        /// Reported through ExistsInDatabase and updated by the constructors, Save, Delete and
        /// Reload; Save itself does not read it before choosing between insert and update.
        /// </summary>
        private bool _ExistsInDatabase;
        public Guid UniqueRowID => _UniqueRowID;

        public ICRDataContext CRDataContext => this.dataContext;


        /// <summary>
        /// Starts a row that is not yet stored, so ExistsInDatabase stays false until Save runs.
        /// Save matches on fileSyncFileID, so that value decides whether the row is inserted or an
        /// existing one is overwritten.
        /// </summary>
        public FileSyncFile(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            this.fileSyncFileDB = new FileSyncFileDB();
        }

        /// <summary>
        /// Adopts a row that has already been read, as the repositories do for each query result,
        /// and marks it as stored without querying again.
        /// </summary>
        public FileSyncFile(CRDataContext dataContext, FileSyncFileDB fileSyncFileDB)
        {
            this.dataContext = dataContext;
            this.fileSyncFileDB = fileSyncFileDB;
            this._ExistsInDatabase = true;
        }

        /// <summary>
        /// Looks the row up by this ID. Exactly one match is adopted; no match, or more than one,
        /// leaves a blank row that carries only the ID, with ExistsInDatabase false, so a later
        /// Save inserts it.
        /// </summary>
        public FileSyncFile(CRDataContext dataContext, Guid fileSyncFileID)
        {
            this.dataContext = dataContext;
            var  results = dataContext.FileSyncDatabase.getCon().Query<FileSyncFileDB>("select * from FileSyncFileDB where fileSyncFileID=?", fileSyncFileID.ToString());
            if (results.Count == 1)
            {
                this.fileSyncFileDB = results[0];
                this._ExistsInDatabase = true;
            }
            else
            {
                this.fileSyncFileDB = new FileSyncFileDB();
                this.fileSyncFileDB.fileSyncFileID = fileSyncFileID.ToString();
                this._ExistsInDatabase = false;
            }
        }

        #region properties

        public bool Changed
        {
            get => fileSyncFileDB.changed;
            set => fileSyncFileDB.changed = value;
        }

        public bool Conflicted
        {
            get => fileSyncFileDB.conflicted;
            set => fileSyncFileDB.conflicted = value;
        }

        public bool Deleted
        {
            get => fileSyncFileDB.deleted;
            set => fileSyncFileDB.deleted = value;
        }

        public bool Downloaded
        {
            get => fileSyncFileDB.downloaded;
            set => fileSyncFileDB.downloaded = value;
        }

        public long FileDateChangedTicks
        {
            get => fileSyncFileDB.fileDateChangedTicks;
            set => fileSyncFileDB.fileDateChangedTicks = value;
        }

        public long FileDateChangedTicksLocal
        {
            get => fileSyncFileDB.fileDateChangedTicksLocal;
            set => fileSyncFileDB.fileDateChangedTicksLocal = value;
        }

        public long FileDateCreatedTicks
        {
            get => fileSyncFileDB.fileDateCreatedTicks;
            set => fileSyncFileDB.fileDateCreatedTicks = value;
        }

        public string FileName
        {
            get => fileSyncFileDB.fileName;
            set => fileSyncFileDB.fileName = value;
        }

        public FilePathApp FilePath
        {
            // A new FilePathApp is built from the stored string on every get, and the setter keeps
            // only value.ToString(), so the path is stored in its string form.
            get => new FilePathApp(fileSyncFileDB.filePath);
            set => fileSyncFileDB.filePath = value.ToString();
        }

        public long FileSize
        {
            get => fileSyncFileDB.fileSize;
            set => fileSyncFileDB.fileSize = value;
        }

        public Guid FileSyncFileID
        {
            // new Guid throws ArgumentNullException or FormatException when the stored string is
            // null or not a valid GUID; the other Guid properties parse their columns the same
            // way.
            get => new Guid(fileSyncFileDB.fileSyncFileID);
            set => fileSyncFileDB.fileSyncFileID = value.ToString();
        }

        public Guid FileSyncTopicHistoryID
        {
            get => new Guid(fileSyncFileDB.fileSyncTopicHistoryID);
            set => fileSyncFileDB.fileSyncTopicHistoryID = value.ToString();
        }

        public Guid FileSyncTopicID
        {
            get => new Guid(fileSyncFileDB.fileSyncTopicID);
            set => fileSyncFileDB.fileSyncTopicID = value.ToString();
        }

        public FilePathApp Folder
        {
            get => new FilePathApp(fileSyncFileDB.folder);
            set => fileSyncFileDB.folder = value.ToString();
        }

        public Guid FolderMoveID
        {
            get => new Guid(fileSyncFileDB.folderMoveID);
            set => fileSyncFileDB.folderMoveID = value.ToString();
        }

        public bool IsDirectory
        {
            get => fileSyncFileDB.isDirectory;
            set => fileSyncFileDB.isDirectory = value;
        }

        public bool LockDirectory
        {
            get => fileSyncFileDB.lockDirectory;
            set => fileSyncFileDB.lockDirectory = value;
        }

        public bool Obsolete
        {
            get => fileSyncFileDB.obsolete;
            set => fileSyncFileDB.obsolete = value;
        }

        public FilePathApp ParentFolder
        {
            get => new FilePathApp(fileSyncFileDB.parentFolder);
            set => fileSyncFileDB.parentFolder = value.ToString();
        }

        public FilePathApp RelativePath
        {
            get => new FilePathApp(fileSyncFileDB.relativePath);
            set => fileSyncFileDB.relativePath = value.ToString();
        }

        public string SHA1Checksum
        {
            get => fileSyncFileDB.sha1Checksum;
            set => fileSyncFileDB.sha1Checksum = value;
        }


        public bool SyncEnabled
        {
            get => fileSyncFileDB.syncEnabled;
            set => fileSyncFileDB.syncEnabled = value;
        }


        public bool Replacing
        {
            get => fileSyncFileDB.replacing;
            set => fileSyncFileDB.replacing = value;
        }

        public bool Archived
        {
            get => fileSyncFileDB.archived;
            set => fileSyncFileDB.archived = value;
        }
        public bool AutoDownload
        {
            get => fileSyncFileDB.autoDownload;
            set => fileSyncFileDB.autoDownload = value;
        }
        public bool ManualDownload
        {
            get => fileSyncFileDB.manualDownload;
            set => fileSyncFileDB.manualDownload = value;
        }
        public string OpDiagnostics
        {
            get => fileSyncFileDB.opDiagnostics;
            set => fileSyncFileDB.opDiagnostics = value;
        }
        
        /// <summary>
        /// Appends one line and puts Environment.NewLine in front of it only when text is already
        /// present. Adding "hashed" to "copied" gives "copied", a newline, then "hashed". Only an
        /// exact empty string skips the separator.
        /// </summary>
        public void AddLineToOpDiagnostics(string diagnostics)
        {
            if(fileSyncFileDB.opDiagnostics != "")
            {
                fileSyncFileDB.opDiagnostics += Environment.NewLine;
            }
            fileSyncFileDB.opDiagnostics += diagnostics;
        }
        /// <summary>
        /// A caller can set this to override the tracked state; the value does not change which
        /// statement Save or Delete runs.
        /// </summary>
        public bool ExistsInDatabase { get => _ExistsInDatabase; set => _ExistsInDatabase = value; }

        #endregion
        /// <summary>
        /// Removes the row that matches the current ID but keeps the in-memory fields, so a later
        /// Save finds no row and inserts it again.
        /// </summary>
        public async Task Delete()
        {
            dataContext.FileSyncDatabase.getCon().Query<FileSyncFileDB>("delete from FileSyncFileDB where fileSyncFileID=?", fileSyncFileDB.fileSyncFileID);
            this._ExistsInDatabase = false;
        }

        /// <summary>
        /// Calls Save synchronously; the task is already complete when it is returned.
        /// </summary>
        public async Task SaveAsync()
        {
            Save();
        }
        /// <summary>
        /// Works as an upsert keyed on the ID. A select first checks for a matching row; Update
        /// then rewrites it, or Insert adds it when none was found. Either path marks the wrapper
        /// as stored.
        /// </summary>
        public void Save()
        {
            var database = this.dataContext.FileSyncDatabase.getCon();
            bool MadeChanges = false;
            var results = database.Query<FileSyncFileDB>("select * from FileSyncFileDB where fileSyncFileID=?", fileSyncFileDB.fileSyncFileID);
            if (results != null && results.Count > 0)
            {
                database.Update(fileSyncFileDB, fileSyncFileDB.GetType());
                MadeChanges = true;
            }
            if (MadeChanges == false)
            {
                database.Insert(fileSyncFileDB, fileSyncFileDB.GetType());
            }
            this._ExistsInDatabase = true;
        }

        #region IBaseRow_FastUpdate members
        /// <summary>
        /// Fixed name of the table this wrapper writes to; both CompareTo overloads compare on it.
        /// </summary>
        public string TableName => "FileSyncFileDB";


        /// <summary>
        /// Ordering uses table names alone, so the row's content never affects the result.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        public int CompareTo(IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        /// <summary>
        /// Both fast-insert entry points ignore the command wrapper and the flag and use the same
        /// upsert as Save.
        /// </summary>
        public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
        {
            Save();
        }

        public void FastInsert3(ICommandWrapper commandWrapper, bool CreateParameters)
        {
            Save();
        }
        #endregion
        /// <summary>
        /// Re-reads the row by its current ID and discards any unsaved property changes. If there
        /// is not exactly one match, it resets to a blank row with the same ID and clears
        /// ExistsInDatabase. It returns true in both cases.
        /// </summary>
        public async Task<bool> Reload()
        {
            var database = this.dataContext.FileSyncDatabase.getCon();
            string fileSyncFileID = fileSyncFileDB.fileSyncFileID;
            var results = database.Query<FileSyncFileDB>("select * from FileSyncFileDB where fileSyncFileID=?", fileSyncFileID);
            if (results.Count == 1)
            {
                fileSyncFileDB = results[0];
                this._ExistsInDatabase = true;
            }
            else
            {
                fileSyncFileDB = new FileSyncFileDB();
                fileSyncFileDB.fileSyncFileID = fileSyncFileID;
                this._ExistsInDatabase = false;
            }
            return true;
        }
    }
}
