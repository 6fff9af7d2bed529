/*
 * Applies one server change to the local WeedDB table. Any row with the same weedID is deleted,
 * and unless the change is marked Deleted, a new row built from the payload is inserted; errors
 * are logged, not thrown.
 */
using System;
using System.Json;
using BelroVan;

namespace BelroVan
{
    public class WeedDB_Sync
    {
        public static void weedSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                //delete in case of
                DatabaseWrapper cpv = Global.navigationState.userDatabase.getCon();
                cpv.Query<CropVarietyDB>("delete from WeedDB where weedID=?", (string)versionedObject["WeedID"]);
                //delete this record if the record has been deleted on the server
                if (version["Deleted"])
                {
                    return;
                }
                int objectVersion = version["ObjectVersion"];
                WeedDB newWeed = new WeedDB();
                newWeed.weedID = versionedObject["WeedID"];
                newWeed.weedTypeID = versionedObject["WeedTypeID"];
                newWeed.weedName = versionedObject["WeedName"];
                newWeed.obsolete = versionedObject["Obsolete"];
                newWeed.dateChanged = version["DateChanged"];
                newWeed.previousDateChanged = version["PreviousDateChanged"];
                // Country is read only from object version 2 on; an ObjectVersion 1 payload leaves
                // the empty country set by the WeedDB constructor.
                if(objectVersion >= 2)
                    newWeed.country = versionedObject["Country"];
                cpv.Insert(newWeed, newWeed.GetType());
            }
            catch (Exception ok)
            {
                BelroVan.Global.Logger?.LogError(ok.ToString());
            }
        }
    }
}
