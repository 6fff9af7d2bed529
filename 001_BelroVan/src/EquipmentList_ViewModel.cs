/*
 * Lists all farm equipment, sorted by name, as three-line rows that show the name, the year with
 * the manufacturer, and the model. The constructor loads nothing. RefreshData clears and rebuilds
 * both the cached equipment list and the cells, so it can run repeatedly. Each row gets a lazy
 * loader keyed by its equipment ID, which is reloaded at once. Pressing a row finds the equipment
 * by its ID tag and opens the view-only screen, and the add command opens the add/edit screen with
 * null.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;
using System.Linq;


using BelroVan;

namespace BelroVan
{
    public class EquipmentList_ViewModel : ViewModel_Base
    {
        private FarmDB _FarmDB;
        private UserDatabase _UserDatabase;
        private List<EquipmentDB> _AllEquipment = new List<EquipmentDB>();


        public string ScreenTitle
        {
            get
            {
                return "Equipment";
            }
        }

        private List<EquipmentDB> AllEquipment
        {
            get
            {
                return this._AllEquipment;
            }
        }


        public EquipmentList_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _AllEquipment = new List<EquipmentDB>();
            _FarmDB = navigationState.theFarm;
            _UserDatabase = navigationState.userDatabase;
        }

        public override void RefreshData()
        {
            // Clearing first keeps rows from building up when RefreshData runs more than once.
            _cells.Clear();
            _AllEquipment.Clear();

            // ToList gives a list that can be sorted in place and searched later by CellPressed.
            _AllEquipment = FarmDB_Manager.getAllEquipment(_FarmDB, _UserDatabase, true).ToList();
            _AllEquipment.Sort(EquipmentDB_Manager.CompareEquipNameAlphabetically);
            bool lineShaded = false;
            foreach (EquipmentDB testEquipment in _AllEquipment)
            {
                CRCell_LabelAndTwoValueThreeLine equipmentCell = new CRCell_LabelAndTwoValueThreeLine();
                equipmentCell.lazyLoader = new CRCell_LazyLoader_EquipmentListCell(testEquipment.equipmentID, _UserDatabase);
                equipmentCell.lazyLoader.Reload();
                // A manufacture year of 0 gives an empty string; any other year gets a trailing
                // space, so 2015 with manufacturer "X" shows "2015 X".
                string year = (testEquipment.mfgYear.ToString(System.Globalization.CultureInfo.InvariantCulture).Equals("0")) ? "" : testEquipment.mfgYear.ToString(System.Globalization.CultureInfo.InvariantCulture) + " ";
                equipmentCell.title = testEquipment.equipmentName;
                equipmentCell.value1 = year + testEquipment.manufacturer;
                equipmentCell.value2 = testEquipment.model;
                // CellPressed receives this equipment ID tag and casts it back to string.
                equipmentCell.Tag = testEquipment.equipmentID;
                equipmentCell.ShowSeparator = true;
                equipmentCell.ShowAccessory = true;

                _cells.Add(equipmentCell);
                lineShaded = !lineShaded;
            }
        }

        public ICommand CellPressed
        {
            get
            {
                return new Command<object>(async delegate (object tag)
                {

                    if (!String.IsNullOrEmpty(tag.ToString()))
                    {
                        string equipmentID = (string)tag;

                        // First throws if no cached item has this ID, so the tag must come from
                        // the rows built by the last RefreshData.
                        var equipment = _AllEquipment.First(t => t.equipmentID == equipmentID);

                        if (equipment != null)
                        {
                            await navigationState.navigationCoordinator.DisplayEquipmentViewOnlyScreen(equipment);
                        }
                    }
                });
            }

        }

        public System.Windows.Input.ICommand AddEquipmentPressed
        {
            get
            {
                return new Command(
                    delegate ()
                    {
                          // Passes null, where EquipmentViewOnly_ViewModel passes the record it is
                          // showing.
                          navigationState.navigationCoordinator.DisplayAddEditEquipmentScreen(null);
                    });
            }
        }
    }
}
