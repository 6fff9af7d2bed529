/*
 * Applies one server change to the local WeedDistributionDB table. The row with the payload's id
 * is deleted and, unless the Version header marks it Deleted, a fresh row built from the payload
 * is inserted; any exception is logged and swallowed.
 */
using System;
using System.Json;
using BelroVan;

namespace BelroVan
{
    public class WeedDistributionDB_Sync
    {
        public static void weedDistributionSyncFromServer(System.Json.JsonObject version, System.Json.JsonObject versionedObject)
        {
            try
            {
                //delete in case of
                DatabaseWrapper cpv = Global.navigationState.userDatabase.getCon();
                cpv.Query<WeedDistributionDB>("delete from WeedDistributionDB where weedDistributionID=?", (string)versionedObject["WeedDistributionID"]);
                //delete this record if the record has been deleted on the server
                if (version["Deleted"])
                {
                    return;
                }
                WeedDistributionDB newWeedDistribution = new WeedDistributionDB();
                newWeedDistribution.weedDistributionID = versionedObject["WeedDistributionID"];
                newWeedDistribution.distribution = versionedObject["Distribution"];
                // The JSON number is converted implicitly to the long sortOrder property.
                newWeedDistribution.sortOrder = versionedObject["SortOrder"];
                newWeedDistribution.obsolete = versionedObject["Obsolete"];
                // Both change stamps come from the Version header rather than the body.
                newWeedDistribution.dateChanged = version["DateChanged"];
                newWeedDistribution.previousDateChanged = version["PreviousDateChanged"];
                cpv.Insert(newWeedDistribution, newWeedDistribution.GetType());
            }
            catch (Exception ok)
            {
                BelroVan.Global.Logger?.LogError(ok.ToString());
            }
        }
    }
}
