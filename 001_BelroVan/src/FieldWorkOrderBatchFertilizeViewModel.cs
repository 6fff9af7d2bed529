/*
 * Collects one set of fertilize-job settings and copies it into a separate fertilize work order
 * for each crop planting the caller passes in. The window type and dates, window text, notes and
 * priority are edited on a template work order held by a BatchObject. Fertilizer and blend lines
 * collect on a second template FieldWorkOrderObject. RecreateCells rebuilds the three bound cell
 * lists from both templates after each load or list change. When the user accepts,
 * createBatchFertilizeJobs builds and saves one FieldWorkOrderObject per planting, giving its
 * fertilizer and blend lines new IDs.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
    /// Carries the crop plantings picked on the previous screen; each entry becomes one fertilize
    /// job when the batch is accepted.
    /// </summary>
    public class BatchFertilize_Args
    {
        public List<CropPlantingDB> chosenCropPlantings { get; set; }
        public BatchFertilize_Args()
        {

        }
    }
    /// <summary>
    /// Editing screen for a batch of fertilize jobs; setters of the bound window and notes
    /// properties write straight through to the template work order, so the UI and the template
    /// stay in step.
    /// </summary>
    public class BatchFertilize_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Filled by createBatchFertilizeJobs with one saved FieldWorkOrderObject per chosen
        /// planting, in the order of _ChosenCropPlantings.
        /// </summary>
        private List<FieldWorkOrderObject> _FieldWorkOrderObjectList;
        /// <summary>
        /// Template that only gathers fertilizer and blend lines; it is built from a fresh
        /// FieldWorkOrderDB and is not itself saved by this class.
        /// </summary>
        private FieldWorkOrderObject _FieldWorkOrderObject;
        /// <summary>
        /// Holds the template work order (window, notes) and the priority record that every created
        /// job copies its values from.
        /// </summary>
        private BatchObject _BatchObject;
        private List<CropPlantingDB> _ChosenCropPlantings;
        /// <summary>
        /// Copied into each created work order's farmContactID.
        /// </summary>
        private string _FarmContactID = "";
        /// <summary>
        /// Its isFarmer and isConsultant flags decide which approval flag each created job gets.
        /// </summary>
        private FarmContactDB farmContact;
        private FarmDB _FarmDB;

        public string ScreenTitle
        {
            get
            {
                return "Add Batch Fertilize Jobs";
            }
        }

        private string _notes;
        public string Notes
        {
            get
            {
                return _notes;
            }
            set
            {
                _notes = value;
                // Keeps the template's notes equal to what the user typed;
                // createBatchFertilizeJobs then reads the Notes property for every job.
                NotesTextChanged(value);
                OnPropertyChanged("Notes");
            }
        }

        private string _typeText;
        public string TypeText
        {
            get
            {
                return _typeText;
            }
            set
            {
                _typeText = value;
                OnPropertyChanged("TypeText");
            }
        }

        private string _windowDescription;
        public string WindowDescription
        {
            get
            {
                return _windowDescription;
            }
            set
            {
                _windowDescription = value;
                // createBatchFertilizeJobs copies origFWO.window, so this write-through is how the
                // typed description reaches the jobs.
                WindowDetailsTextChanged(value);
                OnPropertyChanged("WindowDescription");
            }
        }

        private DateTime windowStartDate;
        public DateTime WindowStartDate
        {
            get
            {
                return windowStartDate;
            }
            set
            {
                windowStartDate = value;
                // Each assignment, including those made by RecreateCells and the window-type
                // picker, also overwrites the template's windowStart with the UTC form of the
                // value.
                StartDateChanged(value);
                OnPropertyChanged("WindowStartDate");
            }
        }

        private DateTime windowEndDate;
        public DateTime WindowEndDate
        {
            get
            {
                return windowEndDate;
            }
            set
            {
                windowEndDate = value;
                // Same write-through as the start date, into windowEnd.
                EndDateChanged(value);
                OnPropertyChanged("WindowEndDate");
            }
        }

        private bool needsStartDateControl;
        /// <summary>
        /// True when the chosen window type has a start date (After Start Date or Date Range); the
        /// view can use it to show the start picker.
        /// </summary>
        public bool NeedsStartDateControl
        {
            get
            {
                return needsStartDateControl;
            }
            set
            {
                needsStartDateControl = value;
                OnPropertyChanged("NeedsStartDateControl");
            }
        }

        private bool needsEndDateControl;
        /// <summary>
        /// True when the chosen window type has an end date (Before End Date or Date Range).
        /// </summary>
        public bool NeedsEndDateControl
        {
            get
            {
                return needsEndDateControl;
            }
            set
            {
                needsEndDateControl = value;
                OnPropertyChanged("NeedsEndDateControl");
            }
        }

        private string _jobPriorityString;
        public string JobPriorityString
        {
            get
            {
                return _jobPriorityString;
            }
            set
            {
                _jobPriorityString = value;
                OnPropertyChanged("JobPriorityString");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<CRCell> _plantingCells;
        /// <summary>
        /// One read-only cell per chosen planting, showing field name, acres and crops.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CRCell> PlantingCells
        {
            get
            {
                return _plantingCells;
            }
            set
            {
                _plantingCells = value;
                OnPropertyChanged("PlantingCells");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<CRCell> _fertilizerCells;
        /// <summary>
        /// One cell per template fertilizer line; each cell's Tag is that
        /// FieldWorkOrderFertilizerDB, which the edit and delete commands receive back.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CRCell> FertilizerCells
        {
            get
            {
                return _fertilizerCells;
            }
            set
            {
                _fertilizerCells = value;
                OnPropertyChanged("FertilizerCells");
            }
        }

        private System.Collections.ObjectModel.ObservableCollection<CRCell> _blendCells;
        /// <summary>
        /// One cell per template blend line; Tag carries the FieldWorkOrderBlendDB the same way.
        /// </summary>
        public System.Collections.ObjectModel.ObservableCollection<CRCell> BlendCells
        {
            get
            {
                return _blendCells;
            }
            set
            {
                _blendCells = value;
                OnPropertyChanged("BlendCells");
            }
        }

        BatchFertilize_Args args;

        /// <summary>
        /// The three collections must exist before RefreshData runs, because RecreateCells clears
        /// and fills them; navigationState must carry both a farm and a farm contact.
        /// </summary>
        public BatchFertilize_ViewModel(NavigationState navigationState, BatchFertilize_Args _args) : base(navigationState)
        {
            args = _args;
            _BatchObject = null;
            PlantingCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();
            FertilizerCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();
            BlendCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();

            _FarmDB = navigationState.theFarm;
            _FarmContactID = navigationState.theFarmContact.farmContactID;
            farmContact = navigationState.theFarmContact;

            RefreshData();
        }

        /// <summary>
        /// With args present, starts a new batch: a new BatchObject, the chosen plantings, and a
        /// template FieldWorkOrderObject for the current farm. Then rebuilds all cells.
        /// </summary>
        public override void RefreshData()
        {
            if (this.args != null)
            {
                _BatchObject = new BatchObject();
                _ChosenCropPlantings = this.args.chosenCropPlantings;
                FieldWorkOrderDB NewFieldWorkOrderDB = new FieldWorkOrderDB();
                // The new FieldWorkOrderDB only seeds the template; its fieldWorkOrderID is later
                // stamped on fertilizer and blend lines added through the Add commands.
                _FieldWorkOrderObject = FieldWorkOrderObject_Manager.LoadFromFieldWorkOrderDB(_FarmDB.farmID, NewFieldWorkOrderDB, true);
            }
            else
                _BatchObject = null;

            RecreateCells();
        }

        /// <summary>
        /// Rebuilds every bound cell list from the current templates and resets the window and
        /// notes properties from the template work order. It is called after loading and after any
        /// fertilizer or blend line is added or removed.
        /// </summary>
        private void RecreateCells()
        {
            // Clearing first means a rebuild never shows duplicate cells, however many times it
            // runs.
            BlendCells.Clear();
            FertilizerCells.Clear();
            PlantingCells.Clear();

            if (_BatchObject.fieldWorkOrderDB != null)
            {
                // Alternates row colors: with three plantings the rows go Medium, Light, Medium.
                bool grey = false;

                foreach (CropPlantingDB label in _ChosenCropPlantings)
                {
                    CRCell_LabelAndTwoValueThreeLine newCell = new CRCell_LabelAndTwoValueThreeLine();
                    newCell.title = CropPlantingDB_Manager.Field(label).fieldName;
                    // Acres are shown with the default ToString, so 12.5 acres shows as "12.5
                    // acres".
                    newCell.value1 = label.acres.ToString() + " acres";
                    newCell.value2 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(label);
                    newCell.WrapValue2 = true;
                    newCell.ShowSeparator = false;
                    newCell.BGColor = grey ? CRCell_Color.Light : CRCell_Color.Medium;
                    PlantingCells.Add(newCell);

                    grey = !grey;
                }

                //Update the data pickers to reflect what values are in the fwo
                var type = FieldWorkOrderDB_Manager.WindowType(_BatchObject.fieldWorkOrderDB);
                // The window type is taken from the template's stored window, so the date controls
                // match whatever windowStart and windowEnd already hold.
                TypeText = FieldWorkOrderDB_Manager.WindowTypeText(_BatchObject.fieldWorkOrderDB);

                // Range falls into both this branch and the next, so both pickers are turned on
                // and both dates are loaded.
                if (type == WindowTypeEnum.After || type == WindowTypeEnum.Range)//After date
                {
                    NeedsStartDateControl = true;
                    // Stored dates are UTC; they are shown in local time, and the WindowStartDate
                    // setter converts them back to UTC into the template.
                    WindowStartDate = _BatchObject.fieldWorkOrderDB.windowStart.ToLocalTime();
                }

                if (type == WindowTypeEnum.Before || type == WindowTypeEnum.Range)//Before date
                {
                    NeedsEndDateControl = true;
                    WindowEndDate = _BatchObject.fieldWorkOrderDB.windowEnd.ToLocalTime();
                }

                // Ready keeps the open-ended bounds; setting them through the properties writes
                // them back to the template as well.
                if (type == WindowTypeEnum.Ready)
                {
                    WindowStartDate = DateTime.MinValue;
                    WindowEndDate = DateTime.MaxValue;
                }

                // Runs WindowDetailsTextChanged, which writes the same text back into the
                // template.
                WindowDescription = _BatchObject.fieldWorkOrderDB.window;

                // Resets the color alternation so the fertilizer list starts on Medium independent
                // of how many plantings were drawn.
                grey = false;

                List<FieldWorkOrderFertilizerDB> fertilizerList = _FieldWorkOrderObject.fieldWorkOrderFertilizerList;
                if (fertilizerList.Count > 0)
                {
                    foreach (FieldWorkOrderFertilizerDB fertilizerDB in fertilizerList)
                    {
                        CRCell_SingleLabelEditDeleteButton cell = new CRCell_SingleLabelEditDeleteButton();

                        var f = FieldWorkOrderFertilizerDB_Manager.Fertilizer(fertilizerDB);
                        // When the line's fertilizer cannot be resolved, a placeholder label keeps
                        // the row visible so it can still be edited or deleted.
                        if (f != null)
                            cell.label = f.fertilizerName + Environment.NewLine + fertilizerDB.rate.ToString() + " " + fertilizerDB.rateUnit;
                        else
                            cell.label = $"<Fertilizer>";

                        // The edit and delete commands get this object back as their parameter.
                        cell.Tag = fertilizerDB;
                        cell.BGColor = grey ? CRCell_Color.Light : CRCell_Color.Medium;
                        cell.button1Text = "Edit";
                        cell.button2Text = "Delete";

                        FertilizerCells.Add(cell);

                        grey = !grey;
                    }
                }

                // Blend rows restart their own color alternation at Medium.
                grey = false;
                List<FieldWorkOrderBlendDB> blendList = _FieldWorkOrderObject.fieldWorkOrderBlendList;
                if (blendList.Count > 0)
                {
                    foreach (FieldWorkOrderBlendDB blendDB in blendList)
                    {
                        CRCell_SingleLabelEditDeleteButton cell = new CRCell_SingleLabelEditDeleteButton();

                        var b = FieldWorkOrderBlendDB_Manager.Blend(blendDB);
                        if (b != null)
                            cell.label = b.description + Environment.NewLine + blendDB.rate.ToString() + " " + blendDB.rateUnit;
                        else
                            cell.label = $"<Blend>";

                        cell.Tag = blendDB;
                        cell.BGColor = grey ? CRCell_Color.Light : CRCell_Color.Medium;
                        cell.button1Text = "Edit";
                        cell.button2Text = "Delete";

                        BlendCells.Add(cell);

                        grey = !grey;
                    }
                }

                // Reloads Notes from the template; the setter writes the same text back, so the
                // round trip changes nothing.
                Notes = _BatchObject.fieldWorkOrderDB.notes;
            }
        }

        /// <summary>
        /// Lets the user pick one of four window types and sets matching default dates and
        /// date-control visibility.
        /// </summary>
        public ICommand WindowTypeButtonPressed
        {
            get
            {
                return new Command(async () =>
                {

                    // Ignores taps while another guarded command is awaiting a screen, so double
                    // taps open only one picker.
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;

                    List<string> types = new List<string>();
                    types.Add("Ready");
                    types.Add("Before End Date");
                    types.Add("After Start Date");
                    types.Add("Date Range");

                    // The callback runs with the chosen string; only these four literal strings
                    // are handled, and anything other than the first three is treated as Date
                    // Range.
                    await navigationState.navigationCoordinator.DisplayPickerScreen(types, "Select Window Type", false, (Key, Value) =>
                    {
                        TypeText = Value;

                        if (Value == "Ready")
                        {
                            // Each branch sets the template directly and then through the
                            // properties; the property setters run StartDateChanged and
                            // EndDateChanged and overwrite the template again with the
                            // ToUniversalTime form of the same values.
                            _BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
                            _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;

                            WindowStartDate = DateTime.MinValue;
                            WindowEndDate = DateTime.MaxValue;

                            NeedsStartDateControl = false;
                            NeedsEndDateControl = false;
                        }
                        else if (Value == "Before End Date")
                        {
                            _BatchObject.fieldWorkOrderDB.windowStart = DateTime.MinValue;
                            // Before End Date defaults the end to now and leaves the start open at
                            // DateTime.MinValue.
                            _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;

                            WindowStartDate = DateTime.MinValue;
                            WindowEndDate = DateTime.UtcNow;

                            NeedsStartDateControl = false;
                            NeedsEndDateControl = true;
                        }
                        else if (Value == "After Start Date")
                        {
                            // After Start Date defaults the start to now and leaves the end open
                            // at DateTime.MaxValue.
                            _BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
                            _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.MaxValue;

                            WindowStartDate = DateTime.UtcNow;
                            WindowEndDate = DateTime.MaxValue;

                            NeedsStartDateControl = true;
                            NeedsEndDateControl = false;
                        }
                        else
                        {
                            // Date Range starts with both ends at now, so the user sets at least
                            // one of them afterwards.
                            _BatchObject.fieldWorkOrderDB.windowStart = DateTime.UtcNow;
                            _BatchObject.fieldWorkOrderDB.windowEnd = DateTime.UtcNow;

                            WindowStartDate = DateTime.UtcNow;
                            WindowEndDate = DateTime.UtcNow;

                            NeedsStartDateControl = true;
                            NeedsEndDateControl = true;
                        }
                    });

                    // Cleared only after the picker screen's await completes, keeping the guard up
                    // while it is shown.
                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// The date pickers hand back local times; the template stores UTC, mirroring the
        /// ToLocalTime used when loading.
        /// </summary>
        private void StartDateChanged(DateTime newvalue)
        {
            _BatchObject.fieldWorkOrderDB.windowStart = newvalue.ToUniversalTime();
        }

        private void EndDateChanged(DateTime newvalue)
        {
            _BatchObject.fieldWorkOrderDB.windowEnd = newvalue.ToUniversalTime();
        }

        /// <summary>
        /// Opens the fertilizer editor on a new line tied to the template's work order ID;
        /// NewFertilizerAdded is the callback.
        /// </summary>
        public ICommand AddFertilizerButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;

                    //create a new FieldWorkOrderFertilizerDB
                    FieldWorkOrderFertilizerDB newFieldWorkOrderFertilizerDB = new FieldWorkOrderFertilizerDB();
                    // The line belongs to the template work order; the copies made for real jobs
                    // get their own fertilizer IDs in createBatchFertilizeJobs.
                    newFieldWorkOrderFertilizerDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;

                    await navigationState.navigationCoordinator.DisplayFieldWorkOrderFertilizerScreen(newFieldWorkOrderFertilizerDB, NewFertilizerAdded);

                    CommandHandlerIsRunning = false;
                });
            }
        }
        /// <summary>
        /// Adds the edited line to the template and rebuilds the cells so the new row appears.
        /// </summary>
        void NewFertilizerAdded(FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB)
        {
            _FieldWorkOrderObject.fieldWorkOrderFertilizerList.Add(fieldWorkOrderFertilizerDB);
            RecreateCells();
        }

        /// <summary>
        /// Opens the fertilizer editor on the line taken from the tapped cell's Tag; any other Tag
        /// type is ignored.
        /// </summary>
        public ICommand EditFertilizerButtonPressed
        {
            get
            {
                return new Command<object>(async (Tag) =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;

                    if (Tag is FieldWorkOrderFertilizerDB)
                    {
                        // Passes null as the callback, so no cell rebuild is started from here.
                        await navigationState.navigationCoordinator.DisplayFieldWorkOrderFertilizerScreen(Tag as FieldWorkOrderFertilizerDB, null);
                    }

                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Asks for confirmation and, in the callback passed to DisplayMessage, removes the tagged
        /// line from the template and rebuilds the cells.
        /// </summary>
        public ICommand DeleteFertilizerButtonPressed
        {
            get
            {
                return new Command<object>(async (Tag) =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!",
                                                                               "Are you sure you want to delete this fertilizer?",
                                                                               "No", "Yes", null, () =>
                    {
                        FieldWorkOrderObject_Manager.RemoveFertilizer(_FieldWorkOrderObject, Tag as FieldWorkOrderFertilizerDB);
                        RecreateCells();
                    });
                });
            }
        }

        /// <summary>
        /// Same flow as adding a fertilizer, but for blend lines, with NewBlendAdded as the
        /// callback.
        /// </summary>
        public ICommand AddBlendButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;

                    FieldWorkOrderBlendDB fieldWorkOrderBlendDB = new FieldWorkOrderBlendDB();
                    fieldWorkOrderBlendDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;

                    await navigationState.navigationCoordinator.DisplayFieldWorkOrderBlendScreen(fieldWorkOrderBlendDB, NewBlendAdded);

                    CommandHandlerIsRunning = false;
                });
            }
        }
        /// <summary>
        /// Adds the blend line to the template and rebuilds the cells.
        /// </summary>
        void NewBlendAdded(FieldWorkOrderBlendDB fieldWorkOrderBlendDB)
        {
            _FieldWorkOrderObject.fieldWorkOrderBlendList.Add(fieldWorkOrderBlendDB);
            RecreateCells();
        }

        /// <summary>
        /// Opens the blend editor on the FieldWorkOrderBlendDB from the cell's Tag; other Tag types
        /// are ignored.
        /// </summary>
        public ICommand EditBlendButtonPressed
        {
            get
            {
                return new Command<object>(async (Tag) =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;

                    if (Tag is FieldWorkOrderBlendDB)
                    {
                        await navigationState.navigationCoordinator.DisplayFieldWorkOrderBlendScreen(Tag as FieldWorkOrderBlendDB, null);
                    }

                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Confirms and, in the callback passed to DisplayMessage, removes the tagged blend line
        /// from the template and rebuilds the cells.
        /// </summary>
        public ICommand DeleteBlendButtonPressed
        {
            get
            {
                return new Command<object>(async (Tag) =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!",
                                                                               "Are you sure you want to delete this blend?",
                                                                               "No", "Yes", null, () =>
                    {
                        FieldWorkOrderObject_Manager.RemoveBlend(_FieldWorkOrderObject, Tag as FieldWorkOrderBlendDB);
                        RecreateCells();
                    });
                });
            }
        }

        /// <summary>
        /// Leaves the screen with no prompt; nothing has been saved at this point, since saving
        /// only happens in createBatchFertilizeJobs.
        /// </summary>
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

        /// <summary>
        /// Warns with the job count and, in the callback passed to DisplayMessage, creates and
        /// saves all jobs before leaving through RemoveXPagesAndPop(2).
        /// </summary>
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;

                    // One job per chosen planting: with 4 plantings the message reads "You are
                    // about to create 4 new Fertilize Jobs."
                    int count = _ChosenCropPlantings.Count;

                    await navigationState.navigationCoordinator.DisplayMessage("Warning",
                                                                               $"You are about to create {count} new Fertilize Jobs.",
                                                                               "Cancel", "Continue", null, async () =>
                    {
                        // Runs synchronously, so every job is saved before the navigation call
                        // starts.
                        createBatchFertilizeJobs();
                        await navigationState.navigationCoordinator.RemoveXPagesAndPop(2);
                    });

                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Builds and saves one fertilize work order per chosen planting, copying the shared
        /// window, notes, priority and contact from the templates while taking field, acres and
        /// planting IDs from each planting.
        /// </summary>
        public void createBatchFertilizeJobs()
        {
            _FieldWorkOrderObjectList = new List<FieldWorkOrderObject>();

            // Read once before the loop; the priority assigned through PickJobPriorityPressed
            // lives on this object.
            FieldWorkOrderPriorityDB fieldWorkOrderPriorityDB = _BatchObject.fieldWorkOrderPriority;
            FieldWorkOrderDB origFWO = _BatchObject.fieldWorkOrderDB;
            foreach (CropPlantingDB cropPlantingDB in _ChosenCropPlantings)
            {
                FieldWorkOrderObject newFieldWorkOrderObject = new FieldWorkOrderObject();
                newFieldWorkOrderObject.cropPlanting = cropPlantingDB;
                newFieldWorkOrderObject.field = FieldDB_Manager.getField(cropPlantingDB.fieldID);

                FieldWorkOrderDB fieldWorkOrderDB = new FieldWorkOrderDB();
                fieldWorkOrderDB.cropPlantingID = cropPlantingDB.cropPlantingID;
                fieldWorkOrderDB.fieldID = cropPlantingDB.fieldID;
                fieldWorkOrderDB.acres = cropPlantingDB.acres;
                // Window bounds and text come from the template as last written by the property
                // setters, already in UTC.
                fieldWorkOrderDB.windowStart = origFWO.windowStart;
                fieldWorkOrderDB.windowEnd = origFWO.windowEnd;
                fieldWorkOrderDB.window = origFWO.window;
                fieldWorkOrderDB.farmContactID = _FarmContactID;
                // A contact flagged as farmer gets farmer approval even if also flagged as
                // consultant; with neither flag set, both approval fields keep the values of a new
                // FieldWorkOrderDB.
                if (farmContact.isFarmer)
                {
                    fieldWorkOrderDB.approvedByFarmer = true;
                    fieldWorkOrderDB.approvedByConsultant = false;
                }
                else if (farmContact.isConsultant)
                {
                    fieldWorkOrderDB.approvedByConsultant = true;
                    fieldWorkOrderDB.approvedByFarmer = false;
                }
                fieldWorkOrderDB.isFertilizerWorkOrder = true;
                // Reads the Notes property rather than origFWO.notes; both hold the same text
                // because the setter writes through.
                fieldWorkOrderDB.notes = Notes;
                newFieldWorkOrderObject.fieldWorkOrder = fieldWorkOrderDB;

                // Stamps the priority record with this job's ID before attaching it to the job.
                fieldWorkOrderPriorityDB.fieldWorkOrderID = fieldWorkOrderDB.fieldWorkOrderID;
                newFieldWorkOrderObject.fieldWorkOrderPriority = fieldWorkOrderPriorityDB;

                foreach (FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB in _FieldWorkOrderObject.fieldWorkOrderFertilizerList)
                {
                    // Each template fertilizer line is cloned and given a fresh GUID, so lines
                    // saved for different jobs do not share an ID.
                    FieldWorkOrderFertilizerDB newFWOF = FieldWorkOrderFertilizerDB_Manager.Clone(fieldWorkOrderFertilizerDB);
                    newFWOF.fieldWorkOrderFertilizerID = Guid.NewGuid().ToString();
                    newFieldWorkOrderObject.fieldWorkOrderFertilizerList.Add(newFWOF);
                }

                foreach (FieldWorkOrderBlendDB fieldWorkOrderBlendDB in _FieldWorkOrderObject.fieldWorkOrderBlendList)
                {
                    FieldWorkOrderBlendDB newFWOB = FieldWorkOrderBlendDB_Manager.Clone(fieldWorkOrderBlendDB);
                    // Blend lines get the same clone-and-new-GUID treatment as fertilizer lines.
                    newFWOB.fieldWorkOrderBlendID = Guid.NewGuid().ToString();
                    newFieldWorkOrderObject.fieldWorkOrderBlendList.Add(newFWOB);
                }

                // Saved inside the loop, so each planting's job is written before the next one is
                // built.
                FieldWorkOrderObject_Manager.Save(newFieldWorkOrderObject);

                _FieldWorkOrderObjectList.Add(newFieldWorkOrderObject);
            }
        }

        /// <summary>
        /// Backs the Notes setter, keeping the template's notes current.
        /// </summary>
        private void NotesTextChanged(string text)
        {
            _BatchObject.fieldWorkOrderDB.notes = text;
        }

        /// <summary>
        /// Backs the WindowDescription setter, which is the only place the template's window text
        /// is set after loading.
        /// </summary>
        private void WindowDetailsTextChanged(string text)
        {
            _BatchObject.fieldWorkOrderDB.window = text;
        }

        /// <summary>
        /// Replaces the base Home command with a confirmation, since leaving discards the unsaved
        /// batch; Home runs only in the callback passed to DisplayMessage.
        /// </summary>
        public override ICommand HomeButtonClicked
        {
            get
            {
                return new Command(async () =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without creating jobs? All changes will be lost.", 
                                                                               "Don't Go Home", "Go Home", null, async () =>
                    {
                        await navigationState.navigationCoordinator.Home();
                    });
                });
            }
        }

        /// <summary>
        /// Lets the user pick one of five priority strings and applies it to the shared priority
        /// record that every created job receives.
        /// </summary>
        public ICommand PickJobPriorityPressed
        {
            get
            {
                return new Command(async () =>
                {
                    if (CommandHandlerIsRunning)
                        return;
                    CommandHandlerIsRunning = true;

                    List<string> priorityList = new List<string>();
                    priorityList.Add("Very High");
                    priorityList.Add("High");
                    priorityList.Add("Normal");
                    priorityList.Add("Low");
                    priorityList.Add("Very Low");

                    await navigationState.navigationCoordinator.DisplayPickerScreen(priorityList, "Priority", false, (Key, Value) =>
                    {
                        // The manager turns the display string into the record's priority;
                        // JobPriorityString just shows the chosen text.
                        FieldWorkOrderPriorityDB_Manager.SetPriorityString(_BatchObject.fieldWorkOrderPriority, Value);
                        JobPriorityString = Value;
                    });

                    CommandHandlerIsRunning = false;
                });
            }
        }
    }
}
