/*
 * Shows and edits one field operation that belongs to a field work order. The constructor gets a
 * FieldOperationObject from FieldOperation_Args, either by loading it from a FieldOperationDB or
 * by taking a ready object, then calls RefreshData, which rebuilds every cell list and bound value
 * in RecreateCells. Setters for acres, notes, dates, harvest type and field work type write each
 * edit straight back into that shared object, so it holds all unsaved state. Add, edit and delete
 * commands open sub-screens or confirmations through the navigation coordinator, and each callback
 * calls RecreateCells so the lists show the change. Accept saves through
 * FieldOperationObject_Manager; cancel, back and home leave the screen without saving, and back
 * and home first ask for confirmation when ChangesExist reports edits.
 */
using System.Windows.Input;
using System.Collections.Generic;
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using Xamarin.Forms;
using System.Linq;

namespace BelroVan
{
    /// <summary>
    /// Binds the operation editor screen to one FieldOperationObject; per-type flags choose which
    /// sections the screen shows for seed, fertilizer, spray, field work or harvest.
    /// </summary>
    public class FieldOperation_ViewModel: ViewModel_Base
	{
        /// <summary>
        /// The in-memory operation being edited, with its work order, operation record and child
        /// lists. It is set once in the constructor, and every setter and command below changes it
        /// in place.
        /// </summary>
        private FieldOperationObject _FieldOperationObject;
        /// <summary>
        /// Cached from _FieldOperationObject at construction; RecreateCells reads the work order
        /// type and acres from here.
        /// </summary>
        private FieldWorkOrderDB fieldWorkOrderDB;
        /// <summary>
        /// Cached operation record, the same instance as _FieldOperationObject.fieldOperation, so
        /// writes made through either are seen by both.
        /// </summary>
        private FieldOperationDB fieldOperationDB;

        private FarmDB farm;

        private FieldOperation_Args args;

        private FieldDB _fieldDB;
        /// <summary>
        /// Field of the work order, looked up again on every RecreateCells run.
        /// </summary>
        public FieldDB fieldDB {
            get { return _fieldDB; }
            set {
                _fieldDB = value;
                OnPropertyChanged("fieldDB");
            }
        }

        private string _operationType;
        public string OperationType
        {
            get { return _operationType; }
            set
            {
                _operationType = value;
                OnPropertyChanged("OperationType");
            }
        }

        private string _acresHeadingCellTitle;
        public string AcresHeadingCellTitle
        {
            get { return _acresHeadingCellTitle; }
            set
            {
                _acresHeadingCellTitle = value;
                OnPropertyChanged("AcresHeadingCellTitle");
            }
        }

        private string _cropHeadingTitle;
        public string CropHeadingTitle
        {
            get { return _cropHeadingTitle; }
            set
            {
                _cropHeadingTitle = value;
                OnPropertyChanged("CropHeadingTitle");
            }
        }

        /// <summary>
        /// Setting this calls AcresChanged before notifying, so the operation record's acres always
        /// matches what the screen shows.
        /// </summary>
        private double _acresValue = 0.0;
        public double AcresValue
        {
            get { return _acresValue; }
            set
            {
                _acresValue = value;
                AcresChanged(value);
                OnPropertyChanged("AcresValue");
            }
        }

        /// <summary>
        /// The setter copies the text into the operation record's notes through NotesTextChanged.
        /// </summary>
        private string _notes;
        public string Notes
        {
            get { return _notes; }
            set
            {
                _notes = value;
                NotesTextChanged(value);
                OnPropertyChanged("Notes");
            }
        }

        private string _createdByCellValue;
        /// <summary>
        /// Unlike the other properties, this setter raises no change notification; the value is
        /// filled in by RecreateCells.
        /// </summary>
        public string CreatedByCellValue
        {
            get { return _createdByCellValue; }
            set
            {
                _createdByCellValue = value;
            }
        }

        /// <summary>
        /// Held in local time for display. The setter stores it back as UTC, so RecreateCells'
        /// ToLocalTime value makes the round trip local to UTC without changing the instant.
        /// </summary>
        private DateTime _dateFrom;
        public DateTime DateFrom
        {
            get { return _dateFrom; }
            set
            {
                _dateFrom = value;
                DateFromChanged(value);
                OnPropertyChanged("DateFrom");
            }
        }

        /// <summary>
        /// Same local-for-display, UTC-for-storage rule as DateFrom, applied to the end time stamp.
        /// </summary>
        private DateTime _dateTo;
        public DateTime DateTo
        {
            get { return _dateTo; }
            set
            {
                _dateTo = value;
                DateToChanged(value);
                OnPropertyChanged("DateTo");
            }
        }

        /// <summary>
        /// Suffix shown after the acres value; a work order of 160 acres gives " of 160 acres".
        /// </summary>
        private string _acresOfString;
        public string AcresOfString
        {
            get { return _acresOfString; }
            set
            {
                _acresOfString = value;
                OnPropertyChanged("AcresOfString");
            }
        }


