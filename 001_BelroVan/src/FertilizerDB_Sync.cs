/*
 * Syncs FertilizerDB rows with the server, using the same Version/VersionedObject pair format as
 * the other sync classes. Reading, it deletes the local row and then, unless the record is flagged
 * deleted, rebuilds it from the payload. It reads only the fields that the payload's ObjectVersion
 * includes. Writing, it always produces version 4, which carries every field.
 */
using System;
using System.Globalization;

using SQLite;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class FertilizerDB_Sync
    {
        public static void fertilizerSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try { 
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                // Deleting by primary key first means the Insert below cannot clash with an
                // existing row of the same fertilizerID.
                db.Query<FertilizerDB>("delete from FertilizerDB  where fertilizerID=?", (String)versionedObject["FertilizerID"]);

                if ((bool)version["Deleted"])
                    return;

                // The version number decides which later fields exist in the payload. Fields from
                // newer versions keep their constructor defaults when they are absent.
                int version0ObjectVersion = (int)version["ObjectVersion"];

                FertilizerDB fertilizerDB = new FertilizerDB();
                fertilizerDB.fertilizerID = (String)versionedObject["FertilizerID"];
                fertilizerDB.fertilizerName = (String)versionedObject["FertilizerName"];
                fertilizerDB.description = (String)versionedObject["Description"];
                // N, P, K and S arrive as strings, because toJsonObject writes them with the
                // invariant culture. They are converted back to int here.
                fertilizerDB.n = Convert.ToInt32((String)versionedObject["N"] ?? "");
                fertilizerDB.p = Convert.ToInt32((String)versionedObject["P"] ?? "");
                fertilizerDB.k = Convert.ToInt32((String)versionedObject["K"] ?? "");
                fertilizerDB.s = Convert.ToInt32((String)versionedObject["S"] ?? "");
                fertilizerDB.gallonsUSPerTonne = Util.StringToDouble((String)versionedObject["GallonsUSPerTonne"] ?? "");
                fertilizerDB.obsolete = (bool)versionedObject["Obsolete"];
                // Both change stamps come from the Version object, not the VersionedObject, so the
                // local row records the server's stamps.
                fertilizerDB.previousDateChanged = (String)version["PreviousDateChanged"];
                fertilizerDB.dateChanged = (String)version["DateChanged"];

                // The fields are added step by step. For example, a version 3 payload sets liquid
                // and the four column and unit fields, while packaging stays "". A version 1
                // payload leaves liquid false.
                if (version0ObjectVersion >= 2)
                {
                    fertilizerDB.liquid = (bool)versionedObject["Liquid"];
                }
                if (version0ObjectVersion >= 3)
                {
                    fertilizerDB.colDescLine1 = (String)versionedObject["ColDescLine1"];
                    fertilizerDB.colDescLine2 = (String)versionedObject["ColDescLine2"];
                    fertilizerDB.defaultUnits = (String)versionedObject["DefaultUnits"];
                    fertilizerDB.vrShortName = (String)versionedObject["VRShortName"];
                }
                if (version0ObjectVersion >= 4)
                {
                    fertilizerDB.packaging = (String)versionedObject["Packaging"];
                }
                db.Insert(fertilizerDB);
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed. If the failure comes after the delete above,
                // the local fertilizer is left missing.
                Global.Logger?.LogError(ex.ToString());
            }
        }


        public static JObject toJsonObject(this FertilizerDB fertilizerDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "fertilizer");
            // Version 4 is the highest version the reader handles, so every field below is sent.
            version.Add("ObjectVersion", 4);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("DateChanged", DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture));
            // PreviousDateChanged carries the row's current stamp, and DateChanged a new one,
            // which links this change to the version it was based on.
            version.Add("PreviousDateChanged", fertilizerDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();
            versionedObject.Add("FertilizerID", fertilizerDB.fertilizerID ?? "");
            versionedObject.Add("FertilizerName", fertilizerDB.fertilizerName ?? "");
            versionedObject.Add("Description", fertilizerDB. description);
            // Numbers are written with the invariant culture, so a decimal such as
            // gallonsUSPerTonne always uses a period, whatever the device locale.
            versionedObject.Add("N", fertilizerDB.n.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("P", fertilizerDB.p.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("K", fertilizerDB.k.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("S", fertilizerDB.s.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("GallonsUSPerTonne", fertilizerDB.gallonsUSPerTonne.ToString(CultureInfo.InvariantCulture));
            versionedObject.Add("Obsolete", fertilizerDB.obsolete);
            // Liquid goes as the text of bool.ToString ("True" or "False"), while Obsolete goes as
            // a JSON boolean.
            versionedObject.Add("Liquid", (fertilizerDB.liquid.ToString()) ?? "");
            versionedObject.Add("ColDescLine1", fertilizerDB.colDescLine1);
            versionedObject.Add("ColDescLine2", fertilizerDB.colDescLine2);
            versionedObject.Add("VRShortName", fertilizerDB.vrShortName);
            versionedObject.Add("DefaultUnits", fertilizerDB.defaultUnits ?? "");
            versionedObject.Add("Packaging", fertilizerDB.packaging ?? "");

            JObject fertilizerDBObject = new JObject();
            fertilizerDBObject.Add("Version", version);
            fertilizerDBObject.Add("VersionedObject", versionedObject);

            return fertilizerDBObject;
        }
    }
}
