/*
 * Builds the data for a fertility plan report table: one column header per plan blend entry, and
 * one row per crop planting that holds a rate for each column plus a summed N-P-K-S total. The
 * constructor copies the title, the description and the year labels from the plan record, then
 * calls LoadData. LoadData walks the plan's blend list once to make headers, then walks it again
 * for each crop planting, so that each row's rate list lines up with the headers by position. NPKS
 * turns one crop-planting blend entry into pounds per acre, taking the blend path or the
 * fertilizer path depending on which ID is not the empty GUID string.
 */
using BelroVan.CoreModels;
using BelroVan.Views;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Xamarin.Forms;
using NPKS_lbsPerAcre = RenraTec.Models.NPKS_lbsPerAcre;

namespace BelroVan.ViewModels
{
    public class FertilityPlanPage_ViewModel : ViewModel_Base
    {

        #region Parameters
        /// <summary>
        /// Plan record supplied by the constructor; LoadData uses its fertilityPlanID to fetch the
        /// blend entries and the crop plantings.
        /// </summary>
        FertilityPlanDB _FertilityPlanDB;

        
        FieldDB _field;
        public FieldDB Field
        {
            get { return _field; }
            set
            {
                _field = value;
                OnPropertyChanged("Field");
            }
        }

        string cropYear = "";
        public string CropYear
        {
            get { return cropYear; }
            set {
                cropYear = value;
                OnPropertyChanged("CropYear");
                    }
        }

        string cropYearMinus1 = "";
        public string CropYearMinus1
        {
            get { return cropYearMinus1; }
            set
            {
                cropYearMinus1 = value;
                OnPropertyChanged("CropYearMinus1");
            }

        }
        string reportYear = "";
        public string ReportYear
        {
            get { return reportYear; }
            set
            {
                reportYear = value;
                OnPropertyChanged("ReportYear");
            }
        }

        string _reportTitle = "";
        public string ReportTitle
        {
            get { return _reportTitle; }
            set
            {
                _reportTitle = value;
                OnPropertyChanged("ReportTitle");
            }
        }

        string _reportDescription = "";
        public string ReportDescription
        {
            get { return _reportDescription; }
            set
            {
                _reportDescription = value;
                OnPropertyChanged("ReportDescription");
            }
        }

        /// <summary>
        /// Created by the initializer before the constructor body runs, so the header loop in
        /// LoadData can add to it straight away.
        /// </summary>
        public ObservableCollection<FertilityPlanHeader> FertilityPlanHeaders { get; set; }=new ObservableCollection<FertilityPlanHeader>();
        public ObservableCollection<FertilityPlanInfo> FertilityPlanData {get;set;}

        #endregion

        #region Constructors

        public FertilityPlanPage_ViewModel(NavigationState navigationState, FertilityPlanDB fertilityPlanDB)
            : base(navigationState)
        {
            _FertilityPlanDB = fertilityPlanDB;
            // Must be assigned before LoadData is called below, or adding each row would throw a
            // NullReferenceException.
            FertilityPlanData = new ObservableCollection<FertilityPlanInfo>();

            // Joins the previous and current crop years with a hyphen; a cropYear of 5 gives
            // "4-5".
            ReportYear=((fertilityPlanDB.cropYear - 1).ToString() + "-" + fertilityPlanDB.cropYear.ToString());
            CropYear =(fertilityPlanDB.cropYear.ToString());
            // Kept as text for binding; LoadData parses it back to an int to look up each field's
            // planting for the previous year.
            CropYearMinus1 =((fertilityPlanDB.cropYear - 1).ToString());
            ReportTitle = fertilityPlanDB.fertilityPlanTitle;
            ReportDescription = fertilityPlanDB.description;
            // Runs last so the plan and the labels are already set; LoadData only appends, so
            // calling it again would duplicate the headers and rows.
            LoadData();
        }

        #endregion

        #region Methods

