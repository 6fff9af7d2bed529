/*
 * Stores soil test sample names, each tied to a field and a field area, and moves them to and from
 * the server as versioned JSON. toJsonObject builds an outgoing change envelope with Newtonsoft
 * JObject. soilTestSampleNameSyncFromServer reads incoming System.Json objects, deletes the local
 * row with that ID and reinserts it unless the version is marked deleted. The envelope's
 * DateChanged and PreviousDateChanged link each change to the record's last known stamp.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;
using SQLite;

namespace BelroVan
{
    public class SoilTestSampleNameDB
    {
        [PrimaryKey]
        public string soilTestSampleNameID { get; set; }
        public string fieldID { get; set; }
        public string soilTestFieldAreaID { get; set; }
        public string sampleName { get; set; }
        public long sortOrder { get; set; }
        public bool obsolete { get; set; }

        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public SoilTestSampleNameDB()
        {
            soilTestSampleNameID = Guid.NewGuid().ToString();
            fieldID = Guid.Empty.ToString();
            soilTestFieldAreaID = Guid.Empty.ToString();
            sampleName = "";
            sortOrder = 0;
            obsolete = false;

            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }


    }

    public static class SoilTestSampleNameDB_Sync
    {
        /// <summary>
        /// Builds the Version and VersionedObject pair. delete sets the Deleted flag, so the same
        /// method describes both an update and a removal.
        /// </summary>
        public static JObject toJsonObject(this SoilTestSampleNameDB soilTestSampleNameDB, bool delete)
        {
            var version = new JObject();
            version.Add("ObjectType", "soiltestsamplename");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", (Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? ""));
            version.Add("ClientDeviceID", (Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? ""));
            // DateChanged is the send time, while PreviousDateChanged is the record's stored
            // dateChanged; for a record still holding its constructor stamp, that is the ticks of
            // its creation.
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", (soilTestSampleNameDB.dateChanged ?? ""));
            version.Add("Deleted", delete);

            var versionedObject = new JObject();
            versionedObject.Add("SoilTestSampleNameID", (soilTestSampleNameDB.soilTestSampleNameID ?? ""));
            versionedObject.Add("FieldID", (soilTestSampleNameDB.fieldID ?? ""));
            versionedObject.Add("SoilTestFieldAreaID", soilTestSampleNameDB.soilTestFieldAreaID);
            versionedObject.Add("SampleName", soilTestSampleNameDB.sampleName);
            // SortOrder is sent as an invariant-culture string, so 3 becomes "3" whatever the
            // device locale; Obsolete stays a JSON boolean.
            versionedObject.Add("SortOrder", soilTestSampleNameDB.sortOrder.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("Obsolete", soilTestSampleNameDB.obsolete);


            var changedJsonObject = new JObject();

            changedJsonObject.Add("Version", version);
            changedJsonObject.Add("VersionedObject", versionedObject);
            return changedJsonObject;
        }

        /// <summary>
        /// Incoming counterpart of toJsonObject: it reads the same envelope keys from System.Json
        /// objects and applies them by delete-then-insert.
        /// </summary>
        public static void soilTestSampleNameSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper con = Global.navigationState.userDatabase.getCon();

                var soilTestSampleNameID = (string)versionedObject["SoilTestSampleNameID"];
                con.Query<SoilTestSampleNameDB>("delete from SoilTestSampleNameDB where soilTestSampleNameID=?", soilTestSampleNameID);//need to delete it no matter what since it may have been added with the GUID from the SDK that can be different

                // The delete above has already run, so returning here leaves no row for this ID.
                if ((bool)version["Deleted"])
                {
                    return; //object deleted (the record has already just been deleted from the table by the above line of code);
                }
                SoilTestSampleNameDB soilTestSampleNameDB = new SoilTestSampleNameDB();
                soilTestSampleNameDB.soilTestSampleNameID = (string)versionedObject["SoilTestSampleNameID"];
                soilTestSampleNameDB.fieldID = (string)versionedObject["FieldID"];
                soilTestSampleNameDB.soilTestFieldAreaID = (string)versionedObject["SoilTestFieldAreaID"];
                soilTestSampleNameDB.sampleName = (string)versionedObject["SampleName"];
                soilTestSampleNameDB.sortOrder = (long)versionedObject["SortOrder"];
                soilTestSampleNameDB.obsolete = (bool)versionedObject["Obsolete"];

                // The stored timestamps come from the server's version and replace the
                // constructor's local ticks, so a later toJsonObject call sends this DateChanged
                // as its PreviousDateChanged.
                soilTestSampleNameDB.previousDateChanged = (string)version["PreviousDateChanged"];
                soilTestSampleNameDB.dateChanged = (string)version["DateChanged"];

                con.Insert(soilTestSampleNameDB, soilTestSampleNameDB.GetType());
            }
            catch (Exception err)
            {
                // Errors are logged when a logger exists and are then swallowed, so the caller
                // cannot tell an applied change from a failed one.
                Global.Logger?.LogError(err.ToString());
            }
        }

    }
}
