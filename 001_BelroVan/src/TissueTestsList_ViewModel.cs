/*
 * Lists the tissue tests of one field, one tappable cell per test, and opens a read-only view of
 * the tapped test. RefreshData asks FieldDB_Manager for the field's tests and labels each cell
 * with the import date and its field area name. It stores the test as the cell's Tag, which
 * CellPressed reads back to navigate. A null field makes RefreshData navigate back instead.
 */
using System.Collections.Generic;
using System.Windows.Input;
using RenraTec.Models;
using Xamarin.Forms;

namespace BelroVan
{
    public class TissueTestsList_ViewModel : ViewModel_Base
    {

        // we need to add a ScreenTitle here - so that GlobalFarmViewer can display the Title
        public string ScreenTitle
        {
            get
            {
                string title = "Tissue Tests - " + _FieldDB.fieldName;
                return title;
            }
        }

        private FieldDB _FieldDB = new FieldDB();
        private FarmDB _FarmDB = null;


        public TissueTestsList_ViewModel(NavigationState navigationState, FieldDB _args) : base(navigationState)
        {
            _FieldDB = _args;
            _FarmDB = navigationState.theFarm;
            RefreshData();
        }

        public override void RefreshData()
        {
            bool alternate = false;
            if (_FieldDB != null)
            {
                // Cells follow the order in which the manager returns the tests; no sorting
                // happens here.
                List<TissueTestDB> tissueTestList = FieldDB_Manager.TissueTests(_FieldDB);

                CRCell_SingleLabelAndValueButton cell = null;

                for (int i = 0; i < tissueTestList.Count; i++)
                {
                    cell = new CRCell_SingleLabelAndValueButton();
                    TissueTestDB aTissueTest = tissueTestList[i];
                    // ToLongDateString uses the current culture, so the label text depends on the
                    // device locale.
                    cell.label = aTissueTest.importDate.ToLongDateString();
                    cell.value = TissueTestDB_Manager.TissueTestFieldArea(aTissueTest).fieldArea;
                    cell.ShowAccessory = true;
                    // The test itself travels on the cell, so CellPressed can open it without
                    // another lookup.
                    cell.Tag = aTissueTest;
                    cell.ShowSeparator = false;
                    _cells.Add(cell);
                    alternate = !alternate;
                }
            }
            else
            {
                navigationState.navigationCoordinator.Back();
            }
        }

        public ICommand CellPressed
        {
            get
            {
                return new Command(
                    (Tag) =>
                    {
                        // Any Tag that is not a TissueTestDB, null included, is ignored.
                        if (Tag is TissueTestDB)
                        {
                            TissueTestDB aTissueTest = (TissueTestDB)Tag;
                            navigationState.navigationCoordinator.DisplayTissueTestViewOnlyScreen(aTissueTest);
                        }

                    });
            }
        }



    }
}
