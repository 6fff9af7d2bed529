/*
 * Builds the read-only display state for one field work order. FieldWorkOrder_ViewOnly_ViewModel
 * loads the order using the id in FieldWorkOrder_ViewOnly_Args. It turns the order and its related
 * field, planting, seed rate, fertilizer, blend, product, field work, harvest, operation and weed
 * observation records into bindable strings, flags and cell collections. The constructor only
 * creates empty collections and false flags; nothing is filled until RefreshData runs, and that
 * method clears every collection first so repeated refreshes do not duplicate rows. The commands
 * at the end route taps to other screens, some of them through the Tag objects that RefreshData
 * attaches to rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using BelroVan.ResX;
using Xamarin.Forms;

namespace BelroVan
{
    /// <summary>
    /// Carries a work order record plus an isAdd flag as one argument object; the view model in
    /// this file takes FieldWorkOrder_ViewOnly_Args instead and never reads this type.
    /// </summary>
    public class FieldWorkOrder_Args
    {
        public FieldWorkOrderDB fieldWorkOrderDB { get; set; }
        public bool isAdd { get; set; }
    }

    /// <summary>
    /// The view model is bound by a read-only work order screen. Each settable property raises
    /// OnPropertyChanged under its own name so bound controls update when RefreshData assigns it.
    /// </summary>
    public class FieldWorkOrder_ViewOnly_ViewModel : ViewModel_Base
    {
        /// <summary>
        /// Holds the record that RefreshData reloads on each call. Every section built there, and
        /// the commands, read it through the FieldWorkOrderDB property.
        /// </summary>
        FieldWorkOrderDB _fieldWorkOrderDB;
        public FieldWorkOrderDB FieldWorkOrderDB
        {
            set
            {
                _fieldWorkOrderDB = value;
                OnPropertyChanged("FieldWorkOrderDB");
            }
            get
            {
                return _fieldWorkOrderDB;
            }
        }

        string jobStatusLabel;
        public string JobStatusLabel
        {
            set
            {
                jobStatusLabel = value;
                OnPropertyChanged("JobStatusLabel");
            }
            get { return jobStatusLabel;  }
        }

        bool hasNotes;
        public bool HasNotes
        {
            set
            {
                hasNotes = value;
                OnPropertyChanged("HasNotes");
            }
            get { return hasNotes; }
        }

        string fieldName;
        public string FieldName
        {
            set
            {
                fieldName = value;
                OnPropertyChanged("FieldName");
            }
            get { return fieldName; }
        }

        string landLocation;
        public string LandLocation
        {
            set
            {
                landLocation = value;
                OnPropertyChanged("LandLocation");
            }
            get { return landLocation; }
        }

        /// <summary>
        /// Holds the type-specific caption for the window row, such as "Spray Window:", chosen in
        /// RefreshData from the same type checks that pick the past-tense verb.
        /// </summary>
        string applicationWindowCellLabel;
        public string ApplicationWindowCellLabel
        {
            set
            {
                applicationWindowCellLabel = value;
                OnPropertyChanged("ApplicationWindowCellLabel");
            }
            get { return applicationWindowCellLabel; }
        }

        /// <summary>
        /// Holds the text returned by FieldWorkOrderDB_Manager.WindowAndDetailsText for the loaded
        /// order.
        /// </summary>
        string applicationWindowCellValue;
        public string ApplicationWindowCellValue
        {
            set
            {
                applicationWindowCellValue = value;
                OnPropertyChanged("ApplicationWindowCellValue");
            }
            get { return applicationWindowCellValue; }
        }

        /// <summary>
        /// Holds the heading built from the field's capitalized area unit and the past-tense verb,
        /// e.g. "Acres To Be Sprayed".
        /// </summary>
        string acresOperation;
        public string AcresOperation
        {
            set
            {
                acresOperation = value;
                OnPropertyChanged("AcresOperation");
            }
            get { return acresOperation; }
        }

        /// <summary>
        /// Holds the order's area against the planting's area with the field's unit, e.g. order
        /// acres 80 and planting acres 160 give "80 of 160 acres" when the unit is "acres".
        /// </summary>
        string acresValue;
        public string AcresValue
        {
            set
            {
                acresValue = value;
                OnPropertyChanged("AcresValue");
            }
            get { return acresValue; }
        }

        /// <summary>
        /// Holds one row per crop planting variety. For seed orders a row carries the matching seed
        /// rate as its value when that rate is non-zero.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<CRCell> __cropVarietyCells;
        public System.Collections.ObjectModel.ObservableCollection<CRCell> CropVarietyCells
        {
            set
            {
                __cropVarietyCells = value;
                OnPropertyChanged("CropVarietyCells");
            }
            get { return __cropVarietyCells; }
        }

        /// <summary>
        /// Computed on every read from the current record, so it has no backing field. The checks
        /// run in a fixed order and the first true flag wins: a record flagged both seed and spray
        /// reads "Seed/Fertilize Job". With no record, or no flag set, the title stays "Job".
        /// </summary>
        public string ScreenTitle
        {
            get
            {
                string value = "Job";
                FieldWorkOrderDB fieldWorkOrderDB = FieldWorkOrderDB;

                if (fieldWorkOrderDB != null)
                {
                    if (fieldWorkOrderDB.isSeedWorkOrder)
                    {
                        value = "Seed/Fertilize Job";
                    }
                    else if (fieldWorkOrderDB.isFertilizerWorkOrder)
                    {
                        value = "Fertilizer Job";
                    }
                    else if (fieldWorkOrderDB.isSprayWorkOrder)
                    {
                        value = "Spray Job";
                    }
                    else if (fieldWorkOrderDB.isVariableRateWorkOrder)
                    {
                        value = "VR Job";
                    }
                    else if (fieldWorkOrderDB.isHarvestWorkOrder)
                    {
                        value = "Harvest Job";
                    }
                    else if (fieldWorkOrderDB.isWeedObservationWorkOrder)
                    {
                        value = "Scouting Job";
                    }
                    else if (fieldWorkOrderDB.isFieldWorkWorkOrder)
                    {
                        value = "Fieldwork Job";
                    }
                }
                return value;
            }
        }

        /// <summary>
        /// Set to "Weed Observations" for scouting orders and to "Actual / Operations" for every
        /// other loaded order.
        /// </summary>
        string operationsHeaderTitle;
        public string OperationsHeaderTitle
        {
            set
            {
                operationsHeaderTitle = value;
                OnPropertyChanged("OperationsHeaderTitle");
            }
            get { return operationsHeaderTitle; }
        }

        /// <summary>
        /// Holds "Normal" unless the order has a priority record, in which case it holds that
        /// record's priority string.
        /// </summary>
        string jobPriorityString;
        public string JobPriorityString
        {
            set
            {
                jobPriorityString = value;
                OnPropertyChanged("JobPriorityString");
            }
            get { return jobPriorityString; }
        }

        /// <summary>
        /// Copied from the record only when IsConsultant is true. Otherwise it keeps the false set
        /// by the constructor.
        /// </summary>
        bool hasFarmerApproval;
        public bool HasFarmerApproval
        {
            set
            {
                hasFarmerApproval = value;
                OnPropertyChanged("HasFarmerApproval");
            }
            get { return hasFarmerApproval; }
        }

        bool hasConsultantApproval;
        public bool HasConsultantApproval
        {
            set
            {
                hasConsultantApproval = value;
                OnPropertyChanged("HasConsultantApproval");
            }
            get { return hasConsultantApproval; }
        }

        /// <summary>
        /// Set true when the order is a seed order or a fertilizer order, since both show the same
        /// fertilizer and blend sections.
        /// </summary>
        bool _isSeedOrFertilizeWorkOrder;
        public bool IsSeedOrFertilizeWorkOrder
        {
            set
            {
                _isSeedOrFertilizeWorkOrder = value;
                OnPropertyChanged("IsSeedOrFertilizeWorkOrder");
            }
            get { return _isSeedOrFertilizeWorkOrder; }
        }

        string seedOrFertilizerHeading;
        public string SeedOrFertilizerHeading
        {
            set
            {
                seedOrFertilizerHeading = value;
                OnPropertyChanged("SeedOrFertilizerHeading");
            }
            get { return seedOrFertilizerHeading; }
        }
        string seedOrFertilizerBlendHeading;
        public string SeedOrFertilizerBlendHeading
        {
            set
            {
                seedOrFertilizerBlendHeading = value;
                OnPropertyChanged("SeedOrFertilizerBlendHeading");
            }
            get { return seedOrFertilizerBlendHeading; }
        }

        bool _hasFertilizerBlends;
        public bool HasFertilizerBlends
        {
            set
            {
                _hasFertilizerBlends = value;
            }
            get { return _hasFertilizerBlends; }
        }

        bool _isSprayWorkOrder;
        public bool IsSprayWorkOrder
        {
            set
            {
                _isSprayWorkOrder = value;
                OnPropertyChanged("IsSprayWorkOrder");
            }
            get { return _isSprayWorkOrder; }
        }

        bool _isFertilizeWorkOrder;
        public bool IsFertilizeWorkOrder
        {
            set
            {
                _isFertilizeWorkOrder = value;
                OnPropertyChanged("IsFertilizeWorkOrder");
            }
            get { return _isFertilizeWorkOrder; }
        }

        bool _isHarvestWorkOrder;
        public bool IsHarvestWorkOrder
        {
            set
            {
                _isHarvestWorkOrder = value;
                OnPropertyChanged("IsHarvestWorkOrder");
            }
            get { return _isHarvestWorkOrder; }
        }

        bool _isFieldWorkWorkOrder;
        public bool IsFieldWorkWorkOrder
        {
            set
            {
                _isFieldWorkWorkOrder = value;
                OnPropertyChanged("IsFieldWorkWorkOrder");
            }
            get { return _isFieldWorkWorkOrder; }
        }
        bool _isWeedObservationWorkOrder;
        public bool IsWeedObservationWorkOrder
        {
            set
            {
                _isWeedObservationWorkOrder = value;
                OnPropertyChanged("IsWeedObservationWorkOrder");
            }
            get { return _isWeedObservationWorkOrder; }
        }

        /// <summary>
        /// Holds one row per fertilizer on a seed or fertilizer order. The rate is shown with its
        /// unit, and "&lt;Fertilizer&gt;" is used as the label when the fertilizer record cannot be
        /// found.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<CRCell> seedOrFertilizeWorkOrderCells;
        public System.Collections.ObjectModel.ObservableCollection<CRCell> SeedOrFertilizeWorkOrderCells
        {
            set
            {
                seedOrFertilizeWorkOrderCells = value;
                OnPropertyChanged("SeedOrFertilizeWorkOrderCells");
            }
            get { return seedOrFertilizeWorkOrderCells; }
        }

        /// <summary>
        /// Holds one row per blend on a seed or fertilizer order. "&lt;Blend&gt;" is used as the
        /// label when the blend record cannot be found.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<CRCell> seedOrFertilizeBlendCells;
        public System.Collections.ObjectModel.ObservableCollection<CRCell> SeedOrFertilizeBlendCells
        {
            set
            {
                seedOrFertilizeBlendCells = value;
                OnPropertyChanged("SeedOrFertilizeBlendCells");
            }
            get { return seedOrFertilizeBlendCells; }
        }

        /// <summary>
        /// Shared by field work and harvest orders. Each field work record adds a "Field Work Type"
        /// row and each harvest record adds a "Harvest Type" row.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<CRCell> labelAndValueCells;
        public System.Collections.ObjectModel.ObservableCollection<CRCell> LabelAndValueCells
        {
            set
            {
                labelAndValueCells = value;
                OnPropertyChanged("LabelAndValueCells");
            }
            get { return labelAndValueCells; }
        }

        /// <summary>
        /// Filled only for scouting orders, with one row per weed observation. Each row is tagged
        /// with its WeedObservationDB so that EditWeedObservationPressed can open it.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<CRCell> operationCells;
        public System.Collections.ObjectModel.ObservableCollection<CRCell> OperationCells
        {
            set
            {
                operationCells = value;
                OnPropertyChanged("OperationCells");
            }
            get { return operationCells; }
        }

        /// <summary>
        /// Holds one grouped entry per sprayed product, filled only for spray orders.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<FieldWorkProductDisplayData> _productCells;
        public System.Collections.ObjectModel.ObservableCollection<FieldWorkProductDisplayData> ProductCells
        {
            set
            {
                _productCells = value;
                OnPropertyChanged("ProductCells");
            }
            get { return _productCells; }
        }

        /// <summary>
        /// Supplies the fieldWorkOrderID that RefreshData looks up on every call.
        /// </summary>
        FieldWorkOrder_ViewOnly_Args args;
        /// <summary>
        /// Filled only for orders that are not scouting orders, with one entry per recorded field
        /// operation. Each entry is tagged with its FieldOperationDB so that
        /// EditFieldOperationPressed can open it.
        /// </summary>
        System.Collections.ObjectModel.ObservableCollection<FieldOperationViewData> _generalOperationCells;
        public System.Collections.ObjectModel.ObservableCollection<FieldOperationViewData> GeneralOperationCells
        {
            set
            {
                _generalOperationCells = value;
                OnPropertyChanged("GeneralOperationCells");
            }
            get { return _generalOperationCells; }
        }
        /// <summary>
        /// Set true by RefreshData only for non-scouting orders that are neither completed nor
        /// completed with changes.
        /// </summary>
        bool _showMoreButton;
        public bool ShowMoreButton
        {
            set
            {
                _showMoreButton = value;
                OnPropertyChanged("ShowMoreButton");
            }
            get { return _showMoreButton; }
        }
        /// <summary>
        /// Holds the past-tense verb alone, or followed by " More" once at least one operation
        /// exists, e.g. "Sprayed" then "Sprayed More".
        /// </summary>
        string _moreButtonText;
        public string MoreButtonText
        {
            set
            {
                _moreButtonText = value;
                OnPropertyChanged("MoreButtonText");
            }
            get { return _moreButtonText; }
        }

        string _notes;
        public string Notes
        {
            set
            {
                _notes = value;
                OnPropertyChanged("Notes");
            }
            get { return _notes; }
        }

        /// <summary>
        /// Stores the arguments and gives every collection an empty instance. This lets RefreshData
        /// call Clear on each one without null checks, and lets the view bind before any data is
        /// loaded.
        /// </summary>
        public FieldWorkOrder_ViewOnly_ViewModel(NavigationState navigationState, FieldWorkOrder_ViewOnly_Args _args) : base(navigationState)
        {
            this.args = _args;
            HasNotes = false;
            HasFarmerApproval = false;
            HasConsultantApproval = false;
            IsSeedOrFertilizeWorkOrder = false;
            IsSprayWorkOrder = false;
            IsFertilizeWorkOrder = false;
            IsHarvestWorkOrder = false;
            IsFieldWorkWorkOrder = false;
            IsWeedObservationWorkOrder = false;
            HasFertilizerBlends = false;
            SeedOrFertilizeWorkOrderCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();
            SeedOrFertilizeBlendCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();
            CropVarietyCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();
            LabelAndValueCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();
            OperationCells = new System.Collections.ObjectModel.ObservableCollection<CRCell>();
            GeneralOperationCells = new System.Collections.ObjectModel.ObservableCollection<FieldOperationViewData>();
            ProductCells = new System.Collections.ObjectModel.ObservableCollection<FieldWorkProductDisplayData>();
        }

        /// <summary>
        /// Reloads the order by id and rebuilds every display value from it. If no record is found,
        /// the screen navigates back. Otherwise the order's type flags decide which sections get
        /// filled: crop varieties, window, priority and acreage always; fertilizers and blends for
        /// seed or fertilizer orders; products for spray orders; field work and harvest rows for
        /// their types; observations for scouting orders; operations for the rest.
        /// </summary>
        public override void RefreshData()
        {
            // Reads the record fresh from the user database on every refresh, so edits made on
            // other screens appear when this runs again.
            FieldWorkOrderDB = FieldWorkOrderDB_Manager.getFieldWorkOrder(args.fieldWorkOrderID, Global.navigationState.userDatabase);

            // Clears every collection before refilling it, so calling RefreshData repeatedly never
            // accumulates duplicate rows.
            CropVarietyCells.Clear();
            SeedOrFertilizeWorkOrderCells.Clear();
            SeedOrFertilizeBlendCells.Clear();
            LabelAndValueCells.Clear();
            OperationCells.Clear();
            GeneralOperationCells.Clear();
            ProductCells.Clear();


            _cells.Clear();
            bool useGrayColor = false;

            // value becomes the past-tense verb used in AcresOperation and MoreButtonText, and
            // value2 becomes the window caption. If no type flag matches, they keep "???" and
            // "Window".
            string value = "???";
            string value2 = "Window";

            if (this.FieldWorkOrderDB != null)
            {
                // A work order cancelled by either the farmer or the consultant makes the screen
                // navigate back.
                if (this.FieldWorkOrderDB.cancelledByFarmer || this.FieldWorkOrderDB.cancelledByConsultant)
                {
                    navigationState.navigationCoordinator.Back();
                }

                List<FieldOperationDB> daysOperations;
                FieldWorkOrderPriorityDB fieldWorkOrderPriorityDB;

                FieldDB fieldDB = FieldWorkOrderDB_Manager.FieldDB(this.FieldWorkOrderDB);

                CropPlantingDB cropPlantingDB = FieldWorkOrderDB_Manager.CropPlantingDB(this.FieldWorkOrderDB);

                // This chain checks field work before harvest, while ScreenTitle checks variable
                // rate and harvest before field work. It also has no variable-rate case, so a
                // variable-rate-only order keeps the default verb.
                if (this.FieldWorkOrderDB.isSeedWorkOrder)
                {
                    value = "Seeded";
                    value2 = "Seeding Window:";
                }
                else if (this.FieldWorkOrderDB.isFertilizerWorkOrder)
                {
                    value = "Fertilized";
                    value2 = "Application Window:";
                }
                else if (this.FieldWorkOrderDB.isSprayWorkOrder)
                {
                    value = "Sprayed";
                    value2 = "Spray Window:";
                }
                else if (this.FieldWorkOrderDB.isFieldWorkWorkOrder)
                {
                    value = "Worked";
                    value2 = "Fieldwork Window:";
                }
                else if (this.FieldWorkOrderDB.isHarvestWorkOrder)
                {
                    value = "Harvested";
                    value2 = "Harvesting Window:";
                }
                else if (this.FieldWorkOrderDB.isWeedObservationWorkOrder)
                {
                    value = "Scouted";
                    value2 = "Scouting Window:";
                }

                FieldName = fieldDB.fieldName;
                LandLocation = fieldDB.landLocation;

                List<CropPlantingVarietyDB> cropPlantingVarieties = CropPlantingDB_Manager.CropPlantingVarieties(cropPlantingDB);

                List<FieldWorkOrderSeedRateDB> seedRates = FieldWorkOrderDB_Manager.SeedRates(this.FieldWorkOrderDB);

                // For seed orders, a variety with a matching seed rate (matched by
                // cropPlantingVarietyID) is labelled with the rate's variety name. A variety
                // without a match, and every variety on other order types, is labelled with
                // CropAndVarietyString and gets no value.
                foreach (CropPlantingVarietyDB cropplantingvariety in cropPlantingVarieties)
                {
                    if (this.FieldWorkOrderDB.isSeedWorkOrder)
                    {
                        if (seedRates.Any(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID))
                        {
                            FieldWorkOrderSeedRateDB cropname = seedRates.FirstOrDefault(t => t.cropPlantingVarietyID == cropplantingvariety.cropPlantingVarietyID);
                            CRCell_LabelAndValueTwoLine cell = new CRCell_LabelAndValueTwoLine();
                            cell.label = cropname.cropVarietyName;
                            // A zero rate leaves the cell's value unset, so only the variety name
                            // shows.
                            if (cropname.rate != 0)
                            {
                                // Formats with "0.##" in the invariant culture and two leading
                                // spaces, e.g. a rate of 1.256 becomes "  1.26" followed by the
                                // unit, and a rate of 2 becomes "  2".
                                cell.value = "  " + cropname.rate.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " " + cropname.rateUnit;
                            }
                            CropVarietyCells.Add(cell);
                        }
                        else
                        {
                            CRCell_LabelAndValueTwoLine cell = new CRCell_LabelAndValueTwoLine();
                            cell.label = CropPlantingVarietyDB_Manager.CropAndVarietyString(cropplantingvariety);
                            CropVarietyCells.Add(cell);
                        }
                    }
                    else
                    {
                        CRCell_LabelAndValueTwoLine cell = new CRCell_LabelAndValueTwoLine();
                        cell.label = CropPlantingVarietyDB_Manager.CropAndVarietyString(cropplantingvariety);
                        CropVarietyCells.Add(cell);
                    }
                }

                ApplicationWindowCellLabel = value2;
                ApplicationWindowCellValue = FieldWorkOrderDB_Manager.WindowAndDetailsText(this.FieldWorkOrderDB);



                // Starts from "Normal" so that an order without a priority record still shows a
                // priority.
                JobPriorityString = "Normal";
                fieldWorkOrderPriorityDB = FieldWorkOrderDB_Manager.FieldWorkOrderPriority(this.FieldWorkOrderDB);
                if (fieldWorkOrderPriorityDB != null)
                {
                    JobPriorityString = FieldWorkOrderPriorityDB_Manager.PriorityString(fieldWorkOrderPriorityDB);
                }

                // Approval flags are copied only for consultant users. For other users both stay
                // false, as set by the constructor.
                if (this.IsConsultant)
                {
                    HasFarmerApproval = this.FieldWorkOrderDB.approvedByFarmer;
                    HasConsultantApproval = this.FieldWorkOrderDB.approvedByConsultant;
                }

                string acresUnit = FieldWorkOrderDB_Manager.FieldDB(this.FieldWorkOrderDB).acresUnit;
                // Upper-cases only the first character and keeps the rest as stored, e.g. "acres"
                // becomes "Acres", giving "Acres To Be Seeded" for a seed order.
                string stringSinceWeDontWantItToAutomaticallyCapitalizeItsownWay = char.ToUpper(acresUnit[0]) + acresUnit.Substring(1);
                AcresOperation = String.Format("{0} To Be {1}", stringSinceWeDontWantItToAutomaticallyCapitalizeItsownWay, value);
                AcresValue = this.FieldWorkOrderDB.acres.ToString() + " of " + cropPlantingDB.acres.ToString() + " " + FieldWorkOrderDB_Manager.FieldDB(this.FieldWorkOrderDB).acresUnit;

                // Seed and fertilizer orders share this section. The heading reads the
                // Fertilizer_with_Seed resource for seed orders and the Fertilizer resource
                // otherwise, and it is set only when at least one fertilizer exists.
                if (this.FieldWorkOrderDB.isSeedWorkOrder || this.FieldWorkOrderDB.isFertilizerWorkOrder)
                {
                    IsSeedOrFertilizeWorkOrder = true;
                    List<FieldWorkOrderFertilizerDB> fertilzeworkorders = FieldWorkOrderDB_Manager.Fertilizers(this.FieldWorkOrderDB);
                    if (fertilzeworkorders.Count > 0)
                    {
                        SeedOrFertilizerHeading = this.FieldWorkOrderDB.isSeedWorkOrder ? AppResources.Fertilizer_with_Seed : AppResources.Fertilizer;
                        foreach (FieldWorkOrderFertilizerDB fertilzeworkorder in fertilzeworkorders)
                        {
                            CRCell_LabelAndValue cell = new CRCell_LabelAndValue();

                            FertilizerDB fertilizerDB = FieldWorkOrderFertilizerDB_Manager.Fertilizer(fertilzeworkorder);
                            if (fertilizerDB != null)
                            {
                                cell.Label = fertilizerDB.fertilizerName;
                                cell.Value = fertilzeworkorder.rate.ToString() + " " + fertilzeworkorder.rateUnit;
                            }
                            else
                            {
                                cell.Label = "<Fertilizer>";
                                cell.Value = fertilzeworkorder.rate.ToString() + " " + fertilzeworkorder.rateUnit;
                            }


                            SeedOrFertilizeWorkOrderCells.Add(cell);
                        }
                    }

                    // Blends are listed separately from single fertilizers. HasFertilizerBlends
                    // and its heading are set only when at least one blend exists.
                    List<FieldWorkOrderBlendDB> fertilizerBlends = FieldWorkOrderDB_Manager.Blends(this.FieldWorkOrderDB);
                    if (fertilizerBlends.Count > 0)
                    {
                        HasFertilizerBlends = true;
                        SeedOrFertilizerBlendHeading = AppResources.FertilizerBlend;
                        foreach (FieldWorkOrderBlendDB fertilizerBlend in fertilizerBlends)
                        {
                            CRCell_LabelAndValue cell = new CRCell_LabelAndValue();
                            if (FieldWorkOrderBlendDB_Manager.Blend(fertilizerBlend) != null)
                            {
                                cell.Label = FieldWorkOrderBlendDB_Manager.Blend(fertilizerBlend).description;
                                cell.Value = fertilizerBlend.rate.ToString() + " " + fertilizerBlend.rateUnit;
                            }
                            else
                            {
                                cell.Label = "<Blend>";
                                cell.Value = fertilizerBlend.rate.ToString() + " " + fertilizerBlend.rateUnit;
                            }
                            SeedOrFertilizeBlendCells.Add(cell);
                        }
                    }
                }

                // Each product becomes one FieldWorkProductDisplayData. The product cell is always
                // present, while the total, notes and rainfast cells are created only when their
                // source value is non-zero or non-empty and otherwise stay null.
                if (this.FieldWorkOrderDB.isSprayWorkOrder)
                {
                    IsSprayWorkOrder = true;

                    List<FieldWorkOrderProductDB> productWorkOrders = FieldWorkOrderDB_Manager.Products(this.FieldWorkOrderDB);
                    if (productWorkOrders.Count > 0)
                    {
                        foreach (FieldWorkOrderProductDB productWorkOrder in productWorkOrders)
                        {
                            FieldWorkProductDisplayData cellProduct = new FieldWorkProductDisplayData();


                            CRCell_LabelAndValue cell1 = new CRCell_LabelAndValue();

                            cell1.Label = productWorkOrder.herbicide;
                            // The rate uses the default ToString, unlike the total below, which
                            // uses a fixed invariant "0.##" format.
                            cell1.Value = productWorkOrder.rate.ToString() + " " + productWorkOrder.rateType;
                            cellProduct.productCell = cell1;

                            if (productWorkOrder.totalQuantityOfProduct != 0)
                            {
                                CRCell_LabelAndValue totalQuantityCell = new CRCell_LabelAndValue();
                                totalQuantityCell.Label = "  Total:";
                                // e.g. a total of 12.345 renders as "12.35" followed by
                                // totalQuantityUnit.
                                totalQuantityCell.Value = productWorkOrder.totalQuantityOfProduct.ToString("0.##", System.Globalization.CultureInfo.InvariantCulture) + " " + productWorkOrder.totalQuantityUnit;
                                cellProduct.totalCell = totalQuantityCell;
                            }

                            if (productWorkOrder.notes != "")
                            {
                                CRCell_MultiLineTextView notesCell = new CRCell_MultiLineTextView();
                                notesCell.Text = productWorkOrder.notes;
                                cellProduct.noteCell = notesCell;
                            }
                            if (productWorkOrder.hoursRainfast != "")
                            {
                                CRCell_LabelAndValue cell2 = new CRCell_LabelAndValue();
                                // The label is left blank, so the row reads as the Rainfast_Colon
                                // resource text followed by the hours value.
                                cell2.Label = "";
                                cell2.Value = AppResources.Rainfast_Colon + " " + productWorkOrder.hoursRainfast;
                                cellProduct.rainfastCell = cell2;
                            }

                            ProductCells.Add(cellProduct);
                        }
                    }
                }

                // Adds one "Field Work Type" row per field work record. An order with none adds
                // nothing.
                if (this.FieldWorkOrderDB.isFieldWorkWorkOrder)
                {
                    IsFieldWorkWorkOrder = true;
                    List<FieldWorkOrderFieldWorkDB> fieldworkWorkOrders = FieldWorkOrderDB_Manager.FieldWork(this.FieldWorkOrderDB);
                    if (fieldworkWorkOrders.Count > 0)
                    {
                        foreach (FieldWorkOrderFieldWorkDB fieldworkWorkOrder in fieldworkWorkOrders)
                        {
                            CRCell_LabelAndValue cell = new CRCell_LabelAndValue();
                            cell.Label = AppResources.Field_Work_Type;
                            cell.Value = fieldworkWorkOrder.fieldWorkType;
                            LabelAndValueCells.Add(cell);
                        }
                    }
                }

                // Adds one "Harvest Type" row per harvest record, in the same LabelAndValueCells
                // collection used by field work.
                if (this.FieldWorkOrderDB.isHarvestWorkOrder)
                {
                    IsHarvestWorkOrder = true;
                    List<FieldWorkOrderHarvestDB> harvestWorkOrders = FieldWorkOrderDB_Manager.Harvests(this.FieldWorkOrderDB);
                    if (harvestWorkOrders.Count > 0)
                    {
                        foreach (FieldWorkOrderHarvestDB harvestWorkOrder in harvestWorkOrders)
                        {
                            CRCell_LabelAndValue cell = new CRCell_LabelAndValue();
                            cell.Label = "Harvest Type";
                            cell.Value = harvestWorkOrder.harvestOperationType;
                            LabelAndValueCells.Add(cell);
                        }
                    }
                }

                // The notes section is turned on only when the order's notes are not the empty
                // string.
                if (this.FieldWorkOrderDB.notes != "")
                {
                    HasNotes = true;
                    Notes = this.FieldWorkOrderDB.notes;
                }

                FarmContactDB farmContactDB = navigationState.theFarmContact;

                daysOperations = FieldWorkOrderDB_Manager.FieldOperations(this.FieldWorkOrderDB);
                // Status precedence: completed wins over completed-with-changes, and any recorded
                // operation on an unfinished order gives "Partly Complete"; otherwise the order is
                // "Open".
                JobStatusLabel = "Open";
                if (this.FieldWorkOrderDB.completed == true)
                {
                    JobStatusLabel = "Completed";
                }
                else if (this.FieldWorkOrderDB.completedWithChanges == true)
                {
                    JobStatusLabel = "Completed With Changes";
                }
                else if (daysOperations.Count > 0)
                {
                    JobStatusLabel = "Partly Complete";
                }

                // Scouting orders list weed observations in OperationCells instead of field
                // operations, and never show the more button.
                if (this.FieldWorkOrderDB.isWeedObservationWorkOrder)
                {
                    IsWeedObservationWorkOrder = true;
                    OperationsHeaderTitle = "Weed Observations";
                    useGrayColor = false;

                    foreach (WeedObservationDB weedObservation in FieldWorkOrderDB_Manager.WeedObservations(this.FieldWorkOrderDB))
                    {
                        CRCell_LabelAndValue fieldoperationcell = new CRCell_LabelAndValue();
                        // The observation date is converted to local time before being formatted
                        // as the row label, and the row value names who created it.
                        fieldoperationcell.Label = ObvaTraDateTime.toObvaTraDateString(weedObservation.observationDate.ToLocalTime());
                        fieldoperationcell.Value = WeedObservationDB_Manager.CreatedBy(weedObservation);
                        fieldoperationcell.Tag = weedObservation;
                        OperationCells.Add(fieldoperationcell);
                        useGrayColor = !useGrayColor;
                    }
                }
                else
                {
                    OperationsHeaderTitle = "Actual / Operations";
                    //Create Observable for operations
                    if (daysOperations.Count > 0)
                    {
                        useGrayColor = false;
                        foreach (FieldOperationDB operation in daysOperations)
                        {
                            
                            FieldOperationViewData myvar = new FieldOperationViewData();                            
                            
                            // The label is the operation's local start-to-end range with day of
                            // week and no year, and the value names who created the operation.
                            myvar.operationdatecell.Label = ObvaTraDateTime.toObvaTraDateRangeStringWithDayOfWeekNoYear(operation.startTimeStamp.ToLocalTime(), operation.endTimeStamp.ToLocalTime());
                            myvar.operationdatecell.Value = FieldOperationDB_Manager.CreatedBy(operation);

                            // textView is created by the FieldOperationViewData constructor. Its
                            // text is assigned only when the completion text is not empty.
                            string completedText = FieldOperationDB_Manager.CompletionText(operation);
                            if(completedText != "")
                            {
                                myvar.textView.Text = completedText;
                            }
                                
                            myvar.Tag = operation;
                            GeneralOperationCells.Add(myvar);
                            useGrayColor = !useGrayColor;
                        }
                    }

                    // The more button appears only while the order is neither completed nor
                    // completed with changes. Its text reuses the past-tense verb chosen above.
                    if (!this.FieldWorkOrderDB.completed && !this.FieldWorkOrderDB.completedWithChanges)
                    {
                        ShowMoreButton = true;
                        MoreButtonText = (daysOperations.Count > 0) ? value + " More" : value;
                    }
                }
            }
            else
            {
                // Reached when no record matches the id, so the screen leaves instead of showing
                // empty values.
                navigationState.navigationCoordinator.Back();
            }
        }

        /// <summary>
        /// Each read of this property builds a new Command. CommandHandlerIsRunning is set before
        /// the await and cleared after it, so taps made while the edit screen is opening are
        /// ignored.
        /// </summary>
        public ICommand EditButtonPressed
        {
            get
            {
                return new Command(async delegate ()
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;

                    await navigationState.navigationCoordinator.DisplayFieldWorkOrderScreen(this.FieldWorkOrderDB, false, false);

                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Opens the completed-menu screen for this order, using the same busy-flag pattern as
        /// EditButtonPressed so that repeated taps are dropped.
        /// </summary>
        public ICommand AddOperationButtonPressed
        {
            get
            {
                return new Command(async delegate ()
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;

                    await navigationState.navigationCoordinator.DisplayFieldWorkOrderCompletedMenuScreen(this.FieldWorkOrderDB);

                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Receives a row's Tag as the command parameter. Only a FieldOperationDB, as set on
        /// GeneralOperationCells entries, opens the operation screen; any other parameter does
        /// nothing.
        /// </summary>
        public ICommand EditFieldOperationPressed
        {

            get
            {
                return new Command<object>((Tag) =>
                {
                    FieldOperationDB fieldOperationDB = Tag as FieldOperationDB;
                    if (fieldOperationDB != null)
                    {                        
                            navigationState.navigationCoordinator.DisplayFieldOperationScreen(fieldOperationDB, false);
                    }
                });
            }
        }

        /// <summary>
        /// Broadcasts "WorkOrderWasChanged" through MessagingCenter, with this view model as
        /// sender, before awaiting the job status screen, under the same busy flag as the other
        /// button commands.
        /// </summary>
        public ICommand JobStatusButtonPressed
        {
            get
            {
                return new Command(async delegate ()
                {
                    if (CommandHandlerIsRunning)
                    {
                        return;
                    }

                    CommandHandlerIsRunning = true;
                    MessagingCenter.Send<ViewModel_Base>(this, "WorkOrderWasChanged");
                    await navigationState.navigationCoordinator.DisplayFieldWorkOrderJobStatusScreen(this.FieldWorkOrderDB);

                    CommandHandlerIsRunning = false;
                });
            }
        }

        /// <summary>
        /// Expects the WeedObservationDB tag attached to OperationCells rows and opens it
        /// read-only. A null or other parameter is ignored.
        /// </summary>
        public ICommand EditWeedObservationPressed
        {

            get
            {
                return new Command<object>(async (Tag) =>
                {
                    WeedObservationDB weedObservationDB = Tag as WeedObservationDB;
                    if (weedObservationDB != null)
                    {
                        await navigationState.navigationCoordinator.DisplayWeedObservationViewOnlyScreen(weedObservationDB);
                    }
                });
            }
        }

        /// <summary>
        /// Builds and saves a new weed observation tied to this order's crop planting, field and
        /// current farm contact, then opens the edit screen using the weedObservationID read from
        /// the record after Save.
        /// </summary>
        public ICommand AddWeedObservationPressed
        {
            get
            {
                return new Command(async delegate ()
                {
                WeedObservationDB weedObservationDB = new WeedObservationDB();
                weedObservationDB.cropPlantingID = this.FieldWorkOrderDB.cropPlantingID;
                weedObservationDB.farmContactID = navigationState.theFarmContact.farmContactID;
                weedObservationDB.fieldID = this.FieldWorkOrderDB.fieldID;
                // Stores the work order's id in the observation's fieldOperationID field.
                weedObservationDB.fieldOperationID = this.FieldWorkOrderDB.fieldWorkOrderID;
                WeedObservationDB_Manager.Save(weedObservationDB);

                await navigationState.navigationCoordinator.DisplayEditObservationScreen2(weedObservationDB.weedObservationID);
                });
        }
        }
        /// <summary>
        /// Looks up the order's field on each tap and opens the list of weed observations for that
        /// field only when the field is found.
        /// </summary>
        public ICommand ShowWeedObservation
        {
            get
            {
                return new Command(async delegate ()
                {
                    FieldDB fieldDB = FieldWorkOrderDB_Manager.FieldDB(this.FieldWorkOrderDB);
                    if (fieldDB != null)
                    {
                        await navigationState.navigationCoordinator.DisplayWeedObservationsForSingleFieldListScreen(fieldDB, false);
                    }
                });
            }
        }

    }

    //ALL THIS THINGY HAS TO DO IS ACT AS A DISPLAY DATA CONTAINER
    public class FieldWorkProductDisplayData
    {
        
        /// <summary>
        /// Always set for each sprayed product, labelled with the herbicide and valued with rate
        /// and rate type.
        /// </summary>
        public CRCell_LabelAndValue productCell
        {
            get;
            set;
        }
        /// <summary>
        /// Stays null unless the product's total quantity is non-zero.
        /// </summary>
        public CRCell_LabelAndValue totalCell
        {
            get;
            set;
        }
        /// <summary>
        /// Stays null when the product's notes are the empty string.
        /// </summary>
        public CRCell_MultiLineTextView noteCell
        {
            get;
            set;
        }
        /// <summary>
        /// Stays null when the product's rainfast hours are the empty string.
        /// </summary>
        public CRCell_LabelAndValue rainfastCell
        {
            get;
            set;
        }
    }

    

    /// <summary>
    /// Groups one field operation's date row and completion text with the source record in Tag,
    /// which the view passes back to EditFieldOperationPressed.
    /// </summary>
    public class FieldOperationViewData
    {
        public CRCell_LabelAndValue operationdatecell
        {
            get;
            set;
        }
        public CRCell_MultiLineTextView textView
        {
            get;
            set;
        }

        public object Tag
        {
            get;
            set;
        }

        /// <summary>
        /// Creates both cells up front so that RefreshData can assign their Label, Value and Text
        /// directly. textView therefore exists even when no completion text is set.
        /// </summary>
        public FieldOperationViewData()
        {
            operationdatecell = new CRCell_LabelAndValue();
            textView = new CRCell_MultiLineTextView();
        }
    }
    /// <summary>
    /// Carries only the id of the work order to show. RefreshData reloads the record from it on
    /// every call.
    /// </summary>
    public class FieldWorkOrder_ViewOnly_Args
    {
        public string fieldWorkOrderID { get; set; }
    }

    



    /// <summary>
    /// Cell type carrying a single string value.
    /// </summary>
    public class FieldWorkOrder_ViewOnlyCell_Value : CRCell
    {
        public string value { get; set; }
    }
}
