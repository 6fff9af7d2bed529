/*
 * Plain data holders: each NutrientHistoryItem pairs one soil test with its zone, sample date,
 * depth and text value, and NutrientDetailDisplayData groups per-year entries.
 */
using RenraTec.Models;
using System;
using BelroVan.ViewModels.SoilTests;
using System.Collections.Generic;

namespace BelroVan.ViewModels
{
    public class NutrientHistoryItem
    {
        public ISoilTest SoilTestData { get; set; }
        public string ZoneName { get; set; }
        public DateTime SampleDate { get; set; }
        public string SampleDepth  { get; set; }
        public string Value { get; set; }
    }

    public class NutrientDetailDisplayData
    {
        public string Year { get; set; }
        /// <summary>
        /// Null until assigned; each string key maps to a list of SoilTestZoneData.
        /// </summary>
        public Dictionary<string, List<SoilTestZoneData>> NutrientDisplayDataByZone { get; set; }
    }
}
