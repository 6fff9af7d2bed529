/*
 * Defines the dynamic hydrology grid types. Each subclass fixes its title, units, file name,
 * totalling operation and flags in its constructor, then reads a value from an Evapotranspiration
 * model for a requested interval. Most types return one model quantity directly, such as remaining
 * total or readily available water or volumetric water content. The plant-available-water type and
 * both days-until-wilting-point types first rebuild soil water characteristics from the model's
 * soil texture values. The days-until-wilting-point types sample up to fifteen points spaced 24
 * units back and divide the newest plant-available value by an average step.
 */
using RenraTec.Helper;
using System;
using System.Reflection;

namespace RenraTec.WaterModel
{
    public abstract class HydrologyGridType_Dynamic : HydrologyGridType
    {
        /// <summary>
        /// The base constructor runs before each subclass constructor, so a subclass's own
        /// assignments, such as ColorMap, override the values set here.
        /// </summary>
        public HydrologyGridType_Dynamic()
        {
            DynamicGrid = true;
            ColorMap = "desert";
        }

        /// <summary>
        /// Dynamic grids take their values from GetWaterModelValuesFromEvapoTranspiration. Calling
        /// this method on a type that does not override it throws, with the grid's title in the
        /// message.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            throw new Exception("GRID ERROR: Incorrect Type Of HydrologyGrid. GetHydrologyValueMid not implemented for grid type " + Title);
        }

