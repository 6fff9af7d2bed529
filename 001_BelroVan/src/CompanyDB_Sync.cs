/*
 * Moves company records between the server's sync JSON and the device's CompanyDB table.
 * companySyncFromServer deletes any local row with the incoming CompanyID. Unless the header marks
 * the object deleted, it then rebuilds the row from the body and inserts it, reading each later
 * field only when ObjectVersion is high enough. The toJsonObject extension method does the
 * reverse, always writing object version 8 with every field. Both rely on Global.navigationState
 * for the database connection and the current user and device IDs.
 */
using System;
using BelroVan;
using Newtonsoft.Json.Linq;
using System.Json;
using System.Globalization;

namespace BelroVan
{
    public static class CompanyDB_Sync
    {
        // This code runs on the mobile phone when it receives an update from the server.
        public static void companySyncFromServer(JsonObject version, JsonObject versionedObject)
        {
                try
                {
                    var connection = Global.navigationState.userDatabase.getCon();

                    // Deleting before checking the Deleted flag lets one path serve both removals
                    // and updates. Because companyID is CompanyDB's primary key, inserting without
                    // this delete would clash with an existing row.
                    String companyID = (String)versionedObject["CompanyID"];

                    // Always delete the object in our database whether or not it is marked for deletion.
                    // The object may, or may not actually exist in our device database.
                    connection.Query<CompanyDB>("delete from CompanyDB where companyID=?", companyID);

                    // If the object was deleted then we are finished
                    if ((bool)version["Deleted"])
                        return;

                    // Version number of what we are dealing with
                    Int32 objectVersion = (Int32)version["ObjectVersion"];

                    // The object
                    CompanyDB c = new CompanyDB();

                    // Pick out all the object properties.
                    c.companyID = (String)versionedObject["CompanyID"];
                    c.companyName = (String)versionedObject["CompanyName"];
                    c.description = (String)versionedObject["Description"];
                    c.website = (String)versionedObject["WebSite"];
                    c.companyType = (String)versionedObject["CompanyType"];
                    c.logoFileReferenceID = (String)versionedObject["LogoFileReferenceID"];
                    // The change stamps come from the header, not the body, so the stored row
                    // records the stamps the server sent with this version.
                    c.previousDateChanged = (String)version["PreviousDateChanged"];
                    c.dateChanged = (String)version["DateChanged"];

                    // Ver 2 changes
                    if (objectVersion >= 2)
                    {
                        // Fields from versions newer than the message keep CompanyDB's constructor
                        // defaults. For example, a version 7 message leaves acresUnit as "acres",
                        // and a version 1 message leaves every field from here down blank or zero.
                        c.fileSyncDirectoryName = (String)versionedObject["FileSyncDirectoryName"];
                    }
                    if (objectVersion >= 3)
                    {
                        c.fileSyncRootDirectoryName = (String)versionedObject["FileSyncRootDirectoryName"];
                    }
                    if (objectVersion >= 4)
                    {
                        c.vrSoilTestFormat = (String)versionedObject["VRSoilTestFormat"];
                    }
                    if (objectVersion >= 5)
                    {
                        // Sample depths are read as numbers, matching toJsonObject, which writes
                        // them as Int64 values rather than strings.
                        c.soilTestSampleDepth0 = (Int64)versionedObject["SoilTestSampleDepth0"];
                        c.soilTestSampleDepth1 = (Int64)versionedObject["SoilTestSampleDepth1"];
                        c.soilTestSampleUnit = (String)versionedObject["SoilTestSampleUnit"];
                    }
                    if (objectVersion >= 6)
                    {
                        c.country = (String)versionedObject["Country"];
                        c.province = (String)versionedObject["Province"];
                        c.city = (String)versionedObject["City"];
                    }
                    if (objectVersion >= 7)
                    {
                        c.defaultPlantStandUnit = (String)versionedObject["DefaultPlantStandUnit"];
                    }
                    if (objectVersion >= 8)
                    {
                        c.acresUnit = (String)versionedObject["AcresUnit"];
                    }
                    // Commit to database
                    connection.Insert(c, c.GetType());

                }
                catch (Exception e)
                {
                    // Any exception above, including one thrown after the delete, is only logged,
                    // so the local row can end up removed with no replacement.
                    Global.Logger?.LogError(e.ToString());
                }

        }

        // This code runs on the mobile phone after it has been changed and needs to be sent to the server.
        public static JObject toJsonObject(this CompanyDB companyDB, bool delete)
        {
            JObject header = new JObject(); // Version
            header.Add("ObjectType", "company");
            // The receiver reads fields up to this number, so it has to cover every field added
            // below; here that is version 8, ending with AcresUnit.
            header.Add("ObjectVersion", 8);
            header.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            header.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            header.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));    // New Date Changed for this change
            // PreviousDateChanged carries the stored stamp and DateChanged a fresh tick count;
            // companyDB itself keeps its old stamp.
            header.Add("PreviousDateChanged", companyDB.dateChanged ?? "");
            header.Add("Deleted", delete);

            JObject viewedObject = new JObject(); // VersionedObject

            viewedObject.Add("CompanyID", companyDB.companyID ?? "");
            viewedObject.Add("CompanyName", companyDB.companyName ?? "");
            // Only CompanyID and CompanyName get a ?? fallback; the other string fields are passed
            // as they are.
            viewedObject.Add("CompanyType", companyDB.companyType);
            viewedObject.Add("Description", companyDB.description);
            viewedObject.Add("LogoFileReferenceID", companyDB.logoFileReferenceID);
            viewedObject.Add("WebSite", companyDB.website);
            // VERSION 2
            viewedObject.Add("FileSyncDirectoryName", companyDB.fileSyncDirectoryName);
            // VERSION 3
            viewedObject.Add("FileSyncRootDirectoryName", companyDB.fileSyncRootDirectoryName);
            // VERSION 4
            viewedObject.Add("VRSoilTestFormat", companyDB.vrSoilTestFormat);
            // VERSION 5
            viewedObject.Add("SoilTestSampleDepth0", companyDB.soilTestSampleDepth0);
            viewedObject.Add("SoilTestSampleDepth1", companyDB.soilTestSampleDepth1);
            viewedObject.Add("SoilTestSampleUnit", companyDB.soilTestSampleUnit);
            // VERSION 6
            viewedObject.Add("Country", companyDB.country);
            viewedObject.Add("Province", companyDB.province);
            viewedObject.Add("City", companyDB.city);
            // VERSION 7
            viewedObject.Add("DefaultPlantStandUnit", companyDB.defaultPlantStandUnit);
            // VERSION 8
            viewedObject.Add("AcresUnit", companyDB.acresUnit);
            // Be sure to update version number above

            JObject rootObject = new JObject();
            rootObject.Add("Version", header);
            rootObject.Add("VersionedObject", viewedObject);

            return rootObject;
        }
    }
}
