using System;
using System.Collections.Generic;
using System.Linq;
using RenraTec.Helper;

namespace RenraTec.Models
{
    /// <summary>
    /// The nutrients of a list of soil tests, grouped by field area. Entries keep the order they
    /// were added in, so the caller's ordering (newest first) decides which one is "most recent".
    /// </summary>
    public class SoilTestSummary
    {
        public List<SoilTestSummaryFieldArea> SoilTestFieldAreas { get; } = new List<SoilTestSummaryFieldArea>();

        public void Add(Guid soilTestFieldAreaID, string nutrientName, string nutrientValue, DateTime importDate, string sampleDepth)
        {
            var fieldArea = SoilTestFieldAreas.FirstOrDefault(a => a.SoilTestFieldAreaID == soilTestFieldAreaID);
            if (fieldArea == null)
            {
                fieldArea = new SoilTestSummaryFieldArea { SoilTestFieldAreaID = soilTestFieldAreaID };
                SoilTestFieldAreas.Add(fieldArea);
            }
            fieldArea.Nutrients.Add(new SoilTestSummaryNutrient { NutrientName = nutrientName, NutrientValue = nutrientValue, ImportDate = importDate, SampleDepth = sampleDepth });
        }

        public void AddIfIsPositiveDecimal(Guid soilTestFieldAreaID, string nutrientName, string nutrientValue, DateTime importDate, string sampleDepth)
        {
            if (ConvertNumbers.IsPositiveDecimal(nutrientValue))
                Add(soilTestFieldAreaID, nutrientName, nutrientValue, importDate, sampleDepth);
        }

        public void AddString(Guid soilTestFieldAreaID, string nutrientName, string nutrientValue, DateTime importDate, string sampleDepth)
        {
            if (!string.IsNullOrWhiteSpace(nutrientValue))
                Add(soilTestFieldAreaID, nutrientName, nutrientValue, importDate, sampleDepth);
        }

        /// <summary>
        /// The first entry added for the field area and nutrient, or null when there is none.
        /// </summary>
        public SoilTestSummaryNutrient GetMostRecentNutrient(Guid soilTestFieldAreaID, string nutrientName)
        {
            return SoilTestFieldAreas.FirstOrDefault(a => a.SoilTestFieldAreaID == soilTestFieldAreaID)?.Nutrients.FirstOrDefault(n => n.NutrientName == nutrientName);
        }
    }

    public class SoilTestSummaryFieldArea
    {
        public Guid SoilTestFieldAreaID { get; set; }
        public List<SoilTestSummaryNutrient> Nutrients { get; } = new List<SoilTestSummaryNutrient>();
    }

    public class SoilTestSummaryNutrient
    {
        public string NutrientName { get; set; }
        public string NutrientValue { get; set; }
        public DateTime? ImportDate { get; set; }
        public string SampleDepth { get; set; }
    }
}
