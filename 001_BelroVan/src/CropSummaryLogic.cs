/*
 * Builds a three-level acreage summary of a farm's crop plantings for one crop year: by crop
 * names, then by crop-and-variety string, then by single planting with its field name. fetchData
 * walks the plantings and finds or creates the CropSummaryObject whose cropName matches. It adds
 * the planting's acres there and hands the planting to AddCropAndVarietyPlanted, which repeats the
 * find-or-create step for the variety level and the planting level. Each level adds the acres of
 * the same planting. FieldAndCropPlantingDB_Stub is a separate sortable record of a field and a
 * planting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Helper;
using Microsoft.Extensions.Logging;
using RenraTec.Helper;


namespace BelroVan
{
    public class FieldAndCropPlantingDB_Stub : IComparable<FieldAndCropPlantingDB_Stub>
    {
        public string cropPlantingID { get; set; }
        public string fieldID { get; set; }
        public string fieldName { get; set; }
        public double acres { get; set; }
        public int cropYear { get; set; }
        public string acresUnit { get; set; }

        /// <summary>
        /// IDs start as the empty Guid string and numbers start at zero; acresUnit is left null.
        /// </summary>
        public FieldAndCropPlantingDB_Stub()
        {
            cropPlantingID = Guid.Empty.ToString();
            fieldID = Guid.Empty.ToString();
            fieldName = "";
            acres = 0.0;
            cropYear = 0;
        }

        /// <summary>
        /// Orders by field name with StringLogicalComparer and, for equal names, by acres
        /// descending: 80 against 40 gives -1 * 1 = -1, so the larger field comes first.
        /// </summary>
        public int CompareTo(FieldAndCropPlantingDB_Stub fieldAndCropPlanting2)
        {
            int compareValue = 0;

            // field name has presidence to compare - if not matching, compare based on that 
            if (fieldName != fieldAndCropPlanting2.fieldName)
            {
                compareValue = compareValue = StringLogicalComparer.Compare(fieldName, fieldAndCropPlanting2.fieldName);
            }
            else
            {   // field names match - compare on acres	                
                compareValue = -1 * this.acres.CompareTo(fieldAndCropPlanting2.acres);
            }
            return compareValue;
        }
    }

    public class CropSummaryLogic
    {
        public CropSummaryLogic()
        {

        }

        /// <summary>
        /// Returns the summaries sorted by cropName, an empty list when there are no plantings, or
        /// null after logging any exception.
        /// </summary>
        public static List<CropSummaryObject> fetchData(FarmDB farmDB, string sortBy, int CropYear)
        {
            try
            {

                List<CropPlantingDB> cropPlantingList1 = FarmDB_Manager.CropPlantingsForCropYear(farmDB, Global.navigationState.userDatabase, CropYear);

                List<CropSummaryObject> CropSummaryList = new List<CropSummaryObject>();
                if (cropPlantingList1 != null)
                {
                    foreach (CropPlantingDB cropPlanting in cropPlantingList1)
                    {
                        String cropName1 = CropPlantingDB_Manager.CropNames(cropPlanting);

                        // Crops are grouped by the exact CropNames string, so two plantings with
                        // the same names text share one entry and their acres add up, e.g. 40 and
                        // 60 give 100.
                        CropSummaryObject cropSummaryObject = CropSummaryList.FirstOrDefault(t => t.cropName == cropName1);
                        if (cropSummaryObject == null)
                        {
                            cropSummaryObject = new CropSummaryObject();
                            cropSummaryObject.cropName = cropName1;
                            CropSummaryList.Add(cropSummaryObject);
                        }

                        cropSummaryObject.acres += cropPlanting.acres;

                        String cropAndVarietyPlanted1 = CropPlantingDB_Manager.CropsAndVarietiesPlantedString(cropPlanting);
                        cropSummaryObject.AddCropAndVarietyPlanted(cropAndVarietyPlanted1, cropPlanting);

                    }
                }

                CropSummaryList.Sort();
                return CropSummaryList;

            }
            catch(Exception e)
            {
                Global.Logger?.LogError("Error in CropSummaryLogic fetchData : " + e.ToString());
                return null;
            }
        }
    }

    public class CropVarietySummaryObject
    {
        public double acres = 0.0;
        public string cropAndVarietyPlantedString = "";
        public List<CropVarietyCropPlantingSummaryObject> CropPlantings = new List<CropVarietyCropPlantingSummaryObject>();
    }

    public class CropVarietyCropPlantingSummaryObject : IComparable<CropVarietyCropPlantingSummaryObject>
    {
        public string fieldName = "";
        public double acres = 0.0;
        public String cropPlantingID = Guid.Empty.ToString();

        /// <summary>
        /// Sorts the plantings within a variety by field name with StringLogicalComparer.
        /// </summary>
        int IComparable<CropVarietyCropPlantingSummaryObject>.CompareTo(CropVarietyCropPlantingSummaryObject other)
        {
            return StringLogicalComparer.Compare(this.fieldName, other.fieldName);
        }
    }

    public class CropSummaryObject : IComparable<CropSummaryObject>
    {

        public double acres = 0.0;
        public List<CropVarietySummaryObject> cropVarietyList = new List<CropVarietySummaryObject>();
        public string cropName = "";

        /// <summary>
        /// Sorts crops by cropName with string.CompareTo, which is culture-sensitive.
        /// </summary>
        int IComparable<CropSummaryObject>.CompareTo(CropSummaryObject other)
        {
            return this.cropName.CompareTo(other.cropName);
        }

        /// <summary>
        /// Finds or creates the variety entry for the given string and adds the planting's acres to
        /// it, then finds or creates the planting entry by cropPlantingID and adds the acres again
        /// there. Exceptions are logged and rethrown to the caller.
        /// </summary>
        public void AddCropAndVarietyPlanted(string cropAndVarietyPlantedString, CropPlantingDB cropPlantingDB)
        {
            try
            {
                CropVarietySummaryObject cropVarietySummaryObject = cropVarietyList.FirstOrDefault(t => t.cropAndVarietyPlantedString == cropAndVarietyPlantedString);

                if (cropVarietySummaryObject == null)
                {
                    cropVarietySummaryObject = new CropVarietySummaryObject();
                    cropVarietySummaryObject.cropAndVarietyPlantedString = cropAndVarietyPlantedString;

                    cropVarietyList.Add(cropVarietySummaryObject);
                }

                cropVarietySummaryObject.acres += cropPlantingDB.acres;

                // Matching by cropPlantingID means a planting added twice under the same variety
                // string adds into one entry instead of making a second.
                CropVarietyCropPlantingSummaryObject cropVarietyCropPlantingSummaryObject = cropVarietySummaryObject.CropPlantings.FirstOrDefault(t => (t.cropPlantingID == cropPlantingDB.cropPlantingID));

                if (cropVarietyCropPlantingSummaryObject == null)
                {
                    cropVarietyCropPlantingSummaryObject = new CropVarietyCropPlantingSummaryObject();
                    cropVarietyCropPlantingSummaryObject.cropPlantingID = cropPlantingDB.cropPlantingID;
                    FieldDB fieldDB = CropPlantingDB_Manager.Field(cropPlantingDB);
                    // A planting whose field lookup returns null is listed as Unknown FieldName.
                    cropVarietyCropPlantingSummaryObject.fieldName = fieldDB?.fieldName ?? "Unknown FieldName";

                    cropVarietySummaryObject.CropPlantings.Add(cropVarietyCropPlantingSummaryObject);
                    // Sorting after each insert keeps CropPlantings in field-name order at all
                    // times.
                    cropVarietySummaryObject.CropPlantings.Sort();
                };

                cropVarietyCropPlantingSummaryObject.acres += cropPlantingDB.acres;

            }
            catch (Exception e )
            {
                Global.Logger?.LogError("Error in CropSummaryLogic fetchData : " + e.ToString());
                throw e;
            }
        }
    }
}
