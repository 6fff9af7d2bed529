/*
 * Wraps one FileSyncCacheDirectoryDB row from the file-sync SQLite database so callers can read
 * and change a cached directory's path, ID and sort order through IFileSyncCacheDirectory. The
 * three constructors set the starting state: a blank row, a row the caller already loaded, or a
 * row fetched by ID. Property setters change only the in-memory row. Nothing reaches the database
 * until Save, SaveQuery or FastInsert2 runs, and Delete removes the row by its stored ID.
 * _ExistsInDatabase tracks whether the row is believed to be stored, but saving re-checks the
 * table rather than trusting it.
 */
using RenraTec;
using RenraTec.Models;
using RenraTec.Models.FileSync;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using SQLite;
using RenraTec.FileSync;
using System.Linq;

namespace BelroVan
{
    public class FileSyncCacheDirectory : IFileSyncCacheDirectory
    {
        private CRDataContext dataContext;
        private FileSyncCacheDirectoryDB fileSyncCacheDirectoryDB;
        /// <summary>
        /// True once the row is known to be stored. The loading constructors and SaveQuery set it,
        /// and Delete clears it. The public setter lets callers override it.
        /// </summary>
        private bool _ExistsInDatabase;

        public FileSyncCacheDirectory(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            fileSyncCacheDirectoryDB = new FileSyncCacheDirectoryDB();
        }

        /// <summary>
        /// Used for rows already read from the table, such as the repository's full listing, so the
        /// row is marked as stored without another query.
        /// </summary>
        public FileSyncCacheDirectory(CRDataContext dataContext, FileSyncCacheDirectoryDB fileSyncCacheDirectoryDB)
        {
            this.dataContext = dataContext;
            this.fileSyncCacheDirectoryDB = fileSyncCacheDirectoryDB;
            _ExistsInDatabase = true;
        }
        /// <summary>
        /// Looks the row up by the GUID's string form. Exactly one match loads it. Zero matches, or
        /// two or more duplicates, leave a fresh row carrying this ID with ExistsInDatabase false.
        /// </summary>
        public FileSyncCacheDirectory(CRDataContext dataContext, Guid FileSyncCacheDirectoryID)
        {
            this.dataContext = dataContext;
            string query = $"select * from FileSyncCacheDirectoryDB where fileSyncCacheDirectoryID=?";
            List<FileSyncCacheDirectoryDB> list = dataContext.FileSyncDatabase.getCon().Query<FileSyncCacheDirectoryDB>(query, FileSyncCacheDirectoryID.ToString());
            if (list.Count == 1)
            {
                fileSyncCacheDirectoryDB = list[0];
                _ExistsInDatabase = true;
            }
            else
            {
                fileSyncCacheDirectoryDB = new FileSyncCacheDirectoryDB();
                fileSyncCacheDirectoryDB.fileSyncCacheDirectoryID = FileSyncCacheDirectoryID.ToString();
                _ExistsInDatabase = false;
            }
        }

        public string DirectoryPath
        {

            get
            {

                return fileSyncCacheDirectoryDB.directoryPath;

            }
            set
            {
                fileSyncCacheDirectoryDB.directoryPath = value;
            }

        }

        public bool ExistsInDatabase
        {

            get
            {

                return _ExistsInDatabase;

            }
            set
            {
                _ExistsInDatabase = value;
            }

        }

        public Guid FileSyncCacheDirectoryID
        {

            get
            {

                // The row keeps the ID as text, and new Guid throws if that text is null or is not
                // a GUID string.
                return new Guid(fileSyncCacheDirectoryDB.fileSyncCacheDirectoryID);

            }
            set
            {
                fileSyncCacheDirectoryDB.fileSyncCacheDirectoryID = value.ToString();
            }

        }

        public long SortOrder
        {

            get
            {

                return fileSyncCacheDirectoryDB.sortOrder;

            }
            set
            {
                fileSyncCacheDirectoryDB.sortOrder = value;
            }

        }

        /// <summary>
        /// Deletes by the row's stored ID string through the Query helper. The in-memory row keeps
        /// its values, so calling Save afterwards writes it back.
        /// </summary>
        public async Task Delete()
        {
            string query = $"delete from FileSyncCacheDirectoryDB where fileSyncCacheDirectoryID=?";
            dataContext.FileSyncDatabase.getCon().Query<FileSyncCacheDirectoryDB>(query, fileSyncCacheDirectoryDB.fileSyncCacheDirectoryID);
            _ExistsInDatabase = false;
        }

        /// <summary>
        /// Contains no await, so the work runs synchronously and the returned task is already
        /// complete when the caller receives it.
        /// </summary>
        public async Task Save()
        {
            SaveQuery();
        }

        /// <summary>
        /// Chooses between update and insert by querying for the ID now, not by reading
        /// _ExistsInDatabase, so a row removed or added elsewhere is still handled. Any match means
        /// Update, and no match means Insert.
        /// </summary>
        public void SaveQuery()
        {
            DatabaseWrapper con = dataContext.FileSyncDatabase.getCon();
            bool updated = false;
            string query = $"select * from FileSyncCacheDirectoryDB where fileSyncCacheDirectoryID=?";
            List<FileSyncCacheDirectoryDB> list = con.Query<FileSyncCacheDirectoryDB>(query, fileSyncCacheDirectoryDB.fileSyncCacheDirectoryID);
            if (list != null && list.Count > 0)
            {
                con.Update((object)fileSyncCacheDirectoryDB, fileSyncCacheDirectoryDB.GetType());
                updated = true;
            }
            if (!updated)
            {
                con.Insert(fileSyncCacheDirectoryDB, fileSyncCacheDirectoryDB.GetType());
            }
            _ExistsInDatabase = true;
        }


        /// <summary>
        /// Both arguments are ignored, and the call is the same as SaveQuery.
        /// </summary>
        public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
        {

            SaveQuery();

        }

        public string TableName
        {

            get
            {

                return "FileSyncCacheDirectoryDB";

            }

        }
    }
}
