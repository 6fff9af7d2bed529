/*
 * Wraps one FileSyncFileFilterDB row, exposing its filter settings and its owning company, farm
 * and field IDs as typed properties. Guid columns are kept as strings and parsed on every read.
 * The three constructors create a blank row, adopt one that has already been read, or look one up
 * by ID, and each sets ExistsInDatabase to match. Save, SaveQuery and Delete all find the row by
 * fileSyncFileFilterID through the data context's connection.
 */
using System;
using System.Threading.Tasks;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using RenraTec.Helper;

namespace BelroVan
{
    public class FileSyncFileFilter :IFileSyncFileFilter
    {
        private CRDataContext dataContext;
        /// <summary>
        /// The wrapped row; every property reads and writes it directly.
        /// </summary>
        private FileSyncFileFilterDB fileSyncFileFilterDB;
        private bool _ExistsInDatabase;

        /// <summary>
        /// Creates a filter that is not yet stored. SaveQuery chooses between insert and update by
        /// fileSyncFileFilterID, so that value decides which row is written.
        /// </summary>
        public FileSyncFileFilter(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            this.fileSyncFileFilterDB = new FileSyncFileFilterDB();
            
        }
        public FileSyncFileFilter(CRDataContext dataContext, FileSyncFileFilterDB fileSyncFileFilterDB)
        {
            this.dataContext = dataContext;
            this.fileSyncFileFilterDB = fileSyncFileFilterDB;
            this._ExistsInDatabase = true;
        }

        /// <summary>
        /// Exactly one match is adopted. Otherwise the wrapper holds a blank row with only the ID
        /// set and ExistsInDatabase false, so a later save inserts it.
        /// </summary>
        public FileSyncFileFilter(CRDataContext dataContext, Guid fileSyncFileFilterID)
        {
            this.dataContext = dataContext;
            var results = dataContext.FileSyncDatabase.getCon().Query<FileSyncFileFilterDB>("select * from FileSyncFileFilterDB where fileSyncFileFilterID=?", fileSyncFileFilterID.ToString());
            if (results.Count == 1)
            {
                this.fileSyncFileFilterDB = results[0];
                this._ExistsInDatabase = true;
            }
            else
            {
                this.fileSyncFileFilterDB = new FileSyncFileFilterDB();
                this.fileSyncFileFilterDB.fileSyncFileFilterID = fileSyncFileFilterID.ToString();
                this._ExistsInDatabase = false;
            }
        }

        #region properties
        public Guid CompanyID
        {
            // new Guid throws when the stored string is null or malformed; FarmID, FieldID and
            // FileSyncFileFilterID parse their columns the same way.
            get => new Guid(fileSyncFileFilterDB.companyID);
            set => fileSyncFileFilterDB.companyID = value.ToString();
        }

        public string Description
        {
            get => fileSyncFileFilterDB.description;
            set => fileSyncFileFilterDB.description = value;
        }

        public bool Enabled
        {
            get => fileSyncFileFilterDB.enabled;
            set => fileSyncFileFilterDB.enabled = value;
        }

        public Guid FarmID
        {
            get => new Guid(fileSyncFileFilterDB.farmID);
            set => fileSyncFileFilterDB.farmID = value.ToString();
        }

        public Guid FieldID
        {
            get => new Guid(fileSyncFileFilterDB.fieldID);
            set => fileSyncFileFilterDB.fieldID = value.ToString();
        }

        public Guid FileSyncFileFilterID
        {
            get => new Guid(fileSyncFileFilterDB.fileSyncFileFilterID);
            set => fileSyncFileFilterDB.fileSyncFileFilterID = value.ToString();
        }
        
        public string Filter
        {
            get => fileSyncFileFilterDB.filter;
            set => fileSyncFileFilterDB.filter = value;
        }

        public long FilterPriority
        {
            get => fileSyncFileFilterDB.filterpriority;
            set => fileSyncFileFilterDB.filterpriority = value;
        }

        public string FilterType
        {
            get => fileSyncFileFilterDB.filterType;
            set => fileSyncFileFilterDB.filterType = value;
        }
        #endregion

        public bool ExistsInDatabase
        {
            get => _ExistsInDatabase;
            set => _ExistsInDatabase = value;
        }

        /// <summary>
        /// Deletes the row by ID but keeps the in-memory values, so saving afterwards inserts the
        /// row again.
        /// </summary>
        public async Task Delete()
        {
            dataContext.FileSyncDatabase.getCon().Query<FileSyncFileFilterDB>("delete from FileSyncFileFilterDB where fileSyncFileFilterID=?", fileSyncFileFilterDB.fileSyncFileFilterID);
            this._ExistsInDatabase = false;
        }

        /// <summary>
        /// Completes synchronously by calling SaveQuery, because the method contains no await.
        /// </summary>
        public async Task Save()
        {
            SaveQuery();
        }
        /// <summary>
        /// Works as an upsert. If the select finds any row with this ID, that row is updated;
        /// otherwise the row is inserted. The wrapper is then marked as stored.
        /// </summary>
        public void SaveQuery()
        {
            var database = this.dataContext.FileSyncDatabase.getCon();
            bool MadeChanges = false;
            var results = database.Query<FileSyncFileFilterDB>("select * from FileSyncFileFilterDB where fileSyncFileFilterID=?", fileSyncFileFilterDB.fileSyncFileFilterID);
            if (results != null && results.Count > 0)
            {
                database.Update(fileSyncFileFilterDB, fileSyncFileFilterDB.GetType());
                MadeChanges = true;
            }
            if (MadeChanges == false)
            {
                database.Insert(fileSyncFileFilterDB, fileSyncFileFilterDB.GetType());
            }
            this._ExistsInDatabase = true;
        }

        #region IBaseRow_FastUpdate members
        public string TableName => "FileSyncFileFilterDB";


        /// <summary>
        /// Compares table names only, so filters are ordered by the kind of row and never by their
        /// content.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {
            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);
        }

        /// <summary>
        /// Ignores both arguments and runs the same upsert as Save.
        /// </summary>
        public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
        {
            SaveQuery();
        }
        #endregion
    }
}
