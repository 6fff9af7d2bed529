/*
 * Converts crop-planting blend rows to and from the server's sync JSON. The receiving method
 * deletes any local row with the incoming ID and stops there if the version is marked deleted.
 * Otherwise it rebuilds the row from the versioned object and reads FertilizerID and
 * ApplicationPeriod only when ObjectVersion is 2 or higher. toJsonObject builds the outgoing
 * envelope, always as version 2 and with every field, for either an update or a deletion depending
 * on the caller's flag.
 */
using System;
using System.Globalization;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    #region sync

    public static class FertilityPlanCropPlantingBlendDB_Sync
    {
        public static void fertilityPlanCropPlantingBlendSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper conn = Global.navigationState.userDatabase.getCon();

                //delete the local record since we will do a straight insert
                string planCropPlantingBlendID = (string)versionedObject["FertilityPlanCropPlantingBlendID"];
                // The delete comes before any other read, so an update is applied as a fresh
                // insert and a server deletion needs nothing more.
                conn.Query<FertilityPlanCropPlantingBlendDB>("delete from FertilityPlanCropPlantingBlendDB where fertilityPlanCropPlantingBlendID=?", planCropPlantingBlendID);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                    return;

                // The version is needed only to decide whether the version 2 fields exist in the
                // object.
                int objectVersion = (int)version["ObjectVersion"];

                FertilityPlanCropPlantingBlendDB planCropPlantingBlendDB = new FertilityPlanCropPlantingBlendDB();

                planCropPlantingBlendDB.fertilityPlanCropPlantingBlendID = (string)versionedObject["FertilityPlanCropPlantingBlendID"];
                planCropPlantingBlendDB.blendID = (string)versionedObject["BlendID"];
                planCropPlantingBlendDB.fertilityPlanCropPlantingID = (string)versionedObject["FertilityPlanCropPlantingID"];
                // Each cast converts the JSON value to the field's type (double for the amounts,
                // long for SortOrder); a missing key or an unconvertible value throws and ends in
                // the catch below, leaving no row.
                planCropPlantingBlendDB.rate = (double)versionedObject["Rate"];
                planCropPlantingBlendDB.rateUnit = (string)versionedObject["RateUnit"];
                planCropPlantingBlendDB.sortOrder = (long)versionedObject["SortOrder"];
                planCropPlantingBlendDB.totalQuantityOfProduct = (double)versionedObject["TotalQuantityOfProduct"];
                planCropPlantingBlendDB.totalQuantityUnit = (string)versionedObject["TotalQuantityUnit"];

                // For a version 1 object the row keeps the constructor defaults: a random
                // fertilizerID and an empty applicationPeriod.
                if (objectVersion >= 2)
                {
                    planCropPlantingBlendDB.fertilizerID = (string)versionedObject["FertilizerID"];
                    planCropPlantingBlendDB.applicationPeriod = (string)versionedObject["ApplicationPeriod"];
                }

                // Inserted without a type argument, so the table is taken from the object's own
                // class.
                conn.Insert(planCropPlantingBlendDB);
            }
            catch (Exception exc)
            {
                // A failure after the delete leaves the record absent locally until a later sync
                // succeeds.
                Global.Logger?.LogError(exc.ToString());
            }
        }
        public static JObject toJsonObject(this FertilityPlanCropPlantingBlendDB fertilityPlanCropPlantingBlendDB, bool delete)
        {
            JObject serverVersion = new JObject();
            serverVersion.Add("ObjectType", "fertilityplancropplantingblend");
            // Fixed at 2 because the version 2 fields are always written below.
            serverVersion.Add("ObjectVersion", 2);
            serverVersion.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            serverVersion.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // Send time in UTC ticks, formatted with invariant culture so it parses the same on
            // the server whatever the locale.
            serverVersion.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            serverVersion.Add("Deleted", delete);

            JObject serverVersionedObject = new JObject();

            // The three ID strings fall back to "" when null; rates, quantities, units and sort
            // order are sent as stored.
            serverVersionedObject.Add("FertilityPlanCropPlantingBlendID", fertilityPlanCropPlantingBlendDB.fertilityPlanCropPlantingBlendID ?? "");
            serverVersionedObject.Add("BlendID", fertilityPlanCropPlantingBlendDB.blendID ?? "");
            serverVersionedObject.Add("FertilityPlanCropPlantingID", fertilityPlanCropPlantingBlendDB.fertilityPlanCropPlantingID ?? "");
            serverVersionedObject.Add("Rate", fertilityPlanCropPlantingBlendDB.rate);
            serverVersionedObject.Add("RateUnit", fertilityPlanCropPlantingBlendDB.rateUnit);
            serverVersionedObject.Add("SortOrder", fertilityPlanCropPlantingBlendDB.sortOrder);
            serverVersionedObject.Add("TotalQuantityOfProduct", fertilityPlanCropPlantingBlendDB.totalQuantityOfProduct);
            serverVersionedObject.Add("TotalQuantityUnit", fertilityPlanCropPlantingBlendDB.totalQuantityUnit);

            // Sent unconditionally, since this envelope always declares version 2.
            serverVersionedObject.Add("FertilizerID", fertilityPlanCropPlantingBlendDB.fertilizerID ?? "");
            serverVersionedObject.Add("ApplicationPeriod", fertilityPlanCropPlantingBlendDB.applicationPeriod);

            // Wrapped as the same Version and VersionedObject pair the receiving method takes.
            JObject jsonObject = new JObject();
            jsonObject.Add("Version", serverVersion);
            jsonObject.Add("VersionedObject", serverVersionedObject);

            return jsonObject;
        }
    }
    #endregion

}
