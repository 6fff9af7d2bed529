/*
 * Converts blend records between the server's sync JSON and the device's SQLite table, in both
 * directions. For incoming updates, blendSyncFromServer takes a Version header and a
 * VersionedObject body and removes any local row with that BlendID. Unless the header marks a
 * deletion, it then builds a fresh BlendDB from the body and inserts it, reading later fields only
 * when ObjectVersion allows. For outgoing changes, the toJsonObject extension method wraps a
 * BlendDB in the same two-part shape, always tagged as object version 3 with every field present.
 * Both methods reach shared state through Global.navigationState: the database connection on one
 * side, and the current user and device IDs on the other.
 */
using BelroVan;
using Newtonsoft.Json.Linq;
using System;
using System.Globalization;
using System.Json;

namespace BelroVan
{
    public static class BlendDB_Sync
    {
        // This code runs on the mobile phone when it receives an update from the server.
        public static void blendSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                // The connection comes from the global navigation state, so this relies on the
                // user database held there being available when a sync message arrives.
                var connection = Global.navigationState.userDatabase.getCon();

                // The ID is read before the deletion check because the delete needs it for both
                // deleted and live messages; a live message is applied as a delete followed by an
                // insert, not as an update.
                String blendID = (String)versionedObject["BlendID"];

                // Always delete the blend object in our database whether or not it is marked for deletion.
                // The blend may, or may not actually exist in our device database.
                connection.Query<BlendDB>("delete from BlendDB where blendID=?", blendID);

                // If the object was deleted then we are finished
                if ((bool)version["Deleted"])
                    return;

                // The object
                BlendDB b = new BlendDB();

                // Pick out all the object properties.

                b.blendID = (String)versionedObject["BlendID"];
                b.farmID = (String)versionedObject["FarmID"];

                b.description = (String)versionedObject["Description"];

                b.fertilizerID1 = (String)versionedObject["FertilizerID1"];
                b.fertilizerID2 = (String)versionedObject["FertilizerID2"];
                b.fertilizerID3 = (String)versionedObject["FertilizerID3"];
                b.fertilizerID4 = (String)versionedObject["FertilizerID4"];
                b.fertilizerID5 = (String)versionedObject["FertilizerID5"];
                b.fertilizerID6 = (String)versionedObject["FertilizerID6"];

                // Percentages arrive as strings, so "25" becomes 25. A null value becomes "", and
                // Convert.ToInt32("") throws FormatException; the catch below then logs it, and
                // because the delete has already run, no row for this BlendID remains.
                b.fertilizerPct1 = Convert.ToInt32((String)versionedObject["FertilizerPct1"] ?? "");
                b.fertilizerPct2 = Convert.ToInt32((String)versionedObject["FertilizerPct2"] ?? "");
                b.fertilizerPct3 = Convert.ToInt32((String)versionedObject["FertilizerPct3"] ?? "");
                b.fertilizerPct4 = Convert.ToInt32((String)versionedObject["FertilizerPct4"] ?? "");
                b.fertilizerPct5 = Convert.ToInt32((String)versionedObject["FertilizerPct5"] ?? "");
                b.fertilizerPct6 = Convert.ToInt32((String)versionedObject["FertilizerPct6"] ?? "");

                b.colDescLine1 = (String)versionedObject["ColDescLine1"];
                b.colDescLine2 = (String)versionedObject["ColDescLine2"];

                b.defaultUnits = (String)versionedObject["DefaultUnits"];
                b.applicationPeriod = (String)versionedObject["ApplicationPeriod"];
                b.obsolete = (bool)versionedObject["Obsolete"];
                b.previousDateChanged = (String)version["PreviousDateChanged"];
                b.dateChanged = (String)version["DateChanged"];

                // ObjectVersion tells which fields the sender wrote. For example, a version 2
                // message reads VRShortName and Liquid but leaves fertilizerPctScale at the 0 set
                // below.
                Int32 objectVersion = (Int32)version["ObjectVersion"];

                // Set some default values.
                b.fertilizerPctScale = 0;

                // Defaults are set above for items not found until later versions
                if (objectVersion >= 2)
                {
                    b.vrShortName = (String)versionedObject["VRShortName"];
                    b.liquid = (bool)versionedObject["Liquid"];
                }
                if (objectVersion >= 3)
                {
                    // This uses the same string-to-integer conversion as the percentages, with the
                    // same FormatException on a null value.
                    b.fertilizerPctScale = Convert.ToInt32((String)versionedObject["FertilizerPctScale"] ?? "");
                }

