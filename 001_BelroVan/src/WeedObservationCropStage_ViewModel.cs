/*
 * Shows the crop development stages for one crop planting variety as a list of cells and records
 * the stage the user taps on a weed observation. RefreshData reads the args to choose add or edit
 * mode: add mode builds a blank record, edit mode clones the caller's record and reloads its
 * variety. It then loads the stages for that variety and appends one cell per stage to _cells.
 * CellPressed either appends a new crop stage record to the observation or updates the clone and
 * hands it to CopyInto with the original. In both cases it then runs the callback and navigates
 * back.
 */
using System.Collections.Generic;

using Xamarin.Forms;
using System.Windows.Input;

namespace BelroVan
{
    public class WeedObservationCropStage_ViewModel : ViewModel_Base
    {
        private WeedObservationObject weedObservationObject;
        private CropPlantingVarietyDB _CropPlantingVarietyDB;
        /// <summary>
        /// Working record; in edit mode a clone of the caller's record so the original only changes
        /// through CopyInto.
        /// </summary>
        private WeedObservationCropStageDB _WeedObservationCropStageDB;
        /// <summary>
        /// Caller's record in edit mode; in add mode only a clone of the blank working record.
        /// </summary>
        private WeedObservationCropStageDB _OriginalCropStageDB;
        private bool isAdd;
        private WeedObservationCropStage_ViewModel_Args args;
        public int cropYear  { get; set; }
        private string chosenCropPlantingID = "";
        public List<CropDevelopmentStageDB> cropStageList = new List<CropDevelopmentStageDB>();
        public List<WeedObservationCropStageDB> weedObsCropStageList = new List<WeedObservationCropStageDB>();

        public WeedObservationCropStage_ViewModel(NavigationState navigationState, WeedObservationCropStage_ViewModel_Args _args)
            : base(navigationState)
        {
            args = _args;
            RefreshData();
        }

        public string ScreenTitle
        {
            get
            {
                return "Select Crop Stage";
            }
        }

        void SelectCropYearButtonPressed(object Tag)
        {
            navigationState.navigationCoordinator.Back();
        }

        public ICommand CellPressed
        {
            get
            {
                // Each cell's Tag is a CropDevelopmentStageDB. Any other tag skips the update but
                // still runs the callback and goes back.
                return new Command<object>((Tag) =>
                {
                    if (Tag is CropDevelopmentStageDB)
                    {
                        CropDevelopmentStageDB item = Tag as CropDevelopmentStageDB;
                        if (isAdd)
                        {
                            // Add mode builds a fresh record here and fills its observation ID,
                            // stage and variety fields from _CropPlantingVarietyDB before
                            // appending it to the observation's list.
                            _WeedObservationCropStageDB = new WeedObservationCropStageDB();
                            _WeedObservationCropStageDB.cropStage = item.developmentStage;

                            _WeedObservationCropStageDB.weedObservationID = weedObservationObject.weedObservation.weedObservationID;
                            _WeedObservationCropStageDB.cropPlantingVarietyID = _CropPlantingVarietyDB.cropPlantingVarietyID;
                            _WeedObservationCropStageDB.cropVarietyID = _CropPlantingVarietyDB.cropVarietyID;
                            _WeedObservationCropStageDB.cropVarietyName = _CropPlantingVarietyDB.cropVarietyName;
                            weedObservationObject.weedObservationCropStageList.Add(_WeedObservationCropStageDB);
                        }
                        else
                        {
                            // Edit mode sets only the stage on the clone, then CopyInto receives
                            // the clone and the original in that order.
                            _WeedObservationCropStageDB.cropStage = item.developmentStage;
                            WeedObservationCropStageDB_Manager.CopyInto(_WeedObservationCropStageDB, _OriginalCropStageDB);
                        }
                    }


                    args.callback?.Invoke();
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        public override void RefreshData()
        {
            bool odd = false;
            if (!AlreadySetup)
            {
              AlreadySetup = true;
            }

            // Without args nothing but the observation reference is reset, and the stage lookup
            // below uses whatever variety is already held.
            if (args != null)
            {

                weedObservationObject = args.weedObservationObject;
                chosenCropPlantingID = weedObservationObject.weedObservation.cropPlantingID;

                if (args.cropPlantingVarietyDB != null)
                {
                    _CropPlantingVarietyDB = args.cropPlantingVarietyDB;
                }
                else
                {
                    // With no variety supplied a blank CropPlantingVarietyDB is used, so the stage
                    // lookup runs with its default ID.
                    _CropPlantingVarietyDB = new CropPlantingVarietyDB(); 
                }

                //_CropPlantingVarietyDB is setup above

                if (args.weedObservationCropStageDB == null)
                {
                    isAdd = true;
                    _WeedObservationCropStageDB = new WeedObservationCropStageDB();
                    _WeedObservationCropStageDB.weedObservationID = weedObservationObject.weedObservation.weedObservationID;
                    _OriginalCropStageDB = WeedObservationCropStageDB_Manager.Clone(_WeedObservationCropStageDB);
                }
                else
                {
                    isAdd = false;

                    _OriginalCropStageDB = args.weedObservationCropStageDB;
                    _WeedObservationCropStageDB = WeedObservationCropStageDB_Manager.Clone(_OriginalCropStageDB);
                    // Edit mode replaces any variety from the args with the one looked up from the
                    // record's own cropPlantingVarietyID.
                    _CropPlantingVarietyDB = CropPlantingVarietyDB_Manager.getCropPlantingVariety(args.weedObservationCropStageDB.cropPlantingVarietyID);
                }
            }
            else
            {
                weedObservationObject = null;
            }

            // Must follow the variety setup above, since the lookup is keyed by
            // _CropPlantingVarietyDB.cropPlantingVarietyID.
            populateCropStageList();

            foreach (CropDevelopmentStageDB l in cropStageList)
            {
                CRCell_SingleLabelButton cell = new CRCell_SingleLabelButton();
                cell.label = l.developmentStage;
                cell.Tag = l;
                cell.ShowAccessory = true;


                // Cells are appended to the base class's _cells; this method does not clear it
                // first.
                _cells.Add(cell);
                odd = !odd;
            }
        }


        /// <summary>
        /// Replaces cropStageList with the development stages of the current variety.
        /// </summary>
        public void populateCropStageList()
        {
            cropStageList = CropDevelopmentStageDB_Manager.getCropDevelopmentStagesByCropPlantingVarietyID(_CropPlantingVarietyDB.cropPlantingVarietyID);
        }

    }
    /// <summary>
    /// Input: the observation to update, the crop stage record to edit (null to add one), an
    /// optional variety for add mode, and the callback run after a stage is picked.
    /// </summary>
    public class WeedObservationCropStage_ViewModel_Args
    {
        public WeedObservationObject weedObservationObject { get; set; }
        public WeedObservationCropStageDB weedObservationCropStageDB { get; set; }
        public CropPlantingVarietyDB cropPlantingVarietyDB { get; set; }
        public FieldScoutingCallback callback { get; set; }
    }

}
