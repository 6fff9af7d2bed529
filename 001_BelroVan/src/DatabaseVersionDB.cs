/*
 * Stores a database version number as a long, keyed by a string ID.
 */
using SQLite;

namespace BelroVan
{
    public class DatabaseVersionDB
    {
        [PrimaryKey]
        public string databaseVersionID { get; set; } 
        public long databaseVersion { get; set; } 
    }
}
