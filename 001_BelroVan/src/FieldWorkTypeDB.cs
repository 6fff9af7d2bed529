/*
 * Defines the field work type row and applies server versions of it to the local SQLite table.
 * fieldWorkTypeSyncFromServer deletes the local row with the incoming ID. Unless the version is
 * marked deleted, it then inserts a new row filled from the payload and the version's timestamps.
 */
using System;
using SQLite;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class FieldWorkTypeDB
    {


        [PrimaryKey]
        public string fieldWorkTypeID { get; set; }
        public string description { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get;set; }

        public FieldWorkTypeDB()
        {            
            this.fieldWorkTypeID = System.Guid.NewGuid().ToString();
            this.description = "";
            this.obsolete = false;
            // Later constructions get larger tick counts, so by default rows sort by creation
            // time.
            this.sortOrder = System.DateTime.UtcNow.Ticks;
            this.previousDateChanged = "0";
            this.dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }

    public static class FieldWorkTypeDB_Sync
    {
        public static void fieldWorkTypeSyncFromServer(
            System.Json.JsonObject version,
            System.Json.JsonObject versionedObject)
        {
            try
            {
                var mycon = Global.navigationState.userDatabase.getCon();

                // The delete happens before the Deleted check, so a deleted version removes the
                // row and a live version replaces it.
                mycon.Query<FieldWorkTypeDB>("delete from FieldWorkTypeDB where fieldWorkTypeID=?",
                (string)versionedObject["FieldWorkTypeID"]);

                // Allow not sync if deleted
                if ((bool)version["Deleted"])
                    return;

                FieldWorkTypeDB fieldWorkTypeDB = new FieldWorkTypeDB();

                fieldWorkTypeDB.fieldWorkTypeID = (string)versionedObject["FieldWorkTypeID"];
                fieldWorkTypeDB.description = (string)versionedObject["Description"];
                // SortOrder and Obsolete are cast directly from JSON values. A missing or mistyped
                // field throws, the exception is caught below, and the row stays deleted.
                fieldWorkTypeDB.sortOrder = (long)versionedObject["SortOrder"];
                fieldWorkTypeDB.obsolete = (bool)versionedObject["Obsolete"];
                    
                

                fieldWorkTypeDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkTypeDB.dateChanged = (string)version["DateChanged"];

                mycon.Insert(fieldWorkTypeDB, fieldWorkTypeDB.GetType());
            }
            catch (Exception exception)
            {
                Global.Logger?.LogError(exception.ToString());
            }
        }

    }
}
