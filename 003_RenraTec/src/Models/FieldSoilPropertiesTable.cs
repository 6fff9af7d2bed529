/*
 * Keeps a list of soil-property rows, one per zone and depth, and can fill in missing rows for a
 * depth with zeroed values. AddZonesAtDepth checks zones 1 through 10 at the given depth and adds
 * a placeholder row only where none exists yet, so calling it twice for the same depth adds
 * nothing the second time. The zone class is a plain set of properties whose units are spelled out
 * in each property name.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace RenraTec.Models {
    public class FieldSoilPropertiesTable {
        /// <summary>
        /// Set once to the UTC time of construction; being private, it can only be read from inside
        /// this class.
        /// </summary>
        private DateTime DateCreated { get; set; } = DateTime.UtcNow;
        public List<FieldSoilPropertiesTable_Zone> Zones { get; set; } = new List<FieldSoilPropertiesTable_Zone>();

        public void AddZonesAtDepth(int inchDepth) {

            // Zones run from 1 to 10 inclusive, so a depth with no rows yet gains ten rows.
            for (int zone = 1; zone <= 10; zone++) {
                FieldSoilPropertiesTable_Zone thisZone;
                // A row matches only when both depth and zone match. The depth check compares a
                // double with the int argument, so a stored 6.0 matches inchDepth 6.
                if (!this.Zones.Any(t =>
                   t.Depth_Inches == inchDepth
                   && t.Zone == zone)) {
                    // New rows start with every measurement at zero and a classification of
                    // "UNKNOWN" instead of the empty-string default the zone class would give.
                    thisZone = new FieldSoilPropertiesTable_Zone {
                        Depth_Inches = inchDepth,
                        Sand_Percentage = 0,
                        Silt_Percentage = 0,
                        Clay_Percentage = 0,
                        OrganicMatter_Percentage = 0,
                        Gravels_Percentage = 0,
                        DensityFactor_Unitless = 0,
                        Salinity_DsPerM = 0,
                        SoilClassification_String = "UNKNOWN",
                        AvailableWater_CmPerCm = 0,
                        FieldCapacity_PercentageVolume = 0,
                        MatricBulkDensity_GramsPerCm3 = 0,
                        InfiltrationFromPaper_MmPerHr = 0,
                        InfiltrationFromProgram_MmPerHr = 0,
                        Saturation_PercentageVolume = 0,
                        TextureClass_Unitless = 0,
                        WiltingPoint_PercentageVolume = 0,
                        AvailableWaterHoldingCapacity_InPerFt = 0,
                        AvailableWaterHoldingCapacity_mmPer30cm = 0,
                        StartingMoisture__mm = 0,
                        Zone = zone
                    };
                    this.Zones.Add(thisZone);
                }
            }
        }
    }

    /// <summary>
    /// One table row: a zone number, a depth in inches and soil measurements, each with the unit
    /// encoded in its property name suffix.
    /// </summary>
    public class FieldSoilPropertiesTable_Zone {
        public int Zone { get; set; }
        public double Depth_Inches { get; set; }
        public double Sand_Percentage { get; set; }
        public double Silt_Percentage { get; set; }
        public double Clay_Percentage { get; set; }
        public double OrganicMatter_Percentage { get; set; }
        public double Gravels_Percentage { get; set; }
        public double DensityFactor_Unitless { get; set; }
        public double Salinity_DsPerM { get; set; }
        public string SoilClassification_String { get; set; } = "";
        public double AvailableWater_CmPerCm { get; set; }
        public double FieldCapacity_PercentageVolume { get; set; }
        public double MatricBulkDensity_GramsPerCm3 { get; set; }
        public double InfiltrationFromPaper_MmPerHr { get; set; }
        public double InfiltrationFromProgram_MmPerHr { get; set; }
        public double Saturation_PercentageVolume { get; set; }
        public double TextureClass_Unitless { get; set; }
        public double WiltingPoint_PercentageVolume { get; set; }
        public double AvailableWaterHoldingCapacity_InPerFt { get; set; }
        public double AvailableWaterHoldingCapacity_mmPer30cm { get; set; }
        public double StartingMoisture__mm { get; set; }
    }
}
