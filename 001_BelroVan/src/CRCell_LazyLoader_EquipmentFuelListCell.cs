/*
 * Fills one row of an equipment fuel list. Title joins the fuel date with optional cost and
 * quantity parts, and Value1 names who did the fueling. Value2 to Value4 are cleared on every
 * Reload. When the record is not found, Title and Value1 are left untouched but the cell is still
 * marked loaded.
 */
using System;

namespace BelroVan
{
    public class CRCell_LazyLoader_EquipmentFuelListCell : CRCell_LazyLoader
    {

        /// <summary>
        /// This id is passed, together with _UserDatabase, to
        /// EquipmentFuelDB_Manager.getEquipmentFuel.
        /// </summary>
        private String _EquipmentFuelID = "";

        private UserDatabase _UserDatabase; //we need this to determine if there are equipmentitems tied to this specific userdatabase

        public CRCell_LazyLoader_EquipmentFuelListCell(String equipmentFuelID, UserDatabase userDatabase)
        {

            _EquipmentFuelID = equipmentFuelID;
            _UserDatabase = userDatabase;

        }
        public override void Reload()
        {

            if (Loaded == false)
            {

                EquipmentFuelDB equipmentFuelDB = EquipmentFuelDB_Manager.getEquipmentFuel(_EquipmentFuelID, _UserDatabase);

                if (equipmentFuelDB != null)
                {
                    String cost = "";
                    // A zero cost or quantity drops that part of the title. Cost is formatted as
                    // currency in the current culture. For example, cost 0 with quantity 50 in
                    // unit L gives the date followed by ", 50 L".
                    if (equipmentFuelDB.totalCost != 0)
                    {
                        cost = ", " + String.Format("{0:C}", equipmentFuelDB.totalCost);
                    }

                    String quantity = "";
                    if (equipmentFuelDB.quantity != 0)
                    {
                        quantity = ", " + equipmentFuelDB.quantity + " " + equipmentFuelDB.quantityUnit;
                    }

                    Title = ObvaTraDateTime.toObvaTraDateString(equipmentFuelDB.fuelTimeStamp) + cost + quantity;
                    Value1 = "Fueled By: " + equipmentFuelDB.filledBy;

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
