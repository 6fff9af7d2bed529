/*
 * Lets the user pick a crop planting for a VR zone observation from the plantings of one crop
 * year. The constructor takes the observation object from the args, sets the filter label and
 * builds one list cell per planting stub. The crop-year picker command changes CropYear, then
 * rebuilds the label and the cells on the main thread. Pressing a planting cell copies that
 * planting's field and variety data into the observation object and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Input;
using BelroVan;
using Xamarin.Forms;
namespace BelroVan
{
    public class SelectVRZoneCropPlantings_ViewModel_Args
    {
        public VRZoneObservationObject vrZoneObservationObject { get; set; }

        public bool IsAdministrator { get; set; }
    }
    public class SelectVRZoneCropPlantings_ViewModel : ViewModel_Base
    {
        VRZoneObservationObject vrZoneObservationObject;
        FarmDB _FarmDB;
        SelectVRZoneCropPlantings_ViewModel_Args args;

        string filterButtonText;
        public string FilterButtonText
        { get => filterButtonText; 
            set {
                filterButtonText = value;
                OnPropertyChanged("FilterButtonText");
            } }

        /// <summary>
        /// Defaults to the current calendar year. The picker callback in CropYearButtonPressed
        /// replaces it.
        /// </summary>
        int CropYear = DateTime.Now.Year;

        public List<CropPlantingDB_Stub> cropPlantingsList = new List<CropPlantingDB_Stub>();

        public SelectVRZoneCropPlantings_ViewModel(NavigationState navigationState, SelectVRZoneCropPlantings_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;
            // With null args the observation object is null, and the crop year still defaults to
            // the current year.
            if (args != null)
            {
                vrZoneObservationObject = args.vrZoneObservationObject;
                CropYear = DateTime.Now.Year;
            }
            else
            {
                vrZoneObservationObject = null;
            }
            // Both steps read CropYear, so each must run after CropYear has its value.
            CropYearChanged();
            RefreshData();
        }

        public string ScreenTitle { get { return "Select Crops"; } }

        public ICommand CellPressed
        {
            get
            {
                // A new command is built on each get. The tag is the stub that RefreshData stored
                // on the cell; the full planting record is loaded by its ID, and its field ID,
                // planting ID, variety list and field name are copied into the observation object.
                return new Command<object>((tag) =>
                {
                    if (tag is CropPlantingDB_Stub)
                    {
                        CropPlantingDB cropPlanting = CropPlantingDB_Manager.getCropPlanting((tag as CropPlantingDB_Stub).cropPlantingID);
                        vrZoneObservationObject.vrZoneObservationDB.fieldID = CropPlantingDB_Manager.Field(cropPlanting).fieldID;
                        vrZoneObservationObject.vrZoneObservationDB.cropPlantingID = cropPlanting.cropPlantingID;
                        vrZoneObservationObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlanting);
                        vrZoneObservationObject.fieldDB.fieldName = CropPlantingDB_Manager.Field(cropPlanting).fieldName;
                    }
                    // Runs for every press, including a tag that is not a stub, so the screen
                    // closes after any press.
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        public override void RefreshData()
        {
            bool alternate = false;            

            // Replaces the list with the stubs for the current CropYear, drawn from the farm and
            // the user database.
            cropPlantingsList = FarmDB_Manager.CropPlantingStubsForCropYear(_FarmDB, navigationState.userDatabase, CropYear);
            
            foreach (CropPlantingDB_Stub cropPlantingDB_Stub in cropPlantingsList)
            {
                CRCell_LabelAndTwoValueThreeLine cell_cropPlanting = new CRCell_LabelAndTwoValueThreeLine();
                // Each cell gets its own loader keyed by the planting ID, and Reload is called
                // before the cell is added to _cells.
                cell_cropPlanting.lazyLoader = new CRCell_LazyLoader_CropPlantingListCell(cropPlantingDB_Stub.cropPlantingID);
                cell_cropPlanting.lazyLoader.Reload();
                // CellPressed recognises a planting cell by this tag being a CropPlantingDB_Stub.
                cell_cropPlanting.Tag = cropPlantingDB_Stub;
                cell_cropPlanting.ShowAccessory = true;

                this._cells.Add(cell_cropPlanting);
                alternate = !alternate;
            }
        }

        public ICommand CropYearButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Years come through Global.navigationState rather than this view model's
                    // navigationState. They are turned into invariant-culture strings so that the
                    // picker callback can parse them back with the same culture.
                    var years = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);
                    List<string> CropYearItems = new List<string>();
                    foreach (int cropYear in years)
                    {
                        CropYearItems.Add(cropYear.ToString(CultureInfo.InvariantCulture));
                    }

                    this.navigationState.navigationCoordinator.DisplayPickerScreen(CropYearItems, "Crop Year", false, delegate (string Key, string Value)
                    {
                        // Seeded with the current year. If TryParse fails, CropYear keeps its
                        // value and nothing is rebuilt; NumberStyles.Any also accepts surrounding
                        // whitespace, so padded digits still parse.
                        int cropYear = CropYear;
                        if (int.TryParse(Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out cropYear))
                        {
                            CropYear = cropYear;
                            // CropYear is set before the work is posted, so the queued label
                            // update and rebuild both read the newly chosen year.
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                            {
                            CropYearChanged();
                            RefreshData();
                            });
                        }
                    }
                    );
                });
            }
        }

        void CropYearChanged()
        {
            // The label is "Crops:" followed directly by the year's digits, with no space between
            // them.
            FilterButtonText = "Crops:" + CropYear.ToString();

        }
    }
}
