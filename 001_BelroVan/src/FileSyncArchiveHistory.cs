/*
 * Wraps a FileSyncArchiveHistoryDB row from the file-sync database and exposes its columns as
 * typed properties, turning GUID strings and tick values into Guid and DateTime on each access. An
 * object is built empty, from a row already loaded (treated as stored), or by looking up an ID.
 * Save, FastInsert2 and FastInsert3 all call SaveQuery, which checks for a row with the same ID
 * and then updates or inserts. TableName and the two CompareTo overloads let batch-update code
 * sort rows by table name.
 */
using System;
using RenraTec;
using SQLite;
using RenraTec.Models.FileSync;
using System.Threading.Tasks;
using RenraTec.Models;
using System.Linq;
using RenraTec.Helper;

namespace BelroVan
{
    public class FileSyncArchiveHistory : IFileSyncArchiveHistory, IBaseRow_FastUpdate, IBaseRow_FastUpdate3
    {

        CRDataContext dataContext = null;
        FileSyncArchiveHistoryDB fileSyncArchiveHistoryDB = null;


        /// <summary>
        /// True after a successful lookup, a wrap of a loaded row, or a SaveQuery; Delete sets it
        /// back to false.
        /// </summary>
        private bool _ExistsInDatabase;
        private bool _FastInsertIgnoreMode;

        public Guid UniqueRowID
        {
            get { return _UniqueRowID; }
        }
        /// <summary>
        /// Made once per instance and never stored, so two objects for the same database row have
        /// different UniqueRowID values.
        /// </summary>
        private Guid _UniqueRowID = Guid.NewGuid();

        /// <summary>
        /// A new row with default column values. ExistsInDatabase keeps its default of false until
        /// SaveQuery runs.
        /// </summary>
        public FileSyncArchiveHistory(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            this.fileSyncArchiveHistoryDB = new FileSyncArchiveHistoryDB();
        }

        /// <summary>
        /// The caller must pass a row that came from the database, as the repository queries do,
        /// because it is marked as stored without a check.
        /// </summary>
        public FileSyncArchiveHistory(CRDataContext dataContext, FileSyncArchiveHistoryDB fileSyncArchiveHistoryDB)
        {
            this.dataContext = dataContext;
            this.fileSyncArchiveHistoryDB = fileSyncArchiveHistoryDB;
            _ExistsInDatabase = true;

        }

        /// <summary>
        /// If zero or several rows match, the object gets a new unsaved row that carries this ID.
        /// </summary>
        public FileSyncArchiveHistory(CRDataContext dataContext, Guid fileSyncArchiveHistoryID)
        {
            this.dataContext = dataContext;

            var flds = dataContext.FileSyncDatabase.getCon().Query<FileSyncArchiveHistoryDB>("select * from FileSyncArchiveHistoryDB where fileSyncArchiveHistoryID=?", fileSyncArchiveHistoryID.ToString());

            if (flds.Count() == 1)
            {
                fileSyncArchiveHistoryDB = flds[0];
                _ExistsInDatabase = true;
            }
            else
            {
                fileSyncArchiveHistoryDB = new FileSyncArchiveHistoryDB();
                fileSyncArchiveHistoryDB.fileSyncArchiveHistoryID = fileSyncArchiveHistoryID.ToString();
                _ExistsInDatabase = false;
            }
        }


        public Guid FileSyncArchiveHistoryID { 
            // The GUID columns are stored as strings, so reading one that was never set makes new
            // Guid throw.
            get { return new Guid(fileSyncArchiveHistoryDB.fileSyncArchiveHistoryID); }
            set { fileSyncArchiveHistoryDB.fileSyncArchiveHistoryID = value.ToString(); } 
        }
        public Guid FileSyncTopicID
        {
            get { return new Guid(fileSyncArchiveHistoryDB.fileSyncTopicID); }
            set { fileSyncArchiveHistoryDB.fileSyncTopicID = value.ToString(); }
        }
        public bool Archived { get { return fileSyncArchiveHistoryDB.archived; } set { fileSyncArchiveHistoryDB.archived = value; } }
        public bool AutoDownload { get { return fileSyncArchiveHistoryDB.autoDownload; } set { fileSyncArchiveHistoryDB.autoDownload = value; } }
        public long OperationTimeStamp { get { return fileSyncArchiveHistoryDB.opTimeStamp; } set { fileSyncArchiveHistoryDB.opTimeStamp = value; } }
        /// <summary>
        /// Reads the stored timestamp as UTC ticks. For example, 0 gives DateTime.MinValue in UTC.
        /// </summary>
        public DateTime OperationTimeStampDateTime { get { return new DateTime(OperationTimeStamp, DateTimeKind.Utc); } }
        public Guid OpGroup { get { return new Guid(fileSyncArchiveHistoryDB.opGroup); } set { fileSyncArchiveHistoryDB.opGroup = value.ToString(); } }

