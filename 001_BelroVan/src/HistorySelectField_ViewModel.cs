/*
 * Lists the current farm's fields, sorted by FieldDB_Manager.CompareFields, as one cell per field
 * whose tag is the FieldDB itself. Pressing a cell hands that field to the coordinator's history
 * screen.
 */
using System.Collections.Generic;
using System.Linq;
using Xamarin.Forms;
using static Xamarin.Forms.Internals.GIFBitmap;
using System.Windows.Input;

namespace BelroVan
{
    public class HistorySelectField_ViewModel : ViewModel_Base
    {
        FarmDB _FarmDB;
        public string ScreenTitle
        {
            get
            {
                return "History ";
            }
        }
        public List<FieldDB> fieldList = new List<FieldDB>();
        public HistorySelectField_ViewModel(NavigationState navigationState) : base(navigationState) {
            _FarmDB = navigationState.theFarm;
            RefreshData();
        }

        public override void RefreshData() {
            // The list is replaced on each refresh; the true argument matches what the other field
            // list screens pass.
            fieldList = FarmDB_Manager.Fields(_FarmDB, Global.navigationState.userDatabase, true).ToList();
            fieldList.Sort(FieldDB_Manager.CompareFields);
            bool useAlternateCellColor = false;
            if (fieldList != null)
            {
                CRCell_SingleLabelButton fieldCell = null;
                for (int arr = 0; arr < fieldList.Count; arr++)
                {
                    fieldCell = new CRCell_SingleLabelButton();
                    var fieldNameList = fieldList[arr];
                    fieldCell.label += fieldNameList.fieldName;
                    fieldCell.ShowAccessory = true;
                    // Storing the FieldDB as the tag lets CellPressed use it directly with no
                    // lookup.
                    fieldCell.Tag = fieldNameList;
                    fieldCell.ShowSeparator = false;
                    _cells.Add(fieldCell);
                    useAlternateCellColor = !useAlternateCellColor;
                }
            } else
            {
                this.navigationState.navigationCoordinator.Back();
            }
        }

        public ICommand CellPressed
        {
            get
            {
                return new Command<object>((object tag) =>
                {
                    // The direct cast throws InvalidCastException for a non-FieldDB tag; a null
                    // tag passes the cast and is skipped by the check below.
                    FieldDB theField = (FieldDB)tag;
                    if (theField != null)
                    {
                        // Neither awaited nor guarded by CommandHandlerIsRunning, unlike
                        // HistoryPage_ViewModel.CellPressed.
                        this.navigationState.navigationCoordinator.DisplayHistoryScreen(theField);
                    }
                });
            }
        }
    }
}
