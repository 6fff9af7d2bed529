/*
 * Converts fertility plan rows to and from the server's sync JSON. The receiving method deletes
 * any local plan with the incoming ID, stops if the version is marked deleted, and otherwise
 * inserts a plan rebuilt from the versioned object. toJsonObject builds the outgoing version 1
 * envelope, sending CropYear and DateCreated as text, for either an update or a deletion.
 */
using System;
using System.Globalization;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    #region sync

    public static class FertilityPlanDB_Sync
    {
        #region public methods
        public static void fertilityPlanSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper conn = Global.navigationState.userDatabase.getCon();

                //delete the local record since we will do a straight insert
                string fertilityPlanID = (string)versionedObject["FertilityPlanID"];
                // The delete comes first, so a server deletion needs nothing more and an update
                // becomes a clean insert.
                conn.Query<FertilityPlanDB>("delete from FertilityPlanDB where fertilityPlanID=?", fertilityPlanID);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                    return;

                int objectVersion = (int)version["ObjectVersion"];

                FertilityPlanDB fertilityPlanDB = new FertilityPlanDB();

                fertilityPlanDB.fertilityPlanID = (string)versionedObject["FertilityPlanID"];
                fertilityPlanDB.farmID = (string)versionedObject["FarmID"];
                // CropYear is cast straight to int; a value that cannot be cast throws into the
                // catch below.
                fertilityPlanDB.cropYear = (int)versionedObject["CropYear"];
                // A null date becomes "", which Convert.ToDateTime cannot parse, so that case
                // throws a FormatException, gets logged and inserts no row; valid text is parsed
                // with the current culture.
                fertilityPlanDB.dateCreated = Convert.ToDateTime((string)versionedObject["DateCreated"] ?? "");
                fertilityPlanDB.description = (string)versionedObject["Description"];
                fertilityPlanDB.farmContactID = (string)versionedObject["FarmContactID"];
                fertilityPlanDB.fertilityPlanTitle = (string)versionedObject["FertilityPlanTitle"];

                // deleted and revisionID are not read from the server, so they keep the
                // constructor values false and 0.
                conn.Insert(fertilityPlanDB);
            }
            catch (Exception exc)
            {
                // A failure after the delete leaves the plan missing locally until a later sync
                // inserts it.
                Global.Logger?.LogError(exc.ToString());
            }
        }

        public static JObject toJsonObject(this FertilityPlanDB fertilityPlanDB, bool delete)
        {
            JObject serverVersion = new JObject();
            serverVersion.Add("ObjectType", "fertilityplan");
            // Version 1, matching the fields read by the receiving method.
            serverVersion.Add("ObjectVersion", 1);
            serverVersion.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            serverVersion.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // UTC ticks in invariant culture, so the timestamp does not depend on locale.
            serverVersion.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            serverVersion.Add("Deleted", delete);

            JObject serverVersionedObject = new JObject();

            serverVersionedObject.Add("FertilityPlanID", fertilityPlanDB.fertilityPlanID ?? "");
            serverVersionedObject.Add("FarmID", fertilityPlanDB.farmID ?? "");
            // CropYear is sent as text, and DateCreated as text from DateTime.ToString with the
            // current culture, which the receiving side parses with Convert.ToDateTime, also in
            // the current culture.
            serverVersionedObject.Add("CropYear", fertilityPlanDB.cropYear.ToString() ?? "");
            serverVersionedObject.Add("DateCreated", fertilityPlanDB.dateCreated.ToString() ?? "");
            serverVersionedObject.Add("Description", fertilityPlanDB.description ?? "");
            serverVersionedObject.Add("FarmContactID", fertilityPlanDB.farmContactID ?? "");
            serverVersionedObject.Add("FertilityPlanTitle", fertilityPlanDB.fertilityPlanTitle ?? "");

            // Wrapped as the Version and VersionedObject pair the receiving method takes.
            JObject jsonObject = new JObject();
            jsonObject.Add("Version", serverVersion);
            jsonObject.Add("VersionedObject", serverVersionedObject);

            return jsonObject;
        }
        #endregion
    }
    #endregion

}
