/*
 * Holds severity levels for crop insect entries in a local SQLite table and applies server sync
 * records to it. Each level points to its insect entry through cropInsectID and carries a
 * sortOrder. cropInsectSeveritySyncFromServer replaces the row with the incoming ID by a delete
 * followed by an insert. It skips the insert when the version envelope says Deleted.
 */
using System;
using Microsoft.Extensions.Logging;
using SQLite;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class CropInsectSeverityDB
    {
        [PrimaryKey]
        public string cropInsectSeverityID { get; set; }
        public string cropInsectID { get; set; }
        public string severity { get; set; }
        public long sortOrder { get; set; }

        public Boolean obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// A new row gets a fresh GUID key and an empty-GUID cropInsectID. previousDateChanged
        /// starts as "0", and dateChanged as the current UTC tick count written in invariant
        /// digits.
        /// </summary>
        public CropInsectSeverityDB()
        {
            cropInsectSeverityID = System.Guid.NewGuid().ToString();
            cropInsectID = System.Guid.Empty.ToString();
            severity = "";
            sortOrder = 0;
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }
    public class CropInsectSeverityDB_Sync
    {
        public static void cropInsectSeveritySyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

                // Removing the old row first keeps Insert from failing on the primary key. Both
                // updates and deletions start here.
                con.Query<CropVarietyDB>("delete from CropInsectSeverityDB where cropInsectSeverityID=?", (String)versionedObject["CropInsectSeverityID"]);
                if ((Boolean)version["Deleted"]) return;

                CropInsectSeverityDB tempCrop = new CropInsectSeverityDB();

                tempCrop.cropInsectSeverityID = (String)versionedObject["CropInsectSeverityID"];
                tempCrop.cropInsectID = (String)versionedObject["CropInsectID"];
                tempCrop.severity = (String)versionedObject["Severity"];
                // SortOrder is read as a JSON number and cast to long, unlike the string fields
                // around it.
                tempCrop.sortOrder = (long)(versionedObject["SortOrder"]);
                tempCrop.obsolete = (Boolean)(versionedObject["Obsolete"]);

                tempCrop.dateChanged = (String)version["DateChanged"];
                tempCrop.previousDateChanged = (String)version["PreviousDateChanged"];

                con.Insert(tempCrop);
            }
            catch (Exception e)
            {
                // Errors are logged and not rethrown, so the caller cannot tell a skipped record
                // from an applied one.
                Global.Logger?.LogError(e.ToString());
            }
        }

    }

}
