/*
 * A Xamarin.Forms view model for a screen that adds or edits one field work order: a seed,
 * fertilizer, spray, variable-rate, fieldwork, harvest or scouting job. The constructor loads a
 * FieldWorkOrderObject aggregate from the record passed in args and resolves the field and crop
 * planting. It sets labels for the job type and then calls RefreshData, which rebuilds every cell
 * collection and bound value from the stored data. Many property setters write straight into the
 * aggregate's fieldWorkOrder or its child lists, so bound edits change the in-memory object at
 * once. Commands open picker and detail screens through navigationCoordinator, and their callbacks
 * change the child lists and call RecreateCells. Nothing is persisted until AcceptButtonPressed
 * calls Save; cancel, back and home leave without saving, and back and home first ask when
 * ChangesExist reports edits.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using System.Windows.Input;
using MiveNex;
using Xamarin.Forms;
using Xamarin.Essentials;
using System.Linq;
using RenraTec.Models.Spraying;
using System.Collections.ObjectModel;
using RenraTec;
using System.Globalization;


namespace BelroVan
{
    public class FieldWorkOrder_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// The record handed in through args. RecreateCells reads the job-type flags, window dates,
        /// window text and acres from it, while edits are written to
        /// _FieldWorkOrderObject.fieldWorkOrder instead.
        /// </summary>
        private FieldWorkOrderDB _FieldWorkOrderDB;
        private FarmDB _FarmDB;
        private FieldDB _FieldDB;
        private CropPlantingDB _CropPlantingDB;
        private FieldWorkOrderObject _fieldWorkOrderObject;
        /// <summary>
        /// The aggregate built by LoadFromFieldWorkOrderDB: fieldWorkOrder plus its seed rate,
        /// fertilizer, blend, product, field work and harvest lists, priority and crop planting.
        /// Save, Delete and ChangesExist all act on this object, and it is null only when the
        /// constructor received no args.
        /// </summary>
        public FieldWorkOrderObject _FieldWorkOrderObject
        {
            get => _fieldWorkOrderObject;
            set
            {
                _fieldWorkOrderObject = value;
                OnPropertyChanged(nameof(_FieldWorkOrderObject));
            }
        }

        /// <summary>
        /// Created on the first refresh of a new job and then reused, so later calls to
        /// RecreateCells keep the state the user set instead of resetting it to the default.
        /// </summary>
        private CRCell_CheckBox completeJobCheckBox;
        private string _windowDetails;
        /// <summary>
        /// The setter copies the text into fieldWorkOrder.window, so the aggregate needs to be
        /// loaded before this property is assigned.
        /// </summary>
        public string WindowDetails
        {
            get => _windowDetails;
            set
            {
                _windowDetails = value;
                WindowDetailsTextChanged(value);
                OnPropertyChanged(nameof(WindowDetails));
            }
        }
        /// <summary>
        /// A bindable flag that the code here only stores; the completion choice used by
        /// AcceptButtonPressed lives in CompleteJobImmediately on the aggregate.
        /// </summary>
        private bool _completeJob;
        public bool CompleteJob
        {
            get => _completeJob;
            set
            {
                _completeJob = value;
                OnPropertyChanged(nameof(CompleteJob));
            }
        }
        private bool isAdd;

        public bool IsAdd
        {
            get => isAdd;
            set
            {
                isAdd = value;
                OnPropertyChanged(nameof(IsAdd));
            }
        }
        private DateTime windowStartDate;
        private DateTime windowEndDate;

        /// <summary>
        /// The getter holds local time for the date picker, while the setter stores the UTC form in
        /// fieldWorkOrder.windowStart through StartDateChanged. For example, 08:00 local at UTC-6
        /// is stored as 14:00 UTC.
        /// </summary>
        public DateTime WindowStartDate
        {
            get => windowStartDate;
            set
            {
                windowStartDate = value;
                StartDateChanged(value);
                OnPropertyChanged(nameof(WindowStartDate));
            }
        }

        /// <summary>
        /// Mirrors WindowStartDate for the end of the window, with the UTC form written to
        /// fieldWorkOrder.windowEnd through EndDateChanged.
        /// </summary>
        public DateTime WindowEndDate
        {
            get => windowEndDate;
            set
            {
                windowEndDate = value;
                EndDateChanged(value);
                OnPropertyChanged(nameof(WindowEndDate));
            }
        }

        private string notes;
        /// <summary>
        /// The setter writes the text into fieldWorkOrder.notes with no null check, so it is only
        /// assigned after the constructor has loaded the aggregate.
        /// </summary>
        public string Notes
        {
            get => notes;
            set
            {
                notes = value;
                NotesTextChanged(value);
                OnPropertyChanged(nameof(Notes));
            }
        }

        private string fieldName;
        public string FieldName
        {
            get => fieldName;
            set
            {
                fieldName = value;
                OnPropertyChanged(nameof(FieldName));
            }
        }

        private string landLocation;
        public string LandLocation
        {
            get => landLocation;
            set
            {
                landLocation = value;
                OnPropertyChanged(nameof(LandLocation));
            }
        }

        private string _cropHeadingLabel;
        public string CropHeadingLabel
        {
            get => _cropHeadingLabel;
            set
            {
                _cropHeadingLabel = value;
                OnPropertyChanged(nameof(CropHeadingLabel));
            }
        }

        private string _operationType;
        public string OperationType
        {
            get => _operationType;
            set
            {
                _operationType = value;
                OnPropertyChanged(nameof(OperationType));
            }
        }
        private string _windowLabel;

        public string WindowLabel
        {
            get => _windowLabel;
            set
            {
                _windowLabel = value;
                OnPropertyChanged(nameof(WindowLabel));
            }
        }

        private string _fertilizerHeader;
        public string FertilizerHeader
        {
            get => _fertilizerHeader;
            set
            {
                _fertilizerHeader = value;
                OnPropertyChanged(nameof(FertilizerHeader));
            }
        }
        private string _harvestType;
        public string HarvestType
        {
            get => _harvestType;
            set
            {
                _harvestType = value;
                HarvestTypeTextChanged(value);
                OnPropertyChanged(nameof(HarvestType));
            }
        }

        private string _acresHeading;
        public string AcresHeading
        {
            get => _acresHeading;
            set
            {
                _acresHeading = value;
                OnPropertyChanged(nameof(AcresHeading));
            }
        }

        private string _windowButtonText;
        public string WindowButtonText
        {
            get => _windowButtonText;
            set
            {
                _windowButtonText = value;
                OnPropertyChanged(nameof(WindowButtonText));
            }
        }
        private string _jobPriorityString;
        public string JobPriorityString
        {
            get => _jobPriorityString;
            set
            {
                _jobPriorityString = value;
                OnPropertyChanged(nameof(JobPriorityString));
            }
        }
        /// <summary>
        /// Shows the start date picker; only the After and Range window types turn it on.
        /// </summary>
        private bool needsStartDateControl;
        public bool NeedsStartDateControl
        {
            get => needsStartDateControl;
            set
            {
                needsStartDateControl = value;
                OnPropertyChanged(nameof(NeedsStartDateControl));
            }
        }
        /// <summary>
        /// Shows the end date picker; only the Before and Range window types turn it on.
        /// </summary>
        private bool needsEndDateControl;
        public bool NeedsEndDateControl
        {
            get => needsEndDateControl;
            set
            {
                needsEndDateControl = value;
                OnPropertyChanged(nameof(NeedsEndDateControl));
            }
        }

        /// <summary>
        /// Computed on each read and false when no aggregate is loaded; unlike the stored
        /// properties, it raises no change notification of its own.
        /// </summary>
        public bool IsSeedOrFertilizeWorkOrder => _FieldWorkOrderObject != null && (_FieldWorkOrderObject.fieldWorkOrder.isSeedWorkOrder || _FieldWorkOrderObject.fieldWorkOrder.isFertilizerWorkOrder);

        /// <summary>
        /// Stored rather than computed; RecreateCells sets it once for each crop planting variety,
        /// so with no varieties it keeps its previous value, which starts as false.
        /// </summary>
        private bool _isSeedWorkOrder;
        public bool IsSeedWorkOrder
        {
            get => _isSeedWorkOrder;
            set { _isSeedWorkOrder = value; OnPropertyChanged(nameof(IsSeedWorkOrder)); }
        }

        public bool IsHarvestWorkOrder => _FieldWorkOrderObject != null && _FieldWorkOrderObject.fieldWorkOrder.isHarvestWorkOrder;
        public bool IsSprayWorkOrder => _FieldWorkOrderObject != null && _FieldWorkOrderObject.fieldWorkOrder.isSprayWorkOrder;
        public bool IsWeedObservationWorkOrder => _FieldWorkOrderObject != null && _FieldWorkOrderObject.fieldWorkOrder.isWeedObservationWorkOrder;
        public bool IsFieldWorkWorkOrder => _FieldWorkOrderObject != null && _FieldWorkOrderObject.fieldWorkOrder.isFieldWorkWorkOrder;

        private ObservableCollection<CRCell> _productCells;
        /// <summary>
        /// Spray product rows. Each cell's Tag holds its FieldWorkOrderProductDB, so the edit and
        /// delete commands receive the record itself.
        /// </summary>
        public ObservableCollection<CRCell> ProductCells
        {
            get => _productCells;
            set
            {
                _productCells = value;
                OnPropertyChanged(nameof(ProductCells));
            }
        }
        private ObservableCollection<CRCell> _cropCells;
        /// <summary>
        /// Seed work orders show one button cell per variety that has a seed rate; other job types
        /// show a plain label per variety.
        /// </summary>
        public ObservableCollection<CRCell> CropCells
        {
            get => _cropCells;
            set
            {
                _cropCells = value;
                OnPropertyChanged(nameof(CropCells));
            }
        }

        private ObservableCollection<CRCell> _fertilizerCells;
        public ObservableCollection<CRCell> FertilizerCells
        {
            get => _fertilizerCells;
            set
            {
                _fertilizerCells = value;
                OnPropertyChanged(nameof(FertilizerCells));
            }
        }
        private ObservableCollection<CRCell> _blendCells;
        public ObservableCollection<CRCell> BlendCells
        {
            get => _blendCells;
            set
            {
                _blendCells = value;
                OnPropertyChanged(nameof(BlendCells));
            }
        }
        /// <summary>
        /// A display string, "Yes" or "No", copied from fieldWorkOrder.approvedByFarmer; unlike the
        /// consultant flag, nothing here writes it back.
        /// </summary>
        private string _approvedByFarmer;
        public string ApprovedByFarmer
        {
            get
            {
                return _approvedByFarmer;
            }
            set
            {
                _approvedByFarmer = value;
                OnPropertyChanged(nameof(ApprovedByFarmer));
            }
        }

        private bool _approvedByConsultant;
        /// <summary>
        /// The setter passes the value to onApprovedChanged, which writes it into
        /// fieldWorkOrder.approvedByConsultant.
        /// </summary>
        public bool ApprovedByConsultant
        {
            get
            {
                return _approvedByConsultant;
            }
            set
            {
                _approvedByConsultant = value;
                onApprovedChanged(value);
                OnPropertyChanged(nameof(ApprovedByConsultant));
            }
        }
        private string _numberOfAcres;
        /// <summary>
        /// Kept as text for the entry box. The setter parses it through AcresTextChanged and
        /// updates fieldWorkOrder.acres only when parsing succeeds.
        /// </summary>
        public string NumberOfAcres
        {
            get
            {
                return _numberOfAcres;
            }
            set
            {
                _numberOfAcres = value;
                AcresTextChanged(value);
                OnPropertyChanged(nameof(NumberOfAcres));
            }
        }

        private double _totalNumberOfAcres;
        public double TotalNumberOfAcres
        {
            get { return _totalNumberOfAcres; }
            set { _totalNumberOfAcres = value; OnPropertyChanged(nameof(TotalNumberOfAcres)); }
        }

        private string _fieldWorkType;
        /// <summary>
        /// The setter calls FieldWorkTypeTextChanged with a null sender, which creates the first
        /// field work entry if the list is empty and stores the type in it.
        /// </summary>
        public string FieldWorkType
        {
            get => _fieldWorkType;
            set
            {
                _fieldWorkType = value;
                FieldWorkTypeTextChanged(null, value);
                OnPropertyChanged(nameof(FieldWorkType));
            }
        }

        private string _fieldUnits;
        public string FieldUnits
        {
            get => _fieldUnits;
            set
            {
                _fieldUnits = value;
                OnPropertyChanged(nameof(FieldUnits));
            }
        }

        /// <summary>
        /// The flags are tested in a fixed order and the first true one wins. A record flagged as
        /// both seed and spray gets "Add Seed Job" or "Edit Seed Job", and one with no flag set
        /// keeps "Job".
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                string screenTitle = "Job";
                if (_FieldWorkOrderObject != null)
                {
                    if (_FieldWorkOrderObject.fieldWorkOrder != null)
                    {
                        if (_FieldWorkOrderObject.fieldWorkOrder.isSeedWorkOrder)
                            screenTitle = IsAdd ? "Add Seed Job" : "Edit Seed Job";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isFertilizerWorkOrder)
                            screenTitle = IsAdd ? "Add Fertilize Job" : "Edit Fertilize Job";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isSprayWorkOrder)
                            screenTitle = IsAdd ? "Add Spray Job" : "Edit Spray Job";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isVariableRateWorkOrder)
                            screenTitle = IsAdd ? "Add VR Job" : "Edit VR Job";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isHarvestWorkOrder)
                            screenTitle = IsAdd ? "Add Harvest Job" : "Edit Harvest Job";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isWeedObservationWorkOrder)
                            screenTitle = IsAdd ? "Add Scouting Job" : "Edit Scouting Job";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isFieldWorkWorkOrder)
                            screenTitle = IsAdd ? "Add Fieldwork Job" : "Edit Fieldwork Job";
                    }
                }
                return screenTitle;
            }
        }

        /// <summary>
        /// Picks the check box caption with the same flag order as ScreenTitle; RecreateCells uses
        /// it as the text of completeJobCheckBox.
        /// </summary>
        public string JobCompletedTitle
        {
            get
            {
                string JobCompletedTitle = "Job";
                if (_FieldWorkOrderObject != null)
                {
                    if (_FieldWorkOrderObject.fieldWorkOrder != null)
                    {
                        if (_FieldWorkOrderObject.fieldWorkOrder.isSeedWorkOrder)
                            JobCompletedTitle = "Field Has Been Seeded";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isFertilizerWorkOrder)
                            JobCompletedTitle = "Field Has Been Fertilized";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isSprayWorkOrder)
                            JobCompletedTitle = "Field Has Been Sprayed";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isVariableRateWorkOrder)
                            JobCompletedTitle = "VR Job Complete";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isHarvestWorkOrder)
                            JobCompletedTitle = "Field Has Been Harvested";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isWeedObservationWorkOrder)
                            JobCompletedTitle = "Field Has been Scouted";
                        else if (_FieldWorkOrderObject.fieldWorkOrder.isFieldWorkWorkOrder)
                            JobCompletedTitle = "FieldWork Completed";
                    }
                }
                return JobCompletedTitle;
            }
        }

        FieldWorkOrder_Args args;
        /// <summary>
        /// Order matters here: the defaults and collections must exist before RefreshData runs,
        /// because RecreateCells clears the collections and reads both the record and the
        /// aggregate.
        /// </summary>
        public FieldWorkOrder_ViewModel(NavigationState navigationState, FieldWorkOrder_Args _args) : base(navigationState)
        {
            args = _args;
            _FarmDB = navigationState.theFarm;
            NeedsStartDateControl = false;
            NeedsEndDateControl = false;
            // At this point _FieldWorkOrderObject is still unset, so the null check in
            // StartDateChanged and EndDateChanged keeps these defaults out of the record.
            WindowStartDate = DateTime.Now;
            WindowEndDate = DateTime.Now;

            if (args != null)
            {
                _FieldWorkOrderDB = args.fieldWorkOrderDB;
                // Builds the aggregate from the stored record; the isAdd flag is passed along so
                // the loader can treat a new job differently.
                _FieldWorkOrderObject = FieldWorkOrderObject_Manager.LoadFromFieldWorkOrderDB(_FarmDB.farmID, _FieldWorkOrderDB, args.isAdd);
                IsAdd = args.isAdd;
            }
            else
            {
                _FieldWorkOrderObject = null;
                IsAdd = false;
            }
            ProductCells = new ObservableCollection<CRCell>();
            CropCells = new ObservableCollection<CRCell>();
            FertilizerCells = new ObservableCollection<CRCell>();
            BlendCells = new ObservableCollection<CRCell>();
            // Resolves the field (name, land location, acre unit) and the crop planting
            // (varieties, total acres) that the record refers to.
            _FieldDB = FieldWorkOrderDB_Manager.FieldDB(_FieldWorkOrderDB);
            _CropPlantingDB = FieldWorkOrderDB_Manager.CropPlantingDB(_FieldWorkOrderDB);

            // Only one branch applies, checked in this order. OperationType supplies the verb in
            // AcresHeading; for example, a spray job shows "Acres To Be Sprayed" when the unit is
            // "acres".
            if (_FieldWorkOrderDB.isSeedWorkOrder)
            {
                OperationType = "Seeded";
                WindowLabel = "Seeding Window";
            }
            else if (_FieldWorkOrderDB.isFertilizerWorkOrder)
            {
                OperationType = "Fertilized";
                WindowLabel = "Application Window";
            }
            else if (_FieldWorkOrderDB.isSprayWorkOrder)
            {
                OperationType = "Sprayed";
                WindowLabel = "Spray Window";
            }
            else if (_FieldWorkOrderDB.isFieldWorkWorkOrder)
            {
                OperationType = "Worked";
                WindowLabel = "Fieldwork Window";
            }
            else if (_FieldWorkOrderDB.isHarvestWorkOrder)
            {
                OperationType = "Harvested";
                WindowLabel = "Harvesting Window";
            }
            else if (_FieldWorkOrderDB.isWeedObservationWorkOrder)
            {
                OperationType = "Scouted";
                WindowLabel = "Scouting Window:";
            }

            FieldName = _FieldDB.fieldName;
            LandLocation = _FieldDB.landLocation;
            // Seed jobs show variety and rate per crop, so their heading says so; all other jobs
            // list crops only.
            CropHeadingLabel = _FieldWorkOrderObject.fieldWorkOrder.isSeedWorkOrder ? "Crop,Variety, and Seeding Rate" : "Crop";

            // Builds the cells and pushes the stored values through the property setters.
            RefreshData();
        }
        public override void RefreshData()
        {
            RecreateCells();
        }
        /// <summary>
        /// Rebuilds all four cell collections and reassigns the bound values from the record and
        /// the aggregate. The add, delete and edit callbacks call it after each change so the lists
        /// match the aggregate.
        /// </summary>
        private void RecreateCells()
        {
            // The collections are cleared and refilled in place, so views bound to them see the
            // changes without the properties being reassigned.
            BlendCells.Clear(); ;
            FertilizerCells.Clear(); ;
            CropCells.Clear();
            ProductCells.Clear();

            foreach (var cropplantingvariety in CropPlantingDB_Manager.CropPlantingVarieties(_CropPlantingDB))
            {
                if (_FieldWorkOrderObject.fieldWorkOrder.isSeedWorkOrder)
                {
                    IsSeedWorkOrder = true;
                    // Only varieties that have a matching seed rate entry get a cell; the first
                    // entry with that cropPlantingVarietyID is used for the label and the Tag.
                    if (_FieldWorkOrderObject.fieldWorkOrderSeedRateList.Any(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID))
                    {
                        var seedrate = _FieldWorkOrderObject.fieldWorkOrderSeedRateList.FirstOrDefault(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID);

                        var temp = new CRCell_SingleLabelButton();

                        temp.label = seedrate.cropVarietyName;
                        // A zero rate shows only the variety name. A rate of 1.456 is formatted
                        // with "0.##" in the invariant culture and shows as "1.46" on a second,
                        // indented line, followed by the unit.
                        if (seedrate.rate != 0)
                            temp.label += Environment.NewLine + "  " + seedrate.rate.ToString("0.##", CultureInfo.InvariantCulture) + " " + seedrate.rateUnit;
                        temp.Tag = seedrate;
                        temp.ShowAccessory = true;
                        temp.WrapLabel = true;
                        CropCells.Add(temp);
                    }
                }
                else
                {
                    // Non-seed jobs show each variety as a plain label with no Tag, so these rows
                    // carry no record for edit commands.
                    IsSeedWorkOrder = false;
                    var temp = new CRCell_LabelAndValue();
                    temp.Label = CropPlantingVarietyDB_Manager.CropAndVarietyString(cropplantingvariety);
                    CropCells.Add(temp);
                }
            }
            // The window type is read from the aggregate, while the button text and the dates are
            // read from the stored record.
            var windowType = FieldWorkOrderDB_Manager.WindowType(_FieldWorkOrderObject.fieldWorkOrder);
            WindowButtonText = FieldWorkOrderDB_Manager.WindowTypeText(_FieldWorkOrderDB);
            if (windowType == WindowTypeEnum.After || windowType == WindowTypeEnum.Range)
            {
                // Dates are stored in UTC and shown in local time. Assigning the property runs
                // StartDateChanged, which converts the value back to UTC and writes it into the
                // aggregate, so every refresh round-trips the date.
                WindowStartDate = _FieldWorkOrderDB.windowStart.ToLocalTime();
                // The constructor sets both flags to false, so a Ready window leaves both pickers
                // hidden and this code only ever turns them on.
                NeedsStartDateControl = true;
            }
            if (windowType == WindowTypeEnum.Before || windowType == WindowTypeEnum.Range)
            {
                WindowEndDate = _FieldWorkOrderDB.windowEnd.ToLocalTime();
                NeedsEndDateControl = true;
            }
            // Goes through the setter, which copies the text into fieldWorkOrder.window.
            WindowDetails = _FieldWorkOrderDB.window;
            if (IsAdd)
            {
                // Only the first refresh of a new job sets the default and copies it into
                // CompleteJobImmediately; later refreshes update only the caption.
                if (completeJobCheckBox == null)
                {
                    completeJobCheckBox = new CRCell_CheckBox();
                    completeJobCheckBox.Text = "Job Is Complete";
                    // The user's device setting decides the default; only the value 1 starts the
                    // box checked.
                    completeJobCheckBox.Checked = Global.navigationState.ClientDeviceUserDB.defaultnewjobstocomplete == 1;
                    _FieldWorkOrderObject.CompleteJobImmediately = completeJobCheckBox.Checked;

                }
                completeJobCheckBox.Text = JobCompletedTitle;
            }

            // "Normal" is shown when the aggregate has no priority record; otherwise the
            // priority's own string is used.
            JobPriorityString = "Normal";
            var temppriority = _FieldWorkOrderObject.fieldWorkOrderPriority;
            if (temppriority != null)
            {
                JobPriorityString = FieldWorkOrderPriorityDB_Manager.PriorityString(temppriority);
            }

            var temp4 = new CRCell_SingleLabelButton();
            temp4.label = JobPriorityString;
            temp4.ShowAccessory = true;
            // approval values are only shown to consultant users
            if (IsConsultant)
            {
                //Farmer approved value
                ApprovedByFarmer = _FieldWorkOrderObject.fieldWorkOrder.approvedByFarmer ? "Yes" : "No";
                //Consultant approved value
                ApprovedByConsultant = _FieldWorkOrderObject.fieldWorkOrder.approvedByConsultant;
            }
            // The unit string is also used for the heading. The first character is upper-cased, so
            // "acres" becomes "Acres", which means acresUnit must hold at least one character.
            FieldUnits = _FieldDB.acresUnit;
            var first = char.ToUpper(_FieldDB.acresUnit[0]) + _FieldDB.acresUnit.Substring(1);
            AcresHeading = string.Format("{0} To Be {1}", first, OperationType);

            var temp5 = new CRCell_TextBoxAndLabel();
            temp5.Label = " of " + _CropPlantingDB.acres.ToString() + " " + _FieldDB.acresUnit;
            // The crop planting's total acres, shown beside the entry as the upper figure for this
            // job.
            TotalNumberOfAcres = _CropPlantingDB.acres;

            // Formatted with "0.#", so 40.46 shows as "40.5". The setter parses that text back
            // into fieldWorkOrder.acres, so a refresh leaves the aggregate holding the one-decimal
            // value.
            NumberOfAcres = _FieldWorkOrderDB.acres.ToString("0.#", CultureInfo.InvariantCulture);
            temp5.TextBoxType = CRCell_TextBoxType.Decimal;


            // Alternates row colours: the first row gets color1, the second color2, the third
            // color1 again. It is reset to false before each list.
            bool anotherone = false;
            if (_FieldWorkOrderDB.isSeedWorkOrder || _FieldWorkOrderDB.isFertilizerWorkOrder)
            {
                // The same fertilizer list serves both job types; only the header text tells a
                // seed job's placed-with-seed fertilizer apart.
                FertilizerHeader = _FieldWorkOrderDB.isSeedWorkOrder ? "Fertilizer (with Seed)" : "Fertilizer";
                anotherone = false;
                var fieldworkorderfertilizerlist = _FieldWorkOrderObject.fieldWorkOrderFertilizerList;
                if (fieldworkorderfertilizerlist.Count > 0)
                {
                    foreach (var fieldworkorderfertilizer in fieldworkorderfertilizerlist)
                    {
                        var temp = new CRCell_SingleLabelEditDeleteButton();
                        var fertilizerDB = FieldWorkOrderFertilizerDB_Manager.Fertilizer(fieldworkorderfertilizer);
                        // A fertilizer entry whose fertilizer record cannot be resolved still gets
                        // a row, labelled "<Fertilizer>", so it can still be edited or deleted.
                        if (fertilizerDB != null)
                            temp.label = fertilizerDB.fertilizerName + Environment.NewLine + fieldworkorderfertilizer.rate + " " + fieldworkorderfertilizer.rateUnit;
                        else
                            temp.label = "<Fertilizer>";
                        // The Tag carries the child record, which the edit and delete fertilizer
                        // commands receive as their parameter.
                        temp.Tag = fieldworkorderfertilizer;
                        temp.BGColor = anotherone ? CRCell_Color.color2 : CRCell_Color.color1;
                        temp.button1Text = "Edit";
                        temp.button2Text = "Delete";
                        FertilizerCells.Add(temp);
                        anotherone = !anotherone;
                    }
                }

                // Blends are listed after the fertilizers and follow the same label, colour and
                // button rules, with "<Blend>" shown when the blend record cannot be resolved.
                var temph = new CRCell_SectionHeader();
                temph.title = "Fertilizer (Blend)";
                _cells.Add(temph);
                anotherone = false;
                var fieldworkorderblendlist = _FieldWorkOrderObject.fieldWorkOrderBlendList;
                if (fieldworkorderblendlist.Count > 0)
                {
                    foreach (var fieldworkorderblend in fieldworkorderblendlist)
                    {
                        var temp = new CRCell_SingleLabelEditDeleteButton();
                        var blendDB = FieldWorkOrderBlendDB_Manager.Blend(fieldworkorderblend);
                        if (blendDB != null)
                            temp.label = blendDB.description + Environment.NewLine + fieldworkorderblend.rate + " " + fieldworkorderblend.rateUnit;
                        else
                            temp.label = "<Blend>";
                        temp.Tag = fieldworkorderblend;
                        temp.BGColor = anotherone ? CRCell_Color.color2 : CRCell_Color.color1;
                        temp.button1Text = "Edit";
                        temp.button2Text = "Delete";
                        BlendCells.Add(temp);
                        anotherone = !anotherone;
                    }
                }
            }

            if (_FieldWorkOrderDB.isSprayWorkOrder)
            {
                anotherone = false;
                var fieldworkorderproductlist = _FieldWorkOrderObject.fieldWorkOrderProductList;
                if (fieldworkorderproductlist.Count > 0)
                {
                    foreach (var fieldworkorderproduct in fieldworkorderproductlist)
                    {
                        var temp = new CRCell_SingleLabelEditDeleteButton();
                        // The label has up to four lines: the product name and rate, then the
                        // total only when it is not zero, then the notes and the hours rainfast
                        // only when they are not empty strings.
                        temp.label = fieldworkorderproduct.herbicide + Environment.NewLine + fieldworkorderproduct.rate.ToString() + " " + fieldworkorderproduct.rateType;
                        if (fieldworkorderproduct.totalQuantityOfProduct != 0)
                            temp.label += Environment.NewLine + "Total: " + fieldworkorderproduct.totalQuantityOfProduct.ToString("0.##", CultureInfo.InvariantCulture) + " " + fieldworkorderproduct.totalQuantityUnit;
                        if (fieldworkorderproduct.notes != "")
                        {
                            temp.label += Environment.NewLine;
                            temp.label += fieldworkorderproduct.notes;
                        }
                        if (fieldworkorderproduct.hoursRainfast != "")
                        {
                            temp.label += Environment.NewLine;
                            temp.label += "Hours Rainfast:" + fieldworkorderproduct.hoursRainfast;
                        }
                        temp.Tag = fieldworkorderproduct;
                        temp.BGColor = anotherone ? CRCell_Color.color2 : CRCell_Color.color1;
                        temp.button1Text = "Edit";
                        temp.button2Text = "Delete";
                        ProductCells.Add(temp);
                        anotherone = !anotherone;
                    }
                }
            }

            // Field work jobs keep a single field work entry; only the first entry's type is
            // shown, through the setter, which writes it back to that same entry.
            if (_FieldWorkOrderDB.isFieldWorkWorkOrder)
            {
                anotherone = false;
                var fieldWorkOrderFieldWorkList = _FieldWorkOrderObject.fieldWorkOrderFieldWorkList;
                if (fieldWorkOrderFieldWorkList.Count > 0)
                {
                    var temp = fieldWorkOrderFieldWorkList[0];
                    FieldWorkType = temp.fieldWorkType;
                }
            }

            // Harvest jobs likewise use only the first harvest entry; the HarvestType setter
            // writes the value back through HarvestTypeTextChanged.
            if (_FieldWorkOrderDB.isHarvestWorkOrder)
            {
                anotherone = false;
                var fieldWorkOrderHarvestList = _FieldWorkOrderObject.fieldWorkOrderHarvestList;
                if (fieldWorkOrderHarvestList.Count > 0)
                {
                    var temp = fieldWorkOrderHarvestList[0];
                    HarvestType = temp.harvestOperationType;
                }
            }
            // Assigned last, through the setter, which copies the value back into
            // fieldWorkOrder.notes.
            Notes = _FieldWorkOrderObject.fieldWorkOrder.notes;
        }

        /// <summary>
        /// A new Command is created each time the property is read. The picker's choice sets both
        /// the record's window bounds and the bound dates, and it shows or hides the date pickers.
        /// </summary>
        public ICommand WindowPressed => new Command(async () =>
        {
            var windowLabels = new List<String>();
            windowLabels.Add("Ready");
            windowLabels.Add("Before End Date");
            windowLabels.Add("After Start Date");
            windowLabels.Add("Date Range");

            await navigationState.navigationCoordinator.DisplayPickerScreen(windowLabels, "Select Window Type", false, (key, value) =>
            {
                // The button shows the chosen label at once; the stored window type follows from
                // the start and end values set below.
                WindowButtonText = value;

                // "Ready" means no bounds: MinValue for the start and MaxValue for the end, with
                // neither picker shown.
                if (value == "Ready")
                {
                    _FieldWorkOrderObject.fieldWorkOrder.windowStart = DateTime.MinValue;
                    _FieldWorkOrderObject.fieldWorkOrder.windowEnd = DateTime.MaxValue;
                    // These assignments also run StartDateChanged and EndDateChanged, which write
                    // the values into the record again after converting them to UTC, replacing the
                    // direct assignments above.
                    WindowStartDate = DateTime.MinValue;
                    WindowEndDate = DateTime.MaxValue;
                    NeedsStartDateControl = false;
                    NeedsEndDateControl = false;
                }
                else if (value == "Before End Date")
                {
                    // Only the end date is open to the user; it starts at the current UTC time.
                    _FieldWorkOrderObject.fieldWorkOrder.windowStart = DateTime.MinValue;
                    _FieldWorkOrderObject.fieldWorkOrder.windowEnd = DateTime.UtcNow;
                    WindowStartDate = DateTime.MinValue;
                    WindowEndDate = DateTime.UtcNow;
                    NeedsStartDateControl = false;
                    NeedsEndDateControl = true;
                }
                else if (value == "After Start Date")
                {
                    // Only the start date is open to the user; the end stays at MaxValue.
                    _FieldWorkOrderObject.fieldWorkOrder.windowStart = DateTime.UtcNow;
                    _FieldWorkOrderObject.fieldWorkOrder.windowEnd = DateTime.MaxValue;
                    WindowStartDate = DateTime.UtcNow;
                    WindowEndDate = DateTime.MaxValue;
                    NeedsStartDateControl = true;
                    NeedsEndDateControl = false;
                }
                else // Range
                {
                    // Any other choice is treated as a date range; both bounds start at the
                    // current UTC time and both pickers are shown.
                    _FieldWorkOrderObject.fieldWorkOrder.windowStart = DateTime.UtcNow;
                    _FieldWorkOrderObject.fieldWorkOrder.windowEnd = DateTime.UtcNow;
                    WindowStartDate = DateTime.UtcNow;
                    WindowEndDate = DateTime.UtcNow;
                    NeedsStartDateControl = true;
                    NeedsEndDateControl = true;
                }
            });
        });

        /// <summary>
        /// Called by the WindowStartDate setter. The null checks let the constructor set a default
        /// date before the aggregate is loaded.
        /// </summary>
        private void StartDateChanged(DateTime newvalue)
        {
            if (_FieldWorkOrderObject != null && _FieldWorkOrderObject.fieldWorkOrder != null)
            {
                _FieldWorkOrderObject.fieldWorkOrder.windowStart = newvalue.ToUniversalTime();
            }
        }
        /// <summary>
        /// Called by the WindowEndDate setter, with the same null checks and UTC conversion as
        /// StartDateChanged.
        /// </summary>
        private void EndDateChanged(DateTime newvalue)
        {
            if (_FieldWorkOrderObject != null && _FieldWorkOrderObject.fieldWorkOrder != null)
            {
                _FieldWorkOrderObject.fieldWorkOrder.windowEnd = newvalue.ToUniversalTime();
            }
        }
        /// <summary>
        /// Navigates back at once with no prompt, even when ChangesExist would report unsaved
        /// edits.
        /// </summary>
        public ICommand CancelButtonPressed => new Command(() =>
        {
            navigationState.navigationCoordinator.Back();
        });
        public ICommand DeleteButtonPressed => new Command(async () =>
        {
            // The action runs only for "Yes"; "No" has no callback.
            await navigationState.navigationCoordinator.DisplayMessage("Confirm delete?", "Are you sure you want to completely delete this job forever?", "Yes", "No", async () =>
            {
                // The message goes out before Delete, while the order's ID can still be read from
                // the aggregate.
                Xamarin.Forms.MessagingCenter.Send<ViewModel_Base, string>(this, "WorkOrderWasDeleted", _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID);
                FieldWorkOrderObject_Manager.Delete(_FieldWorkOrderObject);
                // Pops this page after removing one more page.
                await navigationState.navigationCoordinator.RemoveXPagesAndPop(1);
            }, null);
        });
        /// <summary>
        /// Saves first, then tells listeners whether a job was added or changed, then marks it
        /// complete if requested, and finally navigates back.
        /// </summary>
        public ICommand AcceptButtonPressed => new Command(() =>
        {
            FieldWorkOrderObject_Manager.Save(_FieldWorkOrderObject);
            if (isAdd)
            {
                Xamarin.Forms.MessagingCenter.Send<ViewModel_Base>(this, "WorkOrderWasAdded");
            }
            else
            {
                Xamarin.Forms.MessagingCenter.Send<ViewModel_Base, string>(this, "WorkOrderWasChanged", _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID);
            }
            // The flag is cleared before SetCompletedAsRecommended runs, so the completion step is
            // not applied a second time for the same aggregate.
            if (_FieldWorkOrderObject.CompleteJobImmediately)
            {
                _FieldWorkOrderObject.CompleteJobImmediately = false;
                FieldWorkOrderDB_Manager.SetCompletedAsRecommended(_FieldWorkOrderObject.fieldWorkOrder, navigationState.theFarmContact);
            }
            navigationState.navigationCoordinator.Back();
        });

        private void NotesTextChanged(String text)
        {
            _FieldWorkOrderObject.fieldWorkOrder.notes = text;
        }
        private void WindowDetailsTextChanged(String text)
        {
            _FieldWorkOrderObject.fieldWorkOrder.window = text;
        }
        /// <summary>
        /// Uses the invariant culture, so "12.5" sets 12.5 acres. Text that fails to parse, such as
        /// an empty box or "abc", leaves the stored acres unchanged.
        /// </summary>
        private void AcresTextChanged(String text)
        {
            if (double.TryParse(text, NumberStyles.Any, CultureInfo.InvariantCulture, out var acresChanged))
            {
                _FieldWorkOrderObject.fieldWorkOrder.acres = acresChanged;
            }
        }
        /// <summary>
        /// Goes home at once when ChangesExist reports nothing; otherwise it asks, and the method
        /// returns without waiting for the answer.
        /// </summary>
        public void HomeButtonPressed()
        {
            if (FieldWorkOrderObject_Manager.ChangesExist(_FieldWorkOrderObject))
            {
                // The callbacks follow the button order: "Don't Go Home" has none and stays on the
                // page, while "Go Home" navigates home without saving.
                navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving?", "Don't Go Home", "Go Home", null, () =>
                {
                    navigationState.navigationCoordinator.Home();
                });
                return;
            }
            navigationState.navigationCoordinator.Home();
        }
        /// <summary>
        /// Returning true lets back navigation go ahead when there are no unsaved changes.
        /// </summary>
        public override bool OnBackButtonPressed()
        {
            if (FieldWorkOrderObject_Manager.ChangesExist(_FieldWorkOrderObject))
            {
                bool returnValue = false;
                // The confirmation is started on a separate task and not awaited; the method
                // returns returnValue straight away.
                Task.Run(async () =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back",null, () =>
                    {
                        returnValue = true;
                    } );
                });
                return returnValue;
            }
            return true;
        }

        /// <summary>
        /// CommandHandlerIsRunning is set before the picker opens and cleared after the call
        /// returns, so a second tap meanwhile is ignored.
        /// </summary>
        public ICommand PickJobPriorityPressed => new Command(async () =>
        {
            if (CommandHandlerIsRunning) return;
            CommandHandlerIsRunning = true;

            var priorities = new List<String>();
            priorities.Add("Very High");
            priorities.Add("High");
            priorities.Add("Normal");
            priorities.Add("Low");
            priorities.Add("Very Low");

            await navigationState.navigationCoordinator.DisplayPickerScreen(priorities, "Priority", false, (key, value) =>
            {
                // Writes the chosen label into the priority record and updates the displayed
                // string; "Normal" is one of the five fixed labels.
                FieldWorkOrderPriorityDB_Manager.SetPriorityString(_FieldWorkOrderObject.fieldWorkOrderPriority, value);
                JobPriorityString = value;
            });

            CommandHandlerIsRunning = false;
        });

        /// <summary>
        /// The new fertilizer record gets the work order's ID at once. It joins the list only when
        /// the detail screen calls NewFertilizerAdded.
        /// </summary>
        public ICommand AddFertilizerButtonPressed => new Command(() =>
        {
            var fieldWorkOrderFertilizerDB = new FieldWorkOrderFertilizerDB();
            fieldWorkOrderFertilizerDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
            navigationState.navigationCoordinator.DisplayFieldWorkOrderFertilizerScreen(fieldWorkOrderFertilizerDB, NewFertilizerAdded);
        });
        /// <summary>
        /// Adds the record to the aggregate (it is persisted with the next Save) and rebuilds the
        /// cells so the new row appears.
        /// </summary>
        private void NewFertilizerAdded(FieldWorkOrderFertilizerDB fieldWorkOrderFertilizerDB)
        {
            _FieldWorkOrderObject.fieldWorkOrderFertilizerList.Add(fieldWorkOrderFertilizerDB);
            RecreateCells();
        }
        /// <summary>
        /// Opens the fertilizer screen on the record taken from the cell's Tag; no callback is
        /// passed, so the cells are not rebuilt afterwards.
        /// </summary>
        public ICommand EditFertilizerButtonPressed => new Command<object>(async (Tag) =>
        {
            if (Tag is FieldWorkOrderFertilizerDB)
                await navigationState.navigationCoordinator.DisplayFieldWorkOrderFertilizerScreen(Tag as FieldWorkOrderFertilizerDB, null);
        });
        /// <summary>
        /// Removes the fertilizer through the manager and rebuilds the cells only when the user
        /// confirms with "Yes".
        /// </summary>
        public ICommand DeleteFertilizerButtonPressed => new Command<object>(async (Tag) =>
        {
            await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this fertilizer?", "Yes", "No", () =>
            {
                FieldWorkOrderObject_Manager.RemoveFertilizer(_FieldWorkOrderObject, Tag as FieldWorkOrderFertilizerDB);
                RecreateCells();
            }, null);
        });

        /// <summary>
        /// Same flow as adding a fertilizer: the record gets the work order's ID and is added to
        /// the blend list by NewBlendAdded.
        /// </summary>
        public ICommand AddBlendButtonPressed => new Command(async () =>
        {
            var fieldWorkOrderBlendDB = new FieldWorkOrderBlendDB();
            fieldWorkOrderBlendDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
            await navigationState.navigationCoordinator.DisplayFieldWorkOrderBlendScreen(fieldWorkOrderBlendDB, NewBlendAdded);
        });
        private void NewBlendAdded(FieldWorkOrderBlendDB fieldWorkOrderBlendDB)
        {
            _FieldWorkOrderObject.fieldWorkOrderBlendList.Add(fieldWorkOrderBlendDB);
            RecreateCells();
        }
        /// <summary>
        /// Like the fertilizer edit, this opens the blend screen with no callback, so the cells are
        /// not rebuilt afterwards.
        /// </summary>
        public ICommand EditBlendButtonPressed => new Command<object>(async (Tag) =>
        {
            if (Tag is FieldWorkOrderBlendDB)
                await navigationState.navigationCoordinator.DisplayFieldWorkOrderBlendScreen(Tag as FieldWorkOrderBlendDB, null);
        });
        /// <summary>
        /// Confirms, then removes the blend through the manager and rebuilds the cells.
        /// </summary>
        public ICommand DeleteBlendButtonPressed => new Command<object>(async (Tag) =>
        {
            await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this blend?", "Yes", "No", () =>
            {
                FieldWorkOrderObject_Manager.RemoveBlend(_FieldWorkOrderObject, Tag as FieldWorkOrderBlendDB);
                RecreateCells();
            }, null);
        });

        /// <summary>
        /// The product screen gets the work order's acres, presumably for working out product
        /// totals; the record joins the list through NewProductAdded.
        /// </summary>
        public ICommand AddProductButtonPressed => new Command(async () =>
        {
            var fieldWorkOrderProductDB = new FieldWorkOrderProductDB();
            fieldWorkOrderProductDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
            await navigationState.navigationCoordinator.DisplayFieldWorkOrderProductScreen(fieldWorkOrderProductDB, NewProductAdded, true, _FieldWorkOrderObject.fieldWorkOrder.acres);
        });
        private void NewProductAdded(FieldWorkOrderProductDB fieldWorkOrderProductDB)
        {
            _FieldWorkOrderObject.fieldWorkOrderProductList.Add(fieldWorkOrderProductDB);
            RecreateCells();
        }
        /// <summary>
        /// Edits the record in place; ProductEdited only rebuilds the cells so the changed label
        /// shows.
        /// </summary>
        public ICommand EditProductButtonPressed => new Command<object>(async (Tag) =>
        {
            if (Tag is FieldWorkOrderProductDB fieldworkOrderProduct)
                await navigationState.navigationCoordinator.DisplayFieldWorkOrderProductScreen(fieldworkOrderProduct, ProductEdited, true, _FieldWorkOrderObject.fieldWorkOrder.acres);
        });
        private void ProductEdited(FieldWorkOrderProductDB fieldWorkOrderProductDB)
        {
            RecreateCells();
        }
        /// <summary>
        /// Builds the list of distinct crops grown on this planting and the user's company, then
        /// opens the mix picker; a chosen mix comes back through NewMixAdded.
        /// </summary>
        public ICommand AddMixButtonPressed => new Command(async () =>
        {
            var theCropList = new List<CropDB>();

            // Varieties whose variety or crop record cannot be resolved are skipped, and crops are
            // deduplicated by cropID, so two varieties of one crop give a single entry.
            foreach (var cropplantingvariety in _FieldWorkOrderObject.cropPlantingVarietyList)
            {
                var cropvarietyDB = CropPlantingVarietyDB_Manager.CropVarietyDb(cropplantingvariety);
                if(cropvarietyDB!=null)
                {
                    var cropDB = CropVarietyDB_Manager.Crop(cropvarietyDB);
                    if( cropDB!=null )
                    {
                        if(!theCropList.Any(t=>t.cropID == cropDB.cropID))
                        {
                            theCropList.Add(cropDB); 
                        }
                    }
                }
            }
            // The company is found through the current farm contact's companyID.
            var TheContactDB = FarmContactDB_Manager.ContactDB(navigationState.theFarmContact);
            var TheCompanyDB = CompanyDB_Manager.getCompany(Global.navigationState.userDatabase, TheContactDB.companyID);

            await navigationState.navigationCoordinator.DisplayFieldWorkOrder_SelectMix_Screen(theCropList, TheCompanyDB, NewMixAdded);


        });
        /// <summary>
        /// Copies each product in the chosen mix into a new product record for this order and
        /// appends it to the product list.
        /// </summary>
        private void NewMixAdded(ProductMixDB productMixDB)
        {
            var theMixes = ProductMixDB_Manager.ProductMixProducts(productMixDB);

            foreach (var mix in theMixes)
            {
                // copy from productmixproduct to fieldworkorderproductdb
                var fieldWorkOrderProductDB = new FieldWorkOrderProductDB();
                fieldWorkOrderProductDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;

                fieldWorkOrderProductDB.herbicide = mix.herbicide;
                fieldWorkOrderProductDB.herbicideID = mix.herbicideID;
                fieldWorkOrderProductDB.rate = mix.rate;
                fieldWorkOrderProductDB.rateType = mix.rateType;
                fieldWorkOrderProductDB.notes = mix.notes;
                fieldWorkOrderProductDB.hoursRainfast = mix.hoursRainfast;
                fieldWorkOrderProductDB.herbicideGroup = mix.herbicideGroup;
                // Totals are worked out from the crop planting's acres, while the add and edit
                // product screens are given the work order's acres.
                RateTotal lhRateTotal = Spraying_Helper.GetTotalProduct(fieldWorkOrderProductDB.rate, fieldWorkOrderProductDB.rateType, _FieldWorkOrderObject.cropPlanting.acres);
                fieldWorkOrderProductDB.totalQuantityOfProduct = lhRateTotal.TotalQuantityOfProduct;
                fieldWorkOrderProductDB.totalQuantityUnit = lhRateTotal.TotalQuantityUnit;
                _FieldWorkOrderObject.fieldWorkOrderProductList.Add(fieldWorkOrderProductDB);
                // Runs inside the loop, so a mix of three products rebuilds the cells three times.
                RecreateCells();
            }
        }
        public ICommand DeleteProductButtonPressed => new Command<object>(async (Tag) =>
        {
            await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this product?", "Yes", "No", () =>
            {
                FieldWorkOrderObject_Manager.RemoveProduct(_FieldWorkOrderObject, Tag as FieldWorkOrderProductDB);
                RecreateCells();
            }, null);
        });

        /// <summary>
        /// Keeps exactly one field work entry in use: it creates and attaches the first one if the
        /// list is empty, otherwise it updates entry zero. The sender is not used.
        /// </summary>
        private void FieldWorkTypeTextChanged(CRCell_TextBox sender, String text)
        {
            FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB;
            if (_FieldWorkOrderObject.fieldWorkOrderFieldWorkList.Count == 0)
            {
                fieldWorkOrderFieldWorkDB = new FieldWorkOrderFieldWorkDB();
                fieldWorkOrderFieldWorkDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
                _FieldWorkOrderObject.fieldWorkOrderFieldWorkList.Add(fieldWorkOrderFieldWorkDB);
            }
            else
            {
                fieldWorkOrderFieldWorkDB = _FieldWorkOrderObject.fieldWorkOrderFieldWorkList[0];
            }
            fieldWorkOrderFieldWorkDB.fieldWorkType = text;
        }

        /// <summary>
        /// Lists the description of each field work type in a picker and stores the chosen one.
        /// </summary>
        public ICommand SelectFieldWorkTypeButtonPressed => new Command(async () =>
        {
            var fieldWorkTypes = FieldWorkTypeDB_Manager.getFieldWorkTypes();
            var theStrings = new List<String>();
            foreach (var t in fieldWorkTypes)
            {
                theStrings.Add(t.description);
            }
            await navigationState.navigationCoordinator.DisplayPickerScreen(theStrings, "Select Field Work Type", false, (key, value) =>
            {
                // The setter has already created or updated the first entry, so the block below
                // finds that entry and sets the same type again before the cells are rebuilt.
                FieldWorkType = value;
                FieldWorkOrderFieldWorkDB fieldWorkOrderFieldWorkDB;
                if (_FieldWorkOrderObject.fieldWorkOrderFieldWorkList.Count == 0)
                {
                    fieldWorkOrderFieldWorkDB = new FieldWorkOrderFieldWorkDB();
                    fieldWorkOrderFieldWorkDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
                    _FieldWorkOrderObject.fieldWorkOrderFieldWorkList.Add(fieldWorkOrderFieldWorkDB);
                }
                else
                {
                    fieldWorkOrderFieldWorkDB = _FieldWorkOrderObject.fieldWorkOrderFieldWorkList[0];
                }
                fieldWorkOrderFieldWorkDB.fieldWorkType = value;
                RecreateCells();
            });
        });
        /// <summary>
        /// Called by the HarvestType setter. Like the field work handler, it keeps a single harvest
        /// entry, creating the first one when the list is empty.
        /// </summary>
        private void HarvestTypeTextChanged(String text)
        {
            FieldWorkOrderHarvestDB fieldWorkOrderHarvestDB;
            if (_FieldWorkOrderObject.fieldWorkOrderHarvestList.Count == 0)
            {
                fieldWorkOrderHarvestDB = new FieldWorkOrderHarvestDB();
                fieldWorkOrderHarvestDB.fieldWorkOrderID = _FieldWorkOrderObject.fieldWorkOrder.fieldWorkOrderID;
                _FieldWorkOrderObject.fieldWorkOrderHarvestList.Add(fieldWorkOrderHarvestDB);
            }
            else
            {
                fieldWorkOrderHarvestDB = _FieldWorkOrderObject.fieldWorkOrderHarvestList[0];
            }
            fieldWorkOrderHarvestDB.harvestOperationType = text;
        }


        /// <summary>
        /// Seed rate cells carry their FieldWorkOrderSeedRateDB in the Tag; the callback rebuilds
        /// the cells so the edited rate shows in the label.
        /// </summary>
        public ICommand EditFieldWorkOrderSeedRateButtonPressed => new Command<object>(async (Tag) =>
        {
            if (Tag is FieldWorkOrderSeedRateDB)
                await navigationState.navigationCoordinator.DisplayFieldWorkOrderSeedRateScreen(Tag as FieldWorkOrderSeedRateDB, (fieldWorkOrderSeedRateDB) =>
                {
                    RecreateCells();
                });
        });

        /// <summary>
        /// Copies the check box state into CompleteJobImmediately, which AcceptButtonPressed reads
        /// after saving; it does nothing until the check box has been created.
        /// </summary>
        private void JobIsCompleteCheckBoxChanged(Object Tag)
        {
            if (completeJobCheckBox != null)
            {
                _FieldWorkOrderObject.CompleteJobImmediately = completeJobCheckBox.Checked;
            }
        }
        /// <summary>
        /// Called by the ApprovedByConsultant setter so the flag is saved with the work order.
        /// </summary>
        private void onApprovedChanged(bool value)
        {
            _FieldWorkOrderObject.fieldWorkOrder.approvedByConsultant = value;
        }

    }
}
