/*
 * Creates a SQLite table of file paths excluded per sync topic, and defines the matching row type,
 * whose topic ID defaults to a random GUID.
 */
using System;
using Xamarin.Forms;

namespace BelroVan
{
    public static class FileSyncTopicDirectoryExclusionDB_Manager
    {
        public static void CreateTable(DatabaseWrapper db)
        {
            // The composite key allows each path only once per topic. With no IF NOT EXISTS
            // clause, this must run once per database, because SQLite rejects creating an existing
            // table.
            string createString = @"CREATE TABLE filesynctopicdirectoryexclusiondb(filesynctopicid Text,filepath Text,CONSTRAINT filesynctopicdirectoryexclusions_pkey PRIMARY KEY (filesynctopicid,filepath));";

            db.ExecuteNonQuery(createString);
        }
    }
    public class FileSyncTopicDirectoryExclusionDB
    {
        public string filesynctopicid { get; set; }
        public string filepath { get; set; }

        public FileSyncTopicDirectoryExclusionDB()
        {
            filesynctopicid = Guid.NewGuid().ToString();
            filepath = "";
        }
    }

}
