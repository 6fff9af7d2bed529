/*
 * Keeps named field areas for soil tests in a local SQLite table and applies server-sent versions
 * of them. A sync call first removes any local row with the incoming ID. Unless the version is
 * marked deleted, it then inserts a fresh row built from the JSON.
 */
using System;
using System.Globalization;
using System.Json;
using SQLite;

namespace BelroVan
{
    public class SoilTestFieldAreaDB
    {
        [PrimaryKey]
        public string soilTestFieldAreaID { get; set; }
        public string fieldArea { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// New rows get a fresh Guid key, with dateChanged set to the current UTC ticks as an
        /// invariant-culture string and previousDateChanged set to "0".
        /// </summary>
        public SoilTestFieldAreaDB()
        {
            soilTestFieldAreaID = Guid.NewGuid().ToString();
            fieldArea = "";
            sortOrder = 0;
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }


    }
    public static class SoilTestFieldAreaDB_Sync
    {
        /// <summary>
        /// version carries Deleted, PreviousDateChanged and DateChanged. versionedObject carries
        /// the row's own fields under PascalCase keys that map onto the camelCase properties.
        /// </summary>
        public static void soilTestFieldAreaSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

                var soilTestFieldAreaID = (string)versionedObject["SoilTestFieldAreaID"];
                con.Query<SoilTestFieldAreaDB>("delete from SoilTestFieldAreaDB where soilTestFieldAreaID=?", soilTestFieldAreaID);//need to delete it no matter what since it may have been added with the GUID from the SDK that can be different

                // Deleting before this check lets one path serve both cases: a deleted version
                // ends with no row, and any other version replaces the row by insert.
                if ((bool)version["Deleted"])
                {
                    return; //object deleted (the record has already just been deleted from the table by the above line of code);
                }
                SoilTestFieldAreaDB soilTestFieldAreaDB = new SoilTestFieldAreaDB();
                soilTestFieldAreaDB.soilTestFieldAreaID = (string)versionedObject["SoilTestFieldAreaID"];
                soilTestFieldAreaDB.fieldArea = (string)versionedObject["FieldArea"];
                soilTestFieldAreaDB.sortOrder = (long)versionedObject["SortOrder"];
                soilTestFieldAreaDB.obsolete = (bool)versionedObject["Obsolete"];

                soilTestFieldAreaDB.previousDateChanged = (string)version["PreviousDateChanged"];
                soilTestFieldAreaDB.dateChanged = (string)version["DateChanged"];

                con.Insert(soilTestFieldAreaDB, soilTestFieldAreaDB.GetType());
            }
            catch (Exception err)
            {
                // A missing key, a wrong type or a database error is logged when a logger is set
                // and is not rethrown.
                Global.Logger?.LogError(err.ToString());
            }
        }

    }
}
