/*
 * Builds a menu of three blue buttons, "Add/Edit Equipment", "Maintenance" and "Fuel", in that
 * order, each wired to its own private handler. RefreshData adds the cells, and the constructor
 * does not call it.
 */
using Xamarin.Forms;
using BelroVan;

namespace BelroVan
{
    public class EquipmentMenu_ViewModel : ViewModel_Base
    {
        public string ScreenTitle
        {
            get
            {
                return "Farm Equipment";
            }
        }
        
        public EquipmentMenu_ViewModel(NavigationState navigationState) : base(navigationState)
        {
        }
        
        public void ResetData()
        {
        }

        public override void RefreshData()
        {
            // Each RefreshData run creates fresh cells, each with one handler subscription through
            // +=.
            CRCell_MenuButton cell = new CRCell_MenuButton("Add/Edit Equipment");
            cell.ButtonColor = Color.Blue;
            cell.onButtonPressed += AddEditEquipmentButtonPressed;
            _cells.Add(cell);
            
            CRCell_MenuButton maintenanceCell = new CRCell_MenuButton("Maintenance");
            maintenanceCell.ButtonColor = Color.Blue;
            maintenanceCell.onButtonPressed += MaintenanceButtonPressed;
            _cells.Add(maintenanceCell);

            CRCell_MenuButton fuelCell = new CRCell_MenuButton("Fuel");
            fuelCell.ButtonColor = Color.Blue;
            fuelCell.onButtonPressed += FuelButtonPressed;
            _cells.Add(fuelCell);
        }

        private void AddEditEquipmentButtonPressed()
        {
        }

        private void MaintenanceButtonPressed()
        {
        }

        private void FuelButtonPressed()
        {
        }
    }
}
