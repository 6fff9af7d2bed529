/*
 * Defines the local record that marks a field as active or inactive within a farm, and converts it
 * between the local table and the server sync format. farmFieldSettingSyncFromServer deletes the
 * row for the incoming id and, unless the change is a deletion, reinserts it from the payload.
 * toJsonObject builds the outgoing Version and VersionedObject pair at object version 1.
 */
using System;
using SQLite;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Newtonsoft.Json.Bson;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Json;

namespace BelroVan
{
    /// <summary>
    /// Rows are keyed by their own id, not by the farmID and fieldID pair, so nothing here prevents
    /// two settings for the same pair.
    /// </summary>
    public class FarmFieldSettingDB
    {
        [PrimaryKey]
        public string farmFieldSettingID { get; set; }
        public string farmID { get; set; }
        public string fieldID { get; set; }
        public bool active { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// New settings start active, with empty Guid strings for both references,
        /// previousDateChanged "0", and the current UTC tick count as dateChanged.
        /// </summary>
        public FarmFieldSettingDB()
        {
            farmFieldSettingID = Guid.NewGuid().ToString();
            farmID = Guid.Empty.ToString();
            fieldID = Guid.Empty.ToString();
            active = true;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }

    public static class FarmFieldSettingDB_Sync
    {
        public static void farmFieldSettingSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();
                // Deleting first makes the insert below a replace; a deletion returns right after
                // this, leaving no row.
                con.Query<FarmFieldSettingDB>("delete from FarmFieldSettingDB where farmFieldSettingID=?", (string)versionedObject["FarmFieldSettingID"]);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                {
                    return;
                }

                FarmFieldSettingDB farmFieldSetting = new FarmFieldSettingDB();
                farmFieldSetting.farmFieldSettingID = (string)versionedObject["FarmFieldSettingID"];
                farmFieldSetting.farmID = (string)versionedObject["FarmID"];
                farmFieldSetting.fieldID = (string)versionedObject["FieldID"];
                // Active is cast straight to bool from the incoming payload.
                farmFieldSetting.active = (bool)versionedObject["Active"];
                farmFieldSetting.previousDateChanged = (string)version["PreviousDateChanged"];
                farmFieldSetting.dateChanged = (string)version["DateChanged"];

                con.Insert(farmFieldSetting, farmFieldSetting.GetType());
            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Builds the outgoing message for a setting and sends all four fields whether or not
        /// delete is set.
        /// </summary>
        public static JObject toJsonObject(this FarmFieldSettingDB farmFieldSettingDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "farmfieldsetting");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            // PreviousDateChanged is always sent as "0" here, whatever dateChanged the record
            // holds.
            version.Add("PreviousDateChanged", "0");
            version.Add("Deleted", delete);
            JObject versionedObject = new JObject();
            versionedObject.Add("FarmFieldSettingID", farmFieldSettingDB.farmFieldSettingID ?? "");
            versionedObject.Add("FarmID", farmFieldSettingDB.farmID ?? "");
            versionedObject.Add("FieldID", farmFieldSettingDB.fieldID ?? "");
            // Active is sent as text produced by bool.ToString, so the value is "True" or "False"
            // rather than a JSON boolean.
            versionedObject.Add("Active", farmFieldSettingDB.active.ToString() ?? "");

            JObject versionAndVersionedObject = new JObject();
            versionAndVersionedObject.Add("Version", version);
            versionAndVersionedObject.Add("VersionedObject", versionedObject);
            return versionAndVersionedObject;
        }
    }

}
