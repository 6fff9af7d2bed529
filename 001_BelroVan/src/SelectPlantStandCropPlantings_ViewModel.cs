/*
 * Lists a farm's crop plantings for one crop year and lets the user pick one for a plant stand
 * observation. RefreshData fills the shared _cells with cells that each load their own content
 * through a lazy loader keyed by planting ID. Tapping a cell writes the planting's field ID,
 * planting ID, varieties and field name into the PlantStandObservationObject taken from args, then
 * navigates back. Changing the crop year through the picker updates the button text and reloads
 * the list on the main thread.
 */
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
    /// Carries an observation ID, a field and an add flag for a plant stand observation screen.
    /// </summary>
    public class PlantStandObservation_ViewModel_Args
    {
        public string plantStandObservationID { get; set; }
		public FieldDB fieldDB { get; set; }
        public bool isAdd { get; set; }
    }

    public class SelectPlantStandCropPlantings_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Taken from args in the constructor and written to by CellPressed when a planting is
        /// chosen.
        /// </summary>
        private PlantStandObservationObject plantStandObservationObject;
        private FarmDB _FarmDB;
        
        string filterButtonText;
        public string FilterButtonText { get { return filterButtonText; } set { filterButtonText = value; OnPropertyChanged("FilterButtonText"); } }

        SelectPlantStandCropPlantings_ViewModel_Args args;

        int CropYear = System.DateTime.Now.Year;
        
        /// <summary>
        /// Replaced on every RefreshData with stubs for the current CropYear.
        /// </summary>
        public List< CropPlantingDB_Stub> cropPlantingsList = new List< CropPlantingDB_Stub>();

        public SelectPlantStandCropPlantings_ViewModel(NavigationState navigationState, SelectPlantStandCropPlantings_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;

            if (args != null) {
                plantStandObservationObject = args.plantStandObservationObject;
                CropYear = System.DateTime.Now.Year;

            } else {
                plantStandObservationObject = null;
            }

            CropYearChanged();

            RefreshData();
            
        }

        public string ScreenTitle
        {
            get
            {
                return "Select Crops";
            }
        }

        /// <summary>
        /// A CropPlantingDB_Stub tag loads the full planting and copies its field and variety
        /// details into plantStandObservationObject. Any other tag navigates back without changing
        /// anything.
        /// </summary>
        public ICommand CellPressed
        {
            get
            {
                return new Command((object tag) =>
                {
                    if (tag is CropPlantingDB_Stub)
                    {
                        CropPlantingDB cropPlantingDB = CropPlantingDB_Manager.getCropPlanting((tag as CropPlantingDB_Stub).cropPlantingID);
                        
                        plantStandObservationObject.plantStandObservationDB.fieldID = CropPlantingDB_Manager.Field(cropPlantingDB).fieldID;
                        plantStandObservationObject.plantStandObservationDB.cropPlantingID = cropPlantingDB.cropPlantingID;
                        
                        plantStandObservationObject.cropPlantingVarietyList = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);

                        plantStandObservationObject.fieldDB.fieldName = CropPlantingDB_Manager.Field(cropPlantingDB).fieldName;
                    }

                    navigationState.navigationCoordinator.Back();

                });
            }
        }

        /// <summary>
        /// Clears and rebuilds every cell. Each cell's lazy loader is created with the planting ID
        /// and reloaded at once.
        /// </summary>
        public override void RefreshData()
        {
            _cells.Clear();

            bool shade = false;
            cropPlantingsList = FarmDB_Manager.CropPlantingStubsForCropYear(_FarmDB, navigationState.userDatabase, CropYear);
            foreach (CropPlantingDB_Stub obj in cropPlantingsList)
            {
                CRCell_LabelAndTwoValueThreeLine cell = new CRCell_LabelAndTwoValueThreeLine();
                cell.lazyLoader = new CRCell_LazyLoader_CropPlantingListCell(obj.cropPlantingID);

                cell.lazyLoader.Reload();
                
				cell.Tag = obj;
                cell.ShowAccessory = true;
                _cells.Add(cell);
                shade = !shade;
            }
        }

        public ICommand CropYearButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    List<int> cropYearList = FarmDB_Manager.CropYears(_FarmDB, Global.navigationState.userDatabase);
                    List<string> cropYearStrings = new List<string>();
                    foreach (int val in cropYearList)
                    {
                        cropYearStrings.Add(val.ToString(System.Globalization.CultureInfo.InvariantCulture));
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(cropYearStrings, "Crop Year", false, (Key, Value) =>
                    {
                        int intVal = CropYear;
                        // If the picked value does not parse, CropYear stays as it was.
                        if (int.TryParse(Value, System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out intVal))
                        {
                            CropYear = intVal;


                            // CropYear is set in the callback itself, while the button text and
                            // cell rebuild are queued on the main thread.
                            Xamarin.Essentials.MainThread.BeginInvokeOnMainThread(() =>
                            {
                                CropYearChanged();
                                RefreshData();
                            });

                        }
                    });
                });
            }
        }
        
        /// <summary>
        /// Keeps the filter button text in step with CropYear, for example " Crops: 2024 ".
        /// </summary>
        private void CropYearChanged()
        {
            FilterButtonText = " Crops: " + CropYear.ToString() + " ";
        }
        
    }
}
