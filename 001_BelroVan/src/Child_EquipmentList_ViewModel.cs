/*
 * Builds a screen that lists every farm equipment item as a tappable row, for a child operation
 * such as maintenance or fuel passed in through Child_EquipmentList_Args. The constructor keeps
 * the farm and user database from the navigation state and calls RefreshData. RefreshData reads
 * the operation from the args, loads the equipment and sorts it by name, then adds one cell per
 * item. Each cell carries its equipment ID as its tag and sends presses to ViewEquipmentChildList,
 * which looks the item up again in the cached list and branches on the operation.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;


using BelroVan;

namespace BelroVan
{
    public class Child_EquipmentList_ViewModel : ViewModel_Base
    {
        private FarmDB _FarmDB;
        private UserDatabase _UserDatabase;
        private List<EquipmentDB> _AllEquipment = new List<EquipmentDB>();
        private ChildOperations _ChildOperation;
        private Child_EquipmentList_Args args;

        public string ScreenTitle
        {
            get
            {
                // Any ChildOperations value other than Maintenance or Fuel keeps this fallback
                // title.
                var title = "Invalid Child Operation";
                switch (_ChildOperation)
                {
                        case (ChildOperations.Maintenance):
                            title = "Equipment Maintenance";
                            break; 
                        case (ChildOperations.Fuel):
                            title = "Equipment Fuel";
                            break;
                }

                return title;
            }
        }

        private List<EquipmentDB> AllEquipment
        {
            get
            {
                return this._AllEquipment;
            }
        }
        
        public Child_EquipmentList_ViewModel(NavigationState navigationState, Child_EquipmentList_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;
            _UserDatabase = navigationState.userDatabase;
            _AllEquipment = new List<EquipmentDB>();

            this.RefreshData();
        }


        public override void RefreshData()
        {
            // With no args nothing is loaded and no cells are added, and _ChildOperation keeps its
            // default enum value for ScreenTitle.
            if (args != null )
            {
                var selectedOperation = args.childOperation;
                
                _ChildOperation = args.childOperation;

                // ToList gives a list that can be sorted in place and later searched by the press
                // handlers.
                _AllEquipment = FarmDB_Manager.getAllEquipment(_FarmDB, _UserDatabase, false).ToList();
                _AllEquipment.Sort(EquipmentDB_Manager.CompareEquipNameAlphabetically);

                // Row backgrounds alternate: the first row uses Default, the second Parent, the
                // third Default again, and so on.
                bool lineShaded = false;
                foreach (EquipmentDB testEquipment in _AllEquipment)
                {
                    CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton();
                    cell.label = testEquipment.equipmentName;
                    cell.onCellPressed += ViewEquipmentChildList;
                    // The tag is the equipment ID string, which the press handlers cast back to
                    // string to find the item in _AllEquipment.
                    cell.Tag = testEquipment.equipmentID;
                    cell.ShowSeparator = true;
                    cell.ShowAccessory = true;
                    cell.BGColor = ((lineShaded == true) ? CRCell_Color.Parent : CRCell_Color.Default);

                    _cells.Add(cell);
                    lineShaded = !lineShaded;
                }
        
            }

        }



        private void AddChildToEquipment(object tag)
        {
            if (!String.IsNullOrEmpty(tag.ToString()))
            {
                string equipmentID = (string)tag;
                
                // First throws InvalidOperationException when no cached item has this ID, so the
                // tag must come from the current _AllEquipment.
                EquipmentDB equipment = _AllEquipment.First(t => t.equipmentID == equipmentID);

                if (equipment != null)
                {
                    switch (_ChildOperation)
                    {
                        case (ChildOperations.Maintenance):
                            break; 
                        case (ChildOperations.Fuel):
                            break;

                    }
                }
            }
        }

        private void ViewEquipmentChildList(object tag)
        {
            // ToString is called on tag before the empty check, so tag must be non-null.
            if (!String.IsNullOrEmpty(tag.ToString()))
            {
                string equipmentID = (string)tag;
                
                // Same lookup as AddChildToEquipment: the ID must match an item loaded by the last
                // RefreshData, or First throws.
                EquipmentDB equipment = _AllEquipment.First(t => t.equipmentID == equipmentID);

                if (equipment != null)
                {
                    switch (_ChildOperation)
                    {
                        case (ChildOperations.Maintenance):
                            break; 
                        case (ChildOperations.Fuel):
                            break;

                    }
                }
            }
        }

    
    }
}
