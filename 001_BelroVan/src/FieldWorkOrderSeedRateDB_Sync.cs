/*
 * Converts field work order seed rate rows between the local SQLite table and the server's sync
 * messages. fieldWorkOrderSeedRateSyncFromServer applies one incoming version by deleting any
 * local row with the same ID and then, unless the version is marked deleted, inserting a fresh row
 * built from the versioned object, so a repeated ID replaces the row rather than duplicating it.
 * toJsonObject goes the other way and wraps a row as a Version header plus a VersionedObject body.
 * Both read the user's database or device identity from Global.navigationState, which must be set
 * before either is called.
 */
using System;
using SQLite;
using Newtonsoft.Json.Linq;
using System.Globalization;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class FieldWorkOrderSeedRateDB_Sync
    {
        /// <summary>
        /// Takes the server's Version object, which carries Deleted, DateChanged and
        /// PreviousDateChanged, along with its VersionedObject. Any exception, such as a missing
        /// key or a failed cast, is logged and not rethrown, and one raised after the delete leaves
        /// the old row removed.
        /// </summary>
        public static void fieldWorkOrderSeedRateSyncFromServer(
            System.Json.JsonObject version,
            System.Json.JsonObject versionedObject)
        {
            try
            {
                var mycon = Global.navigationState.userDatabase.getCon();

                // The delete runs before the Deleted check, so a deleted version still clears the
                // local copy.
                mycon.Query<FieldWorkOrderSeedRateDB>("delete from FieldWorkOrderSeedRateDB  where fieldWorkOrderSeedRateID=?",
                (string)versionedObject["FieldWorkOrderSeedRateID"]);

                // Allow no sync if deleted
                if ((bool)version["Deleted"]) return;

                FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB = new FieldWorkOrderSeedRateDB();

                fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID = (string)versionedObject["FieldWorkOrderSeedRateID"];
                fieldWorkOrderSeedRateDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                fieldWorkOrderSeedRateDB.cropPlantingVarietyID = (string)versionedObject["CropPlantingVarietyID"];
                // Rate arrives as text, and a null value becomes an empty string before
                // Util.StringToDouble converts it.
                fieldWorkOrderSeedRateDB.rate = Util.StringToDouble((string)versionedObject["Rate"] ?? "");
                fieldWorkOrderSeedRateDB.rateUnit = (string)versionedObject["RateUnit"];
                fieldWorkOrderSeedRateDB.totalRequired = (double)versionedObject["TotalRequired"];
                fieldWorkOrderSeedRateDB.totalRequiredUnit = (string)versionedObject["TotalRequiredUnit"];
                fieldWorkOrderSeedRateDB.cropVarietyID = (string)versionedObject["CropVarietyID"];
                fieldWorkOrderSeedRateDB.cropVarietyName = (string)versionedObject["CropVarietyName"];

                // Both timestamps come from the server's version, not from the constructor, so the
                // local row follows the server's change chain.
                fieldWorkOrderSeedRateDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderSeedRateDB.dateChanged = (string)version["DateChanged"];

                mycon.Insert(fieldWorkOrderSeedRateDB, fieldWorkOrderSeedRateDB.GetType());

            }
            catch (Exception exception)
            {
                Global.Logger?.LogError(exception.ToString());
            }
        }

        public static JObject toJsonObject(this FieldWorkOrderSeedRateDB fieldWorkOrderSeedRateDB,
            bool delete)
        {
            // The header's PreviousDateChanged is the row's stored dateChanged, and DateChanged is
            // the current UTC tick count. A row with dateChanged "500" therefore sends a message
            // chaining from "500" to now. The row itself is not changed here.
            JObject version = new JObject();

            version.Add("ObjectType", "fieldworkorderseedrate");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldWorkOrderSeedRateDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();

            versionedObject.Add("FieldWorkOrderSeedRateID", fieldWorkOrderSeedRateDB.fieldWorkOrderSeedRateID ?? "");
            versionedObject.Add("FieldWorkOrderID", fieldWorkOrderSeedRateDB.fieldWorkOrderID ?? "");
            versionedObject.Add("CropPlantingVarietyID", fieldWorkOrderSeedRateDB.cropPlantingVarietyID ?? "");
            // Numbers are written with the invariant culture, so the decimal separator does not
            // depend on the device's locale.
            versionedObject.Add("Rate", fieldWorkOrderSeedRateDB.rate.ToString(CultureInfo.InvariantCulture) ?? "");
            versionedObject.Add("RateUnit", fieldWorkOrderSeedRateDB.rateUnit);
            versionedObject.Add("TotalRequired", fieldWorkOrderSeedRateDB.totalRequired.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("TotalRequiredUnit", fieldWorkOrderSeedRateDB.totalRequiredUnit ?? "");
            versionedObject.Add("CropVarietyID", fieldWorkOrderSeedRateDB.cropVarietyID ?? "");
            versionedObject.Add("CropVarietyName", fieldWorkOrderSeedRateDB.cropVarietyName);

            JObject jsonObject = new JObject();

            jsonObject.Add("Version", version);
            jsonObject.Add("VersionedObject", versionedObject);

            return jsonObject;
        }
    }
}
