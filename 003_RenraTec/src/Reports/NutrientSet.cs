/*
 * Holds one nutrient's name, year and sample depth, all set once by the constructor, together with
 * a list of zone result strings that starts empty.
 */
using System.Collections.Generic;

namespace RenraTec.Reports
{
    public class NutrientSet
    {
        public NutrientSet(string nutrientName,  int year, string sampleDepth)
        {
            NutrientName = nutrientName;
            Year = year;
            SampleDepth = sampleDepth;
        }

        public string NutrientName { get; set; }
        public List<string> ZoneResults { get; set; } = new List<string>();
        public int Year { get; set; }
        public string SampleDepth { get; set; }
    }
}
