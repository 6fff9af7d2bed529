/*
 * Defines the locally stored price list row and moves it between the local database and the server
 * as a two-part message. The message has a Version header (object type, version number, user,
 * device and deleted flag) and a VersionedObject body holding the row's fields. Incoming messages
 * replace the local row, and toJsonObject builds outgoing messages from a row.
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
    public class PriceListDB
    {
        [PrimaryKey]
        public string priceListID { get; set; }
        public Int64 revisionID { get; set; }

        public string ownerID { get; set; }
        public string description { get; set; }
        public string ownerType { get; set; }
        public bool defaultPriceList { get; set; }
        public bool active { get; set; }
        public bool deleted { get; set; }
        public string priceListType { get; set; }


        /// <summary>
        /// A new row gets fresh GUIDs for both its own ID and the owner ID, starts active and not
        /// deleted, and has empty strings for its text fields.
        /// </summary>
        public PriceListDB()
        {
            priceListID = Guid.NewGuid().ToString();
            revisionID = 0;

            ownerID = Guid.NewGuid().ToString();
            description = "";
            ownerType = "";
            defaultPriceList = false;
            active = true;
            deleted = false;
            priceListType = "";
        }
    }

    public static class PriceListDB_Sync
    {
        public static void priceListSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper connection = Global.navigationState.userDatabase.getCon();

                // The local row is deleted before the Deleted flag is checked. This
                // delete-then-insert therefore serves both as an update and as a removal.
                connection.Query<PriceListDB>("delete from PriceListDB where priceListID=?", (string)versionedObject["PriceListID"]);
                bool deleted = (bool)version["Deleted"];
                if (deleted)
                    return;
                // ObjectVersion decides which body fields exist. PriceListType is read only from
                // version 2 upward, so an older message keeps the constructor's empty string.
                int objectVersion = (int)version["ObjectVersion"];

                PriceListDB? priceListDB = new()
                {
                    priceListID = (string)versionedObject["PriceListID"],
                    ownerID = (string)versionedObject["OwnerID"],
                    description = (string)versionedObject["Description"],
                    ownerType = (string)versionedObject["OwnerType"],
                    defaultPriceList = (bool)versionedObject["DefaultPriceList"],
                    active = (bool)versionedObject["Active"]
                };
                if (objectVersion >= 2)
                {
                    priceListDB.priceListType = (string)versionedObject["PriceListType"];
                }

                // revisionID and deleted are not part of the message, so they keep their
                // constructor values of 0 and false.
                connection.Insert(priceListDB);
            }
            catch (System.Exception excep)
            {
                // Any failure, such as a missing key or a cast that does not fit, is logged and
                // the method returns. By then the delete above has already run. If there is no
                // logger, nothing is recorded.
                Global.Logger?.LogError(excep.ToString());
            }
        }

        public static JObject toJsonObject(this PriceListDB priceList, bool delete)
        {
            JObject version = new();
            version.Add("ObjectType", "pricelist");
            // The writer always sends version 2 and includes PriceListType, which matches the
            // newest branch of the reader above.
            version.Add("ObjectVersion", 2);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new();
            // Null strings are sent as empty strings. revisionID and the row's deleted field are
            // not sent; the delete argument fills the Deleted header instead.
            versionedObject.Add("PriceListID", priceList.priceListID ?? "");
            versionedObject.Add("OwnerID", priceList.ownerID ?? "");
            versionedObject.Add("Description", priceList.description ?? "");
            versionedObject.Add("OwnerType", priceList.ownerType ?? "");
            versionedObject.Add("DefaultPriceList", priceList.defaultPriceList);
            versionedObject.Add("Active", priceList.active);
            versionedObject.Add("PriceListType", priceList.priceListType ?? "");

            JObject sendObject = new();
            sendObject.Add("Version", version);
            sendObject.Add("VersionedObject", versionedObject);

            return sendObject;
        }
    }
}
