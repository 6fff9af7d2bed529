/*
 * Backs a screen that creates one harvest work order per chosen crop planting from a single set of
 * inputs: window type and dates, window description, harvest type, priority and notes. RefreshData
 * builds a new BatchObject draft. Every bound setter and picker callback writes into the draft's
 * fieldWorkOrderDB, typeString or fieldWorkOrderPriority. RecreateCells lists the plantings in
 * alternating colours and loads the draft back into the bound properties. After the user confirms,
 * createBatchHarvestJobs saves a FieldWorkOrderDB, a FieldWorkOrderHarvestDB and the priority
 * record per planting, and the screen navigates away.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;

namespace BelroVan
{
    public class BatchHarvest_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Rebuilt from empty by each createBatchHarvestJobs call, with one FieldWorkOrderObject
        /// per planting.
        /// </summary>
        private List<FieldWorkOrderObject> _FieldWorkOrderObjectList;
        /// <summary>
        /// The draft every setter writes through to. It and its fieldWorkOrderDB must exist before
        /// Notes, WindowDescription or the date properties are set.
        /// </summary>
        private BatchObject _BatchObject;
        private List<CropPlantingDB> _ChosenCropPlantings;
        /// <summary>
        /// Both are taken from navigationState.theFarmContact. The ID goes into each order, and the
        /// contact's flags pick the approval flag.
        /// </summary>
        private string _FarmContactID = "";
        FarmContactDB farmContact;

        public string ScreenTitle { get { return "Add Batch Harvest Jobs"; } }
        /// <summary>
        /// One row per chosen planting, rebuilt by RecreateCells.
        /// </summary>
        public ObservableCollection<CRCell> PlantingCells { get { return _plantingCells; } set { _plantingCells = value; OnPropertyChanged("PlantingCells"); } }
        private ObservableCollection<CRCell> _plantingCells;

        /// <summary>
        /// The setter also stores the text as the draft order's notes.
        /// </summary>
        public string Notes { get { return _notes; } set { _notes = value; NotesTextChanged(value); OnPropertyChanged("Notes"); } }
        private string _notes;

        /// <summary>
        /// Holds the window type label (Ready, Before End Date and so on), not the harvest type.
        /// </summary>
        public string TypeText { get { return _typeText; } set { _typeText = value; OnPropertyChanged("TypeText"); } }
        private string _typeText;

        /// <summary>
        /// The setter mirrors the value into _BatchObject.typeString. createBatchHarvestJobs saves
        /// this property's own value as harvestOperationType.
        /// </summary>
        public string HarvestTypeText { get { return _harvestTypeText; } set { _harvestTypeText = value; HarvestTypeTextChanged(value); OnPropertyChanged("HarvestTypeText"); } }
        private string _harvestTypeText;

        public string WindowDescription 
        { 
            get { return _windowDescription; }
            // Writes through to the draft's window text, which each created order copies.
            set { _windowDescription = value; WindowDetailsTextChanged(value);
                OnPropertyChanged("WindowDescription"); }
        }
        private string _windowDescription;

        /// <summary>
        /// Both setters pass the value through ToUniversalTime into the draft, so the draft holds
        /// UTC while the page shows local time.
        /// </summary>
        public DateTime WindowStartDate { get { return windowStartDate; } set { windowStartDate = value; StartDateChanged(value); OnPropertyChanged("WindowStartDate"); } }
        public DateTime WindowEndDate { get { return windowEndDate; } set { windowEndDate = value; EndDateChanged(value); OnPropertyChanged("WindowEndDate"); } }
        /// <summary>
        /// Field initializers skip the setters, so these defaults never reach the draft.
        /// </summary>
        private DateTime windowStartDate = DateTime.MinValue;
        private DateTime windowEndDate = DateTime.MaxValue;

        /// <summary>
        /// Show or hide the date pickers; only the window type picker changes them.
        /// </summary>
        public bool NeedsStartDateControl { get { return needsStartDateControl; } set { needsStartDateControl = value; OnPropertyChanged("NeedsStartDateControl"); } }
        public bool NeedsEndDateControl { get { return needsEndDateControl; } set { needsEndDateControl = value; OnPropertyChanged("NeedsEndDateControl"); } }
        private bool needsStartDateControl = false;
        private bool needsEndDateControl = false;

        /// <summary>
        /// Display text of the priority held in the draft's fieldWorkOrderPriority.
        /// </summary>
        public string JobPriorityString { get { return _jobPriorityString; } set { _jobPriorityString = value; OnPropertyChanged("JobPriorityString"); } }
        private string _jobPriorityString;
        BatchHarvest_Args args;


        /// <summary>
        /// navigationState.theFarmContact is dereferenced here, so it must be set. The draft and
        /// cells are built straight away.
        /// </summary>
        public BatchHarvest_ViewModel(NavigationState navigationState, BatchHarvest_Args _args) : base(navigationState)
        {
            this.args = _args;
            _BatchObject = null;
            _FarmContactID = navigationState.theFarmContact.farmContactID;
            farmContact = navigationState.theFarmContact;
            PlantingCells = new ObservableCollection<CRCell>();
            RefreshData();
        }

        /// <summary>
        /// Every call swaps in a new BatchObject, discarding anything entered since the previous
        /// refresh, then rebuilds the cells.
        /// </summary>
        public override void RefreshData()
        {
            if (args != null)
            {
                _BatchObject = new BatchObject();
                _ChosenCropPlantings = args.chosenCropPlantings;
            }
            else
            {
                _BatchObject = null;
            }
            RecreateCells();
        }

        void RecreateCells()
        {
            // Emptied first so that refreshes replace rows instead of adding to them.
            PlantingCells.Clear();

            // Without a fieldWorkOrderDB on the draft, no rows or values are loaded.
            if (_BatchObject.fieldWorkOrderDB != null)
            {
                bool isOdd = false;
                foreach (CropPlantingDB c in _ChosenCropPlantings)
                {
                    CRCell_LabelAndTwoValueThreeLine field = new CRCell_LabelAndTwoValueThreeLine();
                    field.title = CropPlantingDB_Manager.Field(c).fieldName;
                    field.value1 = c.acres.ToString() + " acres";
                    field.value2 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(c);
                    field.WrapValue2 = true;
                    field.ShowSeparator = false;
                    // Rows alternate starting with white: the first, third and fifth are white,
                    // and the second and fourth are gray.
                    field.BGColor = isOdd ? CRCell_Color.Gray : CRCell_Color.White;
                    PlantingCells.Add(field);

                    isOdd = !isOdd;
                }

                {
                    // The window type comes from the draft's stored dates. Only the dates that
                    // type uses are loaded, and the others keep their current property values.
                    WindowTypeEnum wt = FieldWorkOrderDB_Manager.WindowType(_BatchObject.fieldWorkOrderDB);
                    TypeText = FieldWorkOrderDB_Manager.WindowTypeText(_BatchObject.fieldWorkOrderDB);

                    if (wt == WindowTypeEnum.After || wt == WindowTypeEnum.Range)
                    {
                        // UTC in storage, local on screen; the setter converts the value back when
                        // it writes to the draft.
                        WindowStartDate = _BatchObject.fieldWorkOrderDB.windowStart.ToLocalTime();
                    }

                    if (wt == WindowTypeEnum.Before || wt == WindowTypeEnum.Range)
                    {
                        WindowEndDate = _BatchObject.fieldWorkOrderDB.windowEnd.ToLocalTime();
                    }
                }

                // The setters on these assignments write the same values straight back into the
                // draft.
                WindowDescription = _BatchObject.fieldWorkOrderDB.window;

                // Priority
                {
                    // The Priority header goes into the base class's _cells, not into
                    // PlantingCells.
                    CRCell_SectionHeader sectionHeader = new CRCell_SectionHeader();
                    sectionHeader.title = "Priority";
                    _cells.Add(sectionHeader);

                    // Normal is shown when the draft has no priority record.
                    JobPriorityString = "Normal";

                    FieldWorkOrderPriorityDB fwop = _BatchObject.fieldWorkOrderPriority;
                    if (fwop != null)
                    {
                        JobPriorityString = FieldWorkOrderPriorityDB_Manager.PriorityString(fwop);
                    }
                }

                // These assignments also run HarvestTypeTextChanged and NotesTextChanged, which
                // store the same values back into the draft.
                HarvestTypeText = _BatchObject.typeString;
                Notes = _BatchObject.fieldWorkOrderDB.notes;
            }
        }

        /// <summary>
        /// A new Command is built on every read. The picked label sets TypeText and the dates.
        /// Ready spans MinValue to MaxValue. Before End Date runs from MinValue to now. After Start
        /// Date runs from now to MaxValue. Any other label counts as Date Range, starting and
        /// ending now.
        /// </summary>
        public System.Windows.Input.ICommand WindowTypeButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(
                    async () =>
                    {
                        List<string> items = new List<string>() { "Ready", "Before End Date", "After Start Date", "Date Range" };
                        await navigationState.navigationCoordinator.DisplayPickerScreen(items, "Select Window Type", false, new PickerChangedEvent(
                            (string Key, string Value) =>
                            {
                                TypeText = Value;
                                if (Value == "Ready")
                                {
                                    _BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
                                    _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;
                                    // These property sets run StartDateChanged and EndDateChanged,
                                    // which replace the draft dates just assigned with the same
                                    // values after ToUniversalTime.
                                    WindowStartDate = DateTime.MinValue;
                                    WindowEndDate = DateTime.MaxValue;
                                    NeedsStartDateControl = false;
                                    NeedsEndDateControl = false;
                                }
                                else if (Value == "Before End Date")
                                {
                                    _BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
                                    _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;
                                    WindowStartDate = DateTime.MinValue;
                                    WindowEndDate = DateTime.UtcNow;
                                    NeedsStartDateControl = false;
                                    NeedsEndDateControl = true;
                                }
                                else if (Value == "After Start Date")
                                {
                                    _BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
                                    _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;
                                    WindowStartDate = DateTime.UtcNow;
                                    WindowEndDate = DateTime.MaxValue;
                                    NeedsStartDateControl = true;
                                    NeedsEndDateControl = false;
                                }
                                else
                                {
                                    // Unmatched labels fall through here, so both ends start at
                                    // the current time until edited.
                                    _BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
                                    _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;
                                    WindowStartDate = DateTime.UtcNow;
                                    WindowEndDate = DateTime.UtcNow;
                                    NeedsStartDateControl = true;
                                    NeedsEndDateControl = true;
                                }
                            }));
                    });
            }
        }

        /// <summary>
        /// StartDateChanged and EndDateChanged are called from the date setters and keep the
        /// draft's window in UTC.
        /// </summary>
        void StartDateChanged(DateTime newvalue)
        {
            _BatchObject.fieldWorkOrderDB.windowStart = newvalue.ToUniversalTime();
        }

        void EndDateChanged(DateTime newvalue)
        {
            _BatchObject.fieldWorkOrderDB.windowEnd = newvalue.ToUniversalTime();
        }

        /// <summary>
        /// Navigates back with no prompt; the draft is dropped.
        /// </summary>
        public System.Windows.Input.ICommand CancelButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(() =>
                {
                    navigationState.navigationCoordinator.Back();
                });
            }
        }

        /// <summary>
        /// Taps are ignored while CommandHandlerIsRunning is set, which lasts until the dialog call
        /// returns. With four chosen plantings the warning reads "You are about to create 4 new
        /// Harvest Jobs."
        /// </summary>
        public System.Windows.Input.ICommand AcceptButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(
                    async () =>
                    {
                        if (CommandHandlerIsRunning == true)
                        {
                            return;
                        }

                        CommandHandlerIsRunning = true;
                        int count = _ChosenCropPlantings.Count;
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "You are about to create " + count.ToString() + " new Harvest Jobs.", "Cancel", "Continue", null, new DisplayMessageButtonPressedDelegate(
                            async () =>
                            {
                                // All jobs are saved before RemoveXPagesAndPop(2) navigates away.
                                createBatchHarvestJobs();
                                await navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
                            }));
                        CommandHandlerIsRunning = false;
                    });
            }
        }

        /// <summary>
        /// Per planting, saves a harvest FieldWorkOrderDB built from the draft's dates, window text
        /// and Notes. It then saves a FieldWorkOrderHarvestDB and the priority record linked by
        /// that order's ID. No plantings means nothing is saved.
        /// </summary>
        public void createBatchHarvestJobs()
        {
            _FieldWorkOrderObjectList = new List<FieldWorkOrderObject>();
            // One priority record serves the whole batch. Each pass sets its fieldWorkOrderID to
            // the newest order and saves it.
            FieldWorkOrderPriorityDB wop = _BatchObject.fieldWorkOrderPriority;
            foreach (CropPlantingDB c in _ChosenCropPlantings)
            {
                FieldWorkOrderObject obj = new FieldWorkOrderObject();
                obj.cropPlanting = c;
                obj.field = FieldDB_Manager.getField(c.fieldID);

                FieldWorkOrderDB fwo = new FieldWorkOrderDB();
                fwo.cropPlantingID = c.cropPlantingID;
                fwo.fieldID = c.fieldID;
                fwo.acres = c.acres;
                fwo.windowStart = _BatchObject.fieldWorkOrderDB.windowStart;
                fwo.windowEnd = _BatchObject.fieldWorkOrderDB.windowEnd;
                fwo.window = _BatchObject.fieldWorkOrderDB.window;
                fwo.farmContactID = this._FarmContactID;
                // Farmer takes precedence over consultant. A contact that is neither leaves both
                // approval flags at their defaults.
                if (farmContact.isFarmer)
                {
                    fwo.approvedByFarmer = true;
                    fwo.approvedByConsultant = false;
                }
                else if (farmContact.isConsultant)
                {
                    fwo.approvedByConsultant = true;
                    fwo.approvedByFarmer = false;
                }
                fwo.isHarvestWorkOrder = true;
                fwo.notes = Notes;
                // Saved before the harvest and priority records read fwo.fieldWorkOrderID.
                FieldWorkOrderDB_Manager.Save(fwo,Global.navigationState.userDatabase);
                obj.fieldWorkOrder = fwo;

                FieldWorkOrderHarvestDB fwoh = new FieldWorkOrderHarvestDB();
                // The harvest type is stored as the plain text held in HarvestTypeText.
                fwoh.harvestOperationType = HarvestTypeText;
                fwoh.fieldWorkOrderID = fwo.fieldWorkOrderID;
                fwoh.notes = Notes;
                FieldWorkOrderHarvestDB_Manager.Save(fwoh);
                obj.fieldWorkOrderHarvestList.Add(fwoh);

                wop.fieldWorkOrderID = fwo.fieldWorkOrderID;
                obj.fieldWorkOrderPriority = wop;
                FieldWorkOrderPriorityDB_Manager.Save(obj.fieldWorkOrderPriority);

                _FieldWorkOrderObjectList.Add(obj);
            }
        }

        /// <summary>
        /// HarvestTypeTextChanged, NotesTextChanged and WindowDetailsTextChanged are the
        /// write-through targets of the matching setters. The last two need the draft's
        /// fieldWorkOrderDB to be non-null.
        /// </summary>
        void HarvestTypeTextChanged(string text)
        {
            _BatchObject.typeString = text;
        }

        void NotesTextChanged(string text)
        {
            _BatchObject.fieldWorkOrderDB.notes = text;
        }

        void WindowDetailsTextChanged(string text)
        {
            _BatchObject.fieldWorkOrderDB.window = text;
        }

        // OVERRidden Buttons
        public override System.Windows.Input.ICommand HomeButtonClicked
        {
            get
            {
                // Asks for confirmation and goes Home only through the dialog's delegate, without
                // saving.
                return new Xamarin.Forms.Command(
                    async () =>
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without creating jobs? All changes will be lost.", "Don't Go Home", "Go Home", null, new DisplayMessageButtonPressedDelegate(
                            async () =>
                            {
                                await navigationState.navigationCoordinator.Home();
                            }));
                    });
            }
        }

        new public void BackButtonPressed()
        {
            
        }

        public System.Windows.Input.ICommand PickJobPriorityPressed
        {
            get
            {
                return new Xamarin.Forms.Command(
                    async () =>
                    {
                        // The same CommandHandlerIsRunning guard as the accept command ignores
                        // extra taps while the picker is open. The picked label is written into
                        // the shared priority record.
                        if (CommandHandlerIsRunning)
                        {
                            return;
                        }
                        CommandHandlerIsRunning = true;
                        List<string> items = new List<string>() { "Very High", "High", "Normal", "Low", "Very Low" };
                        await navigationState.navigationCoordinator.DisplayPickerScreen(items, "Priority", false, new PickerChangedEvent(
                            (string Key, string Value) =>
                            {
                                FieldWorkOrderPriorityDB_Manager.SetPriorityString(_BatchObject.fieldWorkOrderPriority, Value);
                                JobPriorityString = Value;

                            }));
                        CommandHandlerIsRunning = false;
                    });
            }
        }
    }
}
