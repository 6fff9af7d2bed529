/*
 * Applies one server-sent change to the local CropVarietyZoneConfigDB table. It first deletes any
 * row with the incoming CropVarietyZoneConfigID. Unless the version envelope marks the change as
 * deleted, it then rebuilds the row from the versionedObject fields and inserts it. The version
 * object supplies the Deleted flag and both change stamps, while versionedObject supplies the
 * record's own columns. Any exception from reading, casting or writing a field is logged, and the
 * caller carries on.
 */
using BelroVan;
using Microsoft.Extensions.Logging;
using System;
using System.Json;

namespace BelroVan
{
    public class CropVarietyZoneConfigDB_Sync
    {
        public static void cropVarietyZoneConfigSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                // Delete and then insert should still work
                DatabaseWrapper databaseWrapper = Global.navigationState.userDatabase.getCon();
                String cropVarietyZoneConfigID = (String?)versionedObject["CropVarietyZoneConfigID"];
                databaseWrapper.Query<CropVarietyZoneConfigDB>("delete from CropVarietyZoneConfigDB where cropVarietyZoneConfigID=?", cropVarietyZoneConfigID);

                bool deleted = (bool)version["Deleted"];
                // A deleted change stops here, so the row stays removed and the record fields are
                // never read.
                if (deleted) { return; }

                CropVarietyZoneConfigDB cropVarietyZoneConfigDB = new CropVarietyZoneConfigDB();
                cropVarietyZoneConfigDB.cropVarietyZoneConfigID = (String?)versionedObject["CropVarietyZoneConfigID"];
                cropVarietyZoneConfigDB.cropVarietyID = (String?)versionedObject["CropVarietyID"];
                cropVarietyZoneConfigDB.zoneConfigID = (String?)versionedObject["ZoneConfigID"];
                cropVarietyZoneConfigDB.obsolete = (bool)versionedObject["Obsolete"];
                cropVarietyZoneConfigDB.dateChanged = (String?)version["DateChanged"];
                cropVarietyZoneConfigDB.previousDateChanged = (String?)version["PreviousDateChanged"]; ;

                databaseWrapper.Insert(cropVarietyZoneConfigDB, cropVarietyZoneConfigDB.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
