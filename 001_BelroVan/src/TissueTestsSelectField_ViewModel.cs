/*
 * Lists the current farm's fields, sorted by FieldDB_Manager.CompareFields, as tappable cells, and
 * opens the tissue-test list for the tapped field. RefreshData replaces fieldList with the
 * manager's result for the farm and the user database. It then appends one cell per field to
 * _cells, with the FieldDB as its Tag, which CellPressed passes on.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using RenraTec.Models;
using Xamarin.Forms;

namespace BelroVan
{
    public class TissueTestsSelectField_ViewModel : ViewModel_Base
    {
        public List<FieldDB> fieldList = new List<FieldDB>();

        // we need to add a ScreenTitle here - so that GlobalFarmViewer can display the Title
        public string ScreenTitle
        {
            get
            {
                string title = "Tissue Tests - Fields";
                return title;
            }
        }

        private FarmDB _FarmDB = null;

        public TissueTestsSelectField_ViewModel(NavigationState navigationState) : base(navigationState)
        {
            _FarmDB = navigationState.theFarm;
            fieldList = new List<FieldDB>();

            RefreshData();
        }

        public override void RefreshData()
        {
            fieldList = FarmDB_Manager.Fields(_FarmDB,navigationState.userDatabase, true);
            // Sorts in place, so fieldList itself holds the display order that the loop below
            // follows.
            fieldList.Sort(FieldDB_Manager.CompareFields);

            bool alternate = false;
            foreach (FieldDB fieldDB in fieldList)
            {
                CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton();
                cell.label = fieldDB.fieldName;
                cell.ShowAccessory = true;
                // Carrying the field on the cell lets CellPressed navigate without looking it up
                // again.
                cell.Tag = fieldDB;
                _cells.Add(cell);
                alternate = !alternate;
            }
        }

        public ICommand CellPressed
        {
            get
            {
                return new Command(
                    (Tag) =>
                    {
                        // Taps whose Tag is not a FieldDB, null included, do nothing.
                        if (Tag is FieldDB)
                        {
                            FieldDB fieldDB = (FieldDB)Tag;                            
                            navigationState.navigationCoordinator.DisplayTissueTestsListScreen(fieldDB);
                        }
                    });
            }
        }


	}
}
