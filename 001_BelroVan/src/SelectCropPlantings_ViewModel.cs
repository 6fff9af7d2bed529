/*
 * Lists the farm's crop plantings for one crop year as cells and, when one is tapped, points the
 * weed observation at that planting. The year starts at the current year. The crop year command
 * offers the farm's years and, on a choice that parses, updates the filter label and rebuilds the
 * cells on the main thread. Tapping loads the full planting and sets the observation's field,
 * planting, farm and variety list, plus the weed observation's fieldID and cropPlantingID. It then
 * invokes the callback and goes back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Essentials;

namespace BelroVan
{
    /// <summary>
	/// This ViewModel is for the SelectCropPlantings_ViewModel.
    /// </summary>
    public class SelectCropPlantings_ViewModel : ViewModel_Base
    {
        WeedObservationObject weedObservationObject;

        FarmDB _FarmDB;
        /// <summary>
        /// Backing text for the year label, rebuilt by CropYearChanged.
        /// </summary>
        string cropYearFilterText;

        /// <summary>
        /// The year used to filter plantings. It is set again in the constructor and changed only
        /// by a picker choice that parses.
        /// </summary>
        int CropYear = DateTime.Now.Year;
        private SelectCropPlantings_ViewModel_Args args;

        public string CropYearFilterText
        {
            get { return cropYearFilterText; }
            set { cropYearFilterText = value; OnPropertyChanged("CropYearFilterText"); }
        }

        /// <summary>
        /// Replaced by each RefreshData; holds the stubs behind the current cells.
        /// </summary>
        public List<CropPlantingDB_Stub> cropPlantingsList = new List<CropPlantingDB_Stub>();

        public SelectCropPlantings_ViewModel(NavigationState navigationState, SelectCropPlantings_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;
            // args is dereferenced here, so a null args fails in the constructor.
            weedObservationObject = (args.weedObservationObject);

            CropYear = DateTime.Now.Year;
            // The label is built first, then the cells, both from the current year.
            CropYearChanged();
            RefreshData();
        }

        /// <summary>
        /// Title for the top of the screen
        /// </summary>
        public string ScreenTitle
        {
            get { return "Select Crops"; }
        }

        public ICommand CellPressed
        {
            get
            {
                return new Command<object>((object tag) =>
                {
                    // A tag that is not a stub leaves the observation as it was, but the callback
                    // and Back still run.
                    if (tag is CropPlantingDB_Stub)
                    {
                        CropPlantingDB cropP = CropPlantingDB_Manager.getCropPlanting((tag as CropPlantingDB_Stub).cropPlantingID);

                        weedObservationObject.field = CropPlantingDB_Manager.Field(cropP);
                        weedObservationObject.cropPlanting = cropP;
                        weedObservationObject.farm = FarmDB_Manager.getFarm(cropP.farmID, Global.navigationState.userDatabase);
                        // This is the variety list that the disease and insect detail screens read
                        // to choose crops.
                        weedObservationObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropP);

                        // fieldID comes from the field looked up from the planting, so both IDs on
                        // the weed observation match the objects set above.
                        weedObservationObject.weedObservation.fieldID = weedObservationObject.field.fieldID;
                        weedObservationObject.weedObservation.cropPlantingID = cropP.cropPlantingID;

                    }
                    args.callback?.Invoke();
                    navigationState.navigationCoordinator.Back();

                });
            }
        }

        public override void RefreshData()
        {
            bool cellStriping = false;
            // Clearing first stops repeated refreshes from stacking cells.
            _cells.Clear();

            cropPlantingsList = FarmDB_Manager.CropPlantingStubsForCropYear(_FarmDB, Global.navigationState.userDatabase, CropYear);
            foreach (CropPlantingDB_Stub cropPStub in cropPlantingsList)
            {
                CRCell_LabelAndTwoValueThreeLine cell = new CRCell_LabelAndTwoValueThreeLine();
                cell.lazyLoader = new CRCell_LazyLoader_CropPlantingListCell(cropPStub.cropPlantingID);
                // Each cell's loader is reloaded right away for its planting ID.
                cell.lazyLoader.Reload();

                cell.Tag = cropPStub;
                cell.ShowAccessory = true;
                _cells.Add(cell);
                cellStriping = !cellStriping;
            }
        }

        public ICommand CropYearButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<int> CropYearsList = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);

                    List<String> CropYears = new List<String>();
                    // This loop variable hides the CropYear field only inside the loop; the
                    // callback below reads and writes the field.
                    foreach (int CropYear in CropYearsList)
                    {
                        // Invariant culture matches the parse in the callback, so each listed year
                        // parses back to the same number.
                        CropYears.Add(CropYear.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }

                    await navigationState.navigationCoordinator.DisplayPickerScreen(CropYears, "Crop Year", false, (string Key, string Value) =>
                    {
                        int res = CropYear;
                        // A failed parse keeps the current year and skips the refresh.
                        if (Int32.TryParse(Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out res) == true)
                        {
                            CropYear = res;
                            // The label and cell changes are pushed to the main thread.
                            MainThread.BeginInvokeOnMainThread(() =>
                            {
                                CropYearChanged();
                                RefreshData();
                            });
                        }
                    });
                });
            }
        }

        private void CropYearChanged()
        {
            // The label has a space on each side, built as " Crops: " + year + " ".
            CropYearFilterText = " Crops: " + CropYear.ToString() + " ";
        }
    }
}
