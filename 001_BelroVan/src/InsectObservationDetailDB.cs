/*
 * Stores per-insect details of an observation, each keyed by its own ID and pointing at a
 * weedObservationID, and moves them to and from the sync server. Receiving deletes the local row
 * with the incoming ID and, unless the record is deleted, inserts a new row built from the body
 * and the header's timestamps. Sending wraps the row in a Version header, which names the type and
 * marks deletion, plus a VersionedObject body. Unlike the change times, which are tick strings,
 * dateCreated is a real DateTime and is sent in the sortable "s" pattern.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public class InsectObservationDetailDB
    {
        [SQLite.PrimaryKey]
        public string insectObservationDetailID { get; set; }
        public string weedObservationID { get; set; }
        public string severity { get; set; }
        public string distribution { get; set; }
        public string insectName { get; set; }
        public DateTime dateCreated { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public InsectObservationDetailDB()
        {
            insectObservationDetailID = Guid.NewGuid().ToString();
            weedObservationID = Guid.Empty.ToString();
            severity = "";
            distribution = "";
            insectName = "";
            dateCreated = DateTime.UtcNow;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public static class InsectObservationDetailDB_Sync
    {
        ////////////////////////////////////
        //  From Sync Server
        ////////////////////////////////////
        public static void insectObservationDetailSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();
                // The delete runs for every record, so a header with Deleted true ends here with
                // the row gone, and an update becomes a replace.
                db.Query<WeedObservationRequestDB>("delete from InsectObservationDetailDB where insectObservationDetailID=?", (string)versionedObject["InsectObservationDetailID"]);

                if ((bool)version["Deleted"])
                    return;

                InsectObservationDetailDB insectObservationDetailDB = new InsectObservationDetailDB();

                insectObservationDetailDB.insectObservationDetailID = (string)versionedObject["InsectObservationDetailID"];
                insectObservationDetailDB.weedObservationID = (string)versionedObject["WeedObservationID"];
                insectObservationDetailDB.severity = (string)versionedObject["Severity"];
                insectObservationDetailDB.distribution = (string)versionedObject["Distribution"];
                insectObservationDetailDB.insectName = (string)versionedObject["InsectName"];
                // Convert.ToDateTime parses the server date with the current culture. An empty or
                // bad string throws, which is logged and leaves no row.
                insectObservationDetailDB.dateCreated = Convert.ToDateTime((string)versionedObject["DateCreated"] ?? "");
                insectObservationDetailDB.previousDateChanged = (string)version["PreviousDateChanged"];
                insectObservationDetailDB.dateChanged = (string)version["DateChanged"];

                db.Insert(insectObservationDetailDB);
            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }


        ////////////////////////////////////
        // To Sync Server
        ////////////////////////////////////
        public static JObject toJsonObject(this InsectObservationDetailDB insectObservationDetailDB, bool delete)
        {
            JObject headerObj = new JObject();
            headerObj.Add("ObjectType", "insectobservationdetail");
            headerObj.Add("ObjectVersion", 1);
            headerObj.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            headerObj.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // DateChanged is the send time as a tick count, and PreviousDateChanged is the stored
            // dateChanged, so the server gets the version this change follows.
            headerObj.Add("DateChanged", DateTime.UtcNow.Ticks.ToString());
            headerObj.Add("PreviousDateChanged", insectObservationDetailDB.dateChanged ?? "");
            // The same builder serves deletes: the full body is still sent, and only this flag
            // differs.
            headerObj.Add("Deleted", delete);

            JObject bodyObj = new JObject();
            bodyObj.Add("InsectObservationDetailID", insectObservationDetailDB.insectObservationDetailID ?? "");
            bodyObj.Add("WeedObservationID", insectObservationDetailDB.weedObservationID ?? "");
            bodyObj.Add("Severity", insectObservationDetailDB.severity ?? "");
            bodyObj.Add("Distribution", insectObservationDetailDB.distribution ?? "");
            bodyObj.Add("InsectName", insectObservationDetailDB.insectName ?? "");
            // The "s" pattern gives yyyy-MM-ddTHH:mm:ss with no offset, so the DateTime's Kind is
            // not sent.
            bodyObj.Add("DateCreated", insectObservationDetailDB.dateCreated.ToString("s"));

            JObject rootObj = new JObject();
            rootObj.Add("Version", headerObj);
            rootObj.Add("VersionedObject", bodyObj);

            return rootObj;

        }
    }
}
