/*
 * Applies one farm zone configuration version sent by the server to the local database. Any local
 * row with the same ID is deleted first. Unless the version is marked deleted, a new row is then
 * built from the JSON and inserted. Any exception is logged and the method returns normally.
 */
using System;
using System.Json;
using Microsoft.Extensions.Logging;

namespace BelroVan
{
	public class FarmZoneConfigDB_Sync
	{
        public static void farmZoneConfigSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper conn = Global.navigationState.userDatabase.getCon();

                //delete the local record since we will do a straight insert
                string farmZoneConfigID = (string)versionedObject["FarmZoneConfigID"];
                // The delete runs before the Deleted check, so a server deletion removes the row
                // and an update becomes a plain insert with no primary key clash.
                conn.Query<FarmZoneConfigDB>("delete from FarmZoneConfigDB where farmZoneConfigID=?", farmZoneConfigID);

                bool deleted = (bool)version["Deleted"];

                if (deleted)
                    return;

                FarmZoneConfigDB farmZoneConfigDB = new FarmZoneConfigDB();

                farmZoneConfigDB.farmZoneConfigID = (string) versionedObject["FarmZoneConfigID"];
                farmZoneConfigDB.farmID = (string) versionedObject["FarmID"];
                farmZoneConfigDB.zoneConfigID = (string) versionedObject["ZoneConfigID"];
                farmZoneConfigDB.obsolete = (bool) versionedObject["Obsolete"];
                // Both timestamps come from the version envelope, replacing the local values the
                // constructor set.
                farmZoneConfigDB.dateChanged = (string)version["DateChanged"];
                farmZoneConfigDB.previousDateChanged = (string)version["PreviousDateChanged"];
                conn.Insert(farmZoneConfigDB, farmZoneConfigDB.GetType());
            }
            catch (Exception exc)
            {
                // If the failure comes after the delete, the record stays removed locally until a
                // later sync inserts it.
                Global.Logger?.LogError(exc.ToString());
            }
        }

    }
}
