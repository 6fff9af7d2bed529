/*
 * Builds the lists of grid types that callers can offer for selection. GridTypesForMenu creates a
 * fresh instance of each type. Which types it includes depends on two conditions: whether the
 * field has weather data, and whether any of three Hostname checks passes.
 */
using System.Collections.Generic;
using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    public static class HydrologyGridType_Manager
    {
        public static List<HydrologyGridType> AllGridTypes()
        {
            var gridTypes = new List<HydrologyGridType>();
            return gridTypes;
        }

        /// <summary>
        /// Builds a new list on each call. The order of the Add calls is the order of the returned
        /// list.
        /// </summary>
        public static List<HydrologyGridType> GridTypesForMenu(bool fieldHasWeatherData)
        {
            var gridTypes = new List<HydrologyGridType>();
            // Added first and without any condition, so even a field with no weather data and no
            // matching host gets a one-item list.
            gridTypes.Add(new HydrologyGridType_ChooseGrid());
            // These dynamic types are added only when weather data exists.
            if (fieldHasWeatherData == true)
            {
                gridTypes.Add(new HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__mm());
                gridTypes.Add(new HydrologyGridType_Dynamic_PlantAvailableWaterAtFieldCapacityAtTime_mm());
                gridTypes.Add(new HydrologyGridType_Dynamic_DaysUntilWiltingPointAssumingFullFieldCapacity_Days());
                gridTypes.Add(new HydrologyGridType_Dynamic_DaysUntilWiltingPoint_300mm_Days());
            }
            // The remaining types are added only when at least one of the three Hostname checks
            // returns true.
            if (Hostname.IsADevelopmentComputerOfDalvoriaBraleFens() || Hostname.IsValviTorsComputer() || Hostname.IsGarvoNexsComputer())
            {
                gridTypes.Add(new HydrologyGridType_Static_AvailableWater_cm_per_cm());
                gridTypes.Add(new HydrologyGridType_Static_AvailableWater_mm_per_30cm());
                gridTypes.Add(new HydrologyGridType_Static_AvailableWater_mm_per_100mm());
                gridTypes.Add(new HydrologyGridType_Static_AvailableWater_mm_per_120mm());
                gridTypes.Add(new HydrologyGridType_Static_FieldCapacity_PercentageVolume());
                gridTypes.Add(new HydrologyGridType_Static_MatricBulkDensity_g_per_cm3());
                gridTypes.Add(new HydrologyGridType_Static_SaturatedHydraulicConductivityFromPaper_mm_per_hr());
                gridTypes.Add(new HydrologyGridType_Static_SaturatedHydraulicConductivityFromProgram_mm_per_hr());
                gridTypes.Add(new HydrologyGridType_Static_Saturation_PercentageVolume());
                gridTypes.Add(new HydrologyGridType_Static_Texture_nounits());
                gridTypes.Add(new HydrologyGridType_Static_WiltingPoint_PercentageVolume());

                // Needs both conditions. Weather data must exist and a host check must have
                // passed.
                if (fieldHasWeatherData == true)
                {
                    gridTypes.Add(new HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__percentVol());
                    gridTypes.Add(new HydrologyGridType_Dynamic_ReferenceEvapotranspirationAtTime_mm_per_day());
                    gridTypes.Add(new HydrologyGridType_Dynamic_ReadilyAvailableWaterAtFieldCapacityAtTime_mm());
                    gridTypes.Add(new HydrologyGridType_Dynamic_ReadilyAvailableWaterRemaining_mm());
                    gridTypes.Add(new HydrologyGridType_Dynamic_TotalAvailableWaterRemaining_mm());
                }
                // These two are added whenever a host check passes, with or without weather data.
                gridTypes.Add(new HydrologyGridType_Dynamic_Water_Holding_Capacity__mm());
                gridTypes.Add(new HydrologyGridType_Dynamic_Avail_Water_Total__mm());
            }

            return gridTypes;
        }
    }
}
