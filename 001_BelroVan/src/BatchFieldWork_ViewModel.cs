/*
 * Backs a screen that turns one set of choices (window type and dates, window description, field
 * work type, priority and notes) into one field work order per chosen crop planting. RefreshData
 * builds a fresh BatchObject. Its fieldWorkOrderDB, typeString and fieldWorkOrderPriority form the
 * shared draft that every bound setter and picker callback writes into. RecreateCells lists the
 * plantings and loads the draft's values back into the bound properties. Once the user confirms,
 * createBatchFieldWorkJobs copies the draft into a saved FieldWorkOrderDB,
 * FieldWorkOrderFieldWorkDB and priority record for each planting, and the screen then navigates
 * away.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;
using System.Threading.Tasks;

namespace BelroVan
{
    public class BatchFieldWork_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Filled by createBatchFieldWorkJobs with one FieldWorkOrderObject per planting, starting
        /// from an empty list on every call.
        /// </summary>
        private List<FieldWorkOrderObject> _FieldWorkOrderObjectList;
        /// <summary>
        /// Shared draft for the whole batch. The property setters below write through to it, so it
        /// and its fieldWorkOrderDB must be non-null before any of them runs.
        /// </summary>
        private BatchObject _BatchObject;
        private List<CropPlantingDB> _ChosenCropPlantings;
        /// <summary>
        /// Copied into farmContactID on every created order.
        /// </summary>
        private string _FarmContactID = "";
        /// <summary>
        /// Its isFarmer and isConsultant flags decide which approval flag each created order gets.
        /// </summary>
        FarmContactDB farmContact;
        public string ScreenTitle { get { return "Add Batch Field Work Jobs"; } }

        /// <summary>
        /// The setter also copies the text into the draft order's notes through NotesTextChanged.
        /// </summary>
        public string Notes { get { return _notes; } set { _notes = value; NotesTextChanged(value); OnPropertyChanged("Notes"); } }
        private string _notes;

        public string WindowTypeText { get { return _windowTypeText; } set { _windowTypeText = value; OnPropertyChanged("WindowTypeText"); } }
        private string _windowTypeText;

        /// <summary>
        /// The setter mirrors the value into _BatchObject.typeString. The saved fieldWorkType,
        /// however, is read from this property itself in createBatchFieldWorkJobs.
        /// </summary>
        public string FieldWorkTypeText { get { return _fieldWorkTypeText; } set { _fieldWorkTypeText = value; FieldWorkTypeTextChanged(value); OnPropertyChanged("FieldWorkTypeText"); } }
        private string _fieldWorkTypeText;

        public string WindowDescription
        {
            get { return _windowDescription; }
            // Writes through to the draft order's window text, which every created order copies.
            set { _windowDescription = value; WindowDetailsTextChanged(value);
                OnPropertyChanged("WindowDescription"); }
        }
        private string _windowDescription;

        /// <summary>
        /// Both setters also push the value, passed through ToUniversalTime, into the draft order.
        /// The page shows local time while the draft holds UTC, and RecreateCells turns it back
        /// with ToLocalTime.
        /// </summary>
        public DateTime WindowStartDate { get { return windowStartDate; } set { windowStartDate = value; StartDateChanged(value); OnPropertyChanged("WindowStartDate"); } }
        public DateTime WindowEndDate { get { return windowEndDate; } set { windowEndDate = value; EndDateChanged(value); OnPropertyChanged("WindowEndDate"); } }
        private DateTime windowStartDate;
        private DateTime windowEndDate;

        /// <summary>
        /// Tell the page whether to show the start and end date pickers. Only the window type
        /// picker changes them.
        /// </summary>
        public bool NeedsStartDateControl { get { return needsStartDateControl; } set { needsStartDateControl = value; OnPropertyChanged("NeedsStartDateControl"); } }
        public bool NeedsEndDateControl { get { return needsEndDateControl; } set { needsEndDateControl = value; OnPropertyChanged("NeedsEndDateControl"); } }
        private bool needsStartDateControl;
        private bool needsEndDateControl;

        /// <summary>
        /// Display text only; the stored priority lives in the draft's fieldWorkOrderPriority.
        /// </summary>
        public string JobPriorityString { get { return _jobPriorityString; } set { _jobPriorityString = value; OnPropertyChanged("JobPriorityString"); } }
        private string _jobPriorityString;

        /// <summary>
        /// One row per chosen planting, rebuilt by RecreateCells.
        /// </summary>
        public ObservableCollection<CRCell> PlantingCells { get { return _plantingCells; } set { _plantingCells = value; OnPropertyChanged("PlantingCells"); } }
        private ObservableCollection<CRCell> _plantingCells;
        BatchFieldWork_Args args;


        /// <summary>
        /// Dereferences navigationState.theFarmContact, so a farm contact must be set before this
        /// screen opens. The draft and the cells are built at once.
        /// </summary>
        public BatchFieldWork_ViewModel(NavigationState navigationState, BatchFieldWork_Args _args) : base(navigationState)
        {
            this.args = _args;
            _BatchObject = null;
            _FarmContactID = navigationState.theFarmContact.farmContactID;
            farmContact = navigationState.theFarmContact;
            PlantingCells = new ObservableCollection<CRCell>();
            RefreshData();
        }

        /// <summary>
        /// Each call replaces the draft with a new BatchObject, so values entered since the last
        /// refresh are discarded. The cells are then rebuilt from the new draft.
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
            // Cleared first so that repeated refreshes do not stack rows.
            PlantingCells.Clear();
            // Rows and bound values are filled only when the draft carries a fieldWorkOrderDB;
            // otherwise the list stays empty.
            if(_BatchObject.fieldWorkOrderDB != null)
            {
                bool isOdd = false;
                foreach(CropPlantingDB c in _ChosenCropPlantings)
                {
                    // Title is the field name. value1 is the acreage, e.g. 12.5 becomes "12.5
                    // acres". value2 is the wrapped crops and varieties text.
                    CRCell_LabelAndTwoValueThreeLine field = new CRCell_LabelAndTwoValueThreeLine();
                    field.title = CropPlantingDB_Manager.Field(c).fieldName;
                    field.value1 = c.acres.ToString() + " acres";
                    field.value2 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(c);
                    field.WrapValue2 = true;
                    field.ShowSeparator = false;
                    PlantingCells.Add(field);
                    isOdd = !isOdd;
                }

                {
                    // The window type is derived from the draft's stored dates. A date is loaded
                    // only when that type uses it, so other types leave the previous date property
                    // values in place.
                    WindowTypeEnum wt = FieldWorkOrderDB_Manager.WindowType(_BatchObject.fieldWorkOrderDB);
                    WindowTypeText = FieldWorkOrderDB_Manager.WindowTypeText(_BatchObject.fieldWorkOrderDB);

                    if (wt == WindowTypeEnum.After || wt == WindowTypeEnum.Range)
                    {
                        // Stored dates are UTC. ToLocalTime converts for display, and the setter
                        // converts back when it writes to the draft.
                        WindowStartDate = _BatchObject.fieldWorkOrderDB.windowStart.ToLocalTime();
                    }

                    if (wt == WindowTypeEnum.Before || wt == WindowTypeEnum.Range)
                    {
                        WindowEndDate = _BatchObject.fieldWorkOrderDB.windowEnd.ToLocalTime();
                    }
                }

                // Assigning these properties also runs their write-through setters, which store
                // the same values back into the draft.
                WindowDescription = _BatchObject.fieldWorkOrderDB.window;

                // Shown as Normal unless the draft has a priority record.
                JobPriorityString = "Normal";

                FieldWorkOrderPriorityDB fwop = _BatchObject.fieldWorkOrderPriority;
                if (fwop != null)
                {
                    JobPriorityString = FieldWorkOrderPriorityDB_Manager.PriorityString(fwop);
                }

                FieldWorkTypeText = _BatchObject.typeString;
                Notes = _BatchObject.fieldWorkOrderDB.notes;
            }
        }

        /// <summary>
        /// Each read builds a new Command. Ready spans MinValue to MaxValue. Before End Date runs
        /// from MinValue to now. After Start Date runs from now to MaxValue. Any other label is
        /// treated as Date Range, starting and ending now.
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
                                WindowTypeText = Value;
                                if (Value == "Ready")
                                {
                                    _BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
                                    _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;
                                    // Setting the bound dates runs StartDateChanged and
                                    // EndDateChanged. These overwrite the draft dates just
                                    // assigned with the same values passed through
                                    // ToUniversalTime.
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
                                    // Any label not matched above lands here, so both dates start
                                    // at the current time until the user edits them.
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
        /// Called from the WindowStartDate setter; stores the date on the draft order in UTC.
        /// </summary>
        void StartDateChanged(DateTime newvalue)
        {
            _BatchObject.fieldWorkOrderDB.windowStart = newvalue.ToUniversalTime();
        }

        /// <summary>
        /// Same as StartDateChanged, for the window end.
        /// </summary>
        void EndDateChanged(DateTime newvalue)
        {
            _BatchObject.fieldWorkOrderDB.windowEnd = newvalue.ToUniversalTime();
        }

        /// <summary>
        /// Leaves without prompting, and the draft is dropped.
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
        /// CommandHandlerIsRunning makes repeat taps return early while the warning is open; it is
        /// cleared once the dialog call returns. The message states the planting count, e.g. three
        /// chosen plantings give "You are about to create 3 new Field Work Jobs."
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
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "You are about to create " + count.ToString() + " new Field Work Jobs.", "Cancel", "Continue", null, new DisplayMessageButtonPressedDelegate(
                            async () =>
                            {
                                // Jobs are saved before RemoveXPagesAndPop(2) navigates away.
                                createBatchFieldWorkJobs();
                                await navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
                            }));
                        CommandHandlerIsRunning = false;
                    });
            }
        }

        /// <summary>
        /// For each chosen planting, builds a FieldWorkOrderDB from the draft's window dates,
        /// window text and Notes, and saves it. It then saves a FieldWorkOrderFieldWorkDB and the
        /// priority record pointing at that order's ID. An empty planting list saves nothing and
        /// leaves an empty result list.
        /// </summary>
        public void createBatchFieldWorkJobs()
        {
            _FieldWorkOrderObjectList = new List<FieldWorkOrderObject>();
            // The batch's single priority record is used for every planting. On each pass its
            // fieldWorkOrderID is reassigned and it is saved again.
            FieldWorkOrderPriorityDB wop = _BatchObject.fieldWorkOrderPriority;
            foreach (CropPlantingDB c in _ChosenCropPlantings)
            {
                FieldWorkOrderObject obj = new FieldWorkOrderObject();
                obj.cropPlanting = c;
                // The field is looked up by ID for the in-memory object only; it is not saved.
                obj.field = FieldDB_Manager.getField(c.fieldID);

                FieldWorkOrderDB fwo = new FieldWorkOrderDB();
                fwo.cropPlantingID = c.cropPlantingID;
                fwo.fieldID = c.fieldID;
                fwo.acres = c.acres;
                fwo.windowStart = _BatchObject.fieldWorkOrderDB.windowStart;
                fwo.windowEnd = _BatchObject.fieldWorkOrderDB.windowEnd;
                fwo.window = _BatchObject.fieldWorkOrderDB.window;
                fwo.farmContactID = this._FarmContactID;

                // A contact that is both farmer and consultant is treated as a farmer. One that is
                // neither leaves both approval flags at their defaults.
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
                fwo.isFieldWorkWorkOrder = true;
                fwo.notes = Notes;
                // Saved first, because the child records below take fwo.fieldWorkOrderID after
                // this call.
                FieldWorkOrderDB_Manager.Save(fwo, Global.navigationState.userDatabase);
                obj.fieldWorkOrder = fwo;

                FieldWorkOrderFieldWorkDB fwofw = new FieldWorkOrderFieldWorkDB();
                // The type stored is the description text picked in the picker, not a key.
                fwofw.fieldWorkType = FieldWorkTypeText;
                fwofw.fieldWorkOrderID = fwo.fieldWorkOrderID;
                fwofw.notes = Notes;
                FieldWorkOrderFieldWorkDB_Manager.Save(fwofw);
                obj.fieldWorkOrderFieldWorkList.Add(fwofw);

                wop.fieldWorkOrderID = fwo.fieldWorkOrderID;
                obj.fieldWorkOrderPriority = wop;
                FieldWorkOrderPriorityDB_Manager.Save(obj.fieldWorkOrderPriority);

                _FieldWorkOrderObjectList.Add(obj);
            }
        }

        /// <summary>
        /// Offers the description of each FieldWorkTypeDB. The picked text becomes the type for
        /// every job in the batch.
        /// </summary>
        public System.Windows.Input.ICommand SelectFieldWorkTypeButtonPressed
        {
            get
            {
                return new Xamarin.Forms.Command(async () =>
                {
                    List<FieldWorkTypeDB> fieldWorkTypeDBList = FieldWorkTypeDB_Manager.getFieldWorkTypes();
                    List<string> fieldWorkTypeDBNameList = new List<string>();
                    foreach (FieldWorkTypeDB fwt in fieldWorkTypeDBList)
                    {
                        fieldWorkTypeDBNameList.Add(fwt.description);
                    }
                    await navigationState.navigationCoordinator.DisplayPickerScreen(fieldWorkTypeDBNameList, "Select Field Work Type", false, new PickerChangedEvent(
                        (string Key, string Value) =>
                        {
                            FieldWorkTypeText = Value;
                            _BatchObject.typeString = Value;
                        }));
                }
                    );
            }
        }

        /// <summary>
        /// NotesTextChanged, WindowDetailsTextChanged and FieldWorkTypeTextChanged are the
        /// write-through helpers for the matching setters. They need _BatchObject non-null, and the
        /// first two also need its fieldWorkOrderDB.
        /// </summary>
        void NotesTextChanged(string text)
        {
            _BatchObject.fieldWorkOrderDB.notes = text;
        }

        void WindowDetailsTextChanged(string text)
        {
            _BatchObject.fieldWorkOrderDB.window = text;
        }

        void FieldWorkTypeTextChanged(string text)
        {
            _BatchObject.typeString = text;
        }

        // OVERRidden Buttons
        public override System.Windows.Input.ICommand HomeButtonClicked
        {
            get
            {
                // Home is reached only through the delegate given to the confirmation dialog, and
                // nothing is saved on the way.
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

        // Doing this because I felt that it would be better to ask the user for confirmation first. An action you may not want to do without confirmation.

        public override bool OnBackButtonPressed()
        {
            bool returnValue = false;
            // The confirmation runs on a task that is not awaited, so the method returns before
            // the user answers. Leaving the screen happens inside the dialog callback.
            Task.Run(async () =>
            {
                await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without creating jobs? All changes will be lost.", "Don't Go Back", "Go Back", null, new DisplayMessageButtonPressedDelegate(
                    () =>
                    {
                        navigationState.navigationCoordinator.Back();
                        returnValue = true;
                    }));
            });
            return returnValue;
        }
        /// <summary>
        /// The picked label is written into the draft priority record with SetPriorityString and
        /// shown. Every created job then shares that record.
        /// </summary>
        public System.Windows.Input.ICommand PickJobPriorityPressed
        {
            get
            {
                return new Xamarin.Forms.Command(
                    async () =>
                    {
                        List<string> items = new List<string>() { "Very High", "High", "Normal", "Low", "Very Low" };
                        await navigationState.navigationCoordinator.DisplayPickerScreen(items, "Priority", false, new PickerChangedEvent(
                            (string Key, string Value) =>
                            {
                                FieldWorkOrderPriorityDB_Manager.SetPriorityString(_BatchObject.fieldWorkOrderPriority, Value);
                                JobPriorityString = Value;

                            }));
                    });
            }
        }
    }
}
