/*
 * Fills one row of an equipment maintenance list. Title is the start date with its year followed
 * by the maintenance type, and Value1 is who performed the work. The remaining values are cleared.
 * When the record is not found, only the clearing happens before the cell is marked loaded.
 */
using System;

namespace BelroVan
{
    public class CRCell_LazyLoader_EquipmentMaintenanceListCell : CRCell_LazyLoader
    {

        /// <summary>
        /// This id is passed, together with _UserDatabase, to
        /// EquipmentMaintenanceDB_Manager.getEquipmentMaintenance.
        /// </summary>
        private String _EquipmentMaintenanceID = "";

        private UserDatabase _UserDatabase; //we need this to determine if there are equipmentitems tied to this specific userdatabase

        public CRCell_LazyLoader_EquipmentMaintenanceListCell(String equipmentMaintenanceID, UserDatabase userDatabase)
        {

            _EquipmentMaintenanceID = equipmentMaintenanceID;
            _UserDatabase = userDatabase;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                EquipmentMaintenanceDB equipmentMaintenanceDB = EquipmentMaintenanceDB_Manager.getEquipmentMaintenance(_EquipmentMaintenanceID, _UserDatabase);

                if (equipmentMaintenanceDB != null)
                {
                    // Only dateFrom is shown. No end date appears anywhere in the row.
                    String dateString = ObvaTraDateTime.toObvaTraDateStringWithYear(equipmentMaintenanceDB.dateFrom);

                    Title = dateString + " " + equipmentMaintenanceDB.maintenanceType;

                    Value1 = "By: " + equipmentMaintenanceDB.performedBy;
                }

                // These are cleared even when the record lookup returned null.
                Value2 = "";
                Value3 = "";
                Value4 = "";

                Loaded = true;
            }

        }
    }
}
