/*
 * Defines the row shape of a SQLite table with one record per file-sync topic. Each record holds
 * its identity, its place under a parent topic, company, farm and field IDs, access flags, folder
 * paths and sync bookkeeping. Only the constructor sets values, and it gives every member a
 * non-null starting value, so a freshly built row can be inserted without further setup.
 */
using System;
using Xamarin.Forms;

namespace BelroVan
{
    public class FileSyncTopicDB
    {
        /// <summary>
        /// sqlite-net uses this attribute to make fileSyncTopicID the table key, so inserting a
        /// second row with the same ID fails.
        /// </summary>
        [SQLite.PrimaryKey]
        public string fileSyncTopicID { get; set; }
        public string description { get; set; }
        public string topicType { get; set; }
        public string parentObjectType { get; set; }
        public string folderLocation { get; set; }
        public string parentTopicID { get; set; }
        public string pathRelativeToParent { get; set; }
        public string companyID { get; set; }
        public string farmID { get; set; }
        public string fieldID { get; set; }
        public bool locked { get; set; }
        public bool canRead { get; set; }
        public bool canWrite { get; set; }
        public bool canDelete { get; set; }
        public bool isOwner { get; set; }
        public bool active { get; set; }
        public string folderPath { get; set; }
        public string lastTopicHistoryVersion { get; set; }
        public long topicChangedTicks { get; set; }
        public bool newTopic { get; set; }
        public bool filtersChanged { get; set; }
        public string moveToFolderPath { get; set; }
        public string moveToFolderErrorMessage { get; set; }
        public bool moveToFolderError { get; set; }
        public string lastArchiveHistoryVersion { get; set; }

        public FileSyncTopicDB()
        {
            // Each new object gets a fresh random GUID as its key. The ID references below start
            // as Guid.Empty strings and the text fields as empty strings, so no string column is
            // null after construction.
            fileSyncTopicID = Guid.NewGuid().ToString();
            description = "";
            topicType = "";
            parentObjectType = "";
            folderLocation = "";
            parentTopicID = Guid.Empty.ToString();
            pathRelativeToParent = "";
            companyID = Guid.Empty.ToString();
            farmID = Guid.Empty.ToString();
            fieldID = Guid.Empty.ToString();
            locked = false;
            canRead = false;
            canWrite = false;
            canDelete = false;
            isOwner = false;
            active = false;
            folderPath = "";
            lastTopicHistoryVersion = "";
            topicChangedTicks = 0;
            newTopic = false;
            filtersChanged = false;
            moveToFolderPath = "";
            moveToFolderErrorMessage = "";
            moveToFolderError = false;
            lastArchiveHistoryVersion = "";
        }
    }
}
