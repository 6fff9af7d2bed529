/*
 * Moves NoteFileDB rows between the local SQLite database and the server's sync envelope. The
 * envelope pairs a Version object (type, schema version, user, device, change stamps, deleted
 * flag) with a VersionedObject that holds the row's fields. Incoming items replace the local row
 * through the user database connection from Global.navigationState. Outgoing rows are wrapped
 * under the same key names, so the two directions line up.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Json;
using System.Linq;

namespace BelroVan
{
    public static class NoteFileDB_Sync
    {


        public static void noteFileSyncFromServer(JsonObject version, JsonObject versionedObject)
        {

            try
            {
                var dbcon = Global.navigationState.userDatabase.getCon();

                // Removing any existing row first turns the later Insert into an upsert, because a
                // plain Insert on an existing noteFileID would clash with the primary key. The
                // delete also runs for deleted items, which then return at the next check.
                dbcon.Query<NoteFileDB>("delete from NoteFileDB where noteFileID=?", (string)versionedObject["NoteFileID"]);

                if ((bool)version["Deleted"] == true)
                    return;

                var notefiledb = new NoteFileDB();

                notefiledb.noteFileID = (string)versionedObject["NoteFileID"];
                notefiledb.noteID = (string)versionedObject["NoteID"];
                notefiledb.fileReferenceID = (string)versionedObject["FileReferenceID"];
                notefiledb.gpsLocationID = (string)versionedObject["GPSLocationID"];
                notefiledb.previousDateChanged = (string)version["PreviousDateChanged"];
                notefiledb.dateChanged = (string)version["DateChanged"];


                dbcon.Insert(notefiledb);

            }
            catch (Exception ex)
            {
                // Any failure, such as a missing key or a value that cannot be cast, is only
                // logged and never rethrown. If it happens after the delete above, no local row is
                // left for that ID.
                Global.Logger?.LogError(ex.ToString());
            }
        }



        /// <summary>
        /// Extension that builds the outgoing envelope. DateChanged and PreviousDateChanged are
        /// sent exactly as stored on the row, and no new stamp is taken here. The delete argument
        /// becomes the Deleted flag, and the full field set is sent either way.
        /// </summary>
        public static Newtonsoft.Json.Linq.JObject toJsonObject(this NoteFileDB notefile, bool delete)
        {

            Newtonsoft.Json.Linq.JObject version = new Newtonsoft.Json.Linq.JObject();
            version.Add("ObjectType", "notefile");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", notefile.dateChanged);
            version.Add("PreviousDateChanged", notefile.previousDateChanged ?? "");
            version.Add("Deleted", delete);


            Newtonsoft.Json.Linq.JObject versionedObject = new Newtonsoft.Json.Linq.JObject();          
            versionedObject.Add("NoteFileID", notefile.noteFileID ?? "");
            versionedObject.Add("NoteID", notefile.noteID ?? "");
            versionedObject.Add("FileReferenceID", notefile.fileReferenceID ?? "");
            versionedObject.Add("GPSLocationID", notefile.gpsLocationID ?? "");          

            Newtonsoft.Json.Linq.JObject item = new Newtonsoft.Json.Linq.JObject();
            item.Add("Version", version);
            item.Add("VersionedObject", versionedObject);

            return item;
        }



    }

}