        private string _fertilizerHeaderTitle;
        public string FertilizerHeaderTitle
        {
            get { return _fertilizerHeaderTitle; }
            set
            {
                _fertilizerHeaderTitle = value;
                OnPropertyChanged("FertilizerHeaderTitle");
            }
        }



        /// <summary>
        /// One cell per crop planting variety. For seed work orders only varieties that have a seed
        /// rate record get a cell.
        /// </summary>
        private ObservableCollection<CRCell> cropVarietyCells;
        public ObservableCollection<CRCell> CropVarietyCells
        {
            get { return cropVarietyCells; }
            set
            {
                cropVarietyCells = value;
                OnPropertyChanged("CropVarietyCells");
            }
        }


        /// <summary>
        /// Blend rows are kept in their own collection, apart from the inherited _cells list that
        /// holds fertilizer, product and yield rows.
        /// </summary>
        private ObservableCollection<CRCell> blendCells;
        public ObservableCollection<CRCell> BlendCells
        {
            get { return blendCells; }
            set
            {
                blendCells = value;
                OnPropertyChanged("BlendCells");
            }
        }

        /// <summary>
        /// These section flags are cleared only in the constructor; RecreateCells only ever sets
        /// them to true.
        /// </summary>
        private bool _isSeedOrFertilizerOperation;
        public bool IsSeedOrFertilizerOperation
        {
            get { return _isSeedOrFertilizerOperation; }
            set
            {
                _isSeedOrFertilizerOperation = value;
                OnPropertyChanged("IsSeedOrFertilizerOperation");
            }
        }

        private bool _isHarvestOperation;
        public bool IsHarvestOperation
        {
            get { return _isHarvestOperation; }
            set
            {
                _isHarvestOperation = value;
                OnPropertyChanged("IsHarvestOperation");
            }
        }

        private bool _isSprayOperation;
        public bool IsSprayOperation
        {
            get { return _isSprayOperation; }
            set
            {
                _isSprayOperation = value;
                OnPropertyChanged("IsSprayOperation");
            }
        }

        private bool _isFieldWorkOperation;
        public bool IsFieldWorkOperation
        {
            get { return _isFieldWorkOperation; }
            set
            {
                _isFieldWorkOperation = value;
                OnPropertyChanged("IsFieldWorkOperation");
            }
        }

        /// <summary>
        /// The setter copies the value into the first harvest record through
        /// HarvestTypeTextChanged.
        /// </summary>
        private string _harvestType;
        public string HarvestType
        {
            get { return _harvestType; }
            set {
                _harvestType = value;
                HarvestTypeTextChanged(value);
                OnPropertyChanged("HarvestType");
            }
        }


        private string _fieldWorkType;
        /// <summary>
        /// The setter copies the value into the first field work record through
        /// FieldWorkTypeTextChanged.
        /// </summary>
        public string FieldWorkType
        {
            get { return _fieldWorkType; }
            set
            {
                _fieldWorkType = value;
                FieldWorkTypeTextChanged(value);
                OnPropertyChanged("FieldWorkType");
            }
        }



        /// <summary>
        /// Computed on each read from the work order flags, checked in a fixed order with the first
        /// true flag winning. It falls back to "Job" when there is no object or no work order, or
        /// when no flag is set.
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                string retVal = "Job";

                if (_FieldOperationObject != null)
                {
                    if (_FieldOperationObject.fieldWorkOrder != null)
                    {
                        if (_FieldOperationObject.fieldWorkOrder.isSeedWorkOrder)
                        {
                            retVal = "Edit Seed Operation";
                        }
                        else if (_FieldOperationObject.fieldWorkOrder.isFertilizerWorkOrder)
                        {
                            retVal = "Edit Fertilize Operation";
                        }
                        else if (_FieldOperationObject.fieldWorkOrder.isSprayWorkOrder)
                        {
                            retVal = "Edit Spray Operation";
                        }
                        else if (_FieldOperationObject.fieldWorkOrder.isVariableRateWorkOrder)
                        {
                            retVal = "Edit VR Operation";
                        }
                        else if (_FieldOperationObject.fieldWorkOrder.isHarvestWorkOrder)
                        {
                            retVal = "Edit Harvest Operation";
                        }
                        else if (_FieldOperationObject.fieldWorkOrder.isWeedObservationWorkOrder)
                        {
                            retVal = "Edit Scouting Operation";
                        }
                        else if (_FieldOperationObject.fieldWorkOrder.isFieldWorkWorkOrder)
                        {
                            retVal = "Edit Fieldwork Operation";
                        }
                    }
                }


