/*
 * Breaks one crop's acreage down by variety, using the CropSummaryObject passed to the
 * constructor. RefreshData runs from the constructor. It first adds one label and value cell per
 * variety to the cells and adds that variety's acres into TotalAcres. It then groups field rows in
 * FieldsAndVarieties under each variety's cropAndVarietyPlantedString, with one cell per planting
 * that gives the field name and acres. Nothing is built when the summary object or its variety
 * list is null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using Xamarin.Forms;


using BelroVan;

namespace BelroVan
{
    public class VarietySummary_ViewModel: ViewModel_Base
    {
        /// <summary>
        /// After RefreshData this refers to the same list object as the summary's cropVarietyList,
        /// because assignment does not copy it.
        /// </summary>
        public List<CropVarietySummaryObject> cropVarietyList = new List<CropVarietySummaryObject>();
        public List<CropPlantingVarietyDB> cropPlantingVarietyList = new List<CropPlantingVarietyDB>();
        private CropSummaryObject _CropSummaryObject;
        private double totalAcres;
        public double TotalAcres
        {
            get
            {
                return this.totalAcres;
            }

            set
            {
                this.totalAcres = value;
                this.OnPropertyChanged("TotalAcres");
            }
        }
        /// <summary>
        /// Keys and cells are added to this dictionary in place after construction, so only the
        /// constructor's assignment raises a FieldsAndVarieties notice; each ObservableCollection
        /// raises its own events as cells are added.
        /// </summary>
        private Dictionary<string, ObservableCollection<CRCell>> fieldsAndVarieties;
        public Dictionary<string, ObservableCollection<CRCell>> FieldsAndVarieties
        {
            get
            {
                return fieldsAndVarieties;
            }
            set
            {
                fieldsAndVarieties = value;
                OnPropertyChanged("FieldsAndVarieties");
            }
        }

        public string ScreenTitle
        {
            get
            {
                return "Variety Summary";
            }
        }

        public VarietySummary_ViewModel(NavigationState navigationState, CropSummaryObject _args) : base(navigationState)
        {
            _CropSummaryObject = _args;
            FieldsAndVarieties = new Dictionary<string, ObservableCollection<CRCell>>();
            this.RefreshData();
        }

        public override void RefreshData()
        {
            bool lineShaded = false;

            if (_CropSummaryObject != null)
            {
                if (_CropSummaryObject.cropVarietyList != null)
                {
                    cropVarietyList = _CropSummaryObject.cropVarietyList;

                    foreach (CropVarietySummaryObject cropVarietySummaryObject in cropVarietyList)
                    {
                        CRCell_LabelAndValue VarietySummaryCell = new CRCell_LabelAndValue();
                        VarietySummaryCell.Label = cropVarietySummaryObject.cropAndVarietyPlantedString;
                        VarietySummaryCell.Value = cropVarietySummaryObject.acres.ToString(System.Globalization.CultureInfo.InvariantCulture);
                        // Variety rows alternate backgrounds starting with Default.
                        VarietySummaryCell.BGColor = (lineShaded == true) ? CRCell_Color.Parent : CRCell_Color.Default;
                        _cells.Add(VarietySummaryCell);
                        // Each addition raises a TotalAcres change notice; for example, varieties
                        // of 40 and 60.5 acres add 100.5.
                        TotalAcres += cropVarietySummaryObject.acres;
                        lineShaded = !lineShaded;
                    }

                    foreach (CropVarietySummaryObject cropVarietySummaryObject in cropVarietyList)
                    {
                        foreach (CropVarietyCropPlantingSummaryObject CropPlantings in cropVarietySummaryObject.CropPlantings)
                        {
                            ObservableCollection<CRCell> items;
                            // Varieties with the same label share one collection, so their field
                            // cells end up together under one key; a variety with no plantings
                            // gets no key.
                            if (!FieldsAndVarieties.TryGetValue(cropVarietySummaryObject.cropAndVarietyPlantedString, out items))
                            {
                                items = new ObservableCollection<CRCell>();
                                FieldsAndVarieties[cropVarietySummaryObject.cropAndVarietyPlantedString] = items;
                            }

                            CRCell_LabelAndValue VarietySummaryCell = new CRCell_LabelAndValue();
                            VarietySummaryCell.Label = CropPlantings.fieldName;
                            // Invariant formatting shows 12.5 acres as "12.5" whatever the device
                            // culture.
                            VarietySummaryCell.Value = CropPlantings.acres.ToString(System.Globalization.CultureInfo.InvariantCulture);
                            items.Add(VarietySummaryCell);
                            lineShaded = !lineShaded;
                        }
                    }
                }
            }

        }
    }
}
