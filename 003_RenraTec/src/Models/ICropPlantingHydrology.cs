/*
 * Holds hydrology inputs for one crop planting, tied by CropPlantingID: seed date and type, soil
 * moisture and ECe values, ET and yield figures, scaling factors and per-layer multipliers. Save
 * and Reload return bool, and ExistsInDatabase is read-only.
 */
using System;
using RenraTec;

namespace RenraTec.Models
{
    /// <summary>
    /// Interface for CropPlantingHydrology
    /// Generated 8/27/2018 2:11:59 PM by Database Model Generator
    /// </summary>
    public interface ICropPlantingHydrology
    {
        Guid CropPlantingID { get; set; }
        DateTime CropSeedDate { get; set; }
        string CropSeedType { get; set; }
        /// <summary>
        /// Where a property name carries a unit suffix, such as _fraction, _dS_per_m,
        /// _bushels_per_acre or __unitless, values must be given in that unit.
        /// </summary>
        double CurrentSoilMoistureContent_Guess_fraction { get; set; }
        double Dei { get; set; }
        double DS { get; set; }
        double ECe_Assumed_EC_of_soil_water_dS_per_m { get; set; }
        double ECe_Threshold_dS_per_m { get; set; }
        double EtcPM { get; set; }
        double Maximum_theoretical_yield_corresponding_to_Etc_bushels_per_acre { get; set; }
        double RootZoneDepthOnFirstDay_m { get; set; }
        double VMC { get; set; }

        double ETScalingFactor__unitless { get; set; }
        double GridScalingFactor__unitless { get; set; }
        string MapSupplementaryText { get; set; }

        /// <summary>
        /// Each of the four layers, named 12, 24, 36 and 48, has its own ET multiplier and its own
        /// available-water multiplier.
        /// </summary>
        double Layer12ETMultiplier { get; set; }
        double Layer24ETMultiplier { get; set; }
        double Layer36ETMultiplier { get; set; }
        double Layer48ETMultiplier { get; set; }
        double Layer12AvailableWaterMultiplier { get; set; }
        double Layer24AvailableWaterMultiplier { get; set; }
        double Layer36AvailableWaterMultiplier { get; set; }
        double Layer48AvailableWaterMultiplier { get; set; }

        /// <summary>
        /// These are two separate flags, one for ET and one for available water, so each can be set
        /// independently.
        /// </summary>
        bool TopLayerETOnly { get; set; }
        bool TopLayerAvailableWaterOnly { get; set; }

        bool ExistsInDatabase { get; }

        bool Save();
        bool Reload();
    }
}
