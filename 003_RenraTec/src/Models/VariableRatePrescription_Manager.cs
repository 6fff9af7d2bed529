/*
 * Converts a prescription's stored format tag and JSON to and from its data object, and provides a
 * wrapper for data binding. GetPrescriptionData and SetPrescriptionData are the read and write
 * pair: reading picks a parser by PrescriptionFormat, and writing stores the format tag and JSON
 * for V1 data. The static helpers also gather soil-test nutrients dated before the prescription,
 * look up nitrogen for a year, and pick NPKS rates for a product. VariableRatePrescriptionWrapper
 * passes most properties straight through to the prescription. It keeps five product names in step
 * with the JSON by reading, editing and writing the JSON back on each change.
 */
using RenraTec.Helper;
using RenraTec.Protocol;
using RenraTec.Reports;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using static RenraTec.Protocol.FertilityRecommendations_Data_V1;

namespace RenraTec.Models
{
    public static class IVariableRatePrescription_Manager
    {
        public static IVariableRatePrescription_Data GetPrescriptionData(this IVariableRatePrescription variableRatePrescription)
        {
            IVariableRatePrescription_Data newPrescriptionData = null;
            try
            {
                switch (variableRatePrescription.PrescriptionFormat)
                {
                    case "1.0.0.0":
                        {
                            newPrescriptionData = VariableRatePrescription_Data_V1_Manager.FromJson(variableRatePrescription.PrescriptionJSON);
                            break;
                        }
                    default:
                        {
                            if(variableRatePrescription.PrescriptionFormat == "")
                            {
                                newPrescriptionData = new VariableRatePrescription_Data_V1();
                            }
                            break;
                        }
                }
            }
            catch(Exception error)
            {
                variableRatePrescription.DataContext.Logger.Error(error.ToString());
                newPrescriptionData = null;
            }
            return newPrescriptionData;
        }

        /// <summary>
        /// Only V1 data is stored; any other type, or null, leaves the prescription unchanged. The
        /// tag written here is the one GetPrescriptionData matches when it parses the JSON back.
        /// Nothing is persisted until Save is called on the prescription.
        /// </summary>
        public static void SetPrescriptionData(this IVariableRatePrescription variableRatePrescription, IVariableRatePrescription_Data PrescriptionData)
        {
            if(PrescriptionData is VariableRatePrescription_Data_V1)
            {
                variableRatePrescription.PrescriptionFormat = "1.0.0.0";
                variableRatePrescription.PrescriptionJSON = PrescriptionData.ToJson();
            }

        }

        /// <summary>
        /// Feeds each soil test dated strictly before the prescription date, and not imported as
        /// "VRMR", into the summary. A test on the same date as the prescription is skipped.
        /// </summary>
        public static NutrientsSummaryList GetMostRecentNutrientsForFieldArea(this IVariableRatePrescription variableRatePrescription, List<ISoilTest> soiltestForFieldArea)
        {
            NutrientsSummaryList ret = new NutrientsSummaryList();

            foreach (ISoilTest soiltest in soiltestForFieldArea)
            {
                if ((soiltest.ReportDate < variableRatePrescription.PrescriptionDate) && (soiltest.ImportType != "VRMR"))
                {
                    ret.UpdateNutrientSummary_SubSoilCompatibility(soiltest);
                }
            }

            return ret;
        }


        /// <summary>
        /// Tries the VRMR-based nitrogen figure first and falls back to the other source only when
        /// the first is exactly 0. If both give 0 the result is ""; otherwise the number is
        /// formatted with the current culture.
        /// </summary>
        public static string GetNForFieldAreaAndYear(this IVariableRatePrescription variableRatePrescription, List<ISoilTest> allSoilTestsForFieldArea, int NYear)
        {
            string ret = "";

            IField field = variableRatePrescription.IField;
            double amt = IField_Manager.N_ForYear_ForFieldArea_VRMR(field, allSoilTestsForFieldArea, NYear.ToString());
            if (amt == 0d)
            {
                amt = IField_Manager.N_ForYear_ForFieldArea(field, allSoilTestsForFieldArea, NYear.ToString());
            }

            if (amt != 0)
            {
                ret = amt.ToString();
            }
            else
            {
                ret = "";
            }
            return ret;
        }

        /// <summary>
        /// A product in the seed tank gets an empty result. A product with neither a fertilizer ID
        /// nor a blend ID also gets an empty result, so only linked products reach the per-zone
        /// calculation.
        /// </summary>
        public static NPKS_lbsPerAcre GetNPKS_LbsPerAcre(ICRDataContext dataContext, FertilityPlanCropPlantingBlendExtended fertilityPlanCropPlantingBlendExtended, VRMRProduct product, int zonenum)
        {
            if(product.TankOperation == FertilityRecommendations_Data_V1.FRTankOperation.Seed.ToString())
            {
                return new NPKS_lbsPerAcre();
            }

            if (product.FertilizerID != Guid.Empty || product.BlendID != Guid.Empty)
            {
                return VRMRProduct.GetNPKS_LbsPerAcre(dataContext, product, zonenum);
            }

            return new NPKS_lbsPerAcre();
        }
    }

    /// <summary>
    /// Binding-friendly view of one prescription. The ID, date, file and text properties read and
    /// write the underlying prescription directly.
    /// </summary>
    public class VariableRatePrescriptionWrapper
    {
        private IVariableRatePrescription variableRatePrescription;

