/*
 * Edits one disease observation detail that belongs to a weed observation, either by creating a
 * new one or by changing an existing one. The constructor sets up a working record and a baseline
 * record. The bound DetailName, Severity and Distribution setters write into the working record.
 * ChangesExist compares the two records and decides whether Back and Home prompt, and whether
 * Accept does more than navigate back. On Accept with changes, a new record is appended to the
 * observation's disease list, or, when editing, both records go to CopyInto; then the callback
 * runs. Pickers offer disease names for the planting's crops, severities for the shown disease,
 * and distributions.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;

using Xamarin.Forms;
using Xamarin.Essentials;

namespace BelroVan
{
    /// <summary>
    /// This ViewModel is for the Disease Observation/ Add Disease screen.
    /// </summary>

    public class DiseaseObservationDetail_ViewModel : ViewModel_Base
    {

        /// <summary>
        /// Parent observation: it supplies the weed observation ID for new records, the list that
        /// Accept appends to, and the planting varieties that decide which diseases are offered.
        /// </summary>
        WeedObservationObject weedObservationObject;
        /// <summary>
        /// Working record. Every property setter and picker callback writes here, so the caller's
        /// record is not touched while the screen is open.
        /// </summary>
        DiseaseObservationDetailDB _DiseaseObservationDetailDB;
        /// <summary>
        /// Baseline for ChangesExist. When editing it is the caller's record itself; when adding it
        /// is a clone of the blank new record, so an untouched add screen reports no changes.
        /// </summary>
        DiseaseObservationDetailDB _OriginalDetailDB;
        List<CropDiseaseDB> cropDiseaseList;
        /// <summary>
        /// Distinct crop IDs, rebuilt from scratch on each populateCropDiseaseList call.
        /// </summary>
        List<String> cropIDList;
        CropPlantingDB _CropPlanting;
        /// <summary>
        /// Set from whether args carried a detail record; it picks the screen title and whether
        /// Accept appends or copies.
        /// </summary>
        bool isAdd;



        private DiseaseObservationDetail_ViewModel_Args args;

        public DiseaseObservationDetail_ViewModel(NavigationState navigationState, DiseaseObservationDetail_ViewModel_Args _args) : base(navigationState)
        {
            args = _args;

            if (args != null)
            {
                weedObservationObject = (args.weedObservationObject);
                _CropPlanting = args.weedObservationObject.cropPlanting;
                // No detail record in args means add mode. The new record gets the observation's
                // weedObservationID before the baseline is cloned, so both carry the same ID and
                // compare equal until the user edits.
                if (args.diseaseObservationDetailDB == null)
                {
                    isAdd = true;
                    _DiseaseObservationDetailDB = new DiseaseObservationDetailDB();
                    _DiseaseObservationDetailDB.weedObservationID = weedObservationObject.weedObservation.weedObservationID;
                    _OriginalDetailDB = DiseaseObservationDetailDB_Manager.Clone(_DiseaseObservationDetailDB);
                }
                else
                {
                    isAdd = false;
                    _OriginalDetailDB = (args.diseaseObservationDetailDB);
                    // Edit mode works on a clone, so Cancel or Back can drop the edits while the
                    // caller's record stays as it was.
                    _DiseaseObservationDetailDB = DiseaseObservationDetailDB_Manager.Clone(_OriginalDetailDB);
                }
            }
            // Runs after both records exist. Each setter writes its value back into the working
            // record, and since the values came from that record nothing changes. The name helper
            // also skips its ID reset because the name is equal.
            RefreshData();
        }

        public override void RefreshData()
        {
            DetailName = _DiseaseObservationDetailDB.diseaseName;
            Severity = _DiseaseObservationDetailDB.severity;
            Distribution = _DiseaseObservationDetailDB.distribution;
        }

        string _detailName;
        public string DetailName
        {
            get { return _detailName; }
            // The write-through happens before the change notification, so the record is updated
            // whenever the bound view pushes new text.
            set { _detailName = value; DiseaseNameTextBoxTextChanged(value); OnPropertyChanged("DetailName"); }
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
                SeverityTextChanged(value);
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
                DistributionTextChanged(value);
                OnPropertyChanged("Distribution");
            }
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
                    return "Add Disease";
                }
                else
                {
                    return "Edit Disease";
                }
            }
        }

        public override ICommand HomeButtonClicked
        {
            get
            {
                // Each get builds a new Command. With no changes it goes home at once; otherwise
                // the message is shown with a go-home action and null as the other action.
                return new Command(async () =>
                {
                    if (ChangesExist() == false)
                    {
                        await navigationState.navigationCoordinator.Home();
                    }
                    else
                    {
                        // Do you really want to exit to the Home screen without saving?
                        // Yes -> User selected: Exit Without Saving
                        // No -> User selected: Cancel
                        //
                        navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving? ", "No", "Yes", async () =>
                        {
                            await navigationState.navigationCoordinator.Home();
                        },
                        null);
                    }
                });
            }
        }


        /// <summary>
        /// Uses the same change check as the home command but navigates one screen back. It is
        /// called directly rather than through a command.
        /// </summary>
        public void BackButtonPressed()
        {
            if (ChangesExist() == false)
            {
                navigationState.navigationCoordinator.Back();
            }
            else
            {
                // Do you want to exit without saving?
                // Yes -> User selected: Exit Without Saving
                // No -> User selected: Cancel
                //
                navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving? ", "No", "Yes", () =>
                {
                    navigationState.navigationCoordinator.Back();
                },
                null);
            }
        }

        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    // Leaves without checking for changes. Because edits live only in the working
                    // clone, an add adds nothing and an edit leaves the original record unchanged.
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
                    // With no changes, Accept only navigates back and the callback is not invoked.
                    if (ChangesExist() == true)
                    {
                        if (isAdd == true)
                        {
                            // The working record object itself goes into the list, not a copy.
                            weedObservationObject.diseaseObservationDetailList.Add(_DiseaseObservationDetailDB);
                        }
                        else
                        {
                            DiseaseObservationDetailDB_Manager.CopyInto(_DiseaseObservationDetailDB, _OriginalDetailDB);
                        }
                        // Invoked before navigating back; a null callback is skipped.
                        args.callback?.Invoke();
                    }
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        private void DiseaseNameTextBoxTextChanged(string text)
        {
            if (text != _DiseaseObservationDetailDB.diseaseName)
            {
                _DiseaseObservationDetailDB.diseaseName = text;
                // Any typed name change clears the detail's own ID to Guid.Empty's string, while
                // severity and distribution edits keep it. Because this runs only when the text
                // differs, RefreshData's first assignment keeps an existing ID.
                _DiseaseObservationDetailDB.diseaseObservationDetailID = Guid.Empty.ToString();
            }

        }

        private void SeverityTextChanged(string text)
        {
            _DiseaseObservationDetailDB.severity = text;
        }

        private void DistributionTextChanged(string text)
        {
            _DiseaseObservationDetailDB.distribution = text;
        }

        public ICommand NameSelectorPressed
        {
            get
            {
                return new Command(() =>
                {
                    // The disease list is rebuilt on every press, so it follows the observation's
                    // current planting varieties.
                    populateCropDiseaseList();

                    ///build dictionary of results
                    List<KeyValuePair<string, string>> CropDiseasesList = new List<KeyValuePair<string, string>>();
                    foreach (CropDiseaseDB dis in cropDiseaseList)
                    {
                        // Each entry pairs cropDiseaseID as the key with diseaseName as the shown
                        // value.
                        CropDiseasesList.Add(new KeyValuePair<string, string>(dis.cropDiseaseID, dis.diseaseName));
                    }

                    /// display our list of Disease Names
                    navigationState.navigationCoordinator.DisplayPickerScreen(CropDiseasesList, "Select Disease Name", false, (string Key, string Value) =>
                    {
                        // Callback event, Key and Value are cropDiseaseID and diseaseName
                        _DiseaseObservationDetailDB.diseaseName = Key;
                        _DiseaseObservationDetailDB.diseaseName = Value;
                        // The record already holds Value here, so the setter's helper sees no
                        // difference and leaves diseaseObservationDetailID unchanged. The
                        // assignment still updates the bound field and raises the notification.
                        DetailName = Value;
                    });
                });
            }
        }

        public ICommand SelectSeverityPressed
        {
            get
            {
                return new Command(() =>
                {
                    List<string> Severities = new List<string>();
                    // Severities depend on the planting and on the name currently shown, so
                    // choosing a name first changes the options. If the manager returns none, the
                    // press does nothing.
                    foreach (string a in CropDiseaseDB_Manager.GetCropDiseaseSeverities(_CropPlanting, DetailName))
                    {
                        Severities.Add(a);
                    }

                    if (Severities.Count > 0)
                    {
                        navigationState.navigationCoordinator.DisplayPickerScreen(Severities, "Select Disease Severity", false, (string Key, string Value) =>
                        {
                            _DiseaseObservationDetailDB.severity = Value;        // Callback event
                            // Severity is written to the record first, so the setter's second
                            // write stores the same value.
                            Severity = _DiseaseObservationDetailDB.severity;
                        });
                    }
                });
            }
        }

        public ICommand SelectDistributionPressed
        {
            get
            {
                // Unlike the name and severity commands, this one awaits the picker call.
                return new Command(async () =>
                {
                    List<string> WeedDistributions = new List<string>();
                    // Distributions come from the weed distribution table, the same source the
                    // insect screen uses. An empty table means no picker opens.
                    foreach (WeedDistributionDB a in WeedDistributionDB_Manager.getWeedDistributions())
                    {
                        WeedDistributions.Add(a.distribution);
                    }
                    if (WeedDistributions.Count > 0)
                    {
                        await navigationState.navigationCoordinator.DisplayPickerScreen(WeedDistributions, "Select Disease Distribution", false, (string Key, string Value) =>
                        {
                            _DiseaseObservationDetailDB.distribution = Value;        // Callback event
                            Distribution = _DiseaseObservationDetailDB.distribution;
                        });
                    }
                });
            }
        }

        bool ChangesExist()
        {
            // True when DiseaseObservationDetailDB_Comparer reports that the working record
            // differs from the baseline.
            return !(new DiseaseObservationDetailDB_Comparer().Equals(_DiseaseObservationDetailDB, _OriginalDetailDB));
        }

        /// <summary>
        /// Works in two passes: it collects distinct crop IDs from the observation's planting
        /// varieties, then gathers every disease of those crops into cropDiseaseList.
        /// </summary>
        public void populateCropDiseaseList()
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
                    // A variety whose variety or crop lookup throws is skipped, so the Guid.Empty
                    // placeholder assigned above is never added.
                    continue;
                }
                // Keeps the IDs unique: three varieties from two crops give two entries.
                if (cropIDList.Contains(newID) == false)
                {
                    cropIDList.Add(newID);
                }
            }

            Dictionary<String, CropDiseaseDB> CropDiseasesPool = new Dictionary<String, CropDiseaseDB>();
            foreach (String cropid in cropIDList)
            {
                foreach (CropDiseaseDB dis in CropDiseaseDB_Manager.getCropDiseaseListByCropID(cropid))
                {
                    // Dictionary.Add throws on a repeated key, so this requires each cropDiseaseID
                    // to come back for only one crop in the list.
                    CropDiseasesPool.Add(dis.cropDiseaseID, dis);
                }
            }

            // The picker order follows the dictionary's enumeration of its values.
            cropDiseaseList = new List<CropDiseaseDB>(CropDiseasesPool.Values);
        }
    }
}
