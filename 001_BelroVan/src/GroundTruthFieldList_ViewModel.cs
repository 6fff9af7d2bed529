/*
 * Lists the current farm's fields as three-line cells for picking one. RefreshData loads and sorts
 * the fields, then builds one cell per field tagged with its fieldID. FieldCellPressed maps a
 * tapped tag back to the matching FieldDB in _Fields.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    public class GroundTruthFieldList_ViewModel : ViewModel_Base
    {
        private FarmDB _FarmDB;
        /// <summary>
        /// Stays false unless set, so RefreshData passes true as the third Fields argument.
        /// </summary>
        private bool _ShowInactiveFields;

        public string ScreenTitle
        {
            get
            {
                return "Select Field"; 
            }
        }

        private List<FieldDB> Fields
        {
            get
            {
                return _Fields;
            }
        }
        List<FieldDB> _Fields = new List<FieldDB>();

        public GroundTruthFieldList_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _FarmDB = navigationState.theFarm;
            _Fields = new List<FieldDB>();
            RefreshData();
        }

        // ################################################
        public override void RefreshData()
        {
            // The list is replaced on every refresh, so FieldCellPressed searches whatever the
            // most recent refresh loaded.
            _Fields = FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, (!_ShowInactiveFields));
            _Fields.Sort(FieldDB_Manager.CompareFields);
            var cellShade = false;
            foreach (var field in _Fields)
            {
                var fieldCell = new CRCell_LabelAndTwoValueThreeLine();
                fieldCell.title = field.fieldName;
                fieldCell.value1 = field.landLocation;
                // Invariant culture keeps a period as the decimal mark: nominal 160 and GPS 158.5
                // give "160 Acres, 158.5 Acres GPS".
                fieldCell.value2 = field.acresNominal.ToString(CultureInfo.InvariantCulture) + " Acres, " + field.acresGPS.ToString(CultureInfo.InvariantCulture) + " Acres GPS";
                // The tag carries only the ID string; the pressed handler casts it back to string
                // and uses it to find the FieldDB.
                fieldCell.Tag = field.fieldID;
                fieldCell.ShowSeparator = true;
                fieldCell.ShowAccessory = true;
                _cells.Add(fieldCell);
                cellShade = !cellShade;
            }
        }

        // #############################################
        public ICommand FieldCellPressed
        {
            get
            {
                return new Command<object>((object tag) => {
                    if (tag != null)
                    {
                        var fieldID = (string)tag;
                        // First throws InvalidOperationException when no loaded field has that ID.
                        var theField = _Fields.First(t => t.fieldID == fieldID);
                    }
                });
            }
        }
    }
}