        /// <summary>
        /// Every dynamic type returns this same fixed text, as none of them overrides it.
        /// </summary>
        public override string GetCalculatedValue(SoilWaterCharacteristics soilWaterCharacteristics)
        {
            return "Dynamic";
        }
    }

    public class HydrologyGridType_Dynamic_Avail_Water_at_date__mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_Avail_Water_at_date__mm()
        {
            Title = "Avail Water [at date] (mm)";
            GridUnits = "mm";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            FileName = "Avail_Water";
            // One of only two types here that set ProductionGrid, the other being Avail Water
            // Total; the rest keep the default false.
            ProductionGrid = true;
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            // Returns the same quantity as the Total Available Water Remaining type, under a
            // different title and file name.
            return evapotranspiration.TAW_Remaining__mm(intervalToAskFor);
        }
    }

    public class HydrologyGridType_Dynamic_Avail_Water_Total__mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_Avail_Water_Total__mm()
        {
            Title = "Avail Water Total (mm)";
            GridUnits = "mm";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            FileName = "Avail_Water_Total";
            ProductionGrid = true;
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            // Ignores the requested interval and returns the model's total available water at
            // field capacity.
            return evapotranspiration.TAW_or_PAW_Total_Available_Water_At_Field_Capacity__mm_B34();
        }
    }

    public class HydrologyGridType_Dynamic_DaysUntilWiltingPointAssumingFullFieldCapacity_Days : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_DaysUntilWiltingPointAssumingFullFieldCapacity_Days()
        {
            Title = "Days until Wilting Point (days 1200mm)";
            GridUnits = "days";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            FileName = "Days_to_WP-1200";
            // Day counts are averaged across layers, unlike the millimetre types, which sum.
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            // Because this is set, GenerateWaterMaps fetches last-known-good weekly data for this
            // type before generating it.
            UsesPercentAvailableWaterDate = true;
        }

        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            // Multiplies the percent of last-known-good available water by the field capacity to
            // wilting point range and by matric bulk density, then divides by 24 times saturated
            // conductivity. For example, 50, 0.30, 0.10, 1.4 and 2 give 0.5 × 0.2 × 1.4 / 48 ≈
            // 0.0029. A zero conductivity divides by zero.
            return (percentAvailableWaterLKG / 100) * (soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint) * soilWaterCharacteristics.MatricBulkDensity / (soilWaterCharacteristics.SaturatedHydraulicConductivityFromProgram * 24);
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            // Soil characteristics are rebuilt from the model's texture values on every call;
            // nothing is cached between calls.
            HydrologyWaterModel hydrologyWaterModel = new HydrologyWaterModel();
            SoilWaterCharacteristics soilWaterCharacteristics =
                hydrologyWaterModel.CalcSoilWaterCharacteristics(
                    evapotranspiration.soilTextureValueSand,
                    evapotranspiration.soilTextureValueClay,
                    evapotranspiration.soilTextureValueOrganicMatter,
                    evapotranspiration.soilTextureValueGravel,
                    evapotranspiration.soilTextureValueDensityFactor,
                    evapotranspiration.soilTextureValueSalinity);

            // These accumulators start at zero on every call; volumetricMoistureContent ends up
            // holding the oldest sample taken.
            double volumetricMoistureContent = 0;
            double lastVolumetricMoistureContent = 0;

            int direction = 0;
            double totalDirection = 0;
            double initialDirection = 0;

            // Takes up to 15 samples, stepping 24 units back from intervalToAskFor and skipping
            // any time at or below zero. An interval of 100 samples at 100, 76, 52, 28 and 4, five
            // in all. Each sample is the model's VMC minus three times the wilting point times
            // 100.
            for (int hour = 0; hour < 15; hour++)
            {
                int time = intervalToAskFor - (hour * 24);

                if (time > 0)
                {
                    double value = evapotranspiration.VMC__mm(time);
                    double plantAvailableWater_mm = (3 * (soilWaterCharacteristics.WiltingPoint * 100));
                    volumetricMoistureContent = value - plantAvailableWater_mm;
                    // The first sample, at the requested time itself, sets both the starting value
                    // that is returned and the comparison baseline. If that time is not positive,
                    // no sample is taken at all.
                    if (hour == 0)
                    {
                        lastVolumetricMoistureContent = volumetricMoistureContent;
                        initialDirection = volumetricMoistureContent;
                    }
                    // Compares each sample with the one a step later in time. When the later one
                    // is higher, the difference is added and the step is counted; NaN samples
                    // compare false and are never counted.
                    if (lastVolumetricMoistureContent > volumetricMoistureContent)
                    {
                        totalDirection += lastVolumetricMoistureContent - volumetricMoistureContent;
                        direction += 1;
                    }
                    lastVolumetricMoistureContent = volumetricMoistureContent;
                }
            }

            // With no counted steps, the newest value is divided by 1.5. If intervalToAskFor is 0
            // or less, that value is still 0, and so is the result.
            if (totalDirection == 0)
            {
                return initialDirection / 1.5;
            }
            else
            {
                // direction is at least 1 here, because totalDirection only grows when a step is
                // counted. Newest-first samples 40, 35, 38, 30, 30 count rises of 5 and 8, average
                // 6.5, and return 40 / 6.5 ≈ 6.15.
                double avgDirection = totalDirection / direction;
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + string.Format("Average usage has been {0}. PAW = {1} so days left = {2}.", avgDirection, initialDirection, volumetricMoistureContent / avgDirection));
                return initialDirection / avgDirection;
            }
        }
    }

    public class HydrologyGridType_Dynamic_DaysUntilWiltingPoint_300mm_Days : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_DaysUntilWiltingPoint_300mm_Days()
        {
            Title = "Days until Wilting Point (days 300mm)";
            GridUnits = "days";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            FileName = "Days_to_WP-300";
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = true;
        }

        /// <summary>
        /// Same formula as the 1200mm type, divided by a further 4.
        /// </summary>
        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            return (percentAvailableWaterLKG / 100) * (soilWaterCharacteristics.FieldCapacity - soilWaterCharacteristics.WiltingPoint) * soilWaterCharacteristics.MatricBulkDensity / (soilWaterCharacteristics.SaturatedHydraulicConductivityFromProgram * 24)/4;
        }

        /// <summary>
        /// Same sampling and averaging as the 1200mm type, except that the averaged branch divides
        /// its result by 4, so the 40 / 6.5 example gives about 1.54.
        /// </summary>
        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            HydrologyWaterModel hydrologyWaterModel = new HydrologyWaterModel();
            SoilWaterCharacteristics soilWaterCharacteristics =
                hydrologyWaterModel.CalcSoilWaterCharacteristics(
                    evapotranspiration.soilTextureValueSand,
                    evapotranspiration.soilTextureValueClay,
                    evapotranspiration.soilTextureValueOrganicMatter,
                    evapotranspiration.soilTextureValueGravel,
                    evapotranspiration.soilTextureValueDensityFactor,
                    evapotranspiration.soilTextureValueSalinity);

            double volumetricMoistureContent = 0;
            double lastVolumetricMoistureContent = 0;

            int direction = 0;
            double totalDirection = 0;
            double initialDirection = 0;

            for (int hour = 0; hour < 15; hour++)
            {
                int time = intervalToAskFor - (hour * 24);

                if (time > 0)
                {
                    double value = evapotranspiration.VMC__mm(time);
                    double plantAvailableWater_mm = (3 * (soilWaterCharacteristics.WiltingPoint * 100));
                    volumetricMoistureContent = value - plantAvailableWater_mm;
                    if (hour == 0)
                    {
                        lastVolumetricMoistureContent = volumetricMoistureContent;
                        initialDirection = volumetricMoistureContent;
                    }
                    if (lastVolumetricMoistureContent > volumetricMoistureContent)
                    {
                        totalDirection += lastVolumetricMoistureContent - volumetricMoistureContent;
                        direction += 1;
                    }
                    lastVolumetricMoistureContent = volumetricMoistureContent;
                }
            }

            if (totalDirection == 0)
            {
                return initialDirection / 1.5;
            }
            else
            {
                double avgDirection = totalDirection / direction;
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + string.Format("Average usage has been {0}. PAW = {1} so days left = {2}.", avgDirection, initialDirection, volumetricMoistureContent / avgDirection));
                return initialDirection / avgDirection / 4;
            }
        }
    }

    public class HydrologyGridType_Dynamic_PlantAvailableWaterAtFieldCapacityAtTime_mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_PlantAvailableWaterAtFieldCapacityAtTime_mm()
        {
            Title = "Plant Available Water At Field Capacity At Time (mm)";
            GridUnits = "mm";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            FileName = "Plant_Available_Water_AFC-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            HydrologyWaterModel hydrologyWaterModel = new HydrologyWaterModel();
            SoilWaterCharacteristics soilWaterCharacteristics =
                hydrologyWaterModel.CalcSoilWaterCharacteristics(
                    evapotranspiration.soilTextureValueSand,
                    evapotranspiration.soilTextureValueClay,
                    evapotranspiration.soilTextureValueOrganicMatter,
                    evapotranspiration.soilTextureValueGravel,
                    evapotranspiration.soilTextureValueDensityFactor,
                    evapotranspiration.soilTextureValueSalinity);
            // VMC at the requested time minus three times the wilting point times 100; a VMC of
            // 250 with a wilting point of 0.15 gives 250 − 45 = 205.
            double volumetricMoistureContent = evapotranspiration.VMC__mm(intervalToAskFor);
            double plantAvailableWater_mm = (3 * (soilWaterCharacteristics.WiltingPoint * 100));
            return volumetricMoistureContent - plantAvailableWater_mm;
        }
    }

    public class HydrologyGridType_Dynamic_ReadilyAvailableWaterAtFieldCapacityAtTime_mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_ReadilyAvailableWaterAtFieldCapacityAtTime_mm()
        {
            Title = "Readily Available Water At Field Capacity At Time (mm)";
            GridUnits = "mm";
            // One of three dynamic types marked standard, with Readily Available Water Remaining
            // and Total Available Water Remaining; all other dynamic types set it false.
            StandardGrid = true;
            EvapoTranspirationConfigured = true;
            FileName = "Readily_Available_Water_AFC-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.RAW_At_Field_Capacity__mm(intervalToAskFor);
        }
    }

    public class HydrologyGridType_Dynamic_ReadilyAvailableWaterRemaining_mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_ReadilyAvailableWaterRemaining_mm()
        {
            Title = "Readily Available Water Remaining At Time (mm)";
            GridUnits = "mm";
            StandardGrid = true;
            EvapoTranspirationConfigured = true;
            FileName = "Readily_Available_Water_Remaining-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.RAW_Remaining__mm(intervalToAskFor);
        }
    }

    public class HydrologyGridType_Dynamic_ReferenceEvapotranspirationAtTime_mm_per_day : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_ReferenceEvapotranspirationAtTime_mm_per_day()
        {
            Title = "Reference Evapotranspiration At Time (mm/day)";
            GridUnits = "mm/day";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            FileName = "Ref_Evapotranspiration-mm_per_day";
            // Uses FirstLayerOnly, so only the first layer's value counts when layers are
            // totalled.
            TotalGridOperation = TotalGridOperation.FirstLayerOnly;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.PM_minus_PET_also_known_as_Reference_eETo__mm_per_day(intervalToAskFor);
        }
    }

    public class HydrologyGridType_Dynamic_TotalAvailableWaterRemaining_mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_TotalAvailableWaterRemaining_mm()
        {
            Title = "Total Available Water Remaining (mm)";
            GridUnits = "mm";
            StandardGrid = true;
            EvapoTranspirationConfigured = true;
            FileName = "Total_Available_Water_Remaining-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.TAW_Remaining__mm(intervalToAskFor);
        }
    }

    public class HydrologyGridType_Dynamic_VolumetricWaterContent_mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_VolumetricWaterContent_mm()
        {
            Title = "Volumetric Water Content At Time (mm)";
            GridUnits = "mm";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            // Shares this FileName and the VMC__mm calculation with
            // HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__mm; only the title
            // differs.
            FileName = "Volumetric_Water_Content-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.VMC__mm(intervalToAskFor);
        }
    }

    public class HydrologyGridType_Dynamic_VolumetricWaterContent_PercentVol : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_VolumetricWaterContent_PercentVol()
        {
            Title = "Volumetric Water Content At Time (%Vol)";
            GridUnits = "%Vol";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            FileName = "Volumetric_Water_Content-%Vol";
            // Percentages are averaged across layers, while the millimetre version sums them.
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.VMC__percent(intervalToAskFor);
        }

        public override double GetHydrologyValueMid(SoilWaterCharacteristics soilWaterCharacteristics, double percentAvailableWaterLKG, double percentWaterUsedPerDay)
        {
            Random rnd = new Random((DateTime.Now.DayOfYear + DateTime.Now.Millisecond) * DateTime.Now.Minute * DateTime.Now.Hour);
            return rnd.Next(1, 100);
        }
    }

    public class HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__mm : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__mm()
        {
            Title = "Volumetric Water Content [At Time] (mm)";
            GridUnits = "mm";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            // This is the first type GenerateWaterMaps processes, and it shares its file name with
            // HydrologyGridType_Dynamic_VolumetricWaterContent_mm.
            FileName = "Volumetric_Water_Content-mm";
            TotalGridOperation = TotalGridOperation.Sum;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.VMC__mm(intervalToAskFor);
        }
    }

    public class HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__percentVol : HydrologyGridType_Dynamic
    {
        public HydrologyGridType_Dynamic_Volumetric_Water_Content_At_Time__percentVol()
        {
            Title = "Volumetric Water Content [At Time] (%Vol)";
            GridUnits = "%Vol";
            StandardGrid = false;
            EvapoTranspirationConfigured = true;
            // Shares this FileName, the VMC__percent calculation and Average totalling with
            // HydrologyGridType_Dynamic_VolumetricWaterContent_PercentVol.
            FileName = "Volumetric_Water_Content-%Vol";
            TotalGridOperation = TotalGridOperation.Average;
            ColorMap = "desert";
            UsesPercentAvailableWaterDate = false;
        }

        public override double GetWaterModelValuesFromEvapoTranspiration(Evapotranspiration evapotranspiration,
            int intervalToAskFor)
        {
            return evapotranspiration.VMC__percent(intervalToAskFor);
        }
    }
}
