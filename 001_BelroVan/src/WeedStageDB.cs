/*
 * Defines the local SQLite row for a weed growth stage, linked by weedID, and applies server sync
 * records to it. weedStageSyncFromServer receives a Version and a VersionedObject JSON object and
 * first removes any stored row with the incoming WeedStageID. If Deleted is true, it stops there.
 * Otherwise it builds a new row from the server's fields and the Version's change stamps and
 * inserts it, so the server's copy replaces the local one.
 */
namespace BelroVan
{
    using System;
    using System.Linq;
    using System.Globalization;
    using Newtonsoft.Json;
    using Newtonsoft.Json.Linq;
    using System.Json;
    using SQLite;

    public class WeedStageDB
    {
        [PrimaryKey]
        public string weedStageID { get; set; }
        /// <summary>
        /// Defaults to the empty GUID until a sync supplies the real weed ID.
        /// </summary>
        public string weedID { get; set; }
        public string stage { get; set; }
        /// <summary>
        /// Ordering value. The sync reads it through a (long) cast on the JSON value.
        /// </summary>
        public Int64 sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public WeedStageDB()
        {
            weedStageID = System.Guid.NewGuid().ToString();
            weedID = Guid.Empty.ToString();
            stage = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class WeedStageDB_Sync
    {
        /// <summary>
        /// Exceptions are caught, logged when a logger exists and not passed on. A failure after
        /// the delete leaves the ID with no stored row.
        /// </summary>
        public static void weedStageSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper dbWrapper = Global.navigationState.userDatabase.getCon();
                dbWrapper.Query<CropVarietyDB>("delete from WeedStageDB where weedStageID=?", (string)versionedObject["WeedStageID"]);
                // Deleted must be a JSON boolean for this cast, and a deletion ends here with the
                // row gone.
                if ((bool)version["Deleted"]) return;
                // The constructor's defaults are all replaced by server values below.
                WeedStageDB weedObj = new WeedStageDB();
                weedObj.weedStageID = (string)versionedObject["WeedStageID"];
                weedObj.weedID = (string)versionedObject["WeedID"];
                weedObj.stage = (string)versionedObject["Stage"];
                weedObj.sortOrder = (long)versionedObject["SortOrder"];
                weedObj.obsolete = (bool)versionedObject["Obsolete"];
                weedObj.dateChanged = (string)version["DateChanged"];
                weedObj.previousDateChanged = (string)version["PreviousDateChanged"];
                dbWrapper.Insert(weedObj, weedObj.GetType());

            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
