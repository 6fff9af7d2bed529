using System;
using Newtonsoft.Json.Linq;
using System.Globalization;
using System.Json;
using BelroVan;

namespace BelroVan
{
    /// <summary>
    /// Syncs company soil-sample packages. Only version 1 fields exist.
    /// </summary>
    public static class CompanySoilSamplePackage_Sync
    {
        // This code runs on the mobile phone when it receives an update from the server.
        public static void companySoilSamplePackageSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
                // A failure is logged only. The package stays deleted if parsing fails after the
                // delete.
                try
                {
                    var connection = Global.navigationState.userDatabase.getCon();

                    String companySoilSamplePackageID = (String)versionedObject["CompanySoilSamplePackageID"];

                    // Always delete the object in our database whether or not it is marked for deletion.
                    // The object may, or may not actually exist in our device database.
                    connection.Query<CompanySoilSamplePackageDB>("delete from CompanySoilSamplePackageDB where companySoilSamplePackageID=?", companySoilSamplePackageID);

                    // If the object was deleted then we are finished
                    if ((Boolean)version["Deleted"])
                        return;

                    // Not used yet. Later fields would be gated on this value, as in the company
                    // sync.
                    Int32 objectVerson = (Int32)version["ObjectVersion"];

                    // The object
                    CompanySoilSamplePackageDB c = new CompanySoilSamplePackageDB();

                    // Pick out all the object properties.

                    c.companySoilSamplePackageID = (String)versionedObject["CompanySoilSamplePackageID"];
                    c.companyID = (String)versionedObject["CompanyID"];
                    c.soilSamplePackageName = (String)versionedObject["SoilSamplePackageName"];
                    // SortOrder must arrive as a JSON number here, yet it is sent out as a string.
                    c.sortOrder = (Int64)versionedObject["SortOrder"];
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
        public static JObject toJsonObject(this CompanySoilSamplePackageDB companySoilSamplePackageDB, bool delete)
        {

            JObject header = new JObject(); // Version
            header.Add("ObjectType", "companysoilsamplepackage");
            // Version 1 header, with "companysoilsamplepackage" naming the handler.
            header.Add("ObjectVersion", 1);
            header.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            header.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            header.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));    // New Date Changed for this change
            header.Add("PreviousDateChanged", companySoilSamplePackageDB.dateChanged??"");
            header.Add("Deleted", delete);

            JObject viewedObject = new JObject(); // VersionedObject

            viewedObject.Add("CompanySoilSamplePackageID", companySoilSamplePackageDB.companySoilSamplePackageID??"");
            viewedObject.Add("CompanyID", companySoilSamplePackageDB.companyID??"");
            viewedObject.Add("SoilSamplePackageName", companySoilSamplePackageDB.soilSamplePackageName);
            // SortOrder goes out as invariant-culture text, for example 3 becomes "3".
            viewedObject.Add("SortOrder", companySoilSamplePackageDB.sortOrder.ToString(CultureInfo.InvariantCulture));
            // Note that new properties need to be added to top until servers are updated.

            JObject rootObject = new JObject();
            rootObject.Add("Version", header);
            rootObject.Add("VersionedObject", viewedObject);

            return rootObject;
        }
    }
}
