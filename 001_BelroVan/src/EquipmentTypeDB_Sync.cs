/*
 * Applies one server change to the local equipment type table. The row with the incoming ID is
 * deleted first, and only when the header's Deleted flag is false is a new row inserted from the
 * body fields and the header's version stamps.
 */
using System;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class EquipmentTypeDB_Sync
    {
        public static void EquipmentTypeSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                // Any exception inside the try, including a failed cast after the delete has run,
                // is logged and leaves the type absent locally.
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                //First delete existing
                db.Query<EquipmentTypeDB>("delete from EquipmentTypeDB where equipmentTypeID=?", (string)versionedObject["EquipmentTypeID"]);

                //Now see if we need to blank them from local database
                if ((bool)version["Deleted"] == true)
                {
                    //It is a delete
                    return;
                }
                
                //New or Modified
                EquipmentTypeDB newEquipmentTypeDB = new EquipmentTypeDB();
                newEquipmentTypeDB.equipmentTypeID = (string)versionedObject["EquipmentTypeID"];
                newEquipmentTypeDB.equipmentTypeName = (string)versionedObject["EquipmentTypeName"];
                // SortOrder and Obsolete are cast directly from the JSON values.
                newEquipmentTypeDB.sortOrder = (long)versionedObject["SortOrder"];
                newEquipmentTypeDB.obsolete = (bool)versionedObject["Obsolete"];
                newEquipmentTypeDB.previousDateChanged = (string)version["PreviousDateChanged"];
                newEquipmentTypeDB.dateChanged = (string)version["DateChanged"];
                db.Insert(newEquipmentTypeDB, newEquipmentTypeDB.GetType());
                
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }
    }
}
