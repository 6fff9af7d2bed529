/*
 * Edits one insect observation detail for a weed observation, either by adding a new record or by
 * changing an existing one. It keeps a working record that the DetailName, Severity and
 * Distribution setters write into, and a baseline that ChangesExist compares against. When changes
 * exist, Accept appends the working record to the observation's insect list in add mode, or passes
 * both records to CopyInto in edit mode. It then invokes the callback and goes back, while Cancel
 * goes back without checking. Pickers supply insect names for the planting's crops, severities for
 * the shown insect, and distributions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;

using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
	/// This ViewModel is for the Insect Observation Detail.
    /// </summary>


    public class InsectObservationDetail_ViewModel : ViewModel_Base
    {

        /// <summary>
        /// Parent observation: the source of the weed observation ID, the target list in add mode,
        /// and the planting varieties that limit which insect names are offered.
        /// </summary>
        WeedObservationObject weedObservationObject;
        /// <summary>
        /// Working record bound to the screen; setters and picker callbacks write only here.
        /// </summary>
        InsectObservationDetailDB _InsectObservationDetailDB;
        /// <summary>
        /// Baseline for ChangesExist: the caller's record when editing, or a clone of the new blank
        /// record when adding.
        /// </summary>
        InsectObservationDetailDB _OriginalDetailDB;
        List<CropInsectDB> cropInsectList;
        List<String> cropIDList;
        CropPlantingDB _CropPlantingDB;
        /// <summary>
        /// Chooses the screen title and the Accept path.
        /// </summary>
        bool isAdd;


        private InsectObservationDetail_ViewModel_Args args;

        public InsectObservationDetail_ViewModel(NavigationState navigationState, InsectObservationDetail_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;
            // Defaults to edit mode, so without args the title reads "Edit Insect".
            isAdd = false;

            if (args != null)
            {
                weedObservationObject = (args.weedObservationObject);
                _CropPlantingDB = args.weedObservationObject.cropPlanting;
                // A null detail record means add mode. The new record takes the observation's
                // weedObservationID before cloning, so the baseline matches and no change is
                // reported yet.
                if (args.insectObservationDetailDB == null)
                {
                    isAdd = true;
                    _InsectObservationDetailDB = new InsectObservationDetailDB();
                    _InsectObservationDetailDB.weedObservationID = weedObservationObject.weedObservation.weedObservationID;
                    _OriginalDetailDB = InsectObservationDetailDB_Manager.Clone(_InsectObservationDetailDB);
                }
                else
                {
                    isAdd = false;
                    _OriginalDetailDB = (args.insectObservationDetailDB);
                    // Edits go to a clone, which leaves the caller's record as it was until
                    // Accept.
                    _InsectObservationDetailDB = InsectObservationDetailDB_Manager.Clone(_OriginalDetailDB);
                }
            }
            else
            {
                weedObservationObject = null;
            }
            // Loads the record's values into the bound properties. The setters write the same
            // values back, and the name helper keeps the ID because the name is unchanged.
            RefreshData();
        }

        /// <summary>
        /// Title for the top of the screen
        /// </summary>
        /// <value>The title of the screen.</value>
        public string ScreenTitle
        {
            get
            {
                if (isAdd == true)
                {
                    return "Add Insect";
                }
                else
                {
                    return "Edit Insect";
                }
            }
        }

        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Edits exist only in the working clone, so leaving here adds nothing and
                    // leaves an edited record unchanged.
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // With no changes there is no list update and no callback, only navigation
                    // back.
                    if (ChangesExist() == true)
                    {
                        if (isAdd == true)
                        {
                            // The working record instance itself is appended.
                            weedObservationObject.insectObservationDetailList.Add(_InsectObservationDetailDB);
                        }
                        else
                        {
                            InsectObservationDetailDB_Manager.CopyInto(_InsectObservationDetailDB, _OriginalDetailDB);
                        }
                        // Runs before Back; a null callback is skipped.
                        args.callback?.Invoke();
                    }
                    navigationState.navigationCoordinator.Back();
                });
            }
        }


        string _detailName;
        public string DetailName
        {
            get { return _detailName; }
            // Writes through to the working record before raising the notification.
            set { _detailName = value; DetailNameTextBoxTextChanged(value); OnPropertyChanged("DetailName"); }
        }

        string _severity;
        public string Severity
        {
            get
            {
                return _severity;
            }
            set
            {
                _severity = value;
                severityTextChanged(value);
                OnPropertyChanged("Severity");
            }
        }

        string _distribution;
        public string Distribution
        {
            get
            {
                return _distribution;
            }
            set
            {
                _distribution = value;
                distributionTextChanged(value);
                OnPropertyChanged("Distribution");
            }
        }

        public override void RefreshData()
        {
            DetailName = _InsectObservationDetailDB.insectName;
            Severity = _InsectObservationDetailDB.severity;
            Distribution = _InsectObservationDetailDB.distribution;
        }

        private void DetailNameTextBoxTextChanged(string text)
        {
            if (text != _InsectObservationDetailDB.insectName)
            {
                _InsectObservationDetailDB.insectName = text;
                // A typed name change clears insectObservationDetailID to Guid.Empty's string,
                // while severity and distribution edits keep it. The equality check lets
                // RefreshData's first assignment keep an existing ID.
                _InsectObservationDetailDB.insectObservationDetailID = Guid.Empty.ToString();
            }

        }

        public ICommand SelectDetailNameButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Rebuilt on every press, so the choices follow the current planting
                    // varieties.
                    populateCropInsectList();

                    ///build dictionary of results
                    List<KeyValuePair<string, string>> CropInsectsList = new List<KeyValuePair<string, string>>();
                    foreach (CropInsectDB ins in cropInsectList)
                    {
                        CropInsectsList.Add(new KeyValuePair<string, string>(ins.cropInsectID, ins.insectName));
                    }

                    /// display our list of Insect Names
                    navigationState.navigationCoordinator.DisplayPickerScreen(CropInsectsList, "Select Insect Name", false, (string Key, string Value) =>
                    {
                        // Callback event, Key and Value are cropInsectID and insectName
                        _InsectObservationDetailDB.insectName = Key;
                        _InsectObservationDetailDB.insectName = Value;
                        // The record already equals Value, so the helper skips the ID reset. The
                        // setter still updates the bound field and notifies.
                        DetailName = Value;
                    });
                });
            }
        }

        public ICommand SelectSeverityButtonPressed
        {
            get
            {
                return new Command(() =>
                {

                    List<string> Severities = new List<string>();
                    // The options depend on the planting and on the insect name now shown. With no
                    // severities the press does nothing.
                    foreach (string a in CropInsectDB_Manager.GetCropInsectSeveritiesList(_CropPlantingDB, DetailName))
                    {
                        Severities.Add(a);
                    }

                    if (Severities.Count > 0)
                    {
                        navigationState.navigationCoordinator.DisplayPickerScreen(Severities, "Select Insect Severity", false, (string Key, string Value) =>
                        {
                            _InsectObservationDetailDB.severity = Value;        // Callback event
                            // The record is written first, then the setter, which writes the same
                            // value again.
                            Severity = _InsectObservationDetailDB.severity;
                        });
                    }
                });
            }
        }

        public ICommand SelectDistributionButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    List<string> WeedDistributions = new List<string>();
                    // Uses the same weed distribution source as the disease screen; an empty table
                    // opens no picker.
                    foreach (WeedDistributionDB a in WeedDistributionDB_Manager.getWeedDistributions())
                    {
                        WeedDistributions.Add(a.distribution);
                    }
                    if (WeedDistributions.Count > 0)
                    {
                        navigationState.navigationCoordinator.DisplayPickerScreen(WeedDistributions, "Select Insect Distribution", false, (string Key, string Value) =>
                        {
                            _InsectObservationDetailDB.distribution = Value;        // Callback event
                            Distribution = _InsectObservationDetailDB.distribution;
                        });
                    }
                });
            }
        }

        private void severityTextChanged(string text)
        {
            _InsectObservationDetailDB.severity = text;
        }

        private void distributionTextChanged(string text)
        {
            _InsectObservationDetailDB.distribution = text;
        }

        bool ChangesExist()
        {
            // True when InsectObservationDetailDB_Comparer finds that the working record differs
            // from the baseline.
            return !(new InsectObservationDetailDB_Comparer().Equals(_InsectObservationDetailDB, _OriginalDetailDB));
        }

        /// <summary>
        /// Works in two passes: distinct crop IDs from the planting varieties, then each insect of
        /// those crops, keyed by cropInsectID, into cropInsectList.
        /// </summary>
        public void populateCropInsectList()
        {
            cropIDList = new List<string>();
            String newID;

            /// Build list of Crops from the planting varieties
            foreach (CropPlantingVarietyDB cpv in weedObservationObject.cropPlantingVarietyList)
            {
                newID = Guid.Empty.ToString();
                try
                {
                    newID = CropVarietyDB_Manager.Crop(CropVarietyDB_Manager.getCropVariety(cpv.cropVarietyID)).cropID;
                }
                catch
                {
                    // A variety whose variety or crop lookup throws is skipped, so the placeholder
                    // ID is never added.
                    continue;
                }
                // Deduplicates: four varieties of one crop give one crop ID.
                if (cropIDList.Contains(newID) == false)
                {
                    cropIDList.Add(newID);
                }
            }

            Dictionary<String, CropInsectDB> CropInsectsPool = new Dictionary<String, CropInsectDB>();
            foreach (String cropid in cropIDList)
            {
                foreach (CropInsectDB ins in CropInsectDB_Manager.getCropInsectListByCropID(cropid))
                {
                    // Dictionary.Add throws on a repeated key, so each cropInsectID must come back
                    // for only one crop.
                    CropInsectsPool.Add(ins.cropInsectID, ins);
                }
            }

            cropInsectList = new List<CropInsectDB>(CropInsectsPool.Values);
        }
    }
}