                return retVal;
            }
        }

        /// <summary>
        /// Precondition: args must carry a fieldOperationDB or a fieldOperationObject. If both are
        /// null, _FieldOperationObject stays null and the lines that read its work order throw
        /// NullReferenceException.
        /// </summary>
        public FieldOperation_ViewModel(NavigationState navigationState, FieldOperation_Args _args) : base(navigationState)
        {
            args = _args;

            _FieldOperationObject = null;
            // The flags are cleared through their setters, so bound views are told about the
            // reset.
            IsSeedOrFertilizerOperation = false;
            IsHarvestOperation = false;
            IsSprayOperation = false;
            IsFieldWorkOperation = false;
            // Both collections must exist before RefreshData, because RecreateCells clears them
            // before adding rows.
            CropVarietyCells = new ObservableCollection<CRCell>();
            BlendCells = new ObservableCollection<CRCell>();


            // A database record takes precedence over a ready object when both are supplied.
            if (args.fieldOperationDB != null)
            {
                // This local shadows the field of the same name; the field is assigned only after
                // the object is resolved.
                FieldOperationDB fieldOperationDB = args.fieldOperationDB;

                // The manager builds the full object from the record, and isAdd is passed through
                // to it.
                _FieldOperationObject = FieldOperationObject_Manager.LoadFromFieldOperationDB(fieldOperationDB, args.isAdd);
                farm = navigationState.theFarm;
            }
            else if (args.fieldOperationObject != null)
            {
                _FieldOperationObject = args.fieldOperationObject;
            }
            // These cached references point at the same objects the rest of the class edits
            // through _FieldOperationObject.
            fieldWorkOrderDB = _FieldOperationObject.fieldWorkOrder;
            fieldOperationDB = _FieldOperationObject.fieldOperation;


            // Fills cells and bound properties for the first display.
            RefreshData();
        }



        /// <summary>
        /// Rebuilds everything from the current object; nothing is reloaded from storage here.
        /// </summary>
        public override void RefreshData()
        {
            RecreateCells();
        }

        // All of the cell recreation should be performed in this method
        private void RecreateCells()
        {
            _cells.Clear();
            CropVarietyCells.Clear();
            BlendCells.Clear();

            // Stays "???" when there is no work order, or when the order is none of the five types
            // checked below; variable-rate and scouting orders have a screen title but keep this
            // label.
            OperationType = "???";

            if (fieldWorkOrderDB != null)
            {
                // The field and crop planting are found through the work order manager; the crop
                // planting supplies the varieties used for both the crop rows and the harvest
                // yield rows.
                fieldDB = FieldWorkOrderDB_Manager.FieldDB(fieldWorkOrderDB);
                CropPlantingDB cropPlantingDB = FieldWorkOrderDB_Manager.CropPlantingDB(fieldWorkOrderDB);

                if (fieldWorkOrderDB.isSeedWorkOrder)
                {
                    OperationType = "Seeded";
                }
                else if (fieldWorkOrderDB.isFertilizerWorkOrder)
                {
                    OperationType = "Fertilized";
                }
                else if (fieldWorkOrderDB.isSprayWorkOrder)
                {
                    OperationType = "Sprayed";
                }
                else if (fieldWorkOrderDB.isFieldWorkWorkOrder)
                {
                    OperationType = "Worked";
                }
                else if (fieldWorkOrderDB.isHarvestWorkOrder)
                {
                    OperationType = "Harvested";
                }

                // Seed orders show rate details in their crop rows, so the heading names them.
                CropHeadingTitle = _FieldOperationObject.fieldWorkOrder.isSeedWorkOrder ? "Crop,Variety, and Seeding Rate" : "Crop";


                // Read once here and used again by the harvest section further down.
                List<CropPlantingVarietyDB> cropPlantingVarieties = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);

                #region Crop Variety Cells
                foreach (CropPlantingVarietyDB cropplantingvariety in cropPlantingVarieties)
                {

                    // A seed order shows only varieties that have a seed rate. Each row is a
                    // tappable cell whose Tag is the seed rate record that
                    // EditFieldOperationSeedRateButtonPressed receives.
                    if (_FieldOperationObject.fieldWorkOrder.isSeedWorkOrder)
                    {
                        if (_FieldOperationObject.fieldOperationSeedRateList.Any(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID))
                        {
                            FieldOperationSeedRateDB fieldOperationSeedRate = _FieldOperationObject.fieldOperationSeedRateList.FirstOrDefault(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID);
                            CRCell_SingleLabelButton c = new CRCell_SingleLabelButton();

                            c.label = fieldOperationSeedRate.cropVarietyName;

                            // A zero rate shows just the variety name. Otherwise "0.##" with the
                            // invariant culture gives up to two decimals with a dot: 1.5 shows as
                            // "1.5", 2 as "2", 1.234 as "1.23".
                            if (fieldOperationSeedRate.rate != 0)
                            {
                                c.label = c.label + Environment.NewLine + "  " + fieldOperationSeedRate.rate.ToString("0.##", CultureInfo.InvariantCulture) + " " + fieldOperationSeedRate.rateUnit;
                            }
                            c.Tag = fieldOperationSeedRate;
                            c.ShowAccessory = true;
                            c.WrapLabel = true;


                            CropVarietyCells.Add(c);
                        }
                        
                    }
                    else
                    {
                        // Non-seed orders get a plain label row with no Tag and no action.
                        CRCell_LabelAndValue c = new CRCell_LabelAndValue();
                        c.Label = CropPlantingVarietyDB_Manager.CropAndVarietyString(cropplantingvariety);
                        CropVarietyCells.Add(c);
                    }
                }
                #endregion




                // Values are assigned through setters, so each one also writes itself back into
                // the operation record. Times are converted to local here and back to UTC by the
                // date setters.
                CreatedByCellValue = FieldOperationDB_Manager.CreatedBy(fieldOperationDB);
                DateFrom = fieldOperationDB.startTimeStamp.ToLocalTime();
                DateTo = fieldOperationDB.endTimeStamp.ToLocalTime();
                // With a seed order this reads "Acres Seeded".
                AcresHeadingCellTitle = "Acres " + OperationType;
                AcresValue = fieldOperationDB.acres;
                AcresOfString = " of " + fieldWorkOrderDB.acres.ToString() + " acres";


                #region Seed / Fertilizers / Blends / AnhydrousAmmonia
                // Toggled after each row so row backgrounds alternate; it is reset at the start of
                // every section so each list starts on Alt_0.
                bool alternate = false;

                if (fieldWorkOrderDB.isSeedWorkOrder || fieldWorkOrderDB.isFertilizerWorkOrder)
                {
                    IsSeedOrFertilizerOperation = true;
                    // For a seed order the fertilizer is the one applied with the seed, and the
                    // header says so.
                    FertilizerHeaderTitle = fieldWorkOrderDB.isSeedWorkOrder ? "Fertilizer (with Seed)" : "Fertilizer";


                    #region Fertilizers
                    alternate = false;
                    List<FieldOperationFertilizerDB> fieldOperationFertilizers = _FieldOperationObject.fieldOperationFertilizerList;
                    // An empty list adds no rows.
                    if (fieldOperationFertilizers.Count > 0)
                    {

                        foreach (FieldOperationFertilizerDB fieldOperationFertilizer in fieldOperationFertilizers)
                        {
                            CRCell_SingleLabelEditDeleteButton c = new CRCell_SingleLabelEditDeleteButton();

                            // If the fertilizer definition cannot be found, the row shows a
                            // placeholder instead of name and rate.
                            FertilizerDB fertilizerDB = FieldOperationFertilizerDB_Manager.Fertilizer(fieldOperationFertilizer);
                            if (fertilizerDB != null)
                            {
                                c.label = fertilizerDB.fertilizerName + Environment.NewLine + fieldOperationFertilizer.rate.ToString() + " " + fieldOperationFertilizer.rateUnit;
                            }
                            else
                            {
                                c.label = "<Fertilizer>";
                            }
                            // The Tag holds the record itself, so the Edit and Delete commands
                            // receive it as their parameter and change the same object held in the
                            // list.
                            c.Tag = fieldOperationFertilizer;
                            c.button1Text = "Edit";
                            c.button2Text = "Delete";

                            // Fertilizer rows go into the inherited _cells list, while blend rows
                            // go into BlendCells.
                            _cells.Add(c);

                            alternate = !alternate;
                        }
                    }

                    #endregion


                    #region Blends
                    alternate = false;
                    List<FieldOperationBlendDB> fieldOperationBlends = _FieldOperationObject.fieldOperationBlendList;
                    if (fieldOperationBlends.Count > 0)
                    {

                        foreach (FieldOperationBlendDB fieldOperationBlend in fieldOperationBlends)
                        {
                            CRCell_SingleLabelEditDeleteButton c = new CRCell_SingleLabelEditDeleteButton();

                            // If the blend cannot be resolved, the row shows "<Blend>" instead of
                            // description and rate.
                            BlendDB bd = FieldOperationBlendDB_Manager.Blend(fieldOperationBlend);
                            if (bd != null)
                            {
                                c.label = bd.description + Environment.NewLine + fieldOperationBlend.rate.ToString() + " " + fieldOperationBlend.rateUnit;
                            }
                            else
                            {
                                c.label = "<Blend>";
                            }
                            c.Tag = fieldOperationBlend;
                            // Rows alternate Alt_0, Alt_1, Alt_0 and so on, starting again at
                            // Alt_0 for each section.
                            c.BGColor = alternate ? CRCell_Color.Alt_1 : CRCell_Color.Alt_0;
                            c.button1Text = "Edit";
                            c.button2Text = "Delete";

                            BlendCells.Add(c);

                            alternate = !alternate;
                        }
                    }

                    #endregion
                }





                #endregion



                #region Spray
                // Each product row is built from herbicide name and rate, with extra lines for
                // notes and hours rainfast.
                if (fieldWorkOrderDB.isSprayWorkOrder)
                {
                    IsSprayOperation = true;
                    alternate = false;
                    List<FieldOperationProductDB> fieldOperationProducts = _FieldOperationObject.fieldOperationProductList;
                    if (fieldOperationProducts.Count > 0)
                    {
                        foreach (FieldOperationProductDB fieldOperationProduct in fieldOperationProducts)
                        {
                            CRCell_SingleLabelEditDeleteButton c = new CRCell_SingleLabelEditDeleteButton();
                            c.label = fieldOperationProduct.herbicide + Environment.NewLine + fieldOperationProduct.rate.ToString() + " " + fieldOperationProduct.rateType;
                            // Notes and hours rainfast each add a line only when they are not the
                            // empty string.
                            if (fieldOperationProduct.notes != "")
                            {
                                c.label += Environment.NewLine;
                                c.label += fieldOperationProduct.notes;
                            }
                            if (fieldOperationProduct.hoursRainfast != "")
                            {
                                c.label += Environment.NewLine;
                                c.label += "Hours Rainfast:" + fieldOperationProduct.hoursRainfast;
                            }
                            c.Tag = fieldOperationProduct;

                            c.BGColor = alternate ? CRCell_Color.Alt_1 : CRCell_Color.Alt_0;
                            c.button1Text = "Edit";
                            c.button2Text = "Delete";

                            _cells.Add(c);

                            alternate = !alternate;
                        }
                    }
                }
                #endregion


                #region FieldWork
                // Only the first field work record is read; its type feeds the FieldWorkType
                // property.
                if (fieldWorkOrderDB.isFieldWorkWorkOrder)
                {
                    IsFieldWorkOperation = true;
                    alternate = false;
                    List<FieldOperationFieldWorkDB> fieldOperationFieldWorks = _FieldOperationObject.fieldOperationFieldWorkList;
                    if (fieldOperationFieldWorks.Count > 0)
                    {
                        FieldOperationFieldWorkDB fieldOperationFieldWork = fieldOperationFieldWorks[0];
                        // Assigning through the setter also writes the same value back into this
                        // first record.
                        FieldWorkType = fieldOperationFieldWork.fieldWorkType;
                    }
                }
                #endregion



                #region Harvest
                // The harvest type comes from the first harvest record, and then each variety gets
                // a yield row.
                if (fieldWorkOrderDB.isHarvestWorkOrder)
                {
                    IsHarvestOperation = true;
                    List<FieldOperationHarvestDB> fieldOperationHarvests = _FieldOperationObject.fieldOperationHarvestList;
                    if (fieldOperationHarvests.Count > 0)
                    {
                        FieldOperationHarvestDB fieldOperationHarvest = fieldOperationHarvests[0];
                        HarvestType = fieldOperationHarvest.harvestOperationType;
                    }


                    // Every variety gets exactly one yield row. A missing yield record is created
                    // and added to cropPlantingYields, so the next RecreateCells finds it and adds
                    // no duplicate.
                    alternate = false;
                    foreach (CropPlantingVarietyDB cropPlantingVariety in cropPlantingVarieties)
                    {
                        CropPlantingYieldDB cropPlantingYield = null;
                        if (_FieldOperationObject.cropPlantingYields.Any(t => t.cropPlantingVarietyID == cropPlantingVariety.cropPlantingVarietyID))
                        {
                            // First is used only after Any has confirmed a match, so it cannot
                            // throw here.
                            cropPlantingYield = _FieldOperationObject.cropPlantingYields.First(t => t.cropPlantingVarietyID == cropPlantingVariety.cropPlantingVarietyID);
                        }
                        else
                        {
                            // The new yield record is linked to both the variety and its crop
                            // planting, so it can be edited and saved like a loaded one.
                            cropPlantingYield = new CropPlantingYieldDB();
                            cropPlantingYield.cropPlantingVarietyID = cropPlantingVariety.cropPlantingVarietyID;
                            cropPlantingYield.cropPlantingID = cropPlantingVariety.cropPlantingID;
                            _FieldOperationObject.cropPlantingYields.Add(cropPlantingYield);
                        }


                        // The label lists yield with unit, then bushel weight, protein, dockage, %
                        // green and % fusarium, each on its own indented line.
                        String theLabel = cropPlantingVariety.cropVarietyName + ": " +
                                           Environment.NewLine + "  Yield: " + cropPlantingYield.yield.ToString() + " " + cropPlantingYield.yieldUnit +
                                           Environment.NewLine + "  Bushel Weight: " + cropPlantingYield.bushelWeight +
                                           Environment.NewLine + "  Protein: " + cropPlantingYield.protein +
                                           Environment.NewLine + "  Dockage: " + cropPlantingYield.dockage +
                                           Environment.NewLine + "  % Green: " + cropPlantingYield.percentGreen +
                                           Environment.NewLine + "  % Fusarium: " + cropPlantingYield.percentFusarium;


                        CRCell_SingleLabelButton c = new CRCell_SingleLabelButton();
                        c.ShowAccessory = true;
                        c.BGColor = alternate ? CRCell_Color.Alt_1 : CRCell_Color.Alt_0;
                        c.label = theLabel;
                        // The Tag is the yield record, found or newly made, that
                        // EditYieldButtonPressed hands to the yield screen.
                        c.Tag = cropPlantingYield;
                        c.WrapLabel = true;

                        _cells.Add(c);
                        alternate = !alternate;
                    }
                }
                #endregion



                // Notes are set last; the setter writes them back into the operation record.
                Notes = fieldOperationDB.notes;
            }
        }
            

        
            

        #region Bottom Half Buttons / Accept, Cancel, Delete

        /// <summary>
        /// Goes back without saving and without checking for changes.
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
        /// Asks first. Only "Yes" deletes the whole operation through the manager and then pops
        /// back by removing one extra page.
        /// </summary>
        public ICommand DeleteButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage(
                        "Confirm delete?",
                        "Are you sure you want to completely delete this operation?",
                        "Yes", "No",
                        async () =>
                        {
                            FieldOperationObject_Manager.Delete(_FieldOperationObject);
                            await navigationState.navigationCoordinator.RemoveXPagesAndPop(1);
                        }, null);
                });
            }
        }

        /// <summary>
        /// Saves the object first, then asks the work order manager to mark the order completed if
        /// the acres match, then goes back.
        /// </summary>
        public ICommand AcceptButtonPressed
        {
            get
            {
                return new Command(() =>
                {
                    FieldOperationObject_Manager.Save(_FieldOperationObject);
                    FieldWorkOrderDB_Manager.SetWorkOrderToCompletedIfAcresMatch(_FieldOperationObject.fieldWorkOrder);
                    navigationState.navigationCoordinator.Back();
                });
            }
        }
        #endregion

        #region Add / Edit / Delete
        /// <summary>
        /// Called only from the Notes setter; copies the text into the operation record.
        /// </summary>
        private void NotesTextChanged(String text)
        {
            _FieldOperationObject.fieldOperation.notes = text;
        }

        /// <summary>
        /// Called only from the AcresValue setter; keeps the record's acres in step with the
        /// screen.
        /// </summary>
        private void AcresChanged(Double newValue)
        {
            _FieldOperationObject.fieldOperation.acres = newValue;
        }

        /// <summary>
        /// The record stores UTC, so a local value picked on screen is converted before it is
        /// stored.
        /// </summary>
        private void DateFromChanged(DateTime newValue)
        {
            _FieldOperationObject.fieldOperation.startTimeStamp = newValue.ToUniversalTime();
        }

        private void DateToChanged(DateTime newValue)
        {
            _FieldOperationObject.fieldOperation.endTimeStamp = newValue.ToUniversalTime();
        }
        #endregion

        /// <summary>
        /// With no changes this goes home at once. Otherwise the confirmation's first button,
        /// "Don't Go Home", has no action, and only the second button, "Go Home", runs Home.
        /// </summary>
        public override ICommand HomeButtonClicked
        {
            get
            {
                return new Command(async () =>
                {
                    if(!FieldOperationObject_Manager.ChangesExist(_FieldOperationObject))
                    {
                        await navigationState.navigationCoordinator.Home();
                    }
                    else
                    {
                        await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go home without saving?", "Don't Go Home", "Go Home", null, async () =>
                        {
                            await navigationState.navigationCoordinator.Home();
                        });   
                    }
                });
            }
        }

        /// <summary>
        /// A method, not a command, using the same rule as HomeButtonClicked: with no changes it
        /// goes back at once, otherwise only the "Go Back" choice leaves.
        /// </summary>
        public async void BackButtonPressed()
        {
            if(!FieldOperationObject_Manager.ChangesExist(_FieldOperationObject))
            {
                navigationState.navigationCoordinator.Back();
            }
            else
            {
                await navigationState.navigationCoordinator.DisplayMessage("Warning", "Are you sure you want to go back without saving?", "Don't Go Back", "Go Back", null, () =>
                {
                    navigationState.navigationCoordinator.Back();
                });
            }
        }


        #region Fertilize

        /// <summary>
        /// The new fertilizer is tied to this operation by id, but only the sub-screen's callback
        /// adds it to the list and rebuilds the rows.
        /// </summary>
        public ICommand AddFertilizerButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    FieldOperationFertilizerDB newFertilizer = new FieldOperationFertilizerDB();
                    newFertilizer.fieldOperationID = _FieldOperationObject.fieldOperation.fieldOperationID;

                    await navigationState.navigationCoordinator.DisplayFieldOperationFertilizerScreen(newFertilizer, (FieldOperationFertilizerDB fieldOperationFertilizerDB) =>
                    {
                        _FieldOperationObject.fieldOperationFertilizerList.Add(fieldOperationFertilizerDB);
                        RecreateCells();
                    });
                });
            }
        }

        /// <summary>
        /// The sub-screen edits the tagged record in place, so the callback only needs to rebuild
        /// the rows; a Tag of any other type is ignored.
        /// </summary>
        public ICommand EditFertilizerButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    if (Tag is FieldOperationFertilizerDB)
                    {
                        await navigationState.navigationCoordinator.DisplayFieldOperationFertilizerScreen((FieldOperationFertilizerDB)Tag, (FieldOperationFertilizerDB fieldOperationFertilizerDB) => 
                        {
                            RecreateCells();
                        });
                    }
                });
            }
        }
        /// <summary>
        /// Only "Yes" removes the record through the manager and rebuilds; the Tag is cast with as,
        /// so a non-fertilizer Tag arrives as null.
        /// </summary>
        public ICommand DeleteFertilizerButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this fertilizer?", "Yes", "No", () =>
                    {
                        FieldOperationObject_Manager.RemoveFertilizer(_FieldOperationObject, Tag as FieldOperationFertilizerDB);
                        RecreateCells();
                    }, null);
                });
            }
        }
        #endregion

        #region Blend
        /// <summary>
        /// Same flow as adding a fertilizer: the record gets the operation id, and only the
        /// callback adds it to the blend list.
        /// </summary>
        public ICommand AddBlendButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    FieldOperationBlendDB newBlend = new FieldOperationBlendDB();
                    newBlend.fieldOperationID = _FieldOperationObject.fieldOperation.fieldOperationID;

                    await navigationState.navigationCoordinator.DisplayFieldOperationBlendScreen(newBlend, (FieldOperationBlendDB fieldOperationBlendDB) =>
                    {
                        _FieldOperationObject.fieldOperationBlendList.Add(fieldOperationBlendDB);
                        RecreateCells();
                    });
                });
            }
        }

        /// <summary>
        /// The blend sub-screen edits the tagged record in place; a Tag that is not a blend is
        /// ignored.
        /// </summary>
        public ICommand EditBlendButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    if (Tag is FieldOperationBlendDB)
                    {
                        await navigationState.navigationCoordinator.DisplayFieldOperationBlendScreen((FieldOperationBlendDB)Tag, (FieldOperationBlendDB fieldOperationBlendDB) =>
                        {
                            RecreateCells();
                        });
                    }
                });
            }
        }
        /// <summary>
        /// After confirmation the blend is removed through the manager and BlendCells is rebuilt.
        /// </summary>
        public ICommand DeleteBlendButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this blend?", "Yes", "No", () =>
                    {
                        FieldOperationObject_Manager.RemoveBlend(_FieldOperationObject, Tag as FieldOperationBlendDB);
                        RecreateCells();
                    }, null);
                });
            }
        }

        #endregion

        #region Product
        /// <summary>
        /// Same flow for a spray product: the new record gets the operation id, and the callback
        /// adds it to the product list.
        /// </summary>
        public ICommand AddProductButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    FieldOperationProductDB newProduct = new FieldOperationProductDB();
                    newProduct.fieldOperationID = _FieldOperationObject.fieldOperation.fieldOperationID;

                    await navigationState.navigationCoordinator.DisplayFieldOperationProductScreen(newProduct, (FieldOperationProductDB fieldOperationProductDB) =>
                    {
                        _FieldOperationObject.fieldOperationProductList.Add(fieldOperationProductDB);
                        RecreateCells();
                    });
                });
            }
        }

        /// <summary>
        /// The product sub-screen edits the tagged record in place; the callback only rebuilds the
        /// rows.
        /// </summary>
        public ICommand EditProductButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    if (Tag is FieldOperationProductDB)
                    {
                        await navigationState.navigationCoordinator.DisplayFieldOperationProductScreen((FieldOperationProductDB)Tag, (FieldOperationProductDB fieldOperationProductDB) => 
                        {
                            RecreateCells();
                        });
                    }
                });
            }
        }
        /// <summary>
        /// After "Yes" the tagged product is removed through the manager and the rows are rebuilt.
        /// </summary>
        public ICommand DeleteProductButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    await navigationState.navigationCoordinator.DisplayMessage("Confirm Delete!", "Are you sure you want to delete this product?", "Yes", "No", () =>
                    {
                        FieldOperationObject_Manager.RemoveProduct(_FieldOperationObject, Tag as FieldOperationProductDB);
                        RecreateCells();
                    }, null);
                });
            }
        }
        #endregion


        #region Yield
        /// <summary>
        /// The tagged yield may be one that RecreateCells created for a variety with no stored
        /// yield; the yield screen edits it in place.
        /// </summary>
        public ICommand EditYieldButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    if (Tag is CropPlantingYieldDB)
                    {
                        await navigationState.navigationCoordinator.DisplayFieldOperationYieldScreen((CropPlantingYieldDB)Tag, (CropPlantingYieldDB cropPlantingYieldDB) =>
                        {
                            RecreateCells();
                        });
                    }
                });
            }
        }

        #endregion

        #region Field Work Type
        /// <summary>
        /// Writes the type into the first field work record. With an empty list, a new record
        /// carrying the operation id gets the value instead.
        /// </summary>
        private void FieldWorkTypeTextChanged(String text)
        {
            FieldOperationFieldWorkDB _fieldOperationFieldWorkDB;
            if (_FieldOperationObject.fieldOperationFieldWorkList.Count == 0)
            {
                _fieldOperationFieldWorkDB = new FieldOperationFieldWorkDB();
                _fieldOperationFieldWorkDB.fieldOperationID = _FieldOperationObject.fieldOperation.fieldOperationID;
            }
            else
            {
                _fieldOperationFieldWorkDB = _FieldOperationObject.fieldOperationFieldWorkList[0];
            }

            _fieldOperationFieldWorkDB.fieldWorkType = text;
        }
        /// <summary>
        /// Offers the description of every field work type in a picker. The chosen value is
        /// assigned through FieldWorkType and then written into the first record, or a new one when
        /// the list is empty.
        /// </summary>
        public ICommand SelectFieldWorkTypeButtonPressed
        {
            get
            {
                return new Command(async () =>
                {
                    List<FieldWorkTypeDB> fieldWorkTypeDBList = FieldWorkTypeDB_Manager.getFieldWorkTypes();
                    List<string> fieldWorkTypeList = new List<string>();
                    foreach (FieldWorkTypeDB fieldWorkTypeDB in fieldWorkTypeDBList)
                    {
                        fieldWorkTypeList.Add(fieldWorkTypeDB.description);
                    }
                    await navigationState.navigationCoordinator.DisplayPickerScreen(fieldWorkTypeList, "Select Field Work Type", false, 
                          (string Key, string Value) =>
                            {
                                FieldWorkType = Value;

                                FieldOperationFieldWorkDB _fieldOperationFieldWorkDB;
                                if (_FieldOperationObject.fieldOperationFieldWorkList.Count == 0)
                                {
                                    _fieldOperationFieldWorkDB = new FieldOperationFieldWorkDB();
                                    _fieldOperationFieldWorkDB.fieldOperationID = _FieldOperationObject.fieldOperation.fieldOperationID;
                                }
                                else
                                {
                                    _fieldOperationFieldWorkDB = _FieldOperationObject.fieldOperationFieldWorkList[0];
                                }

                                _fieldOperationFieldWorkDB.fieldWorkType = Value;
                              }
                    );

                });
            }
        }
        #endregion

        #region Harvest Type
        /// <summary>
        /// Same pattern as the field work type: the first harvest record gets the type; with an
        /// empty list a new record carrying the operation id gets it instead.
        /// </summary>
        private void HarvestTypeTextChanged(String text)
        {
            FieldOperationHarvestDB _fieldOperationHarvestDB;
            if (_FieldOperationObject.fieldOperationHarvestList.Count == 0)
            {
                _fieldOperationHarvestDB = new FieldOperationHarvestDB();
                _fieldOperationHarvestDB.fieldOperationID = _FieldOperationObject.fieldOperation.fieldOperationID;
            }
            else
            {
                _fieldOperationHarvestDB = _FieldOperationObject.fieldOperationHarvestList[0];
            }

            _fieldOperationHarvestDB.harvestOperationType = text;
        }

        #endregion

        #region Field Operation Seed Rate
        /// <summary>
        /// The tagged seed rate comes from a crop variety row of a seed order; after the sub-screen
        /// edits it, the rows are rebuilt so the new rate shows.
        /// </summary>
        public ICommand EditFieldOperationSeedRateButtonPressed
        {
            get
            {
                return new Command<Object>(async (Tag) =>
                {
                    if (Tag is FieldOperationSeedRateDB)
                    {
                        await navigationState.navigationCoordinator.DisplayFieldOperationSeedRateScreen((FieldOperationSeedRateDB)Tag, (FieldOperationSeedRateDB fieldOperationSeedRateDB) =>
                        {
                            RecreateCells();
                        });
                    }
                });
            }
        }
        #endregion
	}
	
	
	/// <summary>
	/// Tells the view model where its operation comes from: a stored record, loaded with the isAdd
	/// flag, or a ready FieldOperationObject; the record is used when both are set.
	/// </summary>
	public class FieldOperation_Args
	{
        public FieldOperationDB fieldOperationDB { get; set; }
        public Boolean isAdd { get; set; }
        public FieldOperationObject fieldOperationObject { get; set; }
    }
}
