/*
 * Moves user note records between local SQLite and the Version/VersionedObject sync envelope.
 * userNoteSyncFromServer deletes any local row with the incoming UserNoteID and stops if Deleted
 * is set; otherwise it inserts a row built from the payload, logging and swallowing any error.
 * toJsonObject sends the record's own stored dateChanged and previousDateChanged instead of
 * stamping a new time.
 */
using System;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System.Json;
using System.Globalization;

namespace BelroVan
{
    public static class UserNoteDB_Sync
    {
		public static void
        userNoteSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {

				DatabaseWrapper databaseConnection = Global.navigationState.userDatabase.getCon();

				// Deleting before inserting turns the insert into a replace and also serves
				// deletion envelopes.
				databaseConnection.Query<UserNoteDB>("delete from UserNoteDB where userNoteID=?", new object[] { (string)versionedObject["UserNoteID"] });

				if ((bool)version["Deleted"])
				{
					return;
				}

				UserNoteDB userNoteDB = new UserNoteDB();

				userNoteDB.userNoteID = (string)versionedObject["UserNoteID"];
				userNoteDB.viewed = (bool)versionedObject["Viewed"];
				userNoteDB.userID = (string)versionedObject["UserID"];
				userNoteDB.noteID = (string)versionedObject["NoteID"];
				// A missing DateViewed becomes "", which Convert.ToDateTime rejects with a
				// FormatException; the catch then logs it after the delete has already run. The
				// parse uses the current culture.
				userNoteDB.dateViewed = Convert.ToDateTime((string)versionedObject["DateViewed"] ?? "");
				userNoteDB.previousDateChanged = (string)version["PreviousDateChanged"];
				userNoteDB.dateChanged = (string)version["DateChanged"];


				databaseConnection.Insert(userNoteDB);

			}
            catch (Exception e)
            {
				Global.Logger?.LogError(e.ToString());
			}
        }


		public static JObject
			toJsonObject(this UserNoteDB userNoteDB, bool delete)
		{

			JObject version = new JObject();
			version.Add("ObjectType", "usernote");
			version.Add("ObjectVersion", 1);
			version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
			version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
			// The stored stamp is sent as is, so serializing an unchanged note twice gives the
			// same DateChanged.
			version.Add("DateChanged", userNoteDB.dateChanged);
			version.Add("PreviousDateChanged", userNoteDB.previousDateChanged ?? "");
			version.Add("Deleted", delete);

			JObject versionedObject = new JObject();
			versionedObject.Add("UserNoteID", userNoteDB.userNoteID ?? "");
			versionedObject.Add("Viewed", userNoteDB.viewed);
			versionedObject.Add("UserID", userNoteDB.userID ?? "");
			versionedObject.Add("NoteID", userNoteDB.noteID ?? "");
			// The "s" format writes a sortable yyyy-MM-ddTHH:mm:ss pattern with no time zone,
			// which the apply method parses back with Convert.ToDateTime.
			versionedObject.Add("DateViewed", userNoteDB.dateViewed.ToString("s", CultureInfo.InvariantCulture) ?? "");

			JObject jObject = new JObject
		{
			{ "Version", version },
			{ "VersionedObject", versionedObject }
		};

			return jObject;
		}
	}
}
