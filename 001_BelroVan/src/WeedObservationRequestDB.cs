/*
 * Defines the local SQLite row for a weed observation request and converts it to and from a sync
 * format. A sync record is a pair of JSON objects. The Version object holds change metadata:
 * DateChanged, PreviousDateChanged and Deleted, plus object type, layout number, user and device
 * when built here. The VersionedObject holds the row's fields under capitalized keys.
 * weedObservationRequestSyncFromServer replaces the stored row with the server's copy, or only
 * removes it for a deletion, and toJsonObject builds the same pair from a local row.
 */
namespace BelroVan
{
    using System;
    using System.Linq;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Json;
    using SQLite;

    // This class captures the contents of the WeedObservationRequest.

    public class WeedObservationRequestDB
    {
        /// <summary>
        /// Primary key stored as a GUID string. The constructor generates a new one, and a server
        /// sync replaces it with the server's ID.
        /// </summary>
        [PrimaryKey]
        public string weedObservationRequestID { get; set; }
        public string fieldWorkOrderID { get; set; }
        public string weedObservationRequestType { get; set; }
        public string notes { get; set; }
        public string description { get; set; }

        /// <summary>
        /// Change stamps held as tick counts in text. toJsonObject sends the current dateChanged as
        /// PreviousDateChanged.
        /// </summary>
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }


        /// <summary>
        /// A locally created row gets a fresh GUID, the empty GUID as work order, empty text,
        /// previousDateChanged "0", and dateChanged set to the current UTC tick count written with
        /// invariant culture.
        /// </summary>
        public WeedObservationRequestDB()
        {
            weedObservationRequestID = System.Guid.NewGuid().ToString();
            fieldWorkOrderID = Guid.Empty.ToString();
            weedObservationRequestType = "";
            notes = "";
            description = "";

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class WeedObservationRequestDB_Sync
    {
        /// <summary>
        /// Deletes any stored row with the incoming ID first, then returns if the version is marked
        /// Deleted; otherwise it inserts a new row built from the server values. Running the delete
        /// before the insert means the insert never meets an existing row with the same key.
        /// </summary>
        public static void weedObservationRequestSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper dbWrapper = Global.navigationState.userDatabase.getCon();
                dbWrapper.Query<WeedObservationRequestDB>("delete from WeedObservationRequestDB where weedObservationRequestID=?", (string)versionedObject["WeedObservationRequestID"]);
                // The (bool) cast expects Deleted to be a JSON boolean. Any exception here or
                // later is logged by the catch and not rethrown, and by then the delete has
                // already run.
                if ((bool)version["Deleted"])
                    return;
                // Every constructor default, including the generated ID, is overwritten below.
                WeedObservationRequestDB weedobservationrequestdb = new WeedObservationRequestDB();

                weedobservationrequestdb.weedObservationRequestID = (string)versionedObject["WeedObservationRequestID"];
                weedobservationrequestdb.fieldWorkOrderID = (string)versionedObject["FieldWorkOrderID"];
                weedobservationrequestdb.weedObservationRequestType = (string)versionedObject["WeedObservationRequestType"];
                weedobservationrequestdb.notes = (string)versionedObject["Notes"];
                weedobservationrequestdb.description = (string)versionedObject["Description"];
                // Both stamps come from the server's Version object, not from the local clock.
                weedobservationrequestdb.previousDateChanged = (string)version["PreviousDateChanged"];
                weedobservationrequestdb.dateChanged = (string)version["DateChanged"];
                dbWrapper.Insert(weedobservationrequestdb, weedobservationrequestdb.GetType());
            }
            catch (Exception e)
            {
                // Errors are logged only when a logger is set, and they never reach the caller.
                Global.Logger?.LogError(e.ToString());
            }
        }
        /// <summary>
        /// Extension method that returns {"Version": {...}, "VersionedObject": {...}}, with null
        /// fields sent as empty strings. DateChanged is stamped with the current UTC ticks, and the
        /// row's own dateChanged becomes PreviousDateChanged. For example, a row stamped "500"
        /// produces PreviousDateChanged "500" alongside a fresh DateChanged.
        /// </summary>
        public static JObject toJsonObject(this WeedObservationRequestDB weedObservationRequestDB, bool delete)
        {

            JObject version = new JObject();
            // Fixed type name and layout number identifying this record kind.
            version.Add("ObjectType", "weedobservationrequest");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", (Global.navigationState.ClientDeviceUserDB.userid.ToString() == null ? "" : Global.navigationState.ClientDeviceUserDB.userid.ToString()));
            version.Add("ClientDeviceID", (Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() == null ? "" : Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString()));
            version.Add("DateChanged", System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", (weedObservationRequestDB.dateChanged == null ? "" : weedObservationRequestDB.dateChanged));
            // delete is written as a JSON boolean, the same form the inbound sync reads with its
            // (bool) cast on Deleted.
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();
            versionedObject.Add("WeedObservationRequestID", (weedObservationRequestDB.weedObservationRequestID == null ? "" : weedObservationRequestDB.weedObservationRequestID));
            versionedObject.Add("FieldWorkOrderID", (weedObservationRequestDB.fieldWorkOrderID == null ? "" : weedObservationRequestDB.fieldWorkOrderID));
            versionedObject.Add("WeedObservationRequestType", (weedObservationRequestDB.weedObservationRequestType == null ? "" : weedObservationRequestDB.weedObservationRequestType));
            versionedObject.Add("Notes", (weedObservationRequestDB.notes == null ? "" : weedObservationRequestDB.notes));
            versionedObject.Add("Description", (weedObservationRequestDB.description == null ? "" : weedObservationRequestDB.description));
            JObject wholething = new JObject();
            wholething.Add("Version", version);
            wholething.Add("VersionedObject", versionedObject);
            return wholething;
        }
    }
}
