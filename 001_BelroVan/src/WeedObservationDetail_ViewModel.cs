/*
 * Backs the add/edit screen for one weed entry of a weed observation: weed type, name, stage,
 * severity and distribution. All changes go into a working WeedObservationDetailDB: either a new
 * record or a clone of the caller's. Picker screens fill its fields and chain the lists: picking a
 * type loads its weeds, picking a weed loads its stages. Accept requires a non-empty weed type. It
 * asks the comparer whether the working record differs from the original, and only then appends it
 * (add) or hands it to CopyInto with the original (edit) and runs the callback. It always
 * navigates back once validation passes.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using BelroVan.Interfaces;
using BelroVan.Logic.Validation;
using Xamarin.Forms;

namespace BelroVan
{
    public class WeedObservationDetail_ViewModel : ViewModel_Base
    {
        private WeedObservationObject weedObservationObject;
        /// <summary>
        /// Working record that every picker and setter writes into.
        /// </summary>
        private WeedObservationDetailDB _WeedObservationDetailDB;
        /// <summary>
        /// Baseline for ChangesExist: the caller's record when editing, a clone of the fresh blank
        /// record when adding.
        /// </summary>
        private WeedObservationDetailDB _OriginalDetailDB;
        private bool _AddNew;
        private bool _WeedTypeChanged;
        private List<WeedTypeDB> weedTypeDBList;
        private List<WeedDB> weedDBList;
        private List<WeedStageDB> weedstagesList;
        private bool isAdd;
        private WeedObservationDetail_ViewModel_Args args;
        /// <summary>
        /// Both enable flags start false and are turned on only by the weed type and weed name
        /// pickers, when the next list is non-empty.
        /// </summary>
        private bool enableWeedNameButton;
        private bool enableWeedStageButton;

        public bool EnableWeedNameButton
        {
            get { return enableWeedNameButton; }
            set
            {
                enableWeedNameButton = value;
                OnPropertyChanged("EnableWeedNameButton");
            }
        }

        public bool EnableWeedStageButton
        {
            get { return enableWeedStageButton; }
            set
            {
                enableWeedStageButton = value;
                OnPropertyChanged("EnableWeedStageButton");
            }
        }

        private ValidatableObject<string> _weedType;

        public ValidatableObject<string> WeedType
        {
            get { return _weedType; }
            set
            {
                _weedType = value;
                OnPropertyChanged("WeedType");
            }
        }

        string _weedName;
        public string WeedName
        {
            get { return _weedName; }
            // The setter first compares the new text with the record's weedName; see
            // WeedNameTextBoxTextChanged for what a difference clears.
            set { _weedName = value;  WeedNameTextBoxTextChanged(value); OnPropertyChanged("WeedName"); }
        }

        string _stage;
        public string Stage
        {
            get { return _stage; }
            set { _stage=value; OnPropertyChanged("Stage"); }
        }

        string _severity;
        public string Severity
        {
            get { return _severity; }
            // Severity and Distribution setters write straight into the working record as well as
            // raising the property change.
            set { _severity = value; severityTextChanged(value); OnPropertyChanged("Severity"); }
        }

        string _distribution;
        public string Distribution
        {
            get {  return _distribution; }
            set { _distribution = value; distributionTextChanged(value);  OnPropertyChanged("Distribution"); }
        }

        public WeedObservationDetail_ViewModel(NavigationState navigationState, WeedObservationDetail_ViewModel_Args _args)
            : base(navigationState)
        {
            args = _args;

            weedTypeDBList = WeedTypeDB_Manager.getWeedTypes();
            weedDBList = new List<WeedDB>();
            weedstagesList = new List<WeedStageDB>();

            WeedType = new ValidatableObject<string>();
            // The only validation on the screen: weed type must not be null or empty before Accept
            // does anything.
            WeedType.Validations.Add(new IsNotNullOrEmptyRule<string>() { ValidationMessage = "Weed Type is a required field" });
            WeedType.Value = ""; 

            // args is dereferenced here without a check, so the screen must always be opened with
            // args and an observation.
            weedObservationObject = args.weedObservationObject;
            if (args.weedObservationDetailDB == null)
            {
                isAdd = true;
                _WeedObservationDetailDB = new WeedObservationDetailDB();
                _WeedObservationDetailDB.weedObservationID = weedObservationObject.weedObservation.weedObservationID;
                // The baseline is a clone of the blank record, so ChangesExist reports a change as
                // soon as any field is filled in.
                _OriginalDetailDB = WeedObservationDetailDB_Manager.Clone(_WeedObservationDetailDB);
            }
            else
            {
                isAdd = false;
                _OriginalDetailDB = args.weedObservationDetailDB;
                _WeedObservationDetailDB = WeedObservationDetailDB_Manager.Clone(_OriginalDetailDB);

                // Edit mode rebuilds the dependent lists: if the stored weed is found, the farm's
                // weeds of that weed's type and the stages for the record's weedID are loaded.
                WeedDB existingWeed= WeedObservationDetailDB_Manager.getWeed(_WeedObservationDetailDB);
                if (existingWeed != null)
                {
                    weedDBList = FarmDB_Manager.getWeedsByTypeID(weedObservationObject.farm, Global.navigationState.userDatabase, existingWeed.weedTypeID);
                    weedstagesList = WeedStageDB_Manager.getWeedStagesByWeedID(_WeedObservationDetailDB.weedID);
                }
                else
                {
                    // weed not found, fall back to looking up the weed type by name
                    WeedTypeDB weedType = WeedTypeDB_Manager.getWeedTypeByName(_WeedObservationDetailDB.weedType);
                    weedDBList = FarmDB_Manager.getWeedsByTypeID(weedObservationObject.farm, Global.navigationState.userDatabase, weedType.weedTypeID);
                    weedstagesList = new List<WeedStageDB>();
                }
            }
            RefreshData();
        }

        public string ScreenTitle
        {
            get
            {
                if (!isAdd)
                {
                    return "Edit Weed";
                }
                else
                {
                    return "Add Weed";
                }
            }
        }


        public ICommand CancelButtonPressed
        {
            get
            {
                return new Command(() =>
                {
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
                    // A failed validation keeps the user on the screen; the message comes from the
                    // rule added in the constructor.
                    if ( WeedType.Validate())  
                    {
                        // With no difference from the baseline, Accept neither adds nor copies nor
                        // runs the callback, but still goes back.
                        if (ChangesExist())
                        {
                            if (isAdd)
                            {
                                weedObservationObject.weedObservationDetailList.Add(_WeedObservationDetailDB);
                            }
                            else
                            {
                                WeedObservationDetailDB_Manager.CopyInto(_WeedObservationDetailDB, _OriginalDetailDB);
                            }

                            args.callback?.Invoke();
                        }
                        navigationState.navigationCoordinator.Back();
                    }
                });
            }
        }

        /// <summary>
        /// Copies the working record into the bound properties. Setting WeedName to the record's
        /// own name leaves weedID alone, and Severity and Distribution write back the same values.
        /// </summary>
        public override void RefreshData()
        {
            WeedName= _WeedObservationDetailDB.weedName;
            Stage = _WeedObservationDetailDB.weedStage;
            WeedType.Value = _WeedObservationDetailDB.weedType;
            Severity = _WeedObservationDetailDB.severity;
            Distribution = _WeedObservationDetailDB.distribution;
        }

        public ICommand SelectWeedTypeButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    // Picker entries are keyed by weedTypeID with the type name as the displayed
                    // value; the record stores the name, not the ID.
                    List<KeyValuePair<string, string>> theSource = new List<KeyValuePair<string, string>>();
                    foreach (WeedTypeDB item in weedTypeDBList)
                    {
                        theSource.Add(new KeyValuePair<string, string>(item.weedTypeID, item.weedTypeName));
                    }
                    navigationState.navigationCoordinator.DisplayPickerScreen(theSource, "Select Weed Type", false, delegate (string Key, string Value)
                    {
                        _WeedObservationDetailDB.weedType = Value;
                        WeedType.Value = Value;
                        // An empty key updates only the name; the weed list and the name button
                        // are left as they were.
                        if (!String.IsNullOrEmpty(Key))
                        {
                            weedDBList = FarmDB_Manager.getWeedsByTypeID(weedObservationObject.farm, Global.navigationState.userDatabase, Key);
                            EnableWeedNameButton = (weedDBList.Count > 0);
                            _WeedTypeChanged = true;
                        }
                    });
                });
            }
        }


        /// <summary>
        /// Typing a different name clears the link to the picked weed. For example, with "Thistle"
        /// stored, editing to "Thistl" stores the new text, resets weedID to the empty GUID string,
        /// empties the stage list and disables the stage button.
        /// </summary>
        void WeedNameTextBoxTextChanged(String text)
        {
            // when weedname changes .. clear weedstage
            if (text != _WeedObservationDetailDB.weedName)
            {
                _WeedObservationDetailDB.weedName = text;
                _WeedObservationDetailDB.weedID = Guid.Empty.ToString();
                weedstagesList = new List<WeedStageDB>();
                if (EnableWeedStageButton)
                    EnableWeedStageButton = false;
            }
        }
        public ICommand SelectWeedNameButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    SelectWeedName();
                });
            }
        }

        /// <summary>
        /// Offers the weeds loaded for the current type, keyed by weedID.
        /// </summary>
        private void SelectWeedName()
        { 
            List<KeyValuePair<string, string>> theSource = new List<KeyValuePair<string, string>>();
            foreach (WeedDB item in weedDBList)
            {
                theSource.Add(new KeyValuePair<string, string>(item.weedID, item.weedName));
            }
            navigationState.navigationCoordinator.DisplayPickerScreen(theSource, "Select Weed Name", false, delegate (string Key, string Value)
            {
                // weedID and weedName are set on the record before WeedName, so the WeedName
                // setter finds matching text and does not clear the ID that was just picked.
                _WeedObservationDetailDB.weedID = Key;
                _WeedObservationDetailDB.weedName = Value;
                WeedName = Value;
                weedstagesList = WeedStageDB_Manager.getWeedStagesByWeedID(_WeedObservationDetailDB.weedID);
                EnableWeedStageButton = (weedstagesList.Count > 0);
            });
        }
        public ICommand SelectWeedStageButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<string> theSource = new List<string>();
                    // Stages are reloaded from the record's weedID on every press; with none found
                    // the picker is not shown.
                    weedstagesList = WeedStageDB_Manager.getWeedStagesByWeedID(_WeedObservationDetailDB.weedID);
                    foreach (WeedStageDB item in weedstagesList)
                    {
                        theSource.Add(item.stage);
                    }
                    if (theSource.Count > 0)
                    {
                        await navigationState.navigationCoordinator.DisplayPickerScreen(theSource, "Select Weed Stage", false, delegate (string Key, string Value)
                        {
                            _WeedObservationDetailDB.weedStage = Value;
                            Stage =Value;
                        });
                    }
                });
            }
        }

        public ICommand SelectWeedSeverityButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<string> theSource = new List<string>();
                    // Severity and distribution choices come from fixed lookup tables, not from
                    // the chosen weed; an empty table shows no picker.
                    List<WeedSeverityDB> weedSeverityDBs = WeedSeverityDB_Manager.getWeedSeverities();
                    foreach (WeedSeverityDB item in weedSeverityDBs)
                    {
                        theSource.Add(item.severity);
                    }
                    if (theSource.Count > 0)
                    {
                        await navigationState.navigationCoordinator.DisplayPickerScreen(theSource, "Select Weed Severity", false, delegate (string Key, string Value)
                        {
                            _WeedObservationDetailDB.severity = Value;
                            Severity= Value;
                        });
                    }
                });
            }
        }

        public ICommand SelectWeedDistributionButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<string> theSource = new List<string>();
                    List<WeedDistributionDB> weedDistributionDBs = WeedDistributionDB_Manager.getWeedDistributions();
                    foreach (WeedDistributionDB item in weedDistributionDBs)
                    {
                        theSource.Add(item.distribution);
                    }
                    if (theSource.Count > 0)
                    {
                        await navigationState.navigationCoordinator.DisplayPickerScreen(theSource, "Select Weed Distribution", false, delegate (string Key, string Value)
                        {
                            _WeedObservationDetailDB.distribution = Value;
                            Distribution = Value;
                        });
                    }
                });
            }
        }

        void severityTextChanged(String text)
        {
            _WeedObservationDetailDB.severity = text;
        }

        void distributionTextChanged(String text)
        {
            _WeedObservationDetailDB.distribution = text;
        }

        /// <summary>
        /// True when WeedObservationDetailDB_Comparer judges the working record unequal to the
        /// baseline.
        /// </summary>
        private bool ChangesExist()
        {
            IEqualityComparer<WeedObservationDetailDB> comparer = new WeedObservationDetailDB_Comparer();
            return !(comparer.Equals(_WeedObservationDetailDB, _OriginalDetailDB));
        }
    }

    /// <summary>
    /// Input: the observation to add to, the detail record to edit (null to add one), and the
    /// optional callback run after a changed record is accepted.
    /// </summary>
    public class WeedObservationDetail_ViewModel_Args
    {
        public WeedObservationObject weedObservationObject { get; set; }
        public WeedObservationDetailDB weedObservationDetailDB { get; set; }
        public FieldScoutingCallback callback { get; set; }
    }

}
