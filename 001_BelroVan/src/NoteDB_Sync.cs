/*
 * Converts notes between the local SQLite table and the server's two-part JSON form of a Version
 * envelope and a VersionedObject body. noteSyncFromServer deletes the local note and, unless the
 * version is a deletion, inserts it again from the body; it reads CompanyID only for ObjectVersion
 * 2 or later. toJsonObject writes the same keys back out under ObjectVersion 2.
 */
using System;
using SQLite;
using Xamarin.Forms;
using Newtonsoft.Json.Linq;
using System.Linq;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public static class NoteDB_Sync
    {
        public static void noteSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                var con = Global.navigationState.userDatabase.getCon();

                // just in case the item is already there, we delete it right away
                con.Query<NoteDB>("delete from NoteDB where noteID=?", (string)versionedObject["NoteID"]);

                if ((bool)version["Deleted"])
                    return;

                var itemVersion = (int)version["ObjectVersion"];

                NoteDB note = new NoteDB();
                note.noteID = (string)versionedObject["NoteID"];
                note.noteCategory = (string)versionedObject["NoteCategory"];
                note.noteText = (string)versionedObject["NoteText"];
                // The text is parsed with the current culture's rules; toJsonObject writes it in
                // the sortable "s" pattern, which carries no time-zone marker.
                note.dateCreated = Convert.ToDateTime((string)versionedObject["DateCreated"] ?? "");
                note.farmContactID = (string)versionedObject["FarmContactID"];
                note.noteType = Convert.ToInt32((string)versionedObject["NoteType"] ?? "");
                note.GPSLocationID = (string)versionedObject["GPSLocationID"];
                note.parentRowID = (string)versionedObject["ParentRowID"];
                note.previousDateChanged = (string)version["PreviousDateChanged"];
                note.dateChanged = (string)version["DateChanged"];
                if (itemVersion >= 2)
                {
                    // For an ObjectVersion 1 note, CompanyID keeps the constructor's Guid.Empty
                    // text.
                    note.CompanyID = (string)versionedObject["CompanyID"];
                }

                con.Insert(note);
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }

        public static JObject toJsonObject(this NoteDB note, bool delete)
        {
            JObject vsnObject = new JObject();
            vsnObject.Add("ObjectType", "note");  //  can't use nameof(MiveNex.FarmContactDB)) due to circular reference
            vsnObject.Add("ObjectVersion", 2);
            vsnObject.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? ""); // from userid in ClientDeviceUserDB
            vsnObject.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? ""); // from userdeviceid in ClientDeviceUserDB
            // Unlike the map sync, no new stamp is made here: the envelope carries whatever
            // dateChanged and previousDateChanged the note already holds.
            vsnObject.Add("DateChanged", note.dateChanged);
            vsnObject.Add("PreviousDateChanged", note.previousDateChanged ?? ""); // this.dateChanged has yet to be updated, so this.dateChanged = previousDateChanged
            vsnObject.Add("Deleted", delete);

            JObject item = new JObject();
            item.Add("NoteID", note.noteID ?? "");
            item.Add("NoteCategory", note.noteCategory);
            item.Add("NoteText", note.noteText);
            // The "s" pattern gives yyyy-MM-ddTHH:mm:ss, which noteSyncFromServer parses back with
            // Convert.ToDateTime; fractions of a second are dropped.
            item.Add("DateCreated", note.dateCreated.ToString("s") ?? "");
            item.Add("FarmContactID", note.farmContactID ?? "");
            // NoteType goes out as text, matching the Convert.ToInt32 read on the way in.
            item.Add("NoteType", note.noteType.ToString() ?? "");
            item.Add("GPSLocationID", note.GPSLocationID ?? "");
            item.Add("ParentRowID", note.parentRowID ?? "");
            item.Add("CompanyID", note.CompanyID ?? "");

            JObject vsn = new JObject();
            vsn.Add("Version", vsnObject);
            vsn.Add("VersionedObject", item);

            return vsn;
        }
    }
}
