/*
 * Defines the local SQLite row for a weed type and applies server sync records to it.
 * weedTypeSyncFromServer removes any stored row whose ID matches the incoming WeedTypeID, returns
 * at once for a deletion, and otherwise inserts a row built from the VersionedObject fields and
 * the Version stamps. Locally created rows get a new GUID, an empty name, sort order 0, not
 * obsolete, previous stamp "0" and the current UTC ticks.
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

    public class WeedTypeDB
    {
        [PrimaryKey]
        public string weedTypeID { get; set; }
        public string weedTypeName { get; set; }
        /// <summary>
        /// Ordering value, filled by the sync from a numeric JSON value through a (long) cast.
        /// </summary>
        public Int64 sortOrder { get; set; }
        public bool obsolete { get; set; }
        public string previousDateChanged { get; set; }
        public string dateChanged { get; set; }

        public WeedTypeDB()
        {
            weedTypeID = System.Guid.NewGuid().ToString();
            weedTypeName = "";
            sortOrder = 0;
            obsolete = false;
            previousDateChanged = "0";
            dateChanged = System.DateTime.UtcNow.Ticks.ToString(CultureInfo.InvariantCulture);
        }
    }

    public class WeedTypeDB_Sync
    {
        /// <summary>
        /// The delete always runs before the Deleted check, so both deletions and updates clear the
        /// old row. Any exception is logged and swallowed.
        /// </summary>
        public static void weedTypeSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper dbWrapper = Global.navigationState.userDatabase.getCon();
                dbWrapper.Query<CropVarietyDB>("delete from WeedTypeDB where weedTypeID=?", (string)versionedObject["WeedTypeID"]);
                if ((bool)version["Deleted"]) return;
                WeedTypeDB weedObj = new WeedTypeDB();
                weedObj.weedTypeID = (string)versionedObject["WeedTypeID"];
                weedObj.weedTypeName = (string)versionedObject["WeedTypeName"];
                weedObj.sortOrder = (long)versionedObject["SortOrder"];
                weedObj.obsolete = (bool)versionedObject["Obsolete"];
                weedObj.dateChanged = (string)version["DateChanged"];
                weedObj.previousDateChanged = (string)version["PreviousDateChanged"];
                // The count returned by Insert goes only to the console for tracing; nothing else
                // reads it.
                int count = dbWrapper.Insert(weedObj, weedObj.GetType());
                Console.WriteLine("WEEDTYPE.count=" + count);

            }
            catch (Exception e)
            {
                Global.Logger?.LogError(e.ToString());
            }
        }
    }
}