        public Guid VariableRatePrescriptionID
        {
            get
            {
                return variableRatePrescription.VariableRatePrescriptionID;
            }
            set
            {
                variableRatePrescription.VariableRatePrescriptionID = value;
            }
        }

        public Guid FieldID
        {
            get
            {
                return variableRatePrescription.FieldID;
            }
            set
            {
                variableRatePrescription.FieldID = value;
            }
        }

        public Guid CropPlantingID
        {
            get
            {
                return variableRatePrescription.CropPlantingID;
            }
            set
            {
                variableRatePrescription.CropPlantingID = value;
            }
        }

        public Guid FarmContactID
        {
            get
            {
                return variableRatePrescription.FarmContactID;
            }
            set
            {
                variableRatePrescription.FarmContactID = value;
            }
        }

        public Guid MapFileReferenceID
        {
            get
            {
                return variableRatePrescription.MapFileReferenceID;
            }
            set
            {
                variableRatePrescription.MapFileReferenceID = value;
            }
        }

        public Guid PrescriptionFileReferenceID
        {
            get
            {
                return variableRatePrescription.PrescriptionFileReferenceID;
            }
            set
            {
                variableRatePrescription.PrescriptionFileReferenceID = value;
            }
        }

        public String PrescriptionFileName
        {
            get
            {
                return variableRatePrescription.PrescriptionFileName;
            }
            set
            {
                variableRatePrescription.PrescriptionFileName = value;
            }
        }

        public String MachineControllerType
        {
            get
            {
                return variableRatePrescription.MachineControllerType;
            }
            set
            {
                variableRatePrescription.MachineControllerType = value;
            }
        }

        public String Notes
        {
            get
            {
                return variableRatePrescription.Notes;
            }
            set
            {
                variableRatePrescription.Notes = value;
            }
        }

        public String Description
        {
            get
            {
                return variableRatePrescription.Description;
            }
            set
            {
                variableRatePrescription.Description = value;
            }
        }

        public DateTime PrescriptionDate
        {
            get
            {
                return variableRatePrescription.PrescriptionDate;
            }
            set
            {
                variableRatePrescription.PrescriptionDate = value;
            }
        }

        public Guid FieldWorkOrderID
        {
            get
            {
                return variableRatePrescription.FieldWorkOrderID;
            }
            set
            {
                variableRatePrescription.FieldWorkOrderID = value;
            }
        }

        private ICRDataContext DataContext
        {
            get
            {
                return variableRatePrescription.DataContext;
            }
            set
            {
                variableRatePrescription.DataContext = value;
            }
        }

        /// <summary>
        /// Product names are cached in these fields, which the constructor fills once. Each setter
        /// updates the cache and then writes the name into the prescription JSON through
        /// SetProduct.
        /// </summary>
        String product1 = "";
        public String Product1
        {
            get
            {
                return product1;
            }
            set
            {
                product1 = value;
                SetProduct(0, product1);
            }
        }

        String product2 = "";
        public String Product2
        {
            get
            {
                return product2;
            }
            set
            {
                product2 = value;
                SetProduct(1, product2);
            }
        }

        String product3 = "";
        public String Product3
        {
            get
            {
                return product3;
            }
            set
            {
                product3 = value;
                SetProduct(2, product3);
            }
        }

        String product4 = "";
        public String Product4
        {
            get
            {
                return product4;
            }
            set
            {
                product4 = value;
                SetProduct(3, product4);
            }
        }

        String product5 = "";
        public String Product5
        {
            get
            {
                return product5;
            }
            set
            {
                product5 = value;
                SetProduct(4, product5);
            }
        }

        /// <summary>
        /// Parses the current JSON. If it is V1 and the name at productindex differs, it changes
        /// the name and writes the format and JSON back. If the data is not V1, only the cached
        /// field changes. Nothing is persisted until Save.
        /// </summary>
        private void SetProduct(int productindex, string newProduct)
        {
            IVariableRatePrescription_Data vrData = variableRatePrescription.GetPrescriptionData();
            if(vrData is VariableRatePrescription_Data_V1)
            {
                VariableRatePrescription_Data_V1 vrData_v1 = (VariableRatePrescription_Data_V1)vrData;
                if(vrData_v1.Products[productindex].ProductName != newProduct)
                {
                    vrData_v1.Products[productindex].ProductName = newProduct;
                    variableRatePrescription.SetPrescriptionData(vrData_v1);
                }
            }
        }

        /// <summary>
        /// Reads the first five product names from V1 data. If the data is missing or not V1, the
        /// cached names stay "".
        /// </summary>
        public VariableRatePrescriptionWrapper(IVariableRatePrescription prescription)
        {
            variableRatePrescription = prescription;

            IVariableRatePrescription_Data vrData = variableRatePrescription.GetPrescriptionData();
            if (vrData is VariableRatePrescription_Data_V1)
            {
                VariableRatePrescription_Data_V1 vrData_v1 = (VariableRatePrescription_Data_V1)vrData;
                product1 = vrData_v1.Products[0].ProductName;
                product2 = vrData_v1.Products[1].ProductName;
                product3 = vrData_v1.Products[2].ProductName;
                product4 = vrData_v1.Products[3].ProductName;
                product5 = vrData_v1.Products[4].ProductName;
            }
        }

        /// <summary>
        /// Reloads only the underlying prescription; the cached product names are not read again.
        /// </summary>
        public bool Reload()
        {
            return variableRatePrescription.Reload();
        }

        public void Save()
        {
            variableRatePrescription.Save();
        }

        public void Delete()
        {
            variableRatePrescription.Delete();
        }


    }
}