                // Commit to database
                connection.Insert(b, b.GetType());
            }
            catch (Exception e)
            {
                // Any exception in the steps above ends here. If Global.Logger is null, the error
                // is dropped and the method returns normally.
                Global.Logger?.LogError(e.ToString());
            }

        }

        // This code runs on the mobile phone after it has been changed and needs to be sent to the server.
        public static JObject toJsonObject(this BlendDB blendDB, bool delete)
        {
            // The header names the object type and the schema version this method writes. The
            // version number has to match the fields added below, because blendSyncFromServer uses
            // it to decide which fields to read.
            JObject header = new JObject(); // Version
            header.Add("ObjectType", "blend");
            header.Add("ObjectVersion", 3);
            header.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            header.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // DateChanged is a fresh UTC tick count, while PreviousDateChanged carries the
            // record's stored dateChanged, pairing this change with the version the device last
            // held. blendDB itself is not updated here.
            header.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));    // New Date Changed for this change
            header.Add("PreviousDateChanged", blendDB.dateChanged ?? "");
            header.Add("Deleted", delete);

            JObject viewedObject = new JObject(); // VersionedObject

            viewedObject.Add("BlendID", blendDB.blendID ?? "");
            viewedObject.Add("FarmID", blendDB.farmID ?? "");
            viewedObject.Add("Description", blendDB.description ?? "");

            // An empty fertilizer ID is sent as Guid.Empty's text. A null ID passes the != ""
            // test, stays null, and becomes "" through the ?? operator.
            viewedObject.Add("FertilizerID1", (blendDB.fertilizerID1 != "" ? blendDB.fertilizerID1 : Guid.Empty.ToString()) ?? "");
            viewedObject.Add("FertilizerID2", (blendDB.fertilizerID2 != "" ? blendDB.fertilizerID2 : Guid.Empty.ToString()) ?? "");
            viewedObject.Add("FertilizerID3", (blendDB.fertilizerID3 != "" ? blendDB.fertilizerID3 : Guid.Empty.ToString()) ?? "");
            viewedObject.Add("FertilizerID4", (blendDB.fertilizerID4 != "" ? blendDB.fertilizerID4 : Guid.Empty.ToString()) ?? "");
            viewedObject.Add("FertilizerID5", (blendDB.fertilizerID5 != "" ? blendDB.fertilizerID5 : Guid.Empty.ToString()) ?? "");
            viewedObject.Add("FertilizerID6", (blendDB.fertilizerID6 != "" ? blendDB.fertilizerID6 : Guid.Empty.ToString()) ?? "");

            // Percentages go out as invariant-culture strings (25 becomes "25"), which is the form
            // the Convert.ToInt32 call on receipt parses.
            viewedObject.Add("FertilizerPct1", Convert.ToString(blendDB.fertilizerPct1, CultureInfo.InvariantCulture) ?? "");
            viewedObject.Add("FertilizerPct2", Convert.ToString(blendDB.fertilizerPct2, CultureInfo.InvariantCulture) ?? "");
            viewedObject.Add("FertilizerPct3", Convert.ToString(blendDB.fertilizerPct3, CultureInfo.InvariantCulture) ?? "");
            viewedObject.Add("FertilizerPct4", Convert.ToString(blendDB.fertilizerPct4, CultureInfo.InvariantCulture) ?? "");
            viewedObject.Add("FertilizerPct5", Convert.ToString(blendDB.fertilizerPct5, CultureInfo.InvariantCulture) ?? "");
            viewedObject.Add("FertilizerPct6", Convert.ToString(blendDB.fertilizerPct6, CultureInfo.InvariantCulture) ?? "");

            viewedObject.Add("ColDescLine1", blendDB.colDescLine1 ?? "");
            viewedObject.Add("ColDescLine2", blendDB.colDescLine2 ?? "");

            viewedObject.Add("DefaultUnits", blendDB.defaultUnits ?? "");
            viewedObject.Add("ApplicationPeriod", blendDB.applicationPeriod ?? "");
            // Booleans are sent as the strings "True" or "False" produced by Convert.ToString.
            viewedObject.Add("Obsolete", Convert.ToString(blendDB.obsolete) ?? "");
            // VRShortName, Liquid and FertilizerPctScale are always written, because the header
            // always claims version 3.
            viewedObject.Add("VRShortName", blendDB.vrShortName ?? "");
            viewedObject.Add("Liquid", Convert.ToString(blendDB.liquid) ?? "");
            viewedObject.Add("FertilizerPctScale", Convert.ToString(blendDB.fertilizerPctScale, CultureInfo.InvariantCulture) ?? "");

            // The result has two keys, Version and VersionedObject, the same split that
            // blendSyncFromServer receives as its two parameters.
            JObject rootObject = new JObject();
            rootObject.Add("Version", header);
            rootObject.Add("VersionedObject", viewedObject);

            return rootObject;
        }
    }
}
