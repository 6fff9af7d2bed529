/*
 * Row type for the global database that holds a version number under a string key.
 */
namespace BelroVan
{
    public class GlobalDatabaseVersionDB
    {
        [SQLite.PrimaryKeyAttribute]
        public string globalDatabaseVersionID { get; set; }
        public long databaseVersion { get; set; }

        public GlobalDatabaseVersionDB()
        {

        }
    }
}
