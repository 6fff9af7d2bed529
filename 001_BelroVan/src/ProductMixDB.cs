/*
 * Stores product mixes locally and syncs them with the server as a Version header plus a
 * VersionedObject body. The header also carries a DateChanged and PreviousDateChanged pair of tick
 * strings. The reader copies that pair onto the row, and the writer advances it: each outgoing
 * message names the row's stored dateChanged as its previous value and the current UTC tick count
 * as its new one.
 */
using SQLite;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;
using System.Json;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
    public class ProductMixDB
    {
        [PrimaryKey]
        public string productMixID { get; set; }
        public string companyID { get; set; }
        public string description { get; set; }
        public long sortOrder { get; set; }
        public string cropID { get; set; }
        public string cropVarietyID { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }


        /// <summary>
        /// The mix itself gets a new GUID, while the company, crop and variety IDs start as
        /// Guid.Empty until they are assigned.
        /// </summary>
        public ProductMixDB()
        {
            productMixID = Guid.NewGuid().ToString();
            companyID = Guid.Empty.ToString();
            description = "";
            // The default sort order is the creation time in ticks, so mixes created later sort
            // after earlier ones in ascending order.
            sortOrder = DateTime.UtcNow.Ticks;
            cropID = Guid.Empty.ToString();
            cropVarietyID = Guid.Empty.ToString();
            // previousDateChanged starts as "0", and dateChanged starts as the current UTC ticks
            // written with the invariant culture.
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(System.Globalization.CultureInfo.InvariantCulture);
        }
    }

    public static class ProductMixDB_Sync
    {
        public static void productMixSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper connection = Global.navigationState.userDatabase.getCon();

                // The ID is read once for the delete, and the same key is read again when the new
                // row is filled.
                string productMixID = (string)versionedObject["ProductMixID"];
                connection.Query<ProductMixDB>("delete from ProductMixDB where productMixID=?", productMixID);
                bool deleted = (bool)version["Deleted"];
                if (deleted)
                    return;
                int objectVersion = (int)version["ObjectVersion"];
                
                ProductMixDB productMixDB = new ProductMixDB();
                productMixDB.productMixID = (string)versionedObject["ProductMixID"];
                productMixDB.companyID= (string)versionedObject["CompanyID"];
                productMixDB.description = (string)versionedObject["Description"];
                productMixDB.sortOrder = (long)versionedObject["SortOrder"];
                productMixDB.cropID = (string)versionedObject["CropID"];
                productMixDB.cropVarietyID = (string)versionedObject["CropVarietyID"];
                // The two date fields come from the Version header, not the body, so the stored
                // row keeps the change stamps that the server sent.
                productMixDB.previousDateChanged = (string)version["PreviousDateChanged"];
                productMixDB.dateChanged = (string)version["DateChanged"];


                connection.Insert(productMixDB, productMixDB.GetType());
            }
            catch (System.Exception excep)
            {
                // Failures are logged and swallowed, and the delete above is not undone.
                Global.Logger?.LogError(excep.ToString());
            }
        }

        public static JObject toJsonObject(this ProductMixDB productMixDB, bool delete)
        {
            JObject version = new JObject();
            version.Add("ObjectType", "productmix");
            version.Add("ObjectVersion", 1);
            version.Add("UserID", Global.navigationState.ClientDeviceUserDB.userid.ToString() ?? "");
            version.Add("ClientDeviceID", Global.navigationState.ClientDeviceUserDB.clientdeviceid.ToString() ?? "");
            // For example, a row whose stored dateChanged is "500" is sent with
            // PreviousDateChanged "500" and DateChanged set to the tick count at send time. The
            // row itself is not changed here, so two calls send the same PreviousDateChanged.
            version.Add("DateChanged", System.DateTime.UtcNow.Ticks.ToString());
            version.Add("PreviousDateChanged", productMixDB.dateChanged ?? "");
            version.Add("Deleted", delete);

            JObject versionedObject = new JObject();
            versionedObject.Add("ProductMixID", productMixDB.productMixID ?? "");
            versionedObject.Add("CompanyID", productMixDB.companyID ?? "");
            versionedObject.Add("Description", productMixDB.description);
            versionedObject.Add("SortOrder", productMixDB.sortOrder);
            versionedObject.Add("CropID", productMixDB.cropID ?? "");
            versionedObject.Add("CropVarietyID", productMixDB.cropVarietyID ?? "");

            JObject sendObject = new JObject();
            sendObject.Add("Version", version);
            sendObject.Add("VersionedObject", versionedObject);

            return sendObject;
        }
    }
}
