/*
 * Applies one server change to the local DiseaseSeverityDB table. It deletes by DiseaseSeverityID,
 * returns if the envelope says Deleted, and otherwise inserts a new row built from the server
 * fields with the envelope's stamps. Exceptions are logged and swallowed.
 */
using BelroVan;
using Microsoft.Extensions.Logging;
using System;
using System.Json;

namespace BelroVan
{
    public class DiseaseSeverityDB_Sync
    {
        public static void diseaseSeveritySyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                // Delete and then insert should still work
                DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
                databaseWrapper.Query<DiseaseSeverityDB>("delete from DiseaseSeverityDB where diseaseSeverityID=?", (String?)versionedObject["DiseaseSeverityID"]);

                bool deleted = (bool)version["Deleted"];
                if (deleted) { return; }

                DiseaseSeverityDB diseaseSeverityDB = new DiseaseSeverityDB();
                diseaseSeverityDB.diseaseSeverityID = (String?)versionedObject["DiseaseSeverityID"];
                diseaseSeverityDB.severity = (String?)versionedObject["Severity"];
                // The (long) cast needs SortOrder to be convertible to a number. A value that
                // cannot convert throws, so the change is logged and no row is inserted, even
                // though the old row was already deleted.
                diseaseSeverityDB.sortOrder = (long)versionedObject["SortOrder"];
                diseaseSeverityDB.obsolete = (bool)versionedObject["Obsolete"];
                diseaseSeverityDB.dateChanged = (String?)version["DateChanged"];
                diseaseSeverityDB.previousDateChanged = (String?)version["PreviousDateChanged"]; ;

                databaseWrapper.Insert(diseaseSeverityDB, diseaseSeverityDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
