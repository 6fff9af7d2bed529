/*
 * Moves tagged-point records between the local SQLite store and the sync wire format.
 * taggedPointSyncFromServer applies one server change: it removes any local row with the incoming
 * ID and, unless the change is marked deleted, inserts a fresh row built from the payload, so an
 * update is a delete followed by an insert. toJsonObject builds the reverse payload, a Version
 * object and a VersionedObject, using the same keys the sync reader consumes. Both reach the
 * connection and the current user and device through Global.navigationState.
 */
using System;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Json;
using System.Globalization;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

using SQLite;  //required for DB access
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class TaggedPointDB_Sync
    {
        /// <summary>
        /// Takes the Version part (the Deleted flag and change stamps) and the VersionedObject part
        /// (the record fields) of one sync pair. Any exception, including a failed cast of a
        /// payload value, is logged and swallowed, so a bad record is skipped and the caller is not
        /// stopped.
        /// </summary>
        public static void taggedPointSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                //delete existing TaggedPoint if it exists
                string taggedPointID = (string)versionedObject["TaggedPointID"];
                // The row is removed before the Deleted check so that a server-side deletion and a
                // replacement both clear the old copy, and the later Insert cannot clash with an
                // existing primary key.
                string deleteQuery = "delete from TaggedPointDB where taggedPointID=?";
                con.Query<NoteDB> (deleteQuery, taggedPointID);

                bool deleted = (bool)version["Deleted"];
                // If any later step throws, the row deleted above stays deleted locally.
                if (deleted) { return; }  //dont insert record if user deleted it

                //Insert new tagged point
                TaggedPointDB newTaggedPoint = new TaggedPointDB();

                newTaggedPoint.taggedPointID = (string)versionedObject["TaggedPointID"];
                newTaggedPoint.parentObjectID = (string)versionedObject["ParentObjectID"];
                newTaggedPoint.parentObjectType = (string)versionedObject["ParentObjectType"];
                newTaggedPoint.description = (string)versionedObject["Description"];
                newTaggedPoint.taggedPointType = (string)versionedObject["TaggedPointType"];
                newTaggedPoint.latitude = Util.StringToDouble((versionedObject["Latitude"].ToString() ?? ""));
                newTaggedPoint.longitude = Util.StringToDouble((versionedObject["Longitude"].ToString() ?? ""));
                newTaggedPoint.dateCreatedTicks = Util.StringToLong((versionedObject["DateCreatedTicks"].ToString() ?? ""));
                newTaggedPoint.contactID = (string)versionedObject["ContactID"];
                newTaggedPoint.createdBy = (string)versionedObject["CreatedBy"];
                // Stamps are taken from the Version part, so the local row carries the same change
                // stamps as the server's version.
                newTaggedPoint.previousDateChanged = (string)version["PreviousDateChanged"];
                newTaggedPoint.dateChanged = (string)version["DateChanged"];

                con.Insert(newTaggedPoint);

            }
            catch (Exception ex)
            {
                Global.Logger?.LogError(ex.ToString());
            }
        }
            //end taggedPointSyncFromServer

            //Create json object for sync
        public static JObject toJsonObject(this TaggedPointDB taggedPoint, bool delete)
        {
            // Extension method on TaggedPointDB. The result has the shape {"Version": {...},
            // "VersionedObject": {...}}, and the Deleted flag comes from the delete argument, not
            // from any field of the record.
            var javaScriptSerializer = new JObject();
            javaScriptSerializer.Add("ObjectType", "taggedpoint");
            javaScriptSerializer.Add("ObjectVersion", 1);

            javaScriptSerializer.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            javaScriptSerializer.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            javaScriptSerializer.Add("DateChanged", taggedPoint.dateChanged);
            javaScriptSerializer.Add("PreviousDateChanged", taggedPoint.previousDateChanged ?? "");
            javaScriptSerializer.Add("Deleted", delete);

            var javaScriptSerializerTaggedPoint = new JObject();
            javaScriptSerializerTaggedPoint.Add("TaggedPointID", taggedPoint.taggedPointID ?? "");
            javaScriptSerializerTaggedPoint.Add("ParentObjectID", taggedPoint.parentObjectID);
            javaScriptSerializerTaggedPoint.Add("ParentObjectType", taggedPoint.parentObjectType);
            javaScriptSerializerTaggedPoint.Add("Description", taggedPoint.description);

            javaScriptSerializerTaggedPoint.Add("TaggedPointType", taggedPoint.taggedPointType);
            // Invariant culture keeps the decimal separator a dot whatever the device locale, so
            // 100.1 is sent as "100.1" and not "100,1".
            javaScriptSerializerTaggedPoint.Add("Latitude", taggedPoint.latitude.ToString(CultureInfo.InvariantCulture));
            javaScriptSerializerTaggedPoint.Add("Longitude", taggedPoint.longitude.ToString(CultureInfo.InvariantCulture));
            javaScriptSerializerTaggedPoint.Add("DateCreatedTicks", taggedPoint.dateCreatedTicks.ToString(CultureInfo.InvariantCulture) ?? "");
            javaScriptSerializerTaggedPoint.Add("ContactID", taggedPoint.contactID ?? "");
            javaScriptSerializerTaggedPoint.Add("CreatedBy", taggedPoint.createdBy);

            var javaScriptSerializerVersionPair = new JObject();
            javaScriptSerializerVersionPair.Add("Version", javaScriptSerializer);
            javaScriptSerializerVersionPair.Add("VersionedObject", javaScriptSerializerTaggedPoint);

            return javaScriptSerializerVersionPair;

        }
    }
}
