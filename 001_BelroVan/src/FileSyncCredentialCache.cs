/*
 * Wraps one FileSyncCredentialCacheDB row holding the temporary storage credentials saved for a
 * topic: access key ID, secret key, session token, bucket, folder and expiration. The row is keyed
 * by topicID, the GUID in text form. The topic constructor loads the row or starts a fresh one
 * with that key, and property setters change only the in-memory row. SaveQuery updates the row
 * when the topic already exists and inserts it otherwise, Delete removes it by topic, and
 * _ExistsInDatabase follows those calls.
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
using RenraTec.Helper;

namespace BelroVan
{
    public class FileSyncCredentialCache : IFileSyncCredentialCache
    {
        private CRDataContext dataContext;
        private FileSyncCredentialCacheDB fileSyncCredentialCacheDB;
        /// <summary>
        /// True after a successful load or save, and false after Delete or when the topic was not
        /// found. Callers can also set it.
        /// </summary>
        private bool _ExistsInDatabase;

        public FileSyncCredentialCache(CRDataContext dataContext)
        {
            this.dataContext = dataContext;
            fileSyncCredentialCacheDB = new FileSyncCredentialCacheDB();
        }

        /// <summary>
        /// Exactly one match for the topic loads that row. Zero or several matches give a new
        /// unsaved row with topicID set.
        /// </summary>
        public FileSyncCredentialCache(CRDataContext dataContext, Guid topicID)
        {
            this.dataContext = dataContext;
            string query = $"select * from FileSyncCredentialCacheDB where topicID=?";
            List<FileSyncCredentialCacheDB> list = dataContext.FileSyncDatabase.getCon().Query<FileSyncCredentialCacheDB>(query, topicID.ToString());
            if (list.Count == 1)
            {
                fileSyncCredentialCacheDB = list[0];
                _ExistsInDatabase = true;
            }
            else
            {
                fileSyncCredentialCacheDB = new FileSyncCredentialCacheDB();
                fileSyncCredentialCacheDB.topicID = topicID.ToString();
                _ExistsInDatabase = false;
            }
        }

        public string AccessKeyID
        {

            get
            {
                
                return fileSyncCredentialCacheDB.accessKeyID;
                
            }
            set
            {
                fileSyncCredentialCacheDB.accessKeyID = value;
            }

        }

        public string BucketName
        {

            get
            {
                
                return fileSyncCredentialCacheDB.bucketName;
                
            }
            set
            {
                fileSyncCredentialCacheDB.bucketName = value;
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

        /// <summary>
        /// Stored as a long that FileSyncCredentialCacheRepository reads as DateTime ticks, so the
        /// value written here must be a Ticks count. For example, 0 reads back as
        /// DateTime.MinValue.
        /// </summary>
        public long Expiration
        {

            get
            {
                
                return fileSyncCredentialCacheDB.expiration;
                
            }
            set
            {
                fileSyncCredentialCacheDB.expiration = value;
            }

        }

        public string S3FolderName
        {

            get
            {
                
                return fileSyncCredentialCacheDB.s3FolderName;
                
            }
            set
            {
                fileSyncCredentialCacheDB.s3FolderName = value;
            }

        }

        public string SecretAccessKey
        {

            get
            {
                
                return fileSyncCredentialCacheDB.secretAccessKey;
                
            }
            set
            {
                fileSyncCredentialCacheDB.secretAccessKey = value;
            }

        }

        public string SessionToken
        {

            get
            {
                
                return fileSyncCredentialCacheDB.sessionToken;
                
            }
            set
            {
                fileSyncCredentialCacheDB.sessionToken = value;
            }

        }

        public Guid TopicID
        {

            get
            {
                
                // new Guid throws if the stored topic text is null or is not a GUID string.
                return new Guid(fileSyncCredentialCacheDB.topicID);
                
            }
            set
            {
                fileSyncCredentialCacheDB.topicID = value.ToString();
            }

        }

        /// <summary>
        /// Removes the row by its topic key. The object keeps its values, so a later Save inserts
        /// them again.
        /// </summary>
        public async Task Delete()
        {
            string query = $"delete from FileSyncCredentialCacheDB where topicID=?";
            dataContext.FileSyncDatabase.getCon().Query<FileSyncCredentialCacheDB>(query, fileSyncCredentialCacheDB.topicID);
            _ExistsInDatabase = false;
        }

        /// <summary>
        /// Completes synchronously, so the returned task is already finished.
        /// </summary>
        public async Task Save()
        {
            SaveQuery();
        }

        /// <summary>
        /// Re-checks the table by topicID on each call instead of trusting _ExistsInDatabase. It
        /// then updates on any match and inserts when there is none.
        /// </summary>
        public void SaveQuery()
        {
            DatabaseWrapper con = dataContext.FileSyncDatabase.getCon();
            bool updated = false;
            string query = $"select * from FileSyncCredentialCacheDB where topicID=?";
            List<FileSyncCredentialCacheDB> list = con.Query<FileSyncCredentialCacheDB>(query, fileSyncCredentialCacheDB.topicID);
            if (list != null && list.Count > 0)
            {
                con.Update((object)fileSyncCredentialCacheDB, fileSyncCredentialCacheDB.GetType());
                updated = true;
            }
            if (!updated)
            {
                con.Insert(fileSyncCredentialCacheDB, fileSyncCredentialCacheDB.GetType());
            }
            _ExistsInDatabase = true;
        }

        public string TableName
        {

            get
            {

                return "FileSyncCredentialCacheDB";

            }

        }

        /// <summary>
        /// Orders only by TableName through StringLogicalComparer, so the result depends on table
        /// names and not on topic or credential values.
        /// </summary>
        public int CompareTo(IBaseRow_FastUpdate baserow2)
        {

            return StringLogicalComparer.Compare(this.TableName, baserow2.TableName);

        }

        /// <summary>
        /// Ignores the command wrapper and the reuse flag and performs a normal SaveQuery.
        /// </summary>
        public void FastInsert2(ICommandWrapper commandWrapper, bool ReuseCommand)
        {

            SaveQuery();

        }


    }
}
