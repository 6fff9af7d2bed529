/*
 * Defines the local SQLite row for a crop health detail attached to a weed observation, and
 * converts it to and from the server's sync message. cropHealthObservationDetailSyncFromServer
 * replaces the local row by key and takes the change stamps from the envelope. toJsonObject builds
 * the outgoing envelope with a new DateChanged and the row's current dateChanged as
 * PreviousDateChanged. dateCreated is the only DateTime field: it travels as text and is parsed
 * back when received.
 */
using System;
using System.Globalization;
using System.Json;
using SQLite;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public class CropHealthObservationDetailDB
    {
        [PrimaryKey]
        public string cropHealthObservationDetailID { get; set; }
        public string weedObservationID { get; set; }
        public string severity { get; set; }
        public string distribution { get; set; }
        public string cropHealthName { get; set; }
        /// <summary>
        /// Held as a DateTime column, unlike the change stamps, which are tick strings.
        /// </summary>
        public DateTime dateCreated { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        /// <summary>
        /// dateCreated and dateChanged each read the clock separately, so they can differ slightly.
        /// </summary>
        public CropHealthObservationDetailDB()
        {
            cropHealthObservationDetailID = Guid.NewGuid().ToString();
            Guid weedObservationID = Guid.Empty;
            this.weedObservationID = weedObservationID.ToString();
            severity = "";
            distribution = "";
            cropHealthName = "";
            dateCreated = DateTime.UtcNow;
            previousDateChanged = "0";
            dateChanged = DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }

    }

    public static class CropHealthObservationDetailDB_Sync
    {
        /// <summary>
        /// dateCreated is parsed with Convert.ToDateTime, which follows the current culture. The
        /// text that toJsonObject writes has no fractional seconds, so a round trip drops
        /// sub-second precision.
        /// </summary>
        public static void cropHealthObservationDetailSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            // Errors are only logged, so a failure after the delete leaves the detail absent
            // locally.
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // The key is read first so the old row goes before parsing. The SQL text names
                // CropHealthObservationDetailDB, so that table is the one cleared.
                String objectID = (String)versionedObject["CropHealthObservationDetailID"];

                //delete everything we might already have in the local database
                db.Query<CropVarietyDB>("delete from CropHealthObservationDetailDB where cropHealthObservationDetailID=?", objectID);

                //if it's a delete, drop everything
                if ((Boolean)version["Deleted"] == true)
                {
                    // A delete message stops after removal.
                    return;
                }

                //Create a new CropHealthObservationDetailDB object based on the JSON
                CropHealthObservationDetailDB item = new CropHealthObservationDetailDB
                {
                    cropHealthObservationDetailID = (String)versionedObject["CropHealthObservationDetailID"],
                    weedObservationID = (String)versionedObject["WeedObservationID"],
                    severity = (String)versionedObject["Severity"],
                    distribution = (String)versionedObject["Distribution"],
                    cropHealthName = (String)versionedObject["CropHealthName"],
                    dateCreated = Convert.ToDateTime((String)versionedObject["DateCreated"] ?? ""),
                    dateChanged = (String)version["DateChanged"],
                    previousDateChanged = (String)version["PreviousDateChanged"],
                };

                //save it to the object.
                db.Insert(item);
            }
            catch (Exception e)
            {
                //if something goes wrong, report it to the system
                Global.Logger?.LogError(e.ToString());
            }
        }

        /// <summary>
        /// Produces the outgoing message without touching the row. Passing delete as true asks the
        /// receiver to remove the detail.
        /// </summary>
        public static JObject toJsonObject(this CropHealthObservationDetailDB cropHealthObservationDetailDB, Boolean delete)
        {
            //The outer version object
            JObject version = new JObject();

            //static values
            version.Add("ObjectType", "crophealthobservationdetail");
            // ObjectVersion 1 identifies the field set written into VersionedObject.
            version.Add("ObjectVersion", 1);

            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");

            // Worked case: a row with dateChanged "500" goes out as PreviousDateChanged "500",
            // with DateChanged set to the current tick count, and the row itself keeps "500".
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            version.Add("PreviousDateChanged", cropHealthObservationDetailDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            //Now do the contents of the objext
            JObject versionedObject = new JObject();

            // Null text fields become empty strings, so each key is present.
            versionedObject.Add("CropHealthObservationDetailID", cropHealthObservationDetailDB.cropHealthObservationDetailID ?? "");
            versionedObject.Add("WeedObservationID", cropHealthObservationDetailDB.weedObservationID ?? "");
            versionedObject.Add("Severity", cropHealthObservationDetailDB.severity ?? "");
            versionedObject.Add("Distribution", cropHealthObservationDetailDB.distribution ?? "");
            versionedObject.Add("CropHealthName", cropHealthObservationDetailDB.cropHealthName ?? "");
            // The "s" pattern writes the date, a T, then hours, minutes and whole seconds, with no
            // time zone. The value sent therefore carries no UTC marker, even though the
            // constructor fills it from UtcNow.
            versionedObject.Add("DateCreated", cropHealthObservationDetailDB.dateCreated.ToString("s", CultureInfo.InvariantCulture));

            //finally, add them both as its own object

            JObject ijk = new JObject();
            // The wrapper pairs the envelope and the fields under Version and VersionedObject.
            ijk.Add("Version", version);
            ijk.Add("VersionedObject", versionedObject);

            return ijk;
        }
    }
}
