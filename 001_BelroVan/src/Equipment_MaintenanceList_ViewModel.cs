/*
 * Shows the maintenance history of one equipment item: a grey heading with its name, then one row
 * per maintenance record in CompareMaintenanceChrono order, or a "No Maintenance History" row when
 * there are none. The constructor keeps the args and the user database and calls RefreshData,
 * which looks up the equipment by the ID in the args and loads its records. Each row has an empty
 * label, a lazy loader keyed by the maintenance record ID, and that ID as the tag passed to
 * CellPressed.
 */
using System;
using System.Collections.Generic;
using Xamarin.Forms;
using System.Linq;


using BelroVan;

namespace BelroVan
{
    public class Equipment_MaintenanceList_ViewModel : ViewModel_Base
    {
        private UserDatabase _UserDatabase;
        private List<EquipmentMaintenanceDB> _AllMaintenanceForEquipment = new List<EquipmentMaintenanceDB>();
        private EquipmentDB _EquipmentDB;
        private Equipment_MaintenanceList_Args args;

        public string ScreenTitle
        {
            get
            {
                return "Maintenance";
            }
        }
        
        private List<EquipmentMaintenanceDB> AllMaintenanceForEquipment
        {
            get
            {
                return this._AllMaintenanceForEquipment;
            }
        }


        public Equipment_MaintenanceList_ViewModel(NavigationState navigationState, Equipment_MaintenanceList_Args _args) : base(navigationState)
        {
            args = _args;
            _UserDatabase = navigationState.userDatabase;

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
            
            // _EquipmentDB must be set here, because its ID selects the maintenance records.
            _AllMaintenanceForEquipment = EquipmentMaintenanceDB_Manager.getAllEquipmentMaintenanceForEquipmentItem(_EquipmentDB.equipmentID, _UserDatabase).ToList();
            _AllMaintenanceForEquipment.Sort(EquipmentMaintenanceDB_Manager.CompareMaintenanceChrono);

            bool lineShaded = false;
            foreach (EquipmentMaintenanceDB testMaintenance in _AllMaintenanceForEquipment)
            {
                CRCell_LabelAndValueTwoLine maintenanceCell = new CRCell_LabelAndValueTwoLine();
                // Only the lazy loader receives record-specific data; the row's own label is set
                // to an empty string.
                maintenanceCell.lazyLoader = new CRCell_LazyLoader_EquipmentMaintenanceListCell(testMaintenance.equipmentMaintenanceID, _UserDatabase);                
                maintenanceCell.label = "";
                maintenanceCell.Tag = testMaintenance.equipmentMaintenanceID;
                maintenanceCell.onCellPressed += CellPressed;
                maintenanceCell.ShowSeparator = true;
                maintenanceCell.ShowAccessory = true;
                // Shading alternates starting with Default on the first maintenance row, while the
                // heading keeps LightGrey.
                maintenanceCell.BGColor = ((lineShaded == true) ? CRCell_Color.Parent : CRCell_Color.Default);

                _cells.Add(maintenanceCell);
                lineShaded = !lineShaded;
            }

            // An empty history still shows the heading, followed by one message row that has no
            // tag.
            if (_AllMaintenanceForEquipment.Count == 0)
            {
                CRCell_SingleLabelButton noMaintenanceCell = new CRCell_SingleLabelButton();
                noMaintenanceCell.label = "No Maintenance History";
                _cells.Add(noMaintenanceCell);
            }
        }

        private void CellPressed(object tag)
        {
            // ToString is called on tag before the empty check, so tag must be non-null.
            if (!String.IsNullOrEmpty(tag.ToString()))
            {
                string equipmentMaintenanceID = (string)tag;

                // First throws if no loaded maintenance record has this ID.
                EquipmentMaintenanceDB maintenance = _AllMaintenanceForEquipment.First(t => t.equipmentMaintenanceID == equipmentMaintenanceID);
            }
        }


        private void AddMaintenanceToEquipment(object tag)
        {
            if (!String.IsNullOrEmpty(_EquipmentDB.equipmentID))
            {
            }
        }
    }
}
