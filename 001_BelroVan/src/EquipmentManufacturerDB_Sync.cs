/*
 * Applies server changes to local equipment manufacturer rows. It deletes the row with the
 * incoming ID and, unless the version header says Deleted, inserts a new row built from the record
 * body and the header's version stamps. Any exception is logged and swallowed, so a failure after
 * the delete leaves the row absent.
 */
using System;
using System.Json;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace BelroVan
{
    public static class EquipmentManufacturerDB_Sync
    {
        public static void EquipmentManufacturerSyncFromServer(JsonObject version, JsonObject versionedObject)
        {
            try
            {
                DatabaseWrapper db = Global.navigationState.userDatabase.getCon();

                //First delete existing
                db.Query<EquipmentManufacturerDB>("delete from EquipmentManufacturerDB where equipmentManufacturerID=?", (string)versionedObject["EquipmentManufacturerID"]);

                //Now see if we need to blank them from local database
                if ((bool)version["Deleted"] == true)
                {
                    //It is a delete
                    return;
                }
                
                //New or Modified
                EquipmentManufacturerDB newEquipmentManufacturerDB = new EquipmentManufacturerDB();
                newEquipmentManufacturerDB.equipmentManufacturerID = (string)versionedObject["EquipmentManufacturerID"];
                newEquipmentManufacturerDB.manufacturer = (string)versionedObject["Manufacturer"];
                newEquipmentManufacturerDB.category = (string)versionedObject["Category"];
                // SortOrder and Obsolete are taken by direct cast from the JSON values, unlike the
                // fuel and maintenance amounts, which are parsed from text.
                newEquipmentManufacturerDB.sortOrder = (long)versionedObject["SortOrder"];
                newEquipmentManufacturerDB.obsolete = (bool)versionedObject["Obsolete"];
                // The header's DateChanged becomes the local version stamp.
                newEquipmentManufacturerDB.previousDateChanged = (string)version["PreviousDateChanged"];
                newEquipmentManufacturerDB.dateChanged = (string)version["DateChanged"];
                db.Insert(newEquipmentManufacturerDB, newEquipmentManufacturerDB.GetType());
                
            }
            catch (Exception err)
            {
                Global.Logger?.LogError(err.ToString());
            }
        }
    }
}
