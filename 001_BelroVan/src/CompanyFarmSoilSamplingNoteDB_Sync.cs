using System;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    /// <summary>
    /// Syncs soil-sampling notes. There is only version 1, so every field is read unconditionally.
    /// </summary>
    public static class CompanyFarmSoilSamplingNoteDB_Sync
    {
        // This code runs on the mobile phone when it receives an update from the server.
        public static void companyFarmSoilSamplingNoteSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
                // Exceptions are logged and dropped. A note that fails to parse stays deleted
                // locally.
                try
                {
                    var connection = Global.navigationState.userDatabase.getCon();

                    String companyFarmSoilSamplingNoteID = (String)versionedObject["CompanyFarmSoilSamplingNoteID"];

                    // Always delete the object in our database whether or not it is marked for deletion.
                    // The object may, or may not actually exist in our device database.
                    connection.Query<CompanyFarmSoilSamplingNoteDB>("delete from CompanyFarmSoilSamplingNoteDB where companyFarmSoilSamplingNoteID=?", companyFarmSoilSamplingNoteID);

                    // If the object was deleted then we are finished
                    if ((Boolean)version["Deleted"])
                        return;

                    // Read for parity with the other sync methods, but nothing here depends on the
                    // value yet.
                    Int32 objectVerson = (Int32)version["ObjectVersion"];

                    // The object
                    CompanyFarmSoilSamplingNoteDB c = new CompanyFarmSoilSamplingNoteDB();

                    // Pick out all the object properties.

                    c.companyFarmSoilSamplingNoteID = (String)versionedObject["CompanyFarmSoilSamplingNoteID"];
                    // Missing keys become null in the row, not the constructor defaults.
                    c.companyID = (String)versionedObject["CompanyID"];
                    c.farmID = (String)versionedObject["FarmID"];
                    c.defaultSampleType = (String)versionedObject["DefaultSampleType"];
                    c.season = (String)versionedObject["Season"];
                    c.note = (String)versionedObject["Note"];
                    c.previousDateChanged = (String)version["PreviousDateChanged"];
                    c.dateChanged = (String)version["DateChanged"];
                    // Note that new properties are being added to the TOP of the file until server updates.

                    // Commit to database
                    connection.Insert(c, c.GetType());

                }
                catch (Exception e)
                {
                    Global.Logger?.LogError(e.ToString());
                }

        }

        // This code runs on the mobile phone after it has been changed and needs to be sent to the server.
        public static JObject toJsonObject(this CompanyFarmSoilSamplingNoteDB companyFarmSoilSamplingNoteDB, bool delete)
        {

            // Version 1 header. The server uses ObjectType to route the message to the note
            // handler.
            JObject header = new JObject(); // Version
            header.Add("ObjectType", "companyfarmsoilsamplingnote");
            header.Add("ObjectVersion", 1);
            header.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            header.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            header.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));    // New Date Changed for this change
            // The last stored stamp becomes PreviousDateChanged, so the server can tell which
            // version this change was based on.
            header.Add("PreviousDateChanged", companyFarmSoilSamplingNoteDB.dateChanged??"");
            header.Add("Deleted", delete);

            JObject viewedObject = new JObject(); // VersionedObject

            viewedObject.Add("CompanyFarmSoilSamplingNoteID", companyFarmSoilSamplingNoteDB.companyFarmSoilSamplingNoteID??"");
            viewedObject.Add("CompanyID", companyFarmSoilSamplingNoteDB.companyID??"");
            viewedObject.Add("FarmID", companyFarmSoilSamplingNoteDB.farmID??"");
            // These fields have no fallback, so null text is sent as JSON null.
            viewedObject.Add("DefaultSampleType", companyFarmSoilSamplingNoteDB.defaultSampleType);
            viewedObject.Add("Season", companyFarmSoilSamplingNoteDB.season);
            viewedObject.Add("Note", companyFarmSoilSamplingNoteDB.note);
            // Note that new properties are being added to the TOP of the file until server updates.

            JObject rootObject = new JObject();
            rootObject.Add("Version", header);
            rootObject.Add("VersionedObject", viewedObject);

            return rootObject;
        }
    }
}
