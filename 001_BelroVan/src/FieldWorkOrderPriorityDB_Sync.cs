/*
 * Syncs work order priority rows with the server. Each row is keyed by FieldWorkOrderID, so an
 * incoming record replaces any earlier priority for that work order: the local row is deleted, and
 * re-inserted unless the version is marked deleted. Priority and SortOrder travel as
 * invariant-culture text in both directions. They are written with ToString and read back through
 * Util's string parsers.
 */
using System;
using System.Globalization;
using System.Json;
using System.Net.Http;
using Newtonsoft.Json.Linq;


namespace BelroVan
{
    public static class FieldWorkOrderPriorityDB_Sync
    {
        //From Server
        public static void fieldWorkOrderPrioritySyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Failures are logged with the method name and swallowed, so the caller cannot tell an
            // applied record from a skipped one.
            try
            {
                //delete it first, it may exist
                var MyDatabaseWrapper = Global.navigationState.userDatabase.getCon();
                MyDatabaseWrapper.Query<FieldWorkOrderPriorityDB>("delete from FieldWorkOrderPriorityDB  where fieldWorkOrderID=?", (string)versionedObject["FieldWorkOrderID"]);

                //was it deleted?
                if ((bool)version["Deleted"])
                    return;

                // The constructor's fresh GUID is replaced right away by the server's work order
                // ID, which is the key here.
                FieldWorkOrderPriorityDB fieldWorkOrderPriorityDB = new FieldWorkOrderPriorityDB();

                fieldWorkOrderPriorityDB.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                // A missing value is turned into an empty string before parsing, so the parser
                // always receives a string, never null.
                fieldWorkOrderPriorityDB.priority = Util.StringToInt((string)versionedObject["Priority"]??"");
                fieldWorkOrderPriorityDB.sortOrder = Util.StringToLong((string)versionedObject["SortOrder"]??"");
                fieldWorkOrderPriorityDB.priorityDescription = (string)versionedObject["PriorityDescription"];
                // Stamps come from the Version block, which makes the stored dateChanged the
                // server's version.
                fieldWorkOrderPriorityDB.previousDateChanged = (string)version["PreviousDateChanged"];
                fieldWorkOrderPriorityDB.dateChanged = (string)version["DateChanged"];

                MyDatabaseWrapper.Insert(fieldWorkOrderPriorityDB, typeof(FieldWorkOrderPriorityDB));
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError("FieldWorkOrderPriorityDB_Sync.fieldWorkOrderPrioritySyncFromServer()" + ex.ToString());
            }
        }

        /// <summary>
        /// The envelope's DateChanged is taken now in UTC ticks and PreviousDateChanged is the
        /// row's stored stamp. For example, a row stamped "100" goes out with PreviousDateChanged
        /// "100".
        /// </summary>
        public static JObject toJsonObject(this FieldWorkOrderPriorityDB fieldWorkOrderPriorityDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fieldworkorderpriority");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", fieldWorkOrderPriorityDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject obj = new JObject();
            obj.Add("FieldWorkOrderID", fieldWorkOrderPriorityDB.fieldWorkOrderID ?? "");
            obj.Add("Priority", fieldWorkOrderPriorityDB.priority.ToString(CultureInfo.InvariantCulture) ?? "");
            // Numbers are sent as invariant text, e.g. sortOrder 42 as "42", which is the form the
            // incoming path parses with StringToLong.
            obj.Add("SortOrder", fieldWorkOrderPriorityDB.sortOrder.ToString(CultureInfo.InvariantCulture));
            obj.Add("PriorityDescription", fieldWorkOrderPriorityDB.priorityDescription);

            JObject VersionObject = new JObject();
            VersionObject.Add("Version", version);
            VersionObject.Add("VersionedObject", obj);

            return VersionObject;

        }
    }
}
