/*
 * Fills one row of an equipment list. Title is the equipment name, Value1 the manufacturing year
 * and manufacturer, and Value2 the model. Value3 and Value4 are cleared. A missing record leaves
 * the first three values as they were, but the cell is still marked loaded.
 */
using System;
using System.Globalization;

namespace BelroVan
{
    public class CRCell_LazyLoader_EquipmentListCell : CRCell_LazyLoader
    {

        /// <summary>
        /// This id is passed, together with _UserDatabase, to EquipmentDB_Manager.getEquipment.
        /// </summary>
        private String _EquipmentID = "";

        private UserDatabase _UserDatabase; //we need this to determine if there are equipmentitems tied to this specific userdatabase

        public CRCell_LazyLoader_EquipmentListCell(String equipmentID, UserDatabase userDatabase)
        {

            _EquipmentID = equipmentID;
            _UserDatabase = userDatabase;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                EquipmentDB equipmentDB = EquipmentDB_Manager.getEquipment(_EquipmentID, _UserDatabase);

                if (equipmentDB != null)
                {

                    // A year of 0 produces no prefix. Any other year is written with invariant
                    // digits and a trailing space, then the manufacturer follows.
                    String mfgYearString = equipmentDB.mfgYear.ToString(CultureInfo.InvariantCulture).Equals("0") ? "" : equipmentDB.mfgYear.ToString(CultureInfo.InvariantCulture) + " ";
                    Title = equipmentDB.equipmentName;
                    Value1 = mfgYearString + equipmentDB.manufacturer;
                    Value2 = equipmentDB.model;

                }

                // These are cleared even when the record lookup returned null.
                Value3 = "";
                Value4 = "";

                Loaded = true;
            }
        }
    }
}
