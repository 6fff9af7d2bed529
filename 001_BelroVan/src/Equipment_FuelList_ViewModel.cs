/*
 * Shows the fuel history of one equipment item: a grey heading with its name, then one two-line
 * row per fuel record in CompareFuelChrono order, or a "No Fuel History" row when there are none.
 * The constructor keeps the args and the user database and calls RefreshData, which looks up the
 * equipment by the ID in the args and loads its fuel records. Each row's first line joins the fuel
 * date with an optional cost and quantity, and the second names who fueled it. The fuel record ID
 * is the row tag passed to CellPressed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;


using BelroVan;

namespace BelroVan
{
    public class Equipment_FuelList_ViewModel : ViewModel_Base
    {
        private UserDatabase _UserDatabase;
        private List<EquipmentFuelDB> _AllFuelForEquipment = new List<EquipmentFuelDB>();
        private EquipmentDB _EquipmentDB;
        private Equipment_FuelList_Args args;

        public string ScreenTitle
        {
            get
            {
                return "Fuel";
            }
        }
        
        private List<EquipmentFuelDB> AllFuelForEquipment
        {
            get
            {
                return this._AllFuelForEquipment;
            }
        }


        public Equipment_FuelList_ViewModel(NavigationState navigationState, Equipment_FuelList_Args _args) : base(navigationState)
        {
            args = _args;
            _UserDatabase = navigationState.userDatabase;
            _AllFuelForEquipment = new List<EquipmentFuelDB>();

            this.RefreshData();
        }

        public override void RefreshData()
        {

            // The equipment is looked up only when the args carry a non-empty ID; otherwise
            // _EquipmentDB keeps its earlier value.
            if (args != null && !String.IsNullOrEmpty(args.equipmentID))
            {
                 _EquipmentDB = EquipmentDB_Manager.getEquipment(args.equipmentID, _UserDatabase);
            }


            if (_EquipmentDB != null)
            {
                CRCell_Heading1 equipmentNameCell = new CRCell_Heading1();
                equipmentNameCell.title = _EquipmentDB.equipmentName;
                equipmentNameCell.BGColor = CRCell_Color.LightGrey;
                _cells.Add(equipmentNameCell);
            }
            
            // _EquipmentDB must be set here, because its ID selects the fuel records.
            _AllFuelForEquipment = EquipmentFuelDB_Manager.getAllEquipmentFuelForEquipmentItem(_EquipmentDB.equipmentID, _UserDatabase).ToList();
            _AllFuelForEquipment.Sort(EquipmentFuelDB_Manager.CompareFuelChrono);
            
            bool lineShaded = false;
            foreach (EquipmentFuelDB testFuel in _AllFuelForEquipment)
            {
                CRCell_LabelAndValueTwoLine fuelCell = new CRCell_LabelAndValueTwoLine();
                fuelCell.lazyLoader = new CRCell_LazyLoader_EquipmentFuelListCell(testFuel.equipmentFuelID, _UserDatabase);
                fuelCell.label = ObvaTraDateTime.toObvaTraDateString(testFuel.fuelTimeStamp.ToLocalTime());            
                string cost = "";
                // A zero cost or zero quantity adds nothing; the cost uses the current culture's
                // currency format, and a quantity of 20 with unit "L" appends ", 20 L".
                if (testFuel.totalCost != 0) { cost = ", " + String.Format("{0:C}", testFuel.totalCost);   };
                string quantity = "";
                if (testFuel.quantity != 0) { quantity = ", " + testFuel.quantity.ToString() + " " + testFuel.quantityUnit;   };
                fuelCell.label = ObvaTraDateTime.toObvaTraDateString(testFuel.fuelTimeStamp) + cost + quantity;
                fuelCell.value = "Fueled By: " + testFuel.filledBy;
                fuelCell.Tag = testFuel.equipmentFuelID;
                fuelCell.onCellPressed += CellPressed;
                fuelCell.ShowSeparator = true;
                fuelCell.ShowAccessory = true;
                // Shading alternates starting with Default on the first fuel row, while the
                // heading keeps LightGrey.
                fuelCell.BGColor = ((lineShaded == true) ? CRCell_Color.Parent : CRCell_Color.Default);

                _cells.Add(fuelCell);
                lineShaded = !lineShaded;
            }

            // An empty history still shows the heading, followed by one message row that has no
            // tag.
            if (_AllFuelForEquipment.Count == 0)
            {
                CRCell_SingleLabelButton noFuelCell = new CRCell_SingleLabelButton();
                noFuelCell.label = "No Fuel History";
                _cells.Add(noFuelCell);
            }
        }

        private void CellPressed(object tag)
        {
            // ToString is called on tag before the empty check, so tag must be non-null.
            if (!String.IsNullOrEmpty(tag.ToString()))
            {

                string equipmentFuelID = (string)tag;

                // First throws if no loaded fuel record has this ID.
                EquipmentFuelDB fuel = _AllFuelForEquipment.First(t => t.equipmentFuelID == equipmentFuelID);
            }
        }


        private void AddFuelToEquipment(object tag)
        {
            if (!String.IsNullOrEmpty(_EquipmentDB.equipmentID))
            {
            }
        }
    }
}
