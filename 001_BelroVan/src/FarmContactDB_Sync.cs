/*
 * Synchronises farm-contact links between the server and the local table.
 * farmContactSyncFromServer replaces any local row carrying the incoming FarmContactID, skips the
 * re-insert when the header says Deleted, and copies each flag from the body with a direct bool
 * cast. toJsonObject packs a local link into the same Version/VersionedObject shape, tagged with
 * object type "farmcontact", version 1 and the current device user. Both use the database
 * connection and client identity held in Global.navigationState.
 */
using System;
using System.Globalization;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class FarmContactDB_Sync
    {
        /// <summary>
        /// Deleting before the Deleted check makes a delete and an update share their first step.
        /// An exception anywhere afterwards is only logged, leaving the link missing locally.
        /// </summary>
        public static void farmContactSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                //First delete existing
                db.Query<FarmContactDB>("delete from FarmContactDB where farmContactID=?", (string)versionedObject["FarmContactID"]);

                //Now see if we need to blank them from local database
                if ((bool)version["Deleted"] == true)
                {
                    //It is a delete
                    return;
                }
                
                //New or Modified
                FarmContactDB newFarmContactDB = new FarmContactDB();
                // The incoming ID replaces the constructor's generated GUID, so the new row has
                // the key that was just deleted.
                newFarmContactDB.farmContactID = (string)versionedObject["FarmContactID"];
                newFarmContactDB.farmID = (string)versionedObject["FarmID"];
                newFarmContactDB.contactID = (string)versionedObject["ContactID"];
                newFarmContactDB.isConsultant = (bool)versionedObject["IsConsultant"];
                newFarmContactDB.isFarmer = (bool)versionedObject["IsFarmer"];
                newFarmContactDB.isSprayOperator = (bool)versionedObject["IsSprayOperator"];
                newFarmContactDB.isHarvester = (bool)versionedObject["IsHarvester"];
                newFarmContactDB.isVariableRateOperator = (bool)versionedObject["IsVariableRateOperator"];
                newFarmContactDB.isSeederOperator = (bool)versionedObject["IsSeederOperator"];
                newFarmContactDB.isSoilTestOperator = (bool)versionedObject["IsSoilTestOperator"];
                newFarmContactDB.isFieldOperator = (bool)versionedObject["IsFieldOperator"];
                newFarmContactDB.isFertilizerOperator = (bool)versionedObject["IsFertilizerOperator"];
                newFarmContactDB.isFieldScoutingOperator = (bool)versionedObject["IsFieldScoutingOperator"];
                newFarmContactDB.wholeFarmPermission = (bool)versionedObject["WholeFarmPermission"];
                newFarmContactDB.obsolete = (bool)versionedObject["Obsolete"];
                // The header supplies both version stamps. DateChanged is what a later upload
                // sends back as PreviousDateChanged.
                newFarmContactDB.previousDateChanged = (string)version["PreviousDateChanged"];
                newFarmContactDB.dateChanged = (string)version["DateChanged"];
                db.Insert(newFarmContactDB, newFarmContactDB.GetType());
                
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }
        #region Convert to JSON

        /// <summary>
        /// Builds the upload envelope for one link. The header gets a fresh DateChanged in UTC
        /// ticks and the stored dateChanged as PreviousDateChanged. delete=true only flips the
        /// Deleted flag, and every field is still sent.
        /// </summary>
        public static JObject toJsonObject(this FarmContactDB farmContactDB, bool delete)
        {
            JObject versionJson = new JObject();
            versionJson.Add("ObjectType", "farmcontact");
            versionJson.Add("ObjectVersion", 1);
            versionJson.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            versionJson.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            versionJson.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            versionJson.Add("PreviousDateChanged", farmContactDB.dateChanged ?? "");
            versionJson.Add("Deleted", delete);

            JObject versionedObjectJson = new JObject();
            versionedObjectJson.Add("FarmContactID", farmContactDB.farmContactID ?? "");
            versionedObjectJson.Add("FarmID", farmContactDB.farmID ?? "");
            versionedObjectJson.Add("ContactID", farmContactDB.contactID ?? "");
            // Flags passed through ToString() are sent as the text "True" or "False".
            versionedObjectJson.Add("IsConsultant", farmContactDB.isConsultant.ToString() ?? "");
            versionedObjectJson.Add("IsFarmer", farmContactDB.isFarmer.ToString() ?? "");
            // This flag is added as a bool, so it serializes as JSON true or false rather than
            // text; WholeFarmPermission below is added the same way.
            versionedObjectJson.Add("IsSprayOperator", farmContactDB.isSprayOperator);
            versionedObjectJson.Add("IsHarvester", farmContactDB.isHarvester.ToString() ?? "");
            versionedObjectJson.Add("IsVariableRateOperator", farmContactDB.isVariableRateOperator.ToString() ?? "");
            versionedObjectJson.Add("IsSeederOperator", farmContactDB.isSeederOperator.ToString() ?? "");
            versionedObjectJson.Add("IsSoilTestOperator", farmContactDB.isSoilTestOperator.ToString() ?? "");
            versionedObjectJson.Add("IsFieldOperator", farmContactDB.isFieldOperator.ToString() ?? "");
            versionedObjectJson.Add("IsFertilizerOperator", farmContactDB.isFertilizerOperator.ToString() ?? "");
            versionedObjectJson.Add("IsFieldScoutingOperator", farmContactDB.isFieldScoutingOperator.ToString() ?? "");
            versionedObjectJson.Add("WholeFarmPermission", farmContactDB.wholeFarmPermission);
            versionedObjectJson.Add("Obsolete", farmContactDB.obsolete.ToString() ?? "");

            // Header and body are nested under Version and VersionedObject, the two objects
            // farmContactSyncFromServer takes.
            JObject cropRecordJson = new JObject();
            cropRecordJson.Add("Version", versionJson);
            cropRecordJson.Add("VersionedObject", versionedObjectJson);

            return cropRecordJson;
        }

        #endregion
    }
}