        public string ContactName { 
            get { return fileSyncArchiveHistoryDB.contactName; }
            set { fileSyncArchiveHistoryDB.contactName = value; }
        }

        public Guid ContactID {             
                get { return new Guid(fileSyncArchiveHistoryDB.contactID); }
                set { fileSyncArchiveHistoryDB.contactID = value.ToString(); } 
        }

        public FilePathApp FilePath { 
            get { return new FilePathApp(fileSyncArchiveHistoryDB.filePath); }
            set { fileSyncArchiveHistoryDB.filePath = value.ToString(); } 
        }
        
        public bool Active { get { return fileSyncArchiveHistoryDB.active; } set { fileSyncArchiveHistoryDB.active = value; } }


        public Guid PreviousFileSyncArchiveHistoryID { 
            get { return new Guid(fileSyncArchiveHistoryDB.previousFileSyncArchiveHistoryID); }
            set { fileSyncArchiveHistoryDB.previousFileSyncArchiveHistoryID = value.ToString(); } 
        }
        public bool NewHistory { get { return fileSyncArchiveHistoryDB.newHistory; } set { fileSyncArchiveHistoryDB.newHistory = value; } }

        public bool ExistsInDatabase { get { return _ExistsInDatabase; } set => _ExistsInDatabase = value; }

        public bool FastInsertIgnoreMode { get { return _FastInsertIgnoreMode; } set { _FastInsertIgnoreMode = value; } }

        /// <summary>
        /// Runs the DELETE through Query, which returns no rows here, and then marks the object as
        /// not stored.
        /// </summary>
        public async Task Delete()
        {
            dataContext.FileSyncDatabase.getCon().Query<FileSyncArchiveHistoryDB>("delete from FileSyncArchiveHistoryDB where fileSyncArchiveHistoryID=?", fileSyncArchiveHistoryDB.fileSyncArchiveHistoryID);
            _ExistsInDatabase = false;
        }

        public async Task Save()
        {
            SaveQuery();
        }


        /// <summary>
        /// Updates or inserts keyed on fileSyncArchiveHistoryID: a SELECT first decides whether a
        /// row exists, and an insert happens only when none matches. The check and the write are
        /// two separate statements.
        /// </summary>
        private void SaveQuery()
        {
            DatabaseWrapper dbWrapper = dataContext.FileSyncDatabase.getCon();

            bool updated = false;
            var flds = dbWrapper.Query<FileSyncArchiveHistoryDB>("select * from FileSyncArchiveHistoryDB where fileSyncArchiveHistoryID=?", fileSyncArchiveHistoryDB.fileSyncArchiveHistoryID);

            if (flds != null && flds.Count > 0)
            {
                // Passing the runtime type tells the wrapper which table mapping to use for this
                // row object.
                dbWrapper.Update(fileSyncArchiveHistoryDB, fileSyncArchiveHistoryDB.GetType());
                updated = true;
            }

            if (!updated)
            {
                dbWrapper.Insert(fileSyncArchiveHistoryDB, fileSyncArchiveHistoryDB.GetType());
            }

            _ExistsInDatabase = true;
        }

        public string TableName
        {
            get{ return "FileSyncArchiveHistoryDB";}
        }

        /// <summary>
        /// Only the table name is compared, so two rows from the same table compare as equal and
        /// sort next to each other.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {
            return StringLogicalComparer.Compare(TableName, baserow2.TableName);
        }

        public int CompareTo(IBaseRow_FastUpdate3 baserow2)
        {
            return StringLogicalComparer.Compare(TableName, baserow2.TableName);
        }

        /// <summary>
        /// commandWrapper and the flag are not used. Each call does a full lookup and a single-row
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
    }

}
