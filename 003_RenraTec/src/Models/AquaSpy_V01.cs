/*
 * Holds one station's location, name and list of AquaSpy_Row_V01 readings, with location
 * defaulting to double.MinValue and the row list starting empty rather than null.
 */
using System.Collections.Generic;

namespace RenraTec.Models
{
    public class AquaSpy_V01
    {
        public string version { get; set; } = "VERSION_001";
        public double latitude { get; set; } = double.MinValue;
        public double longitude { get; set; } = double.MinValue;
        public string stationName { get; set; } = string.Empty;
        public List<AquaSpy_Row_V01> rows { get; set; } = new List<AquaSpy_Row_V01>();

        public AquaSpy_V01()
        {
            this.version = "VERSION_001";
        }
    }
}
