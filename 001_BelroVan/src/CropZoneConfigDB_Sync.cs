/*
 * Applies one server change to the local CropZoneConfigDB table. It deletes by the incoming ID
 * first, then re-creates the row from the server fields unless the envelope's Deleted flag is set.
 * Errors are logged rather than thrown, so one bad change does not stop the caller.
 */
using BelroVan;
using Microsoft.Extensions.Logging;
using System;
using System.Json;

namespace BelroVan
{
    public class CropZoneConfigDB_Sync
    {
        public static void cropZoneConfigSyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                // Delete and then insert should still work
                DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
                String cropZoneConfigID = (String?)versionedObject["CropZoneConfigID"];
                // The delete runs before the Deleted flag is read. A deletion therefore needs only
                // this step, and an update becomes delete-then-insert of the same ID, which leaves
                // exactly one row.
                databaseWrapper.Query<CropZoneConfigDB>("delete from CropZoneConfigDB where cropZoneConfigID=?", cropZoneConfigID);

                bool deleted = (bool)version["Deleted"];
                if (deleted) { return; }

                CropZoneConfigDB cropZoneConfigDB = new CropZoneConfigDB();
                cropZoneConfigDB.cropZoneConfigID = (String?)versionedObject["CropZoneConfigID"];
                cropZoneConfigDB.cropID = (String?)versionedObject["CropID"];
                cropZoneConfigDB.zoneConfigID = (String?)versionedObject["ZoneConfigID"];
                cropZoneConfigDB.obsolete = (bool)versionedObject["Obsolete"];
                // Both stamps are copied from the version envelope rather than generated locally,
                // so the stored row carries the server's timestamps.
                cropZoneConfigDB.dateChanged = (String?)version["DateChanged"];
                cropZoneConfigDB.previousDateChanged = (String?)version["PreviousDateChanged"]; ;

                databaseWrapper.Insert(cropZoneConfigDB, cropZoneConfigDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
