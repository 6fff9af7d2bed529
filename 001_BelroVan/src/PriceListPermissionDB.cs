/*
 * Stores the rows that link a party to a price list with a priority, and syncs them with the
 * server as a Version header plus a VersionedObject body. Incoming messages replace the local row
 * by ID, and toJsonObject builds the outgoing message from a row.
 */
using SQLite;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Json;
using System.Linq;
using Xamarin.Forms;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class PriceListPermissionDB
    {
        [PrimaryKey]
        public string priceListPermissionID { get; set; }
        public Int64 revisionID { get; set; }

        public string partyID { get; set; }
        public string partyType { get; set; }
        public string priceListID { get; set; }
        public bool active { get; set; }
        public Int64 priority { get; set; }
        public bool deleted { get; set; }


        /// <summary>
        /// The defaults are fresh GUIDs for the row, party and price list IDs, active set to true,
        /// priority 0, and not deleted.
        /// </summary>
        public PriceListPermissionDB()
        {
            priceListPermissionID = Guid.NewGuid().ToString();
            revisionID = 0;

            partyID = Guid.NewGuid().ToString();
            partyType = "";
            priceListID = Guid.NewGuid().ToString();
            active = true;
            priority = 0;
            deleted = false;
        }
    }

    public static class PriceListPermissionDB_Sync
    {
        public static void priceListPermissionSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper connection = Global.navigationState.userDatabase.getCon();

                // Any existing row with this ID is deleted before the Deleted flag is checked. A
                // deleted message therefore ends with no row, and any other message rebuilds the
                // row from scratch.
                connection.Query<PriceListPermissionDB>("delete from PriceListPermissionDB where priceListPermissionID=?", (string)versionedObject["PriceListPermissionID"]);
                bool deleted = (bool)version["Deleted"];
                if (deleted)
                    return;
                int objectVersion = (int)version["ObjectVersion"];

                // Priority is cast straight to Int64, so the body must carry it as a number.
                // revisionID and deleted keep their constructor defaults.
                PriceListPermissionDB? priceListPermissionDB = new()
                {
                    priceListPermissionID = (string)versionedObject["PriceListPermissionID"],
                    partyID = (string)versionedObject["PartyID"],
                    partyType = (string)versionedObject["PartyType"],
                    priceListID = (string)versionedObject["PriceListID"],
                    active = (bool)versionedObject["Active"],
                    priority = (Int64)versionedObject["Priority"]
                };

                connection.Insert(priceListPermissionDB);
            }
            catch (System.Exception excep)
            {
                // Errors are logged rather than rethrown, so the exception never reaches the
                // caller. The earlier delete stays in effect.
                Global.Logger?.LogError(excep.ToString());
            }
        }

        public static JObject toJsonObject(this PriceListPermissionDB priceListPermission, bool delete)
        {
            JObject version = new();
            version.Add("ObjectType", "pricelistpermission");
            // The object version is fixed at 1, and the body below carries the same fields the
            // reader above consumes.
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new();
            versionedObject.Add("PriceListPermissionID", priceListPermission.priceListPermissionID ?? "");
            versionedObject.Add("PartyID", priceListPermission.partyID ?? "");
            versionedObject.Add("PartyType", priceListPermission.partyType ?? "");
            versionedObject.Add("PriceListID", priceListPermission.priceListID ?? "");
            versionedObject.Add("Active", priceListPermission.active);
            // Strings fall back to empty when null, while active and priority are sent as their
            // values.
            versionedObject.Add("Priority", priceListPermission.priority);

            JObject sendObject = new();
            sendObject.Add("Version", version);
            sendObject.Add("VersionedObject", versionedObject);

            return sendObject;
        }
    }
}