        public void LoadData()
        {

            //Get Blend for Column header:

            List<FertilityPlanBlendDB> fertilityPlanBlends = FertilityPlanBlendDB_Manager.FertilityPlanBlends(_FertilityPlanDB.fertilityPlanID);

            foreach (FertilityPlanBlendDB blend in fertilityPlanBlends)
            {

                // An entry whose blendID is the empty GUID string is treated as a single
                // fertilizer; only fertilizer headers carry the application period as a third
                // line, and blend headers leave it blank.
                if (blend.blendID != Guid.Empty.ToString())
                {
                    BlendDB blendDB = FertilityPlanBlendDB_Manager.GetBlend(blend.fertilityPlanBlendID);
                    FertilityPlanHeaders.Add(new FertilityPlanHeader() { Line1 = blendDB.colDescLine1, Line2 = blendDB.colDescLine2, Line3 = "" });
                }
                else
                {
                    FertilizerDB fertilizer = FertilityPlanBlendDB_Manager.GetFertilizer(blend.fertilityPlanBlendID);
                    FertilityPlanHeaders.Add(new FertilityPlanHeader() { Line1 = fertilizer.colDescLine1, Line2 = fertilizer.colDescLine2, Line3 = blend.applicationPeriod});
                }
            }


            // The rows appear in sortOrder, not in the order the manager returns them.
            List<FertilityPlanCropPlantingDB> fertilityPlanCropPlantings = FertilityPlanCropPlantingDB_Manager.FertilityPlanCropPlantings(_FertilityPlanDB.fertilityPlanID).OrderBy(x => x.sortOrder).ToList();
            List<CropPlantingDB> cropPlantings=FertilityPlanCropPlantingDB_Manager.GetCropPlantings(_FertilityPlanDB.fertilityPlanID);

            foreach (FertilityPlanCropPlantingDB cp in fertilityPlanCropPlantings)
            {
                CropPlantingDB cropPlanting = cropPlantings.Where(x=>x.cropPlantingID==cp.cropPlantingID).FirstOrDefault();
                // The field gives the row's name and is the key for finding last year's planting
                // on the same ground.
                FieldDB fieldDB = FieldDB_Manager.getField(cropPlanting.fieldID);
                //get fertilitityplancropplneblend
                List<FertilityPlanCropPlantingBlendDB> fpcpbBlendsDB = FertilityPlanCropPlantingBlendDB_Manager.FertilityPlanCropPlantingBlends(fertilityPlanCropPlantings.Where(x => x.cropPlantingID == cp.cropPlantingID).FirstOrDefault().fertilityPlanCropPlantingID);
                // blends is ordered by application. for each blend get the one fertilityplancropplanting that equals + the rate
                List<double> blendRateValues = new List<double>();
                NPKS_lbsPerAcre totalNPKS = new NPKS_lbsPerAcre();

                // get previous year crop planting
                CropPlantingDB previousCropPlanting = CropPlantingDB_Manager.getCropPlantingForCropYearAndField(int.Parse(CropYearMinus1), fieldDB.fieldID);
                // Walks the same blend list in the same order as the header loop, so rate i
                // belongs under header i; an entry with no matching record gets a rate of 0 and
                // adds nothing to the total.
                foreach (FertilityPlanBlendDB blend in fertilityPlanBlends)
                {
                    // Records are matched to the plan's entries by blendID only.
                    FertilityPlanCropPlantingBlendDB theBlend = fpcpbBlendsDB.Where(b => b.blendID == blend.blendID).FirstOrDefault();
                    if (theBlend != null)
                    {
                        NPKS_lbsPerAcre blendNPKS = NPKS(theBlend);

                        // The + operator on NPKS_lbsPerAcre accumulates each entry's nutrients;
                        // rates of 2 and 3 stay separate in the rate list while their nutrient
                        // amounts are summed here.
                        totalNPKS += blendNPKS;
                        blendRateValues.Add(theBlend.rate);
                    }
                    else { blendRateValues.Add(0); }
                }

                // The row carries the current and previous crop names, the acres, the aligned
                // rates and the total as display text.
                FertilityPlanInfo theFPCropPlanting = new FertilityPlanInfo()
                {
                    FieldName = fieldDB.fieldName,
                    CurrentCrop = CropPlantingDB_Manager.CropNames(cropPlanting),
                    PreviousCrop = CropPlantingDB_Manager.CropNames(previousCropPlanting),
                    LandArea = cropPlanting.acres,
                    BlendRateValues = blendRateValues,
                    TotalNPKS = (totalNPKS).ToString()
                };

                FertilityPlanData.Add(theFPCropPlanting);
            }

        }

