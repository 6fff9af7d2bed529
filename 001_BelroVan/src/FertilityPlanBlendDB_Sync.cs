/*
 * Converts fertility plan blend rows to and from the server's sync JSON.
 * fertilityPlanBlendSyncFromServer takes a Version and VersionedObject pair parsed with
 * System.Json and replaces the local row by deleting it and inserting it again. It reads the
 * version 2 fields only when ObjectVersion is at least 2. toJsonObject goes the other way and
 * builds a Newtonsoft envelope stamped as version 2 with the current device user and UTC ticks.
 * Both directions use the same PascalCase keys.
 */
using System;
using System.Globalization;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    #region sync

    public static class FertilityPlanBlendDB_Sync
    {
        public static void fertilityPlanBlendSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper conn = Global.navigationState.userDatabase.getCon();

                //delete the local record since we will do a straight insert
                string fertilityPlanBlendID = (string)versionedObject["FertilityPlanBlendID"];
                // The row is deleted first whatever the version says, so the insert below never
                // meets an existing key.
                conn.Query<FertilityPlanBlendDB>("delete from FertilityPlanBlendDB where fertilityPlanBlendID=?", fertilityPlanBlendID);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                    return;

                // ObjectVersion is read only after the Deleted check, so a deleted version is
                // never checked for that key.
                int objectVersion = (int)version["ObjectVersion"];

                FertilityPlanBlendDB fertilityPlanBlendDB = new FertilityPlanBlendDB();

                fertilityPlanBlendDB.fertilityPlanBlendID = (string)versionedObject["FertilityPlanBlendID"];
                fertilityPlanBlendDB.fertilityPlanID = (string)versionedObject["FertilityPlanID"];
                fertilityPlanBlendDB.blendID = (string)versionedObject["BlendID"];
                fertilityPlanBlendDB.sortOrder = (long)versionedObject["SortOrder"];

                // An older object has no FertilizerID or ApplicationPeriod, so for it the row
                // keeps the constructor defaults: a new random GUID and an empty string.
                if (objectVersion >= 2)
                {
                    fertilityPlanBlendDB.fertilizerID = (string)versionedObject["FertilizerID"];
                    fertilityPlanBlendDB.applicationPeriod = (string)versionedObject["ApplicationPeriod"];
                }

                // revisionID and deleted keep the constructor values 0 and false, since nothing
                // here reads them from the server.
                conn.Insert(fertilityPlanBlendDB);
            }
            catch (Exception exc)
            {
                Global.Logger?.LogError(exc.ToString());
            }
        }

        /*
            Version 2
         */

        public static JObject toJsonObject(this FertilityPlanBlendDB fertilityPlanBlendDB, bool delete)
        {
            JObject serverVersion = new JObject();
            serverVersion.Add("ObjectType", "fertilityplanblend");
            // The envelope always claims version 2, matching the two version 2 fields added below.
            serverVersion.Add("ObjectVersion", 2);
            serverVersion.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            serverVersion.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // The send time is written as UTC ticks in invariant culture, so the digits do not
            // depend on the device locale.
            serverVersion.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            // The caller's flag decides whether the server treats this as an update or a deletion;
            // the same payload shape serves both.
            serverVersion.Add("Deleted", delete);

            JObject serverVersionedObject = new JObject();

            serverVersionedObject.Add("FertilityPlanBlendID", fertilityPlanBlendDB.fertilityPlanBlendID ?? "");
            serverVersionedObject.Add("FertilityPlanID", fertilityPlanBlendDB.fertilityPlanID ?? "");
            // Only the ID strings fall back to "" when null; ApplicationPeriod and SortOrder are
            // sent as stored.
            serverVersionedObject.Add("ApplicationPeriod", fertilityPlanBlendDB.applicationPeriod);
            serverVersionedObject.Add("BlendID", fertilityPlanBlendDB.blendID ?? "");
            serverVersionedObject.Add("FertilizerID", fertilityPlanBlendDB.fertilizerID ?? "");
            serverVersionedObject.Add("SortOrder", fertilityPlanBlendDB.sortOrder);

            // The two parts are wrapped under "Version" and "VersionedObject", the same pair the
            // receiving method takes as its arguments.
            JObject jsonObject = new JObject();
            jsonObject.Add("Version", serverVersion);
            jsonObject.Add("VersionedObject", serverVersionedObject);

            return jsonObject;
        }
    }
    #endregion
}
