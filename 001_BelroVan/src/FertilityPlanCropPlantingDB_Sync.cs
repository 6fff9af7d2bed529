/*
 * Converts fertility plan crop-planting rows to and from the server's sync JSON in a four-field
 * version 1 shape. The receiving method deletes the local row with the incoming ID, stops if the
 * version is marked deleted, and otherwise inserts a row rebuilt from the versioned object.
 * toJsonObject builds the matching outgoing envelope for either an update or a deletion.
 */
using System;
using System.Globalization;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    #region sync

    public static class FertilityPlanCropPlantingDB_Sync
    {
        #region public methods
        public static void fertilityPlanCropPlantingSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper conn = Global.navigationState.userDatabase.getCon();

                //delete the local record since we will do a straight insert
                string planCropPlantingID = (string)versionedObject["FertilityPlanCropPlantingID"];
                // Deleting before checking the Deleted flag means one path handles both server
                // deletions and updates, and the insert never hits an existing key.
                conn.Query<FertilityPlanCropPlantingDB>("delete from FertilityPlanCropPlantingDB where fertilityPlanCropPlantingID=?", planCropPlantingID);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                    return;

                int objectVersion = (int)version["ObjectVersion"];

                FertilityPlanCropPlantingDB planCropPlantingDB = new FertilityPlanCropPlantingDB();

                planCropPlantingDB.fertilityPlanCropPlantingID = (string)versionedObject["FertilityPlanCropPlantingID"];
                planCropPlantingDB.cropPlantingID = (string)versionedObject["CropPlantingID"];
                planCropPlantingDB.fertilityPlanID = (string)versionedObject["FertilityPlanID"];
                planCropPlantingDB.sortOrder = (long)versionedObject["SortOrder"];

                // Only the four fields read above come from the server; the rest of the row is
                // whatever the constructor set.
                conn.Insert(planCropPlantingDB);
            }
            catch (Exception exc)
            {
                // Exceptions from a missing key, a bad cast or the database are logged, not
                // rethrown; if one happens after the delete, the row stays gone locally.
                Global.Logger?.LogError(exc.ToString());
            }
        }

        public static JObject toJsonObject(this FertilityPlanCropPlantingDB planDB, bool delete)
        {
            JObject serverVersion = new JObject();
            serverVersion.Add("ObjectType", "fertilityplancropplanting");
            // Version 1, matching the four fields the receiving side reads.
            serverVersion.Add("ObjectVersion", 1);
            serverVersion.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            serverVersion.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // UTC ticks in invariant culture, so the timestamp text does not vary with the device
            // locale.
            serverVersion.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            serverVersion.Add("Deleted", delete);

            JObject serverVersionedObject = new JObject();

            // ID strings fall back to "" when null; the sort order is sent as stored.
            serverVersionedObject.Add("FertilityPlanCropPlantingID", planDB.fertilityPlanCropPlantingID ?? "");
            serverVersionedObject.Add("CropPlantingID", planDB.cropPlantingID ?? "");
            serverVersionedObject.Add("FertilityPlanID", planDB.fertilityPlanID ?? "");
            serverVersionedObject.Add("SortOrder", planDB.sortOrder);

            // The two parts go under the same keys the receiving method takes as its two
            // arguments.
            JObject jsonObject = new JObject();
            jsonObject.Add("Version", serverVersion);
            jsonObject.Add("VersionedObject", serverVersionedObject);

            return jsonObject;
        }
        #endregion
    }
    #endregion

}