        /// <summary>
        /// Returns a default NPKS_lbsPerAcre when the rate is zero or negative, or when both
        /// blendID and fertilizerID are the empty GUID string. The blend path converts using the
        /// blend's default units. The fertilizer path, when the lookup returns null, uses a
        /// Fertilizer built from the data context alone.
        /// </summary>
        public NPKS_lbsPerAcre NPKS(FertilityPlanCropPlantingBlendDB theBlend)
        {
            NPKS_lbsPerAcre blendNPKS = new NPKS_lbsPerAcre();

            double blendRate = theBlend.rate;
            if (blendRate > 0)
            {

                if (theBlend.blendID != Guid.Empty.ToString())
                {
                    BlendDB blend = BlendDB_Manager.getBlend(theBlend.blendID);
                    blendNPKS = BlendDB_Manager.NPKS_lbsPerAcre_AtRate(new BelroVan.Blend(navigationState.DataContext, blend), blendRate, blend.defaultUnits);
                }
                else if (theBlend.fertilizerID != Guid.Empty.ToString())
                {
                    FertilizerDB f = FertilizerDB_Manager.getFertilizer(theBlend.fertilizerID);
                    blendNPKS = FertilizerDB_Manager.NPKS_lbsPerAcre_AtRate(f == null ? new BelroVan.CoreModels.Fertilizer(navigationState.DataContext) : new BelroVan.CoreModels.Fertilizer(navigationState.DataContext, f), blendRate);
                }
            }

            return blendNPKS;

        }



        #endregion


    }

    /// <summary>
    /// Up to three text lines shown stacked in one column heading of the plan table.
    /// </summary>
    public class FertilityPlanHeader
    {
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string Line3 { get; set; }
    }

    public class FertilityPlanInfo
    {
        public string FieldName { get; set; }
        public double LandArea { get; set; }
        public string PreviousCrop { get; set; }
        public string CurrentCrop { get; set; }
        /// <summary>
        /// One value per plan blend entry, in header order, with 0 where the planting has no record
        /// for that entry.
        /// </summary>
        public List<double> BlendRateValues { get; set; }
        /// <summary>
        /// Text from NPKS_lbsPerAcre.ToString(), not a numeric value.
        /// </summary>
        public string TotalNPKS { get; set; }

    }


    /// <summary>
    /// Column heading used by a plan editor; SetFertilityPlanBlend fills it from one plan blend
    /// entry.
    /// </summary>
    public class FertilityPlanEditor_BlendHeading
    {
        /// <summary>
        /// Private records kept from the lookup in SetFertilityPlanBlend; they are not exposed to
        /// bindings.
        /// </summary>
        BlendDB blend { get; set; }
        FertilizerDB fertilizer { get; set; }
        FertilityPlanBlendDB fertilityPlanBlend { get; set; }
        public string BlendID { get; set; }
        public string FertilizerID { get; set; }
        public string Line1 { get; set; }
        public string Line2 { get; set; }
        public string ApplicationPeriod { get; set; }

        public void SetFertilityPlanBlend(FertilityPlanBlendDB fertilityPlanBlend)
        {
            this.fertilityPlanBlend = fertilityPlanBlend;
            ApplicationPeriod = fertilityPlanBlend.applicationPeriod;
            // A blend fills both heading lines; a fertilizer fills only Line1, with its
            // description; if both IDs are empty, only ApplicationPeriod is set.
            if (fertilityPlanBlend.blendID != Guid.Empty.ToString())
            {
                blend = BlendDB_Manager.getBlend(fertilityPlanBlend.blendID);
                Line1 = blend.colDescLine1;
                Line2 = blend.colDescLine2;
            }
            else if (fertilityPlanBlend.fertilizerID != Guid.Empty.ToString())
            {
                fertilizer = FertilizerDB_Manager.getFertilizer(fertilityPlanBlend.fertilizerID);
                Line1 = fertilizer.description;
            }
        }

    }
}
