/*
 * Models the soil water for one crop interval by interval: each interval's weather row drives a
 * reference evapotranspiration, crop and stress coefficients scale it, and root-zone water content
 * steps forward from an initial value held at interval 0. Static lookup tables, filled once by the
 * build methods the constructor calls, supply crop, stage, soil, irrigation and depletion rows
 * that the Choose methods return. Water-balance values are cached in NaN-filled arrays sized
 * entries + 1, so a first request recurses toward interval 0 and later ones reuse stored results.
 * Crop, soil, seed date, root depths, initial moisture and weatherDetails rows indexed by interval
 * must be set first.
 */
using System;
using System.Collections.Generic;
using System.Linq;


using RenraTec.Helper;

namespace RenraTec.WaterModel
{
    /// <summary>
    /// One instance covers one run of a fixed number of intervals, because its cache arrays are
    /// sized once in the constructor and never grow; a longer run needs a new instance. The lookup
    /// lists are static and shared by every instance, while the Current rows, site parameters and
    /// caches belong to the instance. No method clears a cache, so changing an input after an
    /// interval has been computed leaves the earlier results in place for that interval and
    /// everything derived from it.
    /// </summary>
    public class Evapotranspiration
    {
        public bool ReintroduceStreamLines = false;
        public int ReintroduceStreamLinesPixelBuffer = 1;
        /// <summary>
        /// Static tables shared by every instance and filled by the build methods further down.
        /// Each build method returns at once if its list already holds rows, so the first
        /// construction populates them for the whole process and later constructions reuse them.
        /// Every Choose method and lookup returns the first row whose name matches, so rows added
        /// later with a repeated name are never reached.
        /// </summary>
        public static List<CropType> listOfCropTypes = new List<CropType>();
        public static List<CropGrowthStage> listOfCropGrowthStages = new List<CropGrowthStage>(); 
        public static List<CropDevelopmentStage> listOfCropDevelopmentStages = new List<CropDevelopmentStage>();
        public static List<IrrigationMethod> listOfIrrigationMethods = new List<IrrigationMethod>();
        public static List<DepletionFactor> listOfDepletionFactors = new List<DepletionFactor>();
        public static List<FieldTZ> listOfFieldTimeZones = new List<FieldTZ>();
        public static List<SoilTexture> listOfSoilTextures = new List<SoilTexture>();
        public static List<GreenAmphParameter> listOfGreenAmphInfiltrations = new List<GreenAmphParameter>();

        /// <summary>
        /// Rows picked from the static tables. The constructor points soil, irrigation, depletion
        /// and time zone at their INVALID rows, while CurrentCropType stays null. ChooseCropType
        /// also replaces CurrentDepletionFactor but only returns the crop row, so the caller must
        /// assign CurrentCropType itself before growth stages, crop heights or Kcb are requested.
        /// </summary>
        public CropType CurrentCropType;
        public SoilTexture CurrentSoilTexture;
        public IrrigationMethod CurrentIrrigationMethod;
        public DepletionFactor CurrentDepletionFactor;
        public FieldTZ CurrentFieldTZ;

        /// <summary>
        /// When true, EtcAdj__mm_per_hr multiplies its result by ETAdjScalingFactor in addition to
        /// layerDepthETMultiplier__unitless; when false the scaling factor is ignored entirely.
        /// </summary>
        public bool UseETAdjScalingFactor = false;

        public double latitude = Double.NaN;
        public double longitude = Double.NaN;
        public TimeInterval timeInterval = TimeInterval.undefined;
        /// <summary>
        /// Day zero of the crop: growth stage, root depth and JD__unitless all count from it, and
        /// growth stage and root depth subtract it from each weather row's date. It must be set
        /// before any interval is computed, since growth stages and root depths are cached on first
        /// use.
        /// </summary>
        public DateTime seedDate = DateTime.MinValue;
        public double initialDepletion_mm = Double.NaN;
        public double CropGrowthStage = Double.NaN;
        public int Zone = -2147483648;
        /// <summary>
        /// Root depths in metres on seedDate and 100 days later. Zr__m interpolates linearly
        /// between them and keeps the same slope past day 100. The first-day depth also sizes the
        /// fixed-depth totals (the B31 to B35 methods), the initial moisture in millimetres and the
        /// VMC__percent denominator.
        /// </summary>
        public double RootZoneDepthOnFirstDay = Double.NaN;
        public double RootZoneDepthOnHundredthDay = Double.NaN;
        /// <summary>
        /// Depth in metres multiplied into TEW_TotalEvaporableWater__mm_B36; while it is NaN, Kr
        /// turns NaN for any depletion above REW, because that is when TEW is consulted.
        /// </summary>
        public double DepthSubjectToDryingByEvaporation = Double.NaN;
        /// <summary>
        /// Water table depth in metres, read only by FAOCapillaryRise__mm_per_day through Math.Log,
        /// so it must be positive. Because the slope parameter is negative, a deeper table gives a
        /// smaller rise.
        /// </summary>
        public double WaterTableDepth__m = Double.NaN;
        /// <summary>
        /// Chooses the conductivity table in CapillaryRise__mm_per_day by plain string equality, so
        /// only the exact spellings "FAO", "GreenAndAmpt" and "Saxton" select one; case differences
        /// do not match.
        /// </summary>
        public string CapillaryRiseMethod = "";
        public double SprinklerRate_gal_per_min = Double.NaN;

        /// <summary>
        /// Per-interval caches indexed 0 to MaxEntries - 1. The constructor fills them with NaN,
        /// which every cached method reads as "not computed yet" and replaces on first request. A
        /// result that is itself NaN therefore stays uncached and is recomputed on each call, and
        /// the arrays are never reset afterwards.
        /// </summary>
        public double[] De_i_mmRecordedValues; 
        public double[] VMC_mmRecordedValues;
        public double[] Zr_Factor__mRecordedValues;
        public double[] Zr_Adj__mRecordedValues;
        public double[] StoragePot__mmRecordedValues;
        public double[] VMC_At_Field_Capacity__mmRecordedValues;
        public double[] Infiltration_Potential__mmRecordedValues;
        public double[] StorageActual__mmRecordedValues;
        public double[] EtcAdj__mm_per_hrRecordedValues;
        public double[] VMC_At_Permanent_Wilting_Point__mmRecordedValues;
        public double[] RAW_TotalSoFar__mmRecordedValues;

        /// <summary>
        /// Initial root-zone moisture as a fraction of volume.
        /// CurrentSoilMoistureContent_Guess__mm_B33 converts it to millimetres over
        /// RootZoneDepthOnFirstDay and throws while it is still NaN, so it must be set before
        /// VMC__mm is first called.
        /// </summary>
        public double CurrentSoilMoistureContent_Guess__fraction = Double.NaN;
        /// <summary>
        /// Weather rows are found by their index field, not by position in the list, so their order
        /// does not matter. When two rows share an index the first one wins, and any negative
        /// interval reads the row with index 0.
        /// </summary>
        public List<WeatherDetailsForADay> weatherDetails = new List<WeatherDetailsForADay>();
        /// <summary>
        /// Number of cache slots. The constructor stores entries + 1, so intervals 0 to entries are
        /// addressable, with slot 0 holding initial conditions. Asking a cached method for an
        /// interval above entries throws IndexOutOfRangeException.
        /// </summary>
        public int MaxEntries = -1;

        /// <summary>
        /// Extra multiplier used by EtcAdj__mm_per_hr only while UseETAdjScalingFactor is true; the
        /// default 1.0 leaves the result unchanged.
        /// </summary>
        public double ETAdjScalingFactor = 1.0;
        /// <summary>
        /// Growth stage assigned to each interval by CalculateCropGrowthStageForThisInterval; a
        /// slot whose stage name is string.Empty has not been classified yet.
        /// </summary>
        public CropGrowthStage[] CurrentCropGrowthStageRecordedValues;

        /// <summary>
        /// Layer settings read by EtcAdj__mm_per_hr. While CalculateETUsingTopLayerOnly is true,
        /// any layerDepth__inches other than exactly 12, including the NaN default, gives zero ET.
        /// Otherwise the ET is multiplied by layerDepthETMultiplier__unitless, so a NaN multiplier
        /// makes the ET, and every VMC that uses it, NaN.
        /// </summary>
        public double layerDepth__inches = Double.NaN;
        public double layerDepthAvailableWaterMultiplier__unitless = Double.NaN;
        public double layerDepthETMultiplier__unitless = Double.NaN;
        public bool CalculateETUsingTopLayerOnly = true; 
        public bool CalculateAvailableWaterUsingTopLayerOnly = true;
        /// <summary>
        /// Inputs to Ks_Salinity: the assumed soil-water EC minus the threshold sets the reduction.
        /// Both start as NaN, so Ks_Salinity and Ks_Adj are NaN until they are set.
        /// </summary>
        public double ECe_Threshold__dS_per_m = Double.NaN;
        public double ECe_Assumed_EC_of_soil_water__dS_per_m = Double.NaN;
        public double Maximum_theoretical_yield_corresponding_to_Etc__bushels_per_acre = Double.NaN;

        /// <summary>
        /// While useKeithSaxtonsModel is true, the default, field capacity, saturation and
        /// permanent wilting point are recomputed by
        /// HydrologyWaterModel.CalcSoilWaterCharacteristics from these six values on every call.
        /// All six therefore have to be set first, since they start at double.MinValue. With the
        /// flag false, the same three values are read from CurrentSoilTexture instead.
        /// </summary>
        public bool useKeithSaxtonsModel = true;
        public double soilTextureValueSand = Double.MinValue;
        public double soilTextureValueClay = Double.MinValue;
        public double soilTextureValueOrganicMatter = Double.MinValue;
        public double soilTextureValueGravel = Double.MinValue;
        public double soilTextureValueDensityFactor = Double.MinValue;
        public double soilTextureValueSalinity = Double.MinValue;


        //------------------------

        public WeatherDetailsForADay GetWeatherDetailsForThisInterval(int interval)
        {
            // Negative intervals are clamped to 0, so a request one step before interval 0 reads
            // the same weather row as interval 0.
            int intervalMinusOne = interval;
            if (intervalMinusOne < 0)
            {
                intervalMinusOne = 0;
            }
            // List.Find returns null when no row carries the index, and every caller reads a
            // member of the result straight away, so a missing weather row shows up as a
            // NullReferenceException in the calling method.
            return weatherDetails.Find(x => x.index == intervalMinusOne);
        }

        public CropDevelopmentStage GetCropDevelopmentStageForThisInterval(CropType CurrentCropType)
        {
            // Compares each development-stage row's simplifiedName with the crop's cropType. Only
            // the "Rapeseed, Canola" and "Maize - Field (Grain)" rows carry a non-empty
            // simplifiedName, so every other crop gets null and falls back to fixed day
            // thresholds. A null crop makes the lambda throw when it reads cropType.
            return listOfCropDevelopmentStages.Find(x => x.simplifiedName == CurrentCropType.cropType);
        }

        public GreenAmphParameter GetGreenAmphParameterForThisInterval(string soilType)
        {
            // Exact, case-sensitive match on the soil name. The infiltration table has a row for
            // every soil texture name except INVALID, so a texture chosen through
            // ChooseSoilTexture finds its row, while the INVALID texture set by the constructor
            // yields null.
            return listOfGreenAmphInfiltrations.Find(x => x.soilType == soilType);
        }

        public double LengthOfGrowthStage__days(CropGrowthStage g)
        {
            return 42;
        }

        public double TotalLengthOfCrop_Assumed__days(CropGrowthStage g)
        {
            return 95;
        }

        public double TotalLengthOfCrop_Adjusted__days(CropGrowthStage g)
        {
            return 120;
        }

        public double FAOCapillaryRise__mm_per_day(double parameterA, double parameterB)
        {
            // Rise = exp((ln depth - b) / a). With conductivity 250 mm/day, a = -0.3137 and b =
            // -0.1596; a 2 m water table gives (0.6931 + 0.1596) / -0.3137 = -2.718 and a rise of
            // about 0.066 mm/day. A depth of zero or below makes Math.Log non-finite and the
            // result with it.
            return Math.Exp((Math.Log(WaterTableDepth__m) - parameterB) / parameterA);
        }

        public double CapillaryRiseParameterA(double saturatedHydraulicConductivity__mm_per_day)
        {
            // Slope term, always negative for non-negative conductivity: 250 mm/day gives -0.3112
            // - 0.0025 = -0.3137. The negative sign is what makes the rise shrink as the water
            // table deepens.
            return -0.3112 - Math.Pow(10, -5) * saturatedHydraulicConductivity__mm_per_day;
        }

        public double CapillaryRiseParameterB(double saturatedHydraulicConductivity__mm_per_day)
        {
            // Intercept term rising with the logarithm of conductivity: 250 gives -1.4936 + 0.2416
            // x 5.5215 = -0.1596. A conductivity of 0 gives -Infinity and a negative one NaN.
            return -1.4936 + 0.2416 * Math.Log(saturatedHydraulicConductivity__mm_per_day);
        }

        public double CapillaryRise__mm_per_day()
        {
            // Picks a saturated hydraulic conductivity in mm/day for the current soil under the
            // selected method, then passes it through CapillaryRiseParameterA,
            // CapillaryRiseParameterB and FAOCapillaryRise__mm_per_day. Soil names are compared
            // exactly, so CurrentSoilTexture must be a real table row; the INVALID row matches no
            // branch.
            double saturatedHydraulicConductivity = Double.NaN;
            string soilType = CurrentSoilTexture.soilType;

            // The FAO option groups the soils three at a time into four conductivities, from 500
            // for the sandy group down to 25 for the clay group.
            if (CapillaryRiseMethod == "FAO")
            {
                if (soilType == "Sand" || soilType == "Loamy Sand" || soilType == "Sandy Loam")
                    saturatedHydraulicConductivity = 500;
                if (soilType == "Loam" || soilType == "Silty Loam" || soilType == "Silt")
                    saturatedHydraulicConductivity = 250;
                if (soilType == "Sandy Clay Loam" || soilType == "Sandy Clay" || soilType == "Clay Loam")
                    saturatedHydraulicConductivity = 100;
                if (soilType == "Silty Clay Loam" || soilType == "Silty Clay" || soilType == "Clay")
                    saturatedHydraulicConductivity = 25;
            }

            // The GreenAndAmpt and Saxton options give each soil its own value. For Sandy Clay
            // both throw instead, so that soil can only be used with the FAO option.
            if (CapillaryRiseMethod == "GreenAndAmpt")
            {
                if (soilType == "Sand")
                    saturatedHydraulicConductivity = 5654.4;
                if (soilType == "Loamy Sand")
                    saturatedHydraulicConductivity = 1435.2;
                if (soilType == "Sandy Loam")
                    saturatedHydraulicConductivity = 523.2;
                if (soilType == "Loam")
                    saturatedHydraulicConductivity = 316.8;
                if (soilType == "Silty Loam")
                    saturatedHydraulicConductivity = 163.2;
                if (soilType == "Silt")
                    saturatedHydraulicConductivity = 72;
                if (soilType == "Sandy Clay Loam")
                    saturatedHydraulicConductivity = 48;
                if (soilType == "Sandy Clay")
                    throw new Exception("This value for Sandy Clay is not yet determined. It needs to be figured out from the spreadsheet.");
                if (soilType == "Clay Loam")
                    saturatedHydraulicConductivity = 48;
                if (soilType == "Silty Clay Loam")
                    saturatedHydraulicConductivity = 28.8;
                if (soilType == "Silty Clay")
                    saturatedHydraulicConductivity = 24;
                if (soilType == "Clay")
                    saturatedHydraulicConductivity = 14.4;
            }

            // These values agree to two decimals with the twelfth number in each row of
            // buildListOfSoilTextures (107.83 for Sand, 2.1 for Clay), so the two tables stay
            // consistent only if they are edited together.
            if (CapillaryRiseMethod == "Saxton")
            {
                if (soilType == "Sand")
                    saturatedHydraulicConductivity = 107.83;
                if (soilType == "Loamy Sand")
                    saturatedHydraulicConductivity = 94.66;
                if (soilType == "Sandy Loam")
                    saturatedHydraulicConductivity = 48.01;
                if (soilType == "Loam")
                    saturatedHydraulicConductivity = 19.98;
                if (soilType == "Silty Loam")
                    saturatedHydraulicConductivity = 15.55;
                if (soilType == "Silt")
                    saturatedHydraulicConductivity = 10.64;
                if (soilType == "Sandy Clay Loam")
                    saturatedHydraulicConductivity = 9.24;
                if (soilType == "Sandy Clay")
                    throw new Exception("This value for Sandy Clay is not yet determined. It needs to be figured out from the spreadsheet.");
                if (soilType == "Clay Loam")
                    saturatedHydraulicConductivity = 7.74;
                if (soilType == "Silty Clay Loam")
                    saturatedHydraulicConductivity = 11.4;
                if (soilType == "Silty Clay")
                    saturatedHydraulicConductivity = 5.29;
                if (soilType == "Clay")
                    saturatedHydraulicConductivity = 2.1;
            }

            if (saturatedHydraulicConductivity == Double.NaN)
            {
                throw new Exception("Capillary Rise Method is not defined. You need to determine a capillary rise method in the field properties table to calculate the capillary rise, or uncheck 'calculate the capillary rise', also in the field properties table.");
            }

            // Feeding the same conductivity into both parameter functions is what ties slope and
            // intercept to one soil; for Loam under FAO the chain gives the 0.066 mm/day traced
            // above at a 2 m water table.
            return FAOCapillaryRise__mm_per_day(CapillaryRiseParameterA(saturatedHydraulicConductivity), CapillaryRiseParameterB(saturatedHydraulicConductivity));
        }

        public double CropHeight__m(CropGrowthStage g)
        {
            // Maps the stage name to the matching height field of CurrentCropType. The names must
            // be exactly the four stage strings of buildListOfCropGrowthStage, so the INVALID
            // stage or an unclassified empty stage reaches the throw. Kcb and Kcmax raise this
            // height to the 0.3 power after dividing it by 3.
            if (g.stage == "Initial Stage")
            {
                return CurrentCropType.heightInitialStage;
            }
            if (g.stage == "Crop Development Stage")
            {
                return CurrentCropType.heightCropDevelopmentStage;
            }
            if (g.stage == "Mid Season Stage")
            {
                return CurrentCropType.heightMidSeasonStage;
            }
            if (g.stage == "Late Season Stage")
            {
                return CurrentCropType.heightLateSeasonStage;
            }
            throw new Exception("Unknown stage - " + g.stage);
        }


        //------------------------

        public Evapotranspiration(TimeInterval TimeInterval, int entries)
        {
            // The tables are filled first because the Choose calls just below search them; each
            // build is skipped when its shared list is already populated.
            buildListOfCropTypes();
            buildListOfCropGrowthStage();
            buildListOfCropDevelopmentStages();
            buildListOfIrrigationMethod();
            buildListOfSoilTextures();
            buildListOfDepletionFactors();
            buildListOfFieldTimeZones();
            buildListOfGreenAmphInfiltration();

            // Every row-valued setting starts at its INVALID row so it refers to a real object
            // until a caller picks a proper row. The time zone is found by exact name, the others
            // case-insensitively, and all four succeed because each table starts with an INVALID
            // entry.
            CurrentSoilTexture = ChooseSoilTexture("INVALID");
            CurrentIrrigationMethod = ChooseIrrigationMethod("INVALID");
            CurrentDepletionFactor = ChooseDepletionFactor("INVALID");
            CurrentFieldTZ = ChooseFieldTZ("INVALID");

            // The interval kind is only stored here; none of the calculations branch on it.
            timeInterval = TimeInterval;

            // One extra slot so interval numbers 1 to entries index the arrays directly and slot 0
            // can hold initial conditions; for example entries = 120 gives arrays of length 121.
            MaxEntries = entries + 1;

            // Each cache is filled with NaN, the sentinel that De_i__mm, VMC__mm, Zr_Factor__m and
            // the other cached methods test to decide whether to compute.
            De_i_mmRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                De_i_mmRecordedValues[i] = Double.NaN;
            }

            VMC_mmRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                VMC_mmRecordedValues[i] = Double.NaN;
            }

            Zr_Factor__mRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                Zr_Factor__mRecordedValues[i] = Double.NaN;
            }

            Zr_Adj__mRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                Zr_Adj__mRecordedValues[i] = Double.NaN;
            }

            StoragePot__mmRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                StoragePot__mmRecordedValues[i] = Double.NaN;
            }

            VMC_At_Field_Capacity__mmRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                VMC_At_Field_Capacity__mmRecordedValues[i] = Double.NaN;
            }

            Infiltration_Potential__mmRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                Infiltration_Potential__mmRecordedValues[i] = Double.NaN;
            }

            StorageActual__mmRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                StorageActual__mmRecordedValues[i] = Double.NaN;
            }

            EtcAdj__mm_per_hrRecordedValues = new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                EtcAdj__mm_per_hrRecordedValues[i] = Double.NaN;
            }

            VMC_At_Permanent_Wilting_Point__mmRecordedValues= new double[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                VMC_At_Permanent_Wilting_Point__mmRecordedValues[i] = Double.NaN;
            }

            RAW_TotalSoFar__mmRecordedValues = new double[MaxEntries];
            // RAW_TotalSoFar__mm builds each slot from slot i - 1, so slot 0 is left at 0 as the
            // base of the running sum while all later slots start as NaN.
            for (int i = 1; i < MaxEntries; i++)
            {
                RAW_TotalSoFar__mmRecordedValues[i] = Double.NaN;
            }
            RAW_TotalSoFar__mmRecordedValues[0] = 0; //convention

            CurrentCropGrowthStageRecordedValues = new CropGrowthStage[MaxEntries];
            for (int i = 0; i < MaxEntries; i++)
            {
                // Every slot gets its own placeholder stage with an empty name.
                // CalculateCropGrowthStageForThisInterval reads string.Empty as "not classified"
                // and replaces the slot with a row from listOfCropGrowthStages.
                CurrentCropGrowthStageRecordedValues[i] = new CropGrowthStage(string.Empty, Double.NaN);
            }
        }

        public CropType ChooseCropType(string CropType)
        {
            // The depletion factor is chosen from the same name before the crop lookup, so the
            // name must exist in both tables: case-insensitively among depletion factors and
            // exactly among crop types. "Cantaloupe", for instance, is a crop type without a
            // depletion row, so this line throws the depletion-factor exception before the crop
            // search runs.
            CurrentDepletionFactor = ChooseDepletionFactor(CropType);

            // Linear search returning the first exact match. The crop table holds "Cucumber"
            // twice, and this loop always returns the earlier row.
            for (int i = 0; i < listOfCropTypes.Count; i++)
            {
                if (listOfCropTypes[i].cropType == CropType)
                    return listOfCropTypes[i];
            }
            if (CropType == null)
            {
                throw new Exception("Evapotranspiration: A crop type for the season has not been set. Set the crop type by going to the field properties tab, choosing the relevant season and then setting the 'crop type' to e.g. 'wheat'.");
            }
            throw new Exception("Evapotranspiration: Could not determine Crop Type. Supplied with '" + CropType + "'. Set the crop type by going to the field properties tab, choosing the relevant season and then setting the 'crop type' to e.g. 'wheat'.");
        }

        public FieldTZ ChooseFieldTZ(string FieldTZ)
        {
            // Exact, case-sensitive match on the region, so names must be passed as spelled in
            // buildListOfFieldTimeZones, for example "Greenwch".
            for (int i = 0; i < listOfFieldTimeZones.Count; i++)
            {
                if (listOfFieldTimeZones[i].region == FieldTZ)
                    return listOfFieldTimeZones[i];
            }
            throw new Exception("Evapotranspiration: Could not determine Field Time Zone. Supplied with " + FieldTZ + ".");
        }

        public FieldTZ ChooseFieldTZ(string region, double latitude)
        {
            // Builds a new row from the caller's values instead of searching the table, so any
            // region name is accepted. The result is only returned; CurrentFieldTZ is not changed.
            return new FieldTZ(region, latitude);
        }

        public CropGrowthStage ChooseGropGrowthStage(string CropGrowthStage)
        {
            // Exact match on the stage name. The four names used by
            // CalculateCropGrowthStageForThisInterval all exist in the table, so those calls
            // always find a row.
            for (int i = 0; i < listOfCropGrowthStages.Count; i++)
            {
                if (listOfCropGrowthStages[i].stage == CropGrowthStage)
                    return listOfCropGrowthStages[i];
            }
            throw new Exception("Evapotranspiration: Could not determine Crop Growth Stage. Supplied with " + CropGrowthStage + ".");
        }

        public CropGrowthStage CalculateCropGrowthStageForThisInterval(int interval)
        {
            // Classifies each interval once and caches the stage. Later calls for the same
            // interval return the cached row even if seedDate or CurrentCropType have changed
            // since.
            if (CurrentCropGrowthStageRecordedValues[interval].stage == string.Empty)
            {
                // Crop age in days: the interval's weather date minus seedDate, fractional if
                // either carries a time of day. A date before seedDate gives a negative age, which
                // always lands in the initial stage.
                TimeSpan DetermineIfWeAreInTheInitialStage = (GetWeatherDetailsForThisInterval(interval).dt - seedDate);
                // Non-null only for crops with a development-stage row whose simplified name
                // matches; the else branch uses fixed thresholds instead.
                CropDevelopmentStage CropDevelopmentStageForThisCrop = GetCropDevelopmentStageForThisInterval(CurrentCropType);
                double TotalDays = DetermineIfWeAreInTheInitialStage.TotalDays;

                if (CropDevelopmentStageForThisCrop != null)
                {
                    // Stage lengths are tested cumulatively, each else-if subtracting the earlier
                    // lengths before comparing with the next. With lengths of 30, 40 and 50 days,
                    // an age of 75 gives 75 - 30 = 45, not under 40, then 75 - 30 - 40 = 5, under
                    // 50, so Mid Season. Every age beyond the three sums is Late Season, with no
                    // upper limit.
                    if (TotalDays < CropDevelopmentStageForThisCrop.initialStage__Days)
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Initial Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                    else if ((TotalDays - CropDevelopmentStageForThisCrop.initialStage__Days) < CropDevelopmentStageForThisCrop.cropDevelopmentStage__Days)
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Crop Development Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                    else if ((TotalDays - CropDevelopmentStageForThisCrop.initialStage__Days - CropDevelopmentStageForThisCrop.cropDevelopmentStage__Days) < CropDevelopmentStageForThisCrop.midSeasonDevelopmentStage__Days)
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Mid Season Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                    else
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Late Season Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                }
                else
                {
                    // Fixed boundaries for crops without a table row: under 30 days Initial, under
                    // 70 Crop Development, under 130 Mid Season, otherwise Late Season. An age of
                    // 45 days lands in Crop Development.
                    if (TotalDays < 30)
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Initial Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                    else if (TotalDays < 70)
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Crop Development Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                    else if (TotalDays < 130)
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Mid Season Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                    else
                    {
                        CurrentCropGrowthStageRecordedValues[interval] = ChooseGropGrowthStage("Late Season Stage");
                        return CurrentCropGrowthStageRecordedValues[interval];
                    }
                }
            }
            // Cached path: a slot already classified is returned without reading the weather or
            // the development table again.
            return CurrentCropGrowthStageRecordedValues[interval];
        }

        public SoilTexture ChooseSoilTexture(string SoilTexture)
        {
            for (int i = 0; i < listOfSoilTextures.Count; i++)
            {
                // Case-insensitive comparison through ToLower, so "loam" finds the Loam row. The
                // returned row carries the table's own spelling, which the exact-match lookups in
                // CapillaryRise__mm_per_day and GetGreenAmphParameterForThisInterval depend on.
                if (listOfSoilTextures[i].soilType.ToLower() == SoilTexture.ToLower())
                    return listOfSoilTextures[i];
            }
            throw new Exception("Evapotranspiration: Could not determine Soil Texture. Supplied with '" + SoilTexture + "'.");
        }

        public DepletionFactor ChooseDepletionFactor(string CropName)
        {
            for (int i = 0; i < listOfDepletionFactors.Count; i++)
            {
                // Case-insensitive match on cropName. Two rows have empty names, so an empty
                // string selects the first of them. Names containing a non-breaking space, such as
                // the Castorbean row, only match a string containing that same character.
                if (listOfDepletionFactors[i].cropName.ToLower() == CropName.ToLower())
                    return listOfDepletionFactors[i];
            }
            throw new Exception("Evapotranspiration: Could not determine Depletion Factor. Supplied with '" + CropName + "'. List of Depletion Factors is " + listOfDepletionFactors.Count + " long.");
        }

        public IrrigationMethod ChooseIrrigationMethod(string IrrigationMethod)
        {
            for (int i = 0; i < listOfIrrigationMethods.Count; i++)
            {
                // Case-insensitive match, so "trickle" finds the Trickle row; the INVALID row can
                // be chosen by name like any other.
                if (listOfIrrigationMethods[i].irrigationMethod.ToLower() == IrrigationMethod.ToLower())
                    return listOfIrrigationMethods[i];
            }
            throw new Exception("Evapotranspiration: Could not determine Irrigation Method. Supplied with '" + IrrigationMethod + "'.");
        }

        public double FieldCapacity_PenmanMonteith_FC__unitless()
        {
            return CurrentSoilTexture.fieldCapacityFromPenmanMonteith;
        }

        public double FieldCapacity_Saxton_FC__fraction_B27()
        {
            // Builds a fresh HydrologyWaterModel and recalculates from the six soil values on
            // every call; nothing is cached here. Field capacity, saturation and permanent wilting
            // point are each requested several times per interval, so every request repeats the
            // calculation.
            if (useKeithSaxtonsModel)
            {
                HydrologyWaterModel localHWM = new HydrologyWaterModel();
                SoilWaterCharacteristics localSWC = localHWM.CalcSoilWaterCharacteristics(soilTextureValueSand, soilTextureValueClay, soilTextureValueOrganicMatter,
                    soilTextureValueGravel, soilTextureValueDensityFactor, soilTextureValueSalinity);
                return localSWC.FieldCapacity;
            }
            return CurrentSoilTexture.fieldCapacityFromSaxton__PercentageOfVolume;
        }

        public double Saturation__fraction_B26()
        {
            // Same source switch as field capacity: the model's Saturation when the flag is set,
            // otherwise the soil row. VMC_At_Saturation__mm and Saturation_TotalVolume__mm_B31 use
            // it.
            if (useKeithSaxtonsModel)
            {
                HydrologyWaterModel localHWM = new HydrologyWaterModel();
                SoilWaterCharacteristics localSWC = localHWM.CalcSoilWaterCharacteristics(soilTextureValueSand, soilTextureValueClay, soilTextureValueOrganicMatter,
                    soilTextureValueGravel, soilTextureValueDensityFactor, soilTextureValueSalinity);
                return localSWC.Saturation;
            }
            return CurrentSoilTexture.saturationFromSaxton__PercentageOfVolume;
        }

        public double JD__unitless(int interval)
        {
            // Interval 1 maps to seedDate's own day of year: a seed date on day 100 gives 100 for
            // interval 1 and 109 for interval 10. The count runs on past the year end without
            // wrapping, which the 365-day period of the sine and cosine in IRD_ES and S_Dec
            // absorbs.
            return seedDate.DayOfYear + interval - 1; // jd = day of the year ( - 1 to align Excel (day #1) with .Net library functions (which start counting at day #0)).
        }

        public double Month__unitless(int interval)
        {
            // Month and day come from the weather row's date rather than from seedDate plus the
            // interval, so they follow whatever dates the weather list carries.
            return GetWeatherDetailsForThisInterval(interval).dt.Month;
        }

        public double Day__unitless(int interval)
        {
            return GetWeatherDetailsForThisInterval(interval).dt.Day;
        }

        public double TMean__degC(int day)
        {
            WeatherDetailsForADay w = GetWeatherDetailsForThisInterval(day);
            // Mean of the interval's maximum and minimum: 28 and 12 give 20 °C, which e_s, delta,
            // R_nl and the reference equation all reuse.
            return (w.maxTemp_degC + w.minTemp_degC)/2.0;
        }

        public double RHMean__percentage(int day)
        {
            // Read as a percentage; e_a__kPa divides it by 100, so 60 means 60 % and a value
            // already given as a fraction would shrink e_a a hundredfold.
            return GetWeatherDetailsForThisInterval(day).humidity_percentage;
        }

        public double U_z__m_per_s(int day)
        {
            // Divides km/h by 3.6 to get m/s, so 18 km/h becomes 5 m/s. U_2__m_per_s rescales this
            // measured speed through its log factor.
            return GetWeatherDetailsForThisInterval(day).windSpeed_km_per_h / 3.6;
        }

        //----

        /// <summary>
        /// The magic number, 25.5126, which replaces this function, is the result of solving of latitude_radians for D_r, arriving at the spreadsheet answer of 0.445259548.
        /// </summary>
        public double I(int day)
        {
            return 25.5126;
        }

        /// <summary>
        /// Fixed at 8 for every interval; P__kPa and R_so__MJ_per_m_per_m_per_day use it.
        /// </summary>
        public double z__m(int day)
        {
            return 8;
        }

        /// <summary>
        /// Fixed at 10; U_2__m_per_s puts it into its log term, giving a wind factor of 4.87 /
        /// ln(67.8 x 10 - 5.42) = 4.87 / ln(672.58) ≈ 0.748.
        /// </summary>
        public double h__m(int day)
        {
            return 10;
        }

        public double P__kPa(int day)
        {
            // With z fixed at 8, (292.948 / 293)^5.26 ≈ 0.99907, so P is about 101.21 kPa for
            // every interval.
            return  101.3 * Math.Pow((293 - 0.0065 * z__m(day)) / 293, 5.26);
        }

        public double Lamba__MJ_per_kg(int day)
        {
            // The 0.408 factor in the reference equation equals 1 / 2.45, the same value written
            // there as a constant.
            return 2.45;
        }

        public double Gamma__kPa_per_degC(int day)
        {
            // 0.665e-3 x 101.21 ≈ 0.0673 kPa/°C, constant across intervals because P is.
            return  0.665 * Math.Pow(10, -3) * P__kPa(day);
        }

        public double e_s__T_Mean(int day)
        {
            // At 20 °C: 17.27 x 20 / 257.3 = 1.3424, e^1.3424 ≈ 3.828, times 0.6108 ≈ 2.338 kPa.
            return  0.6108 * Math.Pow(Math.E, (17.27 * TMean__degC(day)) / (TMean__degC(day) + 237.3));
        }

        public double delta__kPa_per_degC(int day)
        {
            // 2503.0584 equals 4098 x 0.6108, so this is 4098 times e_s__T_Mean divided by (T +
            // 237.3)^2, the slope of that curve. At 20 °C: 4098 x 2.338 / 66203 ≈ 0.1447 kPa/°C.
            return  2503.0584 * Math.Pow(Math.E, (17.27 * TMean__degC(day)) / (TMean__degC(day) + 237.3)) / Math.Pow(TMean__degC(day) + 237.3, 2);
        }

        public double e_a__kPa(int day)
        {
            // Humidity percent times e_s: 60 % at 20 °C gives 0.6 x 2.338 ≈ 1.403 kPa. Humidity
            // above 100 % would push e_a above e_s and make the vapour-pressure deficit in the
            // reference equation negative.
            return RHMean__percentage(day) / 100 * e_s__T_Mean(day);
        }

        public double firstHalfOfYearReturnDayNumber(int interval)
        {
            // Returns the day of year for January to June and -1 otherwise; dr__radians and
            // littleDelta__radians test for -1 to choose which helper supplies the day number.
            if (Month__unitless(interval) <= 6.0)
            {
                return GetWeatherDetailsForThisInterval(interval).dt.DayOfYear;
            }
            else
            {
                return -1;
            }
        }

        /// <summary>
        /// This will only return non-zero values for the second half of the year.
        /// </summary>
        public double secondHalfOfYearReturnDayNumber(int interval)
        {
            // Mirror of firstHalfOfYearReturnDayNumber: DayOfYear for July to December and -1 for
            // January to June, so exactly one of the two gives a real day number for any date.
            if (Month__unitless(interval) > 6.0)
            {
                return GetWeatherDetailsForThisInterval(interval).dt.DayOfYear;
            }
            else
            {
                return -1;
            }
        }

        public double G_sc__MJ_per_m_per_m_per_min(int day)
        {
            return  0.082;
        }

        public double dr__radians(int day)
        {
            // Whichever branch below runs, the weather date's DayOfYear enters the same
            // expression. For 1 July (day 182 in a common year) the cosine is about -1, giving 1 -
            // 0.033 = 0.967.
            firstHalfOfYearReturnDayNumber(day);
            secondHalfOfYearReturnDayNumber(day);
            if (firstHalfOfYearReturnDayNumber(day) == -1)
            {
                return 1 + 0.033 * Math.Cos((2 * Math.PI / 365) * secondHalfOfYearReturnDayNumber(day));
            }
            else
            {
                return 1 + 0.033 * Math.Cos((2 * Math.PI / 365) * firstHalfOfYearReturnDayNumber(day));
            }
        }

        public double littleDelta__radians(int day)
        {
            // Declination from the weather date's day of year: day 172 gives 0.409 x sin(2π x 172
            // / 365 - 1.39) = 0.409 x sin(1.5708) ≈ 0.409 rad.
            if (firstHalfOfYearReturnDayNumber(day) == -1)
            {
                return 0.409 * Math.Sin((2 * Math.PI / 365) * secondHalfOfYearReturnDayNumber(day) - 1.39);
            }
            else
            {
                return 0.409 * Math.Sin((2 * Math.PI / 365) * firstHalfOfYearReturnDayNumber(day) - 1.39);
            }
        }

        public double Phi__radians(int day)
        {
            return I(day) * Math.PI / 180;
        }

        public double w_s(int day)
        {
            // Math.Acos returns NaN if its argument leaves [-1, 1]. With the fixed angle, tan Phi
            // ≈ 0.477 and |tan delta| stays below about 0.434, so the product stays near or below
            // 0.21 and the result is always defined.
            return  Math.Acos(-1 * Math.Tan(Phi__radians(day)) * Math.Tan(littleDelta__radians(day))); // Yes this is in the online documentation, it needs to be an Acos(negative (tan x tan))
        }

        public double R_a__MJ_per_m_per_m_per_day(int day)
        {
            // Each factor is read once into a local; w_s in particular appears twice in the
            // expression below and would otherwise be recomputed.
            double local_G_sc = G_sc__MJ_per_m_per_m_per_min(day);
            double local_dr = dr__radians(day);
            double local_Phi = Phi__radians(day);
            double local_LittleDelta = littleDelta__radians(day);
            double local_ws = w_s(day);

            // 458.3662361046586 is 24 x 60 / π, so this is (1440 / π) x G_sc x dr x (ws sinφ sinδ
            // + cosφ cosδ sin ws), converting the per-minute constant 0.082 into MJ per m² per
            // day.
            return 458.3662361046586 * local_G_sc * local_dr * (local_ws * Math.Sin(local_Phi) * Math.Sin(local_LittleDelta) + Math.Cos(local_Phi) * Math.Cos(local_LittleDelta) * Math.Sin(local_ws));
        }

        public double unknown_col_AT(int day) // deliberately named after spreasheet
        {
            // Difference between the two radiation paths: R_a uses the fixed angle and the weather
            // date, ER uses the latitude field and JD__unitless counted from seedDate. It is near
            // zero only when the latitude matches that angle and the weather dates run one day per
            // interval from seedDate.
            return R_a__MJ_per_m_per_m_per_day(day) - ER(day);
        }

        public double N__hr_per_day(int day)
        {
            // Daylight hours from the sunset angle: a w_s of π/2 gives 24 / π x 1.5708 = 12 hours.
            return 24 / Math.PI * w_s(day);
        }

        public double R_s__MJ_per_m_per_m_per_day(int day)
        {
            // The weather radiation is in W/m²; dividing by 11.574, which is 10^6 / 86400, gives
            // MJ per m² per day, so 200 W/m² becomes about 17.28.
            return  GetWeatherDetailsForThisInterval(day).solarRadiation_w_per_m2 / 11.574;
        }

        public double R_so__MJ_per_m_per_m_per_day(int day)
        {
            double local_z = z__m(day);
            double local_R_a = R_a__MJ_per_m_per_m_per_day(day);
            // With z fixed at 8, the factor is 0.75 + 0.00016 = 0.75016 times R_a.
            return (0.75 + 2 * Math.Pow(10, -5) * local_z) * local_R_a;
        }

        public double R_ns__MJ_per_m_per_m_per_day(int day)
        {
            // Net shortwave keeps 0.77 of the incoming radiation, i.e. 0.23 is treated as
            // reflected: 17.28 becomes about 13.31.
            return  0.77 * R_s__MJ_per_m_per_m_per_day(day);
        }

        public double R_s_over_R_so(int day)
        {
            double local_R_s = R_s__MJ_per_m_per_m_per_day(day);
            double local_R_so = R_so__MJ_per_m_per_m_per_day(day);
            // A clear interval gives a ratio near 1. Nothing caps it, so a ratio above 1 pushes
            // the (1.35 x ratio - 0.35) term in R_nl__MJ_per_m_per_m_per_day above 1.
            double current = local_R_s / local_R_so;
            return current;
        }

        public double R_nl__MJ_per_m_per_m_per_day(int day)
        {
            double local_T_mean = TMean__degC(day);
            double local_e_a = e_a__kPa(day);
            double local_R_s_over_R_so = R_s_over_R_so(day);
            // 4.903e-9 is the Stefan-Boltzmann constant per day, applied to the mean temperature
            // in kelvin, then scaled by a humidity term and a cloudiness term. At 20 °C, e_a 1.403
            // and a ratio of 0.8 the parts are about 36.2, 0.174 and 0.73, giving roughly 4.6 MJ
            // per m² per day.
            return 4.903 * Math.Pow(10, -9) * Math.Pow(local_T_mean + 273.16, 4) * (0.34 - 0.14 * Math.Pow(local_e_a, 0.5)) * (1.35 * local_R_s_over_R_so - 0.35);
        }

        public double R_n__MJ_per_m_per_m_per_day(int day)
        {
            double local_R_ns = R_ns__MJ_per_m_per_m_per_day(day);
            double local_R_nl = R_nl__MJ_per_m_per_m_per_day(day);
            // Net radiation: 13.31 - 4.6 ≈ 8.7 MJ per m² per day in the running example. A dim
            // interval with low R_s can give a negative value.
            return local_R_ns - local_R_nl;
        }

        public double G__MJ_per_m_per_m_per_day(int day)
        {
            return 0; // not specified in Excel file
        }

        public double U_2__m_per_s(int day)
        {
            // Rescales the measured speed with the factor 4.87 / ln(67.8 x h - 5.42); with h fixed
            // at 10 that factor is about 0.748, so 5 m/s becomes about 3.74 m/s.
            return U_z__m_per_s(day) * 4.87 / Math.Log(67.8 * h__m(day) - 5.42);
        }

        /// <summary>
        /// This is the reference ETo value.
        /// </summary>
        public double PM_minus_PET_also_known_as_Reference_eETo__mm_per_day(int day)
        {
            // Every input is a per-interval method call gathered into a local, so one interval's
            // weather row feeds all terms of the equation consistently.
            double local_delta = delta__kPa_per_degC(day);
            double local_R_n = R_n__MJ_per_m_per_m_per_day(day);
            double local_G = G__MJ_per_m_per_m_per_day(day);
            double local_Gamma = Gamma__kPa_per_degC(day);
            double local_T_mean = TMean__degC(day);
            double local_U_2 = U_2__m_per_s(day);
            double local_e_s = e_s__T_Mean(day);
            double local_e_a = e_a__kPa(day);
            // Radiation term 0.408 x delta x (R_n - G) plus aerodynamic term gamma x 900 / (T +
            // 273) x U_2 x (e_s - e_a), over delta + gamma x (1 + 0.34 x U_2). With delta 0.1447,
            // R_n 8.7, gamma 0.0673, T 20, U_2 3.74 and deficit 0.935: (0.514 + 0.723) / 0.2976 ≈
            // 4.15 mm/day.
            return (0.408 * local_delta * (local_R_n - local_G) + local_Gamma * (900 / (local_T_mean + 273)) * local_U_2 * (local_e_s - local_e_a)) / (local_delta + local_Gamma * (1 + 0.34 * local_U_2));
        }

        public double latitude_radians(int day)
        {
            // Degrees to radians of the latitude field; the day argument plays no part, and a NaN
            // latitude makes every ER result NaN.
            return latitude / 180 * Math.PI;
        }

        public double IRD_ES(int day)
        {
            // Earth-Sun distance factor, like dr__radians but driven by JD__unitless, counted from
            // seedDate, instead of the weather date.
            return 1 + 0.033 * Math.Cos(2 * Math.PI / 365 * JD__unitless(day));
        }

        public double S_Dec(int day)
        {
            // Declination from the same JD__unitless count; at JD 172 it equals 0.409, matching
            // littleDelta__radians on that day.
            return 0.409 * Math.Sin(2.0 * Math.PI / 365.0 * JD__unitless(day) - 1.39);
        }

        public double SS_Angle(int day)
        {
            double x = -1 * Math.Tan(latitude_radians(day));

            // Sunset hour angle for the latitude field; where |tan φ x tan δ| exceeds 1, as near
            // the poles in midsummer or midwinter, Math.Acos returns NaN and ER follows.
            return Math.Acos(x * Math.Tan(S_Dec(day)));
        }

        public double SinSin(int day)
        {
            return Math.Sin(latitude_radians(day)) * Math.Sin(S_Dec(day));
        }

        public double CosCos(int day)
        {
            return Math.Cos(latitude_radians(day)) * Math.Cos(S_Dec(day));
        }

        public double ER(int day)
        {
            double localSS_Angle = SS_Angle(day);
            // Same construction as R_a__MJ_per_m_per_m_per_day with the 0.082 constant folded in:
            // 37.586031360582005 = (1440 / π) x 0.082. SS_Angle is read once into a local because
            // the expression uses it twice.
            return 37.586031360582005 * IRD_ES(day) * (localSS_Angle * SinSin(day) + CosCos(day) * Math.Sin(localSS_Angle));
        }

        public double referenceET_mm_per_day(int day)
        {
            WeatherDetailsForADay w = GetWeatherDetailsForThisInterval(day);
            // Temperature-range estimate: 0.0023 x (Tmean + 17.8) x sqrt(Tmax - Tmin) x ER. With
            // 28 and 12 °C this is 0.0023 x 37.8 x 4 ≈ 0.348 times ER. A maximum below the minimum
            // takes the square root of a negative number and gives NaN.
            return 0.0023 * ((w.maxTemp_degC + w.minTemp_degC) / 2 + 17.8) * Math.Pow(w.maxTemp_degC - w.minTemp_degC, 0.5) * ER(day);
        }

        //---------------------------

        public double Zr__m(int intervalOfMeasurement)
        {
            // Linear root growth from seedDate. With 0.3 m on the first day and 1.0 m on the
            // hundredth, 50 days gives 0.65 m and 150 days 1.35 m, because nothing limits the
            // depth past day 100.
            TimeSpan diffDate = GetWeatherDetailsForThisInterval(intervalOfMeasurement).dt - seedDate;
            double date_factor = diffDate.TotalDays / 100.0;
            return (RootZoneDepthOnHundredthDay - RootZoneDepthOnFirstDay) * date_factor + RootZoneDepthOnFirstDay;
        }

        public double Zr_Factor__m(int intervalOfMeasurement)
        {
            // Cached per interval. Interval 1 uses (1 - Ks_Water) x Zr; every later interval uses
            // the depth gained since the previous interval times Ks_Water.
            if (double.IsNaN(Zr_Factor__mRecordedValues[intervalOfMeasurement]))
            {
                double result;

                // Interval 1 is special-cased because it has no earlier interval with a meaningful
                // growth difference; with Ks 0.8 and 0.307 m it gives 0.2 x 0.307 ≈ 0.061 m.
                if (intervalOfMeasurement == 1)
                {
                    result = (1 - Ks_Water(intervalOfMeasurement)) * Zr__m(intervalOfMeasurement);
                    Zr_Factor__mRecordedValues[intervalOfMeasurement] = result;
                    return result;
                }

                // Growth since the previous interval times Ks_Water: 0.007 m of growth with Ks 0.8
                // gives 0.0056 m. Ks_Water brings in the previous interval's depletion, so the
                // first request for a late interval walks back through the whole water balance.
                double val1 = Zr__m(intervalOfMeasurement);
                double val2 = Zr__m(intervalOfMeasurement - 1);
                double val3 = Ks_Water(intervalOfMeasurement);
                result = (val1 - val2) * val3;
                Zr_Factor__mRecordedValues[intervalOfMeasurement] = result;
                return result;
            }
            return Zr_Factor__mRecordedValues[intervalOfMeasurement];
        }

        public double Zr_Adj_m(int intervalOfMeasurement)
        {
            if (double.IsNaN(Zr_Adj__mRecordedValues[intervalOfMeasurement]))
            {
                // Cached adjusted depth, Zr minus the factor: 0.328 - 0.0056 = 0.3224 m in the
                // example. This adjusted depth sizes VMC at field capacity, saturation and both
                // wilting points, while the RAW and TAW figures at field capacity use the
                // unadjusted Zr__m.
                double result = Zr__m(intervalOfMeasurement) - Zr_Factor__m(intervalOfMeasurement);
                Zr_Adj__mRecordedValues[intervalOfMeasurement] = result;
                return result;
            }
            return Zr_Adj__mRecordedValues[intervalOfMeasurement];
        }

        /// <summary>
        /// If going into the 6th column, it might be from value 'SoilTextureDataSaxtonModel.wiltingPointFromSaxton__PercentageOfVolume.
        /// </summary>
        /// <returns>VMC_At_Permanent_Wilting_Point__mm</returns>
        public double VMC_At_Permanent_Wilting_Point__mm(int day)
        {
            if (double.IsNaN(VMC_At_Permanent_Wilting_Point__mmRecordedValues[day]))
            {
                // Cached millimetres held at the permanent wilting point over the adjusted depth:
                // 1000 x 0.3224 x 0.13 ≈ 41.9 mm. TAW_Remaining__mm measures the water above this
                // level.
                double result = 1000 * Zr_Adj_m(day) * PermanentWiltingPoint_Saxton_PWP__fraction_B30();
                VMC_At_Permanent_Wilting_Point__mmRecordedValues[day] = result;
                return result;
            }
            return VMC_At_Permanent_Wilting_Point__mmRecordedValues[day];
        }

        /// <returns>VMC_At_Temporary_Wilting_Point__mm</returns>
        public double VMC_At_Temporary_Wilting_Point__mm(int day)
        {
            // Not cached; same adjusted depth times the temporary wilting point fraction.
            // RAW_Remaining__mm measures the water above this level.
            return 1000 * Zr_Adj_m(day) * TemporaryWiltingPoint_TWP__fraction_B29();
        }

        public void debugPrintThisObject(int intervalToRunUpTo)
        {            
            // Writes a comma-separated table through TimeStamped.WriteLine: the header names every
            // column, and each row starts with a comma so it lines up with the header's leading
            // comma.
            TimeStamped.WriteLine("Debug Print Object:");
            TimeStamped.WriteLine(", Interval, CalculateCropGrowthStageForThisInterval, JD__unitless, Month__unitless, Day__unitless, TMean__degC, RHMean__percentage, U_z__m_per_s, I, z__m, h__m, P__kPa, Lamba__MJ_per_kg, Gamma__kPa_per_degC, e_s__T_Mean, delta__kPa_per_degC, e_a__kPa, firstHalfOfYearReturnDayNumber, secondHalfOfYearReturnDayNumber, G_sc__MJ_per_m_per_m_per_min, dr__radians, littleDelta__radians, Phi__radians, w_s, R_a__MJ_per_m_per_m_per_day, unknown_col_AT, N__hr_per_day, R_s__MJ_per_m_per_m_per_day, R_so__MJ_per_m_per_m_per_day, R_ns__MJ_per_m_per_m_per_day, R_s_over_R_so, R_nl__MJ_per_m_per_m_per_day, R_n__MJ_per_m_per_m_per_day, G__MJ_per_m_per_m_per_day, U_2__m_per_s, PM_minus_PET_also_known_as_Reference_eETo__mm_per_day, latitude_radians, IRD_ES, S_Dec, SS_Angle, SinSin, CosCos, ER, referenceET_mm_per_day, Zr__m, Zr_Factor__m, Zr_Adj_m, VMC_At_Permanent_Wilting_Point__mm, VMC_At_Temporary_Wilting_Point__mm, VMC_At_Field_Capacity__mm, VMC_At_Saturation__mm, RAW_At_Field_Capacity__mm, TAW_At_Field_Capacity__mm, TWP__mm, De_i_minus_one__mm, P_i__mm, l_i__mm, one_minus_fc, fw, few, Ks_Water, Ks_Salinity, Ks_Adj, Kcb, Kr, Kcmax, Ke, Kc, EtcPM__mm_per_day, EtcPM__mm_per_hr, EtcAdj__mm_per_hr, Evaporation__mm_per_hr, VMC__mm, VMC__percent, RAW_Remaining__mm, TAW_Remaining__mm, DaysToWiltingPoint__days");

            // Rows run from interval 1 to intervalToRunUpTo - 1, so passing 11 prints ten rows,
            // and intervalToRunUpTo may be at most MaxEntries or the cached columns run off the
            // arrays. Any column that throws aborts the rest of the print.
            for (int a = 1; a < intervalToRunUpTo; a++)
            {
                // The operands are evaluated left to right, so printing also fills the growth
                // stage and every cache in column order; the stage column shows whatever ToString
                // gives for the CropGrowthStage.
                TimeStamped.WriteLine("," +
                    a.ToString() + "," +
                    CalculateCropGrowthStageForThisInterval(a)
                    + "," +
                        JD__unitless(a) + "," +
                        Month__unitless(a) + "," +
                        Day__unitless(a) + "," +

                        TMean__degC(a) + "," +
                        RHMean__percentage(a) + "," +
                        U_z__m_per_s(a) + "," +
                        I(a) + "," +

                        z__m(a) + "," +
                        h__m(a) + "," +
                        P__kPa(a) + "," +
                        Lamba__MJ_per_kg(a) + "," +

                        Gamma__kPa_per_degC(a) + "," +
                        e_s__T_Mean(a) + "," +
                        delta__kPa_per_degC(a) + "," +
                        e_a__kPa(a) + "," +

                        firstHalfOfYearReturnDayNumber(a) + "," +
                        secondHalfOfYearReturnDayNumber(a) + "," +
                        G_sc__MJ_per_m_per_m_per_min(a) + "," +
                        dr__radians(a) + "," +

                        littleDelta__radians(a) + "," +
                        Phi__radians(a) + "," +
                        w_s(a) + "," +
                        R_a__MJ_per_m_per_m_per_day(a) + "," +

                        unknown_col_AT(a) + "," +
                        N__hr_per_day(a) + "," +
                        R_s__MJ_per_m_per_m_per_day(a) + "," +
                        R_so__MJ_per_m_per_m_per_day(a) + "," +

                        R_ns__MJ_per_m_per_m_per_day(a) + "," +
                        R_s_over_R_so(a) + "," +
                        R_nl__MJ_per_m_per_m_per_day(a) + "," +
                        R_n__MJ_per_m_per_m_per_day(a) + "," +

                        G__MJ_per_m_per_m_per_day(a) + "," +
                        U_2__m_per_s(a) + "," +
                        PM_minus_PET_also_known_as_Reference_eETo__mm_per_day(a) + "," +
                        latitude_radians(a) + "," +

                        IRD_ES(a) + "," +
                        S_Dec(a) + "," +
                        SS_Angle(a) + "," +
                        SinSin(a) + "," +

                        CosCos(a) + "," +
                        ER(a) + "," +
                        referenceET_mm_per_day(a) + "," +
                        Zr__m(a) + "," +

                        Zr_Factor__m(a) + "," +
                        Zr_Adj_m(a) + "," +
                        VMC_At_Permanent_Wilting_Point__mm(a) + "," +
                        VMC_At_Temporary_Wilting_Point__mm(a) + "," +

                        VMC_At_Field_Capacity__mm(a) + "," +
                        VMC_At_Saturation__mm(a) + "," +
                        RAW_At_Field_Capacity__mm(a) + "," +
                        TAW_At_Field_Capacity__mm(a) + "," +

                        TWP__mm(a) + "," +
                        De_i_minus_one__mm(a) + "," +
                        P_i__mm(a) + "," +
                        l_i__mm(a) + "," +

                        one_minus_fc(a) + "," +
                        fw(a) + "," +
                        few(a) + "," +
                        Ks_Water(a) + "," +

                        Ks_Salinity(a) + "," +
                        Ks_Adj(a) + "," +
                        Kcb(a) + "," +
                        Kr(a) + "," +

                        Kcmax(a) + "," +
                        Ke(a) + "," +
                        Kc(a) + "," +
                        EtcPM__mm_per_day(a) + "," +

                        EtcPM__mm_per_hr(a) + "," +
                        EtcAdj__mm_per_hr(a) + "," +
                        Evaporation__mm_per_hr(a) + "," +
                        VMC__mm(a) + "," +

                        VMC__percent(a) + "," +
                        RAW_Remaining__mm(a) + "," +
                        TAW_Remaining__mm(a) + "," +
                        DaysToWiltingPoint__days(a));
            }
        }

        public double VMC_At_Field_Capacity__mm(int intervalOfMeasurement)
        {
            if (double.IsNaN(VMC_At_Field_Capacity__mmRecordedValues[intervalOfMeasurement]))
            {
                // Cached millimetres at field capacity over the adjusted depth: 1000 x 0.3224 x
                // 0.28 ≈ 90.3 mm. A NaN result throws with the interval in the message instead of
                // being stored, so callers never receive NaN from here; unset root depths or soil
                // values upstream end at this throw.
                double result = 1000 * Zr_Adj_m(intervalOfMeasurement) * FieldCapacity_Saxton_FC__fraction_B27();
                if (double.IsNaN(result))
                {
                    throw new Exception("Error Zj8Y4Mb2GT963859df: "+
                        System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName+ "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                        ": Interval = " + intervalOfMeasurement.ToString() + ". VMC_At_Field_Capacity__mmRecordedValues is NaN: " + VMC_At_Field_Capacity__mmRecordedValues[intervalOfMeasurement].ToString());
                }
                VMC_At_Field_Capacity__mmRecordedValues[intervalOfMeasurement] = result;
                return result;
            }
            return VMC_At_Field_Capacity__mmRecordedValues[intervalOfMeasurement];
        }

        //VMC At Saturation Column Q (17)
        public double VMC_At_Saturation__mm(int day)
        {
            // Not cached; 1000 x adjusted depth x saturation fraction, so 0.3224 m and 0.45 give
            // about 145 mm.
            double B13 = Zr_Adj_m(day);
            double B26 = Saturation__fraction_B26();
            return 1000 * B13 * B26;
        }

        //The root zone water amount at field capacity (RAW__mm) is the amount of water Column T (20)
        public double RAW_At_Field_Capacity__mm(int day)
        {
            // Water between field capacity and the temporary wilting point over the full Zr__m: FC
            // 0.28, TWP 0.1975 and 0.5 m give 1000 x 0.0825 x 0.5 = 41.25 mm. Ks_Water treats
            // depletion below this as stress-free, and De_i__mm(0) starts from it.
            double B27 = FieldCapacity_Saxton_FC__fraction_B27();
            double B29 = TemporaryWiltingPoint_TWP__fraction_B29();
            double B13 = Zr__m(day);
            return 1000 * (B27 - B29) * B13;
        }

        //The root zone water amount at field capacity (TAW__mm or PAW_Total_Available_Water__mm) is the amount of water Column S (19)
        public double TAW_At_Field_Capacity__mm(int day)
        {
            // Water between field capacity and the permanent wilting point over Zr__m: FC 0.28,
            // PWP 0.13 and 0.5 m give 75 mm.
            double B27 = FieldCapacity_Saxton_FC__fraction_B27();
            double B30 = PermanentWiltingPoint_Saxton_PWP__fraction_B30();
            double B13 = Zr__m(day);
            return 1000 * (B27 - B30) * B13;
        }

        //Rather than the B-column or E-column, this one is tabulated in the O-column
        public double TWP__mm(int day)
        {
            // Equal to 1000 x (TWP - PWP) x Zr, i.e. 75 - 41.25 = 33.75 mm in the running example;
            // Stressed__boolean compares available moisture with it.
            return TAW_At_Field_Capacity__mm(day) - RAW_At_Field_Capacity__mm(day);
        }

        public double De_i_minus_one__mm(int interval)
        {
            // Depletion carried into this interval: the previous interval's De_i__mm less this
            // interval's precipitation, floored at zero. With 12 mm depleted, 5 mm of rain leaves
            // 7 and 15 mm leaves 0. Irrigation is not subtracted here.
            double P_i = GetWeatherDetailsForThisInterval(interval).precipitation_mm;
            double De_i_minus_one = De_i__mm(interval - 1);
            
            // Without precipitation the previous depletion passes through unchanged; for interval
            // 1 that is De_i__mm(0), which is defined without recursion.
            if(P_i > 0.0)
            {
                if (De_i_minus_one - P_i > 0.0)
                    return De_i_minus_one - P_i;
                else
                    return 0.0;
            }
            return De_i_minus_one;
        }
   
        public double P_i__mm(int day)
        {
            // Rejects any day below 1 or above MaxEntries + 1 before reading precipitation. The
            // same guard appears in l_i__mm, fw, Kcb and Kcmax, so none of them can be asked about
            // interval 0.
            int number = day - 1;
            if (number < 0 || number > MaxEntries)
            {
                throw new Exception("Evapotranspiration: P_i_mm day is not in range of 1 to " + MaxEntries + ", inclusive.");
            }
            return GetWeatherDetailsForThisInterval(day).precipitation_mm;
        }

        public double l_i__mm(int day)
        {
            int number = day - 1;
            if (number < 0 || number > MaxEntries)
            {
                throw new Exception("Evapotranspiration: l_i_mm day is not in range of 1 to " + MaxEntries.ToString() + ", inclusive.");
            }
            return GetWeatherDetailsForThisInterval(day).irrigation_mm;
        }

        public double one_minus_fc(int interval)
        {
            // Read from the stage row assigned to the interval, so it changes at each stage
            // boundary; few takes the smaller of this and fw.
            return CalculateCropGrowthStageForThisInterval(interval).value_oneMinusFieldCoverage;
        }

        public double fw(int day)
        {
            int number = day - 1;
            if (number < 0 || number > MaxEntries)
            {
                throw new Exception("Evapotranspiration: fw day is not in range of 1 to " + MaxEntries.ToString() + ", inclusive.");
            }

            // Precipitation in the interval forces 1.0; otherwise the value_fw of the current
            // irrigation row is returned, so the irrigation method matters only on dry intervals.
            if (P_i__mm(day) > 0)
                return 1.0;
            else
                return CurrentIrrigationMethod.value_fw;
        }

        public double few(int day)
        {
            double b18 = one_minus_fc(day);
            double b21 = fw(day);

            // Smaller of fw and one_minus_fc: 0.55 against 1.0 returns 0.55. On a tie fw is
            // returned, which is the same number.
            if (b21 <= b18)
                return b21;
            else
                return b18;
        }

        public double Ks_Water(int day)
        {
            //This is the water stress triggerred by drying soil
            double DeiMinusOne = De_i_minus_one__mm(day);
            // All inputs are read before the test, so the RAW figure, both soil fractions and
            // Zr__m are computed even on intervals that turn out unstressed.
            double b22 = RAW_At_Field_Capacity__mm(day);
            double fieldCapacity = FieldCapacity_Saxton_FC__fraction_B27();
            double wiltingPoint = PermanentWiltingPoint_Saxton_PWP__fraction_B30();
            double Zr = Zr__m(day);

            // No stress while the carried-in depletion stays below the RAW figure. At or beyond it
            // the factor is (TAW - D) / (TAW - RAW): with TAW 75, RAW 41.25 and D 50 it is 25 /
            // 33.75 ≈ 0.741. At D = RAW it is exactly 1, and it reaches 0 at D = TAW.
            if (DeiMinusOne < b22)
            {
                return 1.0;
            }
            else
            {
                // TAW is rebuilt inline from the same fractions and Zr__m that
                // RAW_At_Field_Capacity__mm uses, so numerator and denominator share a depth.
                // Nothing floors the ratio, so depletion beyond TAW gives a negative factor.
                double val1 = 1000.0*(fieldCapacity - wiltingPoint) * Zr - DeiMinusOne;
                double val2 = 1000.0*(fieldCapacity - wiltingPoint) * Zr - b22;

                return val1 / val2;
            }
        }

        /// <summary>
        /// This is a water stress triggered by the salinity of the irrigation water
        /// </summary>
        public double Ks_Salinity(int day)
        {
            double b43 = Slope_b__fraction_B43();
            double b47 = Crop_Yield_Factor_Ky__unitless_B47();
            double c15 = ECe_Assumed_EC_of_soil_water__dS_per_m;
            double c16 = ECe_Threshold__dS_per_m;

            // The slope 0.6 over (5 x 100) gives 0.0012 per dS/m above the threshold, so EC 6 with
            // threshold 2 gives 1 - 0.0012 x 4 = 0.9952. EC below the threshold would give more
            // than 1 and is capped at 1; there is no lower bound.
            double result = 1 - (b43 / (b47 * 100) * (c15 - c16));
            if (result > 1.0)
                return 1.0;
            return result;
        }

        public double Ks_Adj(int day)
        {
            double localKs_Water = Ks_Water(day);
            double localKs_Salinity = Ks_Salinity(day);

            // Product of the two stresses, e.g. 0.741 x 0.9952 ≈ 0.737. EtcAdj__mm_per_hr applies
            // it to the Kcb part only, not to Ke.
            return localKs_Water * localKs_Salinity;
        }

        public double Kcb(int day)
        {
            int number = day - 1;
            if (number < 0 || number > MaxEntries)
            {
                throw new Exception("Evapotranspiration: Kcb day is not in range of 1 to " + MaxEntries.ToString() + ", inclusive.");
            }
            WeatherDetailsForADay w = GetWeatherDetailsForThisInterval(day);
            // The stage value comes from kcb__none_B39 and the height from the stage assigned to
            // this interval, so both change together at stage boundaries.
            double rb_weather = kcb__none_B39(day);
            double localCropHeight__m = CropHeight__m(CalculateCropGrowthStageForThisInterval(day));
            double localWindSpeed = w.windSpeed_km_per_h;
            double localHumidity = w.humidity_percentage;
            // Adds a climate correction to the stage value: wind in m/s above 2 and humidity below
            // 45 %, scaled by (height / 3)^0.3. With 18 km/h, 30 % humidity and a 1 m crop: (0.12
            // + 0.06) x 0.719 ≈ 0.129. The raw measured wind is used here, not U_2__m_per_s.
            return rb_weather + (0.04 * (localWindSpeed * 1000 / 3600 - 2) - 0.004 * (localHumidity - 45)) * Math.Pow(localCropHeight__m / 3, 0.3);
        }

        public double Kr(int day)
        {
            double DeiMinusOne = De_i_minus_one__mm(day);
            double b40 = REW_ReadilyEvaporableWater__mm_B40();
            // Depletion at or below REW gives 1. Between REW and TEW the factor falls linearly:
            // REW 9, TEW 30 and D 16 give 14 / 21 ≈ 0.667. Above TEW the last branch returns 1
            // again. The first test catches D equal to REW, so the division never sees a zero
            // denominator from that case.
            if (DeiMinusOne <= b40)
            {
                return 1.0;
            }
            else
            {
                double a36 = TEW_TotalEvaporableWater__mm_B36();
                if (DeiMinusOne <= a36)
                {
                    return (a36 - DeiMinusOne) / (a36 - b40);
                }
                else
                {
                    return 1.0;
                }
            }
        }

        public double Kcmax(int day)
        {
            int number = day - 1;
            if (number < 0 || number > MaxEntries)
            {
                throw new Exception("Evapotranspiration: Kcmax day is not in range of 1 to " + MaxEntries.ToString() + ", inclusive.");
            }
            WeatherDetailsForADay w = GetWeatherDetailsForThisInterval(day);
            // Kcb + 0.05 against 1.2 plus the same wind, humidity and height correction that Kcb
            // uses. In the example the second is 1.2 + 0.129 = 1.329, and a stage value of 1.1
            // gives Kcb 1.229 and 1.279 as the first, so Kcmax is 1.329. A tie returns the first.
            double r23 = Kcb(day) + 0.05;
            double r21 = 1.2 + (0.04 * (w.windSpeed_km_per_h * 1000 / 3600 - 2) - 0.004 * (w.humidity_percentage - 45)) * Math.Pow(CropHeight__m(CalculateCropGrowthStageForThisInterval(day)) / 3, 0.3);
            if(r23 >= r21)
            {
                return r23;
            }
            return r21;
        }

        public double Ke(int day)
        {
            double localKr = Kr(day);
            double localKcmax = Kcmax(day);
            double localKcb = Kcb(day);
            double localFew = few(day);

            // The smaller of Kr x (Kcmax - Kcb) and few x Kcmax. With Kr 0.667, Kcmax 1.329, Kcb
            // 1.229 and few 0.55: 0.0667 against 0.731, so 0.0667.
            double v1 = localKr * (localKcmax - localKcb);
            double v2 = localFew * localKcmax;

            if (v1 <= v2)
            {
                return v1;
            }
            return v2;
        }

        public double Kc(int day)
        {
            // Unstressed total coefficient, 1.229 + 0.0667 ≈ 1.296 in the example;
            // EtcPM__mm_per_day uses it, while EtcAdj__mm_per_hr builds its own Ks_Adj x Kcb + Ke.
            return Kcb(day) + Ke(day);
        }

        public double EtcPM__mm_per_day(int day)
        {
            // Unstressed crop ET: 1.296 x 4.15 ≈ 5.38 mm/day in the example.
            return Kc(day) * PM_minus_PET_also_known_as_Reference_eETo__mm_per_day(day);
        }

        public double EtcPM__mm_per_hr(int day)
        {
            // The daily figure spread evenly over 24 hours: 5.38 becomes about 0.224 mm/hr.
            return EtcPM__mm_per_day(day) / 24;
        }

        public double EtcAdj__mm_per_hr(int day)
        {
            // While only the top layer is to lose ET, any layer not exactly 12 inches deep gets
            // zero, and this early return is not stored in the cache. A NaN depth also compares
            // unequal, so the default returns 0 while the flag is on.
            if(CalculateETUsingTopLayerOnly && layerDepth__inches != 12)
            { 
               return 0.0;
            }
            else if (double.IsNaN(EtcAdj__mm_per_hrRecordedValues[day]))
            {
                double localKs_Adj = Ks_Adj(day);
                double localKcb = Kcb(day);
                double localKe = Ke(day);
                double localPM_PET_also_known_as_ReferenceET__mm_per_day = PM_minus_PET_also_known_as_Reference_eETo__mm_per_day(day);
                // (Ks_Adj x Kcb + Ke) x reference ET / 24. With 0.737, 1.229, 0.0667 and 4.15
                // mm/day: (0.906 + 0.067) x 4.15 / 24 ≈ 0.168 mm/hr, before the multipliers below.
                double core = (localKs_Adj * localKcb + localKe) * localPM_PET_also_known_as_ReferenceET__mm_per_day / 24;
                double result = Double.NaN;

                // Both branches cache their result, so changing ETAdjScalingFactor or the layer
                // multiplier later leaves intervals already computed unchanged.
                if (UseETAdjScalingFactor)
                {
                    result = core * ETAdjScalingFactor * layerDepthETMultiplier__unitless;
                    EtcAdj__mm_per_hrRecordedValues[day] = result;
                    return result;
                }
                result = core * layerDepthETMultiplier__unitless;
                EtcAdj__mm_per_hrRecordedValues[day] = result;
                return result;
            }
            else
                return EtcAdj__mm_per_hrRecordedValues[day];
        }

        public double Evaporation__mm_per_hr(int day)
        {
            // Reference ET spread over 24 hours, without any crop coefficient;
            // PotentialCropEvapotranspiration returns the same number.
            return PM_minus_PET_also_known_as_Reference_eETo__mm_per_day(day) / 24;
        }

        public double R0i__mm(int day)
        {
            WeatherDetailsForADay w = GetWeatherDetailsForThisInterval(day);
            double localEtcAdj_PlusScalingFactor = EtcAdj__mm_per_hr(day);
            double localDe_i_minus_one = De_i__mm(day - 1);

            // Water left after precipitation and irrigation cover the hourly ET and the previous
            // depletion, floored at zero: 30 + 0 - 0.17 - 20 = 9.83 mm, while 10 mm of rain would
            // give 0.
            double result = w.precipitation_mm + w.irrigation_mm - localEtcAdj_PlusScalingFactor - localDe_i_minus_one;
            if (result > 0.0)
            {
                return result;
            }
            return 0.0;
        }

        public double Depth_of_infiltration__mm_per_hr(int day)
        {
            GreenAmphParameter gap = GetGreenAmphParameterForThisInterval(CurrentSoilTexture.soilType);
            // Reads infiltrationRateAdjustedT1__mm_per_hr from the infiltration row of the current
            // soil; the day argument does not change it. With the INVALID soil the lookup returns
            // null and this line throws.
            return gap.infiltrationRateAdjustedT1__mm_per_hr;
        }
        
        public double Infiltration_Potential__mm(int day) //Eq is from G4-R42
        {
            if (double.IsNaN(Infiltration_Potential__mmRecordedValues[day]))
            {
                WeatherDetailsForADay w = GetWeatherDetailsForThisInterval(day);
                double localDepth_of_infiltration_mm_per_hr = Depth_of_infiltration__mm_per_hr(day);
                // Precipitation is capped at the soil's rate: 25 mm against a 12 mm rate gives 12,
                // while 5 mm gives 5. Only precipitation counts here; irrigation is not added.
                if (w.precipitation_mm > localDepth_of_infiltration_mm_per_hr)
                {
                    Infiltration_Potential__mmRecordedValues[day] = localDepth_of_infiltration_mm_per_hr;
                    return localDepth_of_infiltration_mm_per_hr;
                }
                Infiltration_Potential__mmRecordedValues[day] = w.precipitation_mm;
                return w.precipitation_mm;
            }
            else
                return Infiltration_Potential__mmRecordedValues[day];
        }
        
        public double StoragePot__mm(int intervalOfMeasurement)
        {
            if (double.IsNaN(StoragePot__mmRecordedValues[intervalOfMeasurement]))
            {
                // Room left before field capacity as an absolute value, so content 10 mm above
                // field capacity also reports 10 mm. It needs VMC__mm for the same interval, so
                // calling it fills that cache as well.
                double result = Math.Abs(VMC_At_Field_Capacity__mm(intervalOfMeasurement) - VMC__mm(intervalOfMeasurement));
                StoragePot__mmRecordedValues[intervalOfMeasurement] = result;
                return result;

            }
            else
                return StoragePot__mmRecordedValues[intervalOfMeasurement];
        }

        public double StorageActual__mm(int day)
        {
            if(double.IsNaN(StorageActual__mmRecordedValues[day]))
            { 
                double InfiltrationPotential = Infiltration_Potential__mm(day); 

                // Interval 1 stores all of its infiltration potential because there is no earlier
                // room to consult.
                if (day == 1) //Found on G3 cell of spreadsheet
                {
                    StorageActual__mmRecordedValues[day] = InfiltrationPotential;
                    return InfiltrationPotential;
                }

                // Later intervals store the smaller of the potential and the room left at the
                // previous interval: potential 12 against room 8 stores 8.
                double StoragePot = StoragePot__mm(day - 1);
                if (InfiltrationPotential > StoragePot)
                {
                    StorageActual__mmRecordedValues[day] = StoragePot;
                    return StoragePot;
                }
                else
                {
                    StorageActual__mmRecordedValues[day] = InfiltrationPotential;
                    return InfiltrationPotential;
                }
            }
            return StorageActual__mmRecordedValues[day];
        }

        public double Ds_Actual__mm(int day)
        {
            // Non-zero only when this interval's VMC plus infiltration exceeds the VMC at interval
            // 0; it then reports the change in VMC since the previous interval, which can be
            // negative.
            if(VMC__mm(day) + Infiltration_Potential__mm(day) > VMC__mm(0))
            { 
                return VMC__mm(day) - VMC__mm(day - 1);
            }
            return 0.0;
        }

        public double DS__mm(int day)
        {
            // Infiltration that StorageActual__mm could not place, e.g. 12 - 8 = 4 mm; zero
            // whenever all of it was stored.
            return Infiltration_Potential__mm(day) - StorageActual__mm(day);
        }

        public double DsColCD__mm(int day)
        {
            // Infiltration minus the change reported by Ds_Actual__mm; equals the full
            // infiltration whenever Ds_Actual__mm returns zero.
            return Infiltration_Potential__mm(day) - Ds_Actual__mm(day);
        }

        public double R0i_minus_RunOff__mm(int day)
        {
            // Precipitation above the infiltration cap, e.g. 25 - 12 = 13 mm; zero whenever
            // precipitation is below the cap.
            return GetWeatherDetailsForThisInterval(day).precipitation_mm - Infiltration_Potential__mm(day);
        }

        /// <summary>
        /// De_i = TAW_At_Field_Capacity__mm - TAW_Remaining__mm
        /// </summary>
        public double De_i__mm(int day)
        {
            // Cached depletion. Interval 0 is the RAW figure at interval 1's root depth and needs
            // no earlier interval, which ends the recursion that De_i_minus_one__mm starts.
            if (double.IsNaN(De_i_mmRecordedValues[day]))
            {
                double result = double.NaN;
                if (day == 0)
                {
                    // In the running example this stores 41.25 mm, so interval 1 starts with
                    // depletion equal to the readily available water.
                    result = RAW_At_Field_Capacity__mm(1);
                    De_i_mmRecordedValues[day] = result;
                    return result;
                }
                // TAW over Zr__m minus the water above the permanent wilting point over the
                // adjusted depth, e.g. 75 - 30 = 45 mm; the two terms use slightly different
                // depths whenever the adjustment is non-zero.
                double v1 = TAW_At_Field_Capacity__mm(day);
                double v2 = TAW_Remaining__mm(day);
                result = v1 - v2;

                De_i_mmRecordedValues[day] = result;
                return result;
            }
            return De_i_mmRecordedValues[day];
        }

        public double VMC__mm(int day)
        {
            if (double.IsNaN(VMC_mmRecordedValues[day]))
            {
                // Interval 0 seeds the recursion from the initial moisture in millimetres; every
                // other interval steps forward from it.
                if (day == 0)
                {
                    double val1 = CurrentSoilMoistureContent_Guess__mm_B33();
                    if (double.IsNaN(val1))
                    {
                        throw new Exception("Error bZut3n7MqHP6C2zadR: " +
                            System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                            ": Interval = " + day.ToString() + ". VMC_mmRecordedValue is NaN: " + VMC_mmRecordedValues[day].ToString());
                    }
                    VMC_mmRecordedValues[day] = val1;
                    if (val1 == double.MinValue || val1 == double.MaxValue)
                    {
                        throw new Exception("Error S9w2ib5ov2hdh679gC: VMC cannot be negative or positive infinity. Probably the starting guess fraction is +/- infinity.");
                    }
                    return val1;
                }

                // day / 2 is integer division, so 7 gives 3. Evaluating it first fills the cache
                // up to that interval, so the chain of day - 1 calls below stops there instead of
                // descending to 0, roughly halving the deepest recursion on a first request for a
                // late interval.
                double firstHalfDay = day / 2;
                double testInfinity = VMC__mm((int)firstHalfDay);
                // All inputs are read before the test, so StorageActual__mm and EtcAdj__mm_per_hr
                // fill their caches for every interval, even when the clamp below is taken.
                double v_m1 = VMC__mm(day - 1);
                double ip = Infiltration_Potential__mm(day);
                double fieldCap = VMC_At_Field_Capacity__mm(day);
                double si = StorageActual__mm(day);
                double etcAdj = EtcAdj__mm_per_hr(day);
                // If previous content plus this interval's infiltration would pass field capacity,
                // the content is set to field capacity: 118 + 5 > 120 gives 120. Otherwise it is
                // previous content plus stored water minus the hourly ET: 100 + 5 - 0.17 = 104.83
                // mm.
                if(v_m1 + ip > fieldCap)
                {
                    VMC_mmRecordedValues[day] = fieldCap;
                    return fieldCap;
                }
                else
                {
                    double result = v_m1 + si - etcAdj;
                    VMC_mmRecordedValues[day] = result;
                    return result;
                }
            }
            return VMC_mmRecordedValues[day];
        }

        public double VMC__percent(int day)
        {
            // Percentage of the first-day root depth in millimetres rather than the current depth:
            // 120 mm over 0.3 m gives 40 %.
            return VMC__mm(day) / (RootZoneDepthOnFirstDay * 1000) * 100; 
        }

        public double RAW_Remaining__mm(int day)
        {
            // Water above the temporary wilting point, floored at zero so a dry profile reports 0
            // rather than a negative amount.
            double localVMC = VMC__mm(day);
            double localTWP = VMC_At_Temporary_Wilting_Point__mm(day);
            double localResult = localVMC - localTWP;
            if (localResult < 0.0)
            {
                return 0.0;
            }
            return localResult;
        }
        public double RAW_TotalSoFar__mm(int day)
        {
            // Cumulative sum of RAW_Remaining__mm starting from the 0 in slot 0. On a cache miss
            // the loop rewrites every slot from 1 to day - 1 before setting day, so remaining
            // values of 10, 8 and 6 give totals of 10, 18 and 24.
            if (double.IsNaN(RAW_TotalSoFar__mmRecordedValues[day]))
            {
                for (int i = 1; i < day; i++)
                {
                    RAW_TotalSoFar__mmRecordedValues[i] = RAW_TotalSoFar__mmRecordedValues[i - 1] + RAW_Remaining__mm(i);
                }
                RAW_TotalSoFar__mmRecordedValues[day] = RAW_TotalSoFar__mmRecordedValues[day - 1] + RAW_Remaining__mm(day);
                return RAW_TotalSoFar__mmRecordedValues[day];
            }
            return RAW_TotalSoFar__mmRecordedValues[day];
        }

        public double DaysToWiltingPoint__days(int interval)
        {
            // Remaining readily available water divided by a fixed 5, so 40 mm gives 8 days and a
            // floored 0 gives 0.
            return (RAW_Remaining__mm(interval) / 5) ;
        }

        public double TAW_Remaining__mm(int day)
        {
            // Water above the permanent wilting point, floored at zero; De_i__mm subtracts it from
            // TAW at field capacity.
            double localVMC = VMC__mm(day);
            double localTWP = VMC_At_Permanent_Wilting_Point__mm(day);
            double localResult = localVMC - localTWP;
            if (localResult < 0.0)
            {
                return 0.0;
            }
            return localResult;
        }

        public double MaxTheoreticalYield(int day)
        {
            // Returns the configured yield field whatever the day; it is NaN until a caller sets
            // it.
            return Maximum_theoretical_yield_corresponding_to_Etc__bushels_per_acre;
        }

        public double ActualCropEvapotranspiration(int day)
        {
            // The adjusted hourly ET with all of EtcAdj__mm_per_hr's layer rules, so it is zero
            // for layers other than 12 inches while only the top layer counts.
            return EtcAdj__mm_per_hr(day);
        }

        public double PotentialCropEvapotranspiration(int day)
        {
            // Reference ET per hour with no crop coefficient, the same value as
            // Evaporation__mm_per_hr.
            return PM_minus_PET_also_known_as_Reference_eETo__mm_per_day(day) / 24;
        }

        public double Available_Moisture_TAM_mm_intermediate(int day)
        {
            double De_i = De_i__mm(day);
            double TAW_of_FieldCapacity = TAW_At_Field_Capacity__mm(day);

            // Depletion capped at TAW at field capacity: 45 against 75 gives 45, and 90 would give
            // 75.
            if(De_i > TAW_of_FieldCapacity)
            {
                return TAW_of_FieldCapacity;
            }
            else
            {
                return De_i;
            }
        }

        public bool Stressed__boolean(int day)
        {
            // True when the capped, floored depletion is below TWP__mm; 45 mm against 33.75 mm
            // gives false.
            if (Available_Moisture_TAM__mm(day) < TWP__mm(day))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        public double Available_Moisture_TAM__mm(int day)
        {
            double v1 = Available_Moisture_TAM_mm_intermediate(day);
            if (v1 < 0)
            {
                // The floor at zero keeps the result between 0 and TAW at field capacity, given
                // the cap applied in the intermediate step.
                return 0;
            }
            return v1;
        }

        /// <summary>
        /// This is the amount of depleted water subtracted from a theoretical 100% filled soil.
        /// </summary>
        public double PlantAvailableWater__mm(int day)
        {
            double De_i = De_i__mm(day);
            double De_0 = De_i__mm(0);
            // Compares this interval's depletion with the starting depletion at interval 0. When
            // it has grown past the start the result is 0, otherwise the current depletion itself:
            // a start of 41.25 with 30 now returns 30, and 45 now returns 0.
            if (De_0 - De_i < 0)
            {
                return 0;
            }
            return De_i;
        }

        /// <summary>
        /// This is directly specified property in the U3:U80 soil data table
        /// </summary>
        public double PermanentWiltingPoint_PenmanMonteith_PWP__unitless()
        {
            return CurrentSoilTexture.permanentWiltingPointFromPenmanMonteithPWP;
        }

        /// <summary>
        /// A fundamental hydrological property.
        /// </summary>
        public double PermanentWiltingPoint_Saxton_PWP__fraction_B30()
        {
            if (useKeithSaxtonsModel)
            {
                // Same source switch as field capacity; this fraction feeds TAW, the permanent
                // wilting point volume, TEW and the temporary wilting point.
                HydrologyWaterModel localHWM = new HydrologyWaterModel();
                SoilWaterCharacteristics localSWC = localHWM.CalcSoilWaterCharacteristics(soilTextureValueSand, soilTextureValueClay, soilTextureValueOrganicMatter,
                    soilTextureValueGravel, soilTextureValueDensityFactor, soilTextureValueSalinity);
                return localSWC.WiltingPoint;
            }
            // Fallback when the model flag is off: the value stored in the current soil row, so
            // the INVALID soil gives whatever that row was built with.
            return CurrentSoilTexture.wiltingPointFromSaxton__PercentageOfVolume;
        }

        public double TemporaryWiltingPoint_PenmanMonteith_TWP__unitless()
        {
            return CurrentSoilTexture.temporaryWiltingPointPWP;
        }

        /// <summary>
        /// Calculation of Temporary Wilting Point
        /// TWP = (FC - PWP) * p + PWP
        /// </summary>
        public double TemporaryWiltingPoint_TWP__fraction_B29()
        {
            // With FC 0.30, PWP 0.15 and p 0.45: 0.15 x 0.45 + 0.15 = 0.2175. The permanent
            // wilting point is requested twice here, and each request rebuilds the model while the
            // flag is on.
            return ((FieldCapacity_Saxton_FC__fraction_B27() - PermanentWiltingPoint_Saxton_PWP__fraction_B30()) * DepletionFactor_p__none_B38()) + PermanentWiltingPoint_Saxton_PWP__fraction_B30();
        }

        public double Saturation_TotalVolume__mm_B31()
        {
            // Totals over the fixed RootZoneDepthOnFirstDay rather than the growing Zr__m: 0.3 m
            // and saturation 0.45 give 135 mm.
            return 1000 * RootZoneDepthOnFirstDay * Saturation__fraction_B26();
        }

        public double FieldCapacity_TotalVolume__mm_B32()
        {
            // Same fixed depth: field capacity 0.28 over 0.3 m gives 84 mm.
            return 1000 * FieldCapacity_Saxton_FC__fraction_B27() * RootZoneDepthOnFirstDay;
        }

        /// <summary>
        /// Prompt (B16) - What is your current root zone soil moisture? Typically you would leave this at the field capacity and model for a season.  But if new irrigation has occured you could type that in here and then start the model again.  In better models the initial moisture is an output of a soil model.
        /// </summary>
        public double CurrentSoilMoistureContent_Guess__mm_B33()
        {
            // 0.25 over 0.3 m gives 75 mm, which VMC__mm stores as interval 0. An unset fraction
            // or root depth makes the product NaN and ends at the throw below.
            double result = 1000 * CurrentSoilMoistureContent_Guess__fraction * RootZoneDepthOnFirstDay;
            if (Double.IsNaN(result))
            {
                throw new Exception("Error Bqw9WJk26KoNIHfxbP: " +
                    System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name +
                    ": Value is NaN: " + result.ToString());
            }
            return result;
        }
        /// <summary>
        /// B30 = PWP (Permanent wilting point) and B27 = FC (Field capacity) from the 'Soil Texture data input' ranges.
        /// </summary>
        public double TAW_or_PAW_Total_Available_Water_At_Field_Capacity__mm_B34()
        {
            // TAW over the first-day depth: (0.28 - 0.13) x 0.3 m x 1000 = 45 mm.
            return 1000 * (FieldCapacity_Saxton_FC__fraction_B27() - PermanentWiltingPoint_Saxton_PWP__fraction_B30()) * RootZoneDepthOnFirstDay;
        }

        public double TemporaryWiltingPoint_TWP__mm()
        {
            // TAW minus 60 % of TAW leaves 40 %, so 45 mm gives 18 mm.
            return TAW_or_PAW_Total_Available_Water_At_Field_Capacity__mm_B34() - RAW_ReadilyAvailableWater_StressPoint__mm_B35();
        }

        public double RAW_ReadilyAvailableWater_StressPoint__mm_B35()
        {  
            // The fixed 0.6 here is separate from DepletionFactor_p__none_B38, which the
            // per-interval temporary wilting point uses.
            return TAW_or_PAW_Total_Available_Water_At_Field_Capacity__mm_B34() * 0.6;
        }

        public double TEW_TotalEvaporableWater__mm_B36()
        {
            double B27 = FieldCapacity_Saxton_FC__fraction_B27();
            double B30 = PermanentWiltingPoint_Saxton_PWP__fraction_B30();
            double B4 = DepthSubjectToDryingByEvaporation;
            // Half the wilting point is subtracted from field capacity before multiplying by the
            // drying depth: FC 0.28, PWP 0.13 and 0.1 m give 1000 x 0.215 x 0.1 = 21.5 mm.
            return 1000 * (B27 - B30 * 0.5) * B4;
        }

        /// <summary>
        /// This corresponds to the REW (Readily evaporable water) from the 'Soil Texture data input' ranges.
        /// </summary>
        public double REW_ReadilyEvaporableWater__mm_B40()
        {
            // Kr compares carried-in depletion with this value read straight from the current soil
            // row; it does not change with interval or root depth.
            return CurrentSoilTexture.rew;
        }

        public double DepletionFactor_p__none_B38()
        {
            // One minus the depletion row's value for ET above 5 mm/day, so a stored 0.55 gives p
            // = 0.45. ChooseCropType refreshes CurrentDepletionFactor, so p follows the chosen
            // crop.
            return 1 - CurrentDepletionFactor.depletionFactorForETGreaterThan5mmPerDay_unitless;
        }

        public double kcb__none_B39(int day)
        {
            // Crop Development shares Kcb_mid with Mid Season, and Late Season uses Kcb_end. The
            // stage is requested up to four times, but after the first call each request returns
            // the cached row. Only a stage name outside the four, such as INVALID, reaches the
            // throw.
            if (CalculateCropGrowthStageForThisInterval(day).stage == "Initial Stage")
            {
                return CurrentCropType.value_Kcb_ini;
            }
            if (CalculateCropGrowthStageForThisInterval(day).stage == "Crop Development Stage")
            {
                return CurrentCropType.value_Kcb_mid;
            }
            if (CalculateCropGrowthStageForThisInterval(day).stage == "Mid Season Stage")
            {
                return CurrentCropType.value_Kcb_mid;
            }
            if (CalculateCropGrowthStageForThisInterval(day).stage == "Late Season Stage")
            {
                return CurrentCropType.value_Kcb_end;
            }
            throw new Exception("Evapotranspiration: Could not determine kcb__unitless.");
        }

        public double Slope_b__fraction_B43()
        {
            // Together with the yield factor of 5 this gives Ks_Salinity a reduction of 0.6 / (5 x
            // 100) = 0.0012 per dS/m above the threshold.
            return 0.6;
        }

        /// <summary>
        /// This number tells us preliminarily how important it is to keep our plants well watered.  High values mean cotton, asparagus.
        /// </summary>
        public double Crop_Yield_Factor_Ky__unitless_B47()
        {
            return 5.0;
        }

        //----------

        public void buildListOfGreenAmphInfiltration()
        {
            // Same guard in every build method: the tables are static, so only the first
            // construction adds rows and later instances reuse them instead of appending
            // duplicates.
            if (listOfGreenAmphInfiltrations.Count > 0)
            {
                return;
            }

            // One row per soil name. GetGreenAmphParameterForThisInterval matches on the first
            // argument exactly, so these names must stay identical to those in the soil texture
            // table.
            GreenAmphParameter ActualString1000__0 = new GreenAmphParameter("Sand", 0.437, 0.417, 49.5, 4.95, 117.8, 11.78, 0.346, 0.272718, 178.003562436728, 128.289644319873, 762);
            GreenAmphParameter ActualString1000__1 = new GreenAmphParameter("Loamy Sand", 0.437, 0.401, 61.3, 6.13, 29.9, 2.99, 0.312, 0.275888, 71.5491301129126, 33.2354993080762, 338);
            GreenAmphParameter ActualString1000__2 = new GreenAmphParameter("Sandy Loam", 0.453, 0.412, 110.1, 11.01, 10.9, 1.09, 0.246, 0.310648, 50.6603081227027, 21.5493139817528, 666);
            GreenAmphParameter ActualString1000__3 = new GreenAmphParameter("Loam", 0.463, 0.434, 88.9, 8.89, 3.4, 0.34, 0.193, 0.350238, 25.3143056048395, 9.66392385463725, 383);
            GreenAmphParameter ActualString1000__4 = new GreenAmphParameter("Silty Loam", 0.501, 0.486, 166.8, 16.68, 6.5, 0.65, 0.171, 0.402894, 51.1410571339435, 19.3323129550148, 206);
            GreenAmphParameter ActualString1000__5 = new GreenAmphParameter("Silt", 0.398, 0.33, 218.5, 21.85, 1.5, 0.15, 0.143, 0.28281, 22.5366017792544, 7.83423499292748, 98);
            GreenAmphParameter ActualString1000__6 = new GreenAmphParameter("Sandy Clay Loam", 0.464, 0.309, 208.8, 20.88, 1.0, 0.1, 0.146, 0.263886, 17.2697324279946, 5.93079464358336, 366);
            GreenAmphParameter ActualString1000__7 = new GreenAmphParameter("Clay Loam", 0.471, 0.432, 273.0, 27.3, 1.0, 0.1, 0.105, 0.38664, 23.6433821284371, 7.94259393756141, 689);
            GreenAmphParameter ActualString1000__8 = new GreenAmphParameter("Silty Clay Loam", 0.430, 0.321, 239.0, 23.9, 0.6, 0.06, 0.091, 0.291789, 14.8662476944755, 4.98038508021825, 45);
            GreenAmphParameter ActualString1000__9 = new GreenAmphParameter("Silty Clay", 0.479, 0.423, 292.0, 29.2, 0.5, 0.05, 0.092, 0.384084, 17.079154039108, 5.63230670074749, 127);
            GreenAmphParameter ActualString1000_10 = new GreenAmphParameter("Clay", 0.475, 0.385, 316.3, 31.63, 0.3, 0.03, 0.079, 0.354585, 13.1710406901661, 4.30342469570705, 291);
            // The Sandy Clay row repeats every number of the Sandy Clay Loam row.
            GreenAmphParameter ActualString1000_11 = new GreenAmphParameter("Sandy Clay", 0.464, 0.309, 208.8, 20.88, 1.0, 0.1, 0.146, 0.263886, 17.2697324279946, 5.93079464358336, 366);

            listOfGreenAmphInfiltrations.Add(ActualString1000__0);
            listOfGreenAmphInfiltrations.Add(ActualString1000__1);
            listOfGreenAmphInfiltrations.Add(ActualString1000__2);
            listOfGreenAmphInfiltrations.Add(ActualString1000__3);
            listOfGreenAmphInfiltrations.Add(ActualString1000__4);
            listOfGreenAmphInfiltrations.Add(ActualString1000__5);
            listOfGreenAmphInfiltrations.Add(ActualString1000__6);
            listOfGreenAmphInfiltrations.Add(ActualString1000__7);
            listOfGreenAmphInfiltrations.Add(ActualString1000__8);
            listOfGreenAmphInfiltrations.Add(ActualString1000__9);
            listOfGreenAmphInfiltrations.Add(ActualString1000_10);
            listOfGreenAmphInfiltrations.Add(ActualString1000_11);
        }

        public void buildListOfFieldTimeZones()
        {
            if (listOfFieldTimeZones.Count > 0)
            {
                return;
            }

            // The INVALID row comes first with a NaN value so the constructor can select it by
            // name. Names are matched exactly, so callers must use the spellings given here.
            FieldTZ ActualString1000_0 = new FieldTZ("INVALID", Double.NaN);
            FieldTZ ActualString1000_1 = new FieldTZ("Eastern", 75);
            FieldTZ ActualString1000_2 = new FieldTZ("Central", 90);
            FieldTZ ActualString1000_3 = new FieldTZ("Rocky", 105);
            FieldTZ ActualString1000_4 = new FieldTZ("Pacific", 120);
            FieldTZ ActualString1000_5 = new FieldTZ("Greenwch", 0.0);
            FieldTZ ActualString1000_6 = new FieldTZ("Germany", 345);
            FieldTZ ActualString1000_7 = new FieldTZ("Cairo", 330);
            FieldTZ ActualString1000_8 = new FieldTZ("Bangkok", 255);

            listOfFieldTimeZones.Add(ActualString1000_0);
            listOfFieldTimeZones.Add(ActualString1000_1);
            listOfFieldTimeZones.Add(ActualString1000_2);
            listOfFieldTimeZones.Add(ActualString1000_3);
            listOfFieldTimeZones.Add(ActualString1000_4);
            listOfFieldTimeZones.Add(ActualString1000_5);
            listOfFieldTimeZones.Add(ActualString1000_6);
            listOfFieldTimeZones.Add(ActualString1000_7);
            listOfFieldTimeZones.Add(ActualString1000_8);
        }

        public void buildListOfIrrigationMethod()
        {
            if (listOfIrrigationMethods.Count > 0)
            {
                return;
            }
            
            // INVALID comes first with NaN; ChooseIrrigationMethod matches the other eight
            // case-insensitively.
            IrrigationMethod ActualString1000__0 = new IrrigationMethod("INVALID", Double.NaN);
            IrrigationMethod ActualString1000__1 = new IrrigationMethod("Sprinkler", 1.0);
            IrrigationMethod ActualString1000__2 = new IrrigationMethod("Basin", 1.0);
            IrrigationMethod ActualString1000__3 = new IrrigationMethod("Border", 1.0);
            IrrigationMethod ActualString1000__4 = new IrrigationMethod("Furrow, Narrow Bed", 0.8);
            IrrigationMethod ActualString1000__5 = new IrrigationMethod("Furrow, Wide Bed", 0.5);
            IrrigationMethod ActualString1000__6 = new IrrigationMethod("Furrow, Alternated", 0.4);
            IrrigationMethod ActualString1000__7 = new IrrigationMethod("Trickle", 0.35);
            IrrigationMethod ActualString1000__8 = new IrrigationMethod("Rainfed", 1.0);

            listOfIrrigationMethods.Add(ActualString1000__0);
            listOfIrrigationMethods.Add(ActualString1000__1);
            listOfIrrigationMethods.Add(ActualString1000__2);
            listOfIrrigationMethods.Add(ActualString1000__3);
            listOfIrrigationMethods.Add(ActualString1000__4);
            listOfIrrigationMethods.Add(ActualString1000__5);
            listOfIrrigationMethods.Add(ActualString1000__6);
            listOfIrrigationMethods.Add(ActualString1000__7);
            listOfIrrigationMethods.Add(ActualString1000__8);
        }

        public void buildListOfDepletionFactors()
        {
            if (listOfDepletionFactors.Count > 0)
            {
                return;
            }

            // INVALID comes first with NaN values. ChooseCropType looks up a depletion row under
            // the crop's own name before finding the crop, so a crop type is usable only if its
            // name appears here, ignoring case.
            DepletionFactor ActualString1000_0 = new DepletionFactor("INVALID", Double.NaN, Double.NaN, Double.NaN, Double.NaN);
            DepletionFactor ActualString1000_1 = new DepletionFactor("Broccoli", 0.4, 0.5, 0.6, 0.45);
            DepletionFactor ActualString1000_2 = new DepletionFactor("Brussel Sprouts", 0.4, 0.5, 0.6, 0.45);
            DepletionFactor ActualString1000_3 = new DepletionFactor("Cabbage", 0.5, 0.65, 0.8, 0.45);
            DepletionFactor ActualString1000_4 = new DepletionFactor("Carrots", 0.5, 0.75, 1.0, 0.35);
            DepletionFactor ActualString1000_5 = new DepletionFactor("Cauliflower", 0.4, 0.55, 0.7, 0.45);
            DepletionFactor ActualString1000_6 = new DepletionFactor("Celery", 0.3, 0.4, 0.5, 0.2);
            DepletionFactor ActualString1000_7 = new DepletionFactor("Garlic", 0.3, 0.4, 0.5, 0.3);
            DepletionFactor ActualString1000_8 = new DepletionFactor("Lettuce", 0.3, 0.4, 0.5, 0.3);
            DepletionFactor ActualString1000_9 = new DepletionFactor("Onions - Dry", 0.3, 0.45, 0.6, 0.3);
            DepletionFactor ActualString1000_10 = new DepletionFactor("Onions - Green", 0.3, 0.45, 0.6, 0.3);
            DepletionFactor ActualString1000_11 = new DepletionFactor("Onions - Seed", 0.3, 0.45, 0.6, 0.35);
            DepletionFactor ActualString1000_12 = new DepletionFactor("Spinach", 0.3, 0.4, 0.5, 0.2);
            DepletionFactor ActualString1000_13 = new DepletionFactor("Radishes", 0.3, 0.4, 0.5, 0.3);
            DepletionFactor ActualString1000_14 = new DepletionFactor("Eggplant", 0.7, 0.95, 1.2, 0.45);
            DepletionFactor ActualString1000_15 = new DepletionFactor("Sweet Peppers", 0.5, 0.75, 1.0, 0.3);
            DepletionFactor ActualString1000_16 = new DepletionFactor("Tomato", 0.7, 1.1, 1.5, 0.4);
            DepletionFactor ActualString1000_17 = new DepletionFactor("Cucumber - Fresch Market", 0.9, 1.2, 1.5, 0.45);
            DepletionFactor ActualString1000_18 = new DepletionFactor("Cucumber - Machine Harvest", 0.9, 1.25, 1.6, 0.46);
            DepletionFactor ActualString1000_19 = new DepletionFactor("Cucumber - Machine Harvest - Fresh Market", 0.7, 0.95, 1.2, 0.5);
            DepletionFactor ActualString1000_20 = new DepletionFactor("Cucumber - Machine Harvest - Machine harvest", 0.7, 0.95, 1.2, 0.5);
            DepletionFactor ActualString1000_21 = new DepletionFactor("Pumpkin, Winter Squash", 1.0, 1.25, 1.5, 0.35);
            DepletionFactor ActualString1000_22 = new DepletionFactor("Squash, Zucchini", 0.6, 0.8, 1.0, 0.5);
            DepletionFactor ActualString1000_23 = new DepletionFactor("Sweet Melons", 0.8, 1.15, 1.5, 0.4);
            DepletionFactor ActualString1000_24 = new DepletionFactor("Watermelon", 0.8, 1.15, 1.5, 0.4);
            DepletionFactor ActualString1000_25 = new DepletionFactor("Beets, table", 0.6, 0.8, 1.0, 0.5);
            DepletionFactor ActualString1000_26 = new DepletionFactor("Cassava - Year 1", 0.5, 0.65, 0.8, 0.35);
            DepletionFactor ActualString1000_27 = new DepletionFactor("Cassava - Year 2", 0.7, 0.85, 1.0, 0.4);
            DepletionFactor ActualString1000_28 = new DepletionFactor("Parsnip", 0.5, 0.75, 1.0, 0.4);
            DepletionFactor ActualString1000_29 = new DepletionFactor("Potato", 0.4, 0.5, 0.6, 0.35);
            DepletionFactor ActualString1000_30 = new DepletionFactor("Sweet Potato", 1.0, 1.25, 1.5, 0.65);
            DepletionFactor ActualString1000_31 = new DepletionFactor("Turnip (and Rutabaga)", 0.5, 0.75, 1.0, 0.5);
            DepletionFactor ActualString1000_32 = new DepletionFactor("Sugar Beet", 0.7, 0.95, 1.2, 0.553);
            DepletionFactor ActualString1000_33 = new DepletionFactor("Beans, green", 0.5, 0.6, 0.7, 0.45);
            DepletionFactor ActualString1000_34 = new DepletionFactor("Beans, dry and Pulses", 0.6, 0.75, 0.9, 0.45);
            DepletionFactor ActualString1000_35 = new DepletionFactor("Beans, lima, large vines", 0.8, 1.0, 1.2, 0.45);
            DepletionFactor ActualString1000_36 = new DepletionFactor("Chick pea", 0.6, 0.8, 1.0, 0.5);
            DepletionFactor ActualString1000_37 = new DepletionFactor("Fababean (broad bean) - Fresh", 0.5, 0.6, 0.7, 0.45);
            DepletionFactor ActualString1000_38 = new DepletionFactor("Fababean (broad bean) - Dry/Seed", 0.5, 0.6, 0.7, 0.45);
            DepletionFactor ActualString1000_39 = new DepletionFactor("Grabanzo", 0.6, 0.8, 1.0, 0.45);
            DepletionFactor ActualString1000_40 = new DepletionFactor("Green Gram and Cowpeas", 0.6, 0.8, 1.0, 0.45);
            DepletionFactor ActualString1000_41 = new DepletionFactor("Groundnut (Peanut)", 0.5, 0.75, 1.0, 0.5);
            DepletionFactor ActualString1000_42 = new DepletionFactor("Lentil", 0.6, 0.7, 0.8, 0.5);
            DepletionFactor ActualString1000_43 = new DepletionFactor("Peas - Fresh", 0.6, 0.8, 1.0, 0.35);
            DepletionFactor ActualString1000_44 = new DepletionFactor("Peas - Dry/Seed", 0.6, 0.8, 1.0, 0.4);
            DepletionFactor ActualString1000_45 = new DepletionFactor("Soybeans", 0.6, 0.95, 1.3, 0.5);
            DepletionFactor ActualString1000_46 = new DepletionFactor("Artichokes", 0.6, 0.75, 0.90, 0.45);
            DepletionFactor ActualString1000_47 = new DepletionFactor("Asparagus", 1.2, 1.5, 1.8, 0.45);
            DepletionFactor ActualString1000_48 = new DepletionFactor("Mint", 0.4, 0.6, 0.8, 0.4);
            DepletionFactor ActualString1000_49 = new DepletionFactor("Strawberries", 0.2, 0.25, 0.3, 0.2);
            DepletionFactor ActualString1000_50 = new DepletionFactor("Cotton", 1.0, 1.35, 1.7, 0.65);
            DepletionFactor ActualString1000_51 = new DepletionFactor("Flax", 1.0, 1.25, 1.5, 0.5);
            DepletionFactor ActualString1000_52 = new DepletionFactor("Sisal", 0.5, 0.75, 1.0, 0.8);
            // This name contains a non-breaking space, so only a string containing the same
            // character matches it; the plain crop type "Castorbean" does not.
            DepletionFactor ActualString1000_53 = new DepletionFactor("Castorbean\u00A0(Ricinus)", 1.0, 1.5, 2.0, 0.5);
            DepletionFactor ActualString1000_54 = new DepletionFactor("Rapeseed, Canola", 1.0, 1.25, 1.5, 0.6);
            DepletionFactor ActualString1000_55 = new DepletionFactor("Safflower", 1.0, 1.5, 2.0, 0.6);
            DepletionFactor ActualString1000_56 = new DepletionFactor("Sesame", 1.0, 1.25, 1.5, 0.6);
            DepletionFactor ActualString1000_57 = new DepletionFactor("Sunflower", 0.8, 1.15, 1.5, 0.45);
            DepletionFactor ActualString1000_58 = new DepletionFactor("Barley", 1.0, 1.25, 1.5, 0.55);
            DepletionFactor ActualString1000_59 = new DepletionFactor("Oats", 1.0, 1.25, 1.5, 0.55);
            DepletionFactor ActualString1000_60 = new DepletionFactor("Spring Wheat", 1.0, 1.25, 1.5, 0.55);
            DepletionFactor ActualString1000_61 = new DepletionFactor("Winter Wheat", 1.5, 1.65, 1.8, 0.55);
            DepletionFactor ActualString1000_62 = new DepletionFactor("Maize, Field (grain)\u00A0(field corn)", 1.0, 1.35, 1.7, 0.55);
            DepletionFactor ActualString1000_63 = new DepletionFactor("Maize - Field (Grain)", 1.0, 1.35, 1.7, 0.55);
            DepletionFactor ActualString1000_64 = new DepletionFactor("Maize, Sweet\u00A0(sweet corn)", 0.8, 1.0, 1.2, 0.5);
            DepletionFactor ActualString1000_65 = new DepletionFactor("Millet", 1.0, 1.5, 2.0, 0.55);
            DepletionFactor ActualString1000_66 = new DepletionFactor("Sorghum - grain", 1.0, 1.5, 2.0, 0.55);
            DepletionFactor ActualString1000_67 = new DepletionFactor("Sorghum - sweet", 1.0, 1.5, 2.0, 0.50);
            DepletionFactor ActualString1000_68 = new DepletionFactor("Rice", 0.5, 0.75, 1.0, 0.204);
            DepletionFactor ActualString1000_69 = new DepletionFactor("Alfalfa - for hay", 1.0, 1.5, 2.0, 0.55);
            DepletionFactor ActualString1000_70 = new DepletionFactor("Alfalfa - for seed", 1.0, 2.0, 3.0, 0.6);
            DepletionFactor ActualString1000_71 = new DepletionFactor("Bermuda - for hay", 1.0, 1.25, 1.5, 0.55);
            DepletionFactor ActualString1000_72 = new DepletionFactor("Bermuda - Spring crop for seed", 1.0, 1.25, 1.5, 0.6);
            DepletionFactor ActualString1000_73 = new DepletionFactor("Clover hay, Berseem", 0.6, 0.75, 0.9, 0.5);
            DepletionFactor ActualString1000_74 = new DepletionFactor("Rye Grass hay", 0.6, 0.8, 1.0, 0.6);
            DepletionFactor ActualString1000_75 = new DepletionFactor("Sudan Grass hay (annual)", 1.0, 1.25, 1.5, 0.55);
            DepletionFactor ActualString1000_76 = new DepletionFactor("Grazing Pasture - Rotated Grazing", 0.5, 1.0, 1.5, 0.6);
            DepletionFactor ActualString1000_77 = new DepletionFactor("Grazing Pasture - Extensive Grazing", 0.5, 1.0, 1.5, 0.6);
            DepletionFactor ActualString1000_78 = new DepletionFactor("Turf grass - cool season\u00A05", 0.5, 0.75, 1.0, 0.4);
            DepletionFactor ActualString1000_79 = new DepletionFactor("Turf grass - warm season\u00A05", 0.5, 0.75, 1.0, 0.5);
            DepletionFactor ActualString1000_80 = new DepletionFactor("k. Sugar Cane", 1.2, 1.6, 2.0, 0.65);
            DepletionFactor ActualString1000_81 = new DepletionFactor("Banana - 1st\u00A0year", 0.5, 0.7, 0.9, 0.35);
            DepletionFactor ActualString1000_82 = new DepletionFactor("Banana - 2nd\u00A0year", 0.5, 0.7, 0.9, 0.35);
            DepletionFactor ActualString1000_83 = new DepletionFactor("Cacao", 0.7, 0.85, 1.0, 0.3);
            DepletionFactor ActualString1000_84 = new DepletionFactor("Coffee", 0.9, 1.2, 1.5, 0.4);
            DepletionFactor ActualString1000_85 = new DepletionFactor("Date Palms", 1.5, 2.0, 2.5, 0.5);
            DepletionFactor ActualString1000_86 = new DepletionFactor("Palm Trees", 0.7, 0.9, 1.1, 0.65);
            DepletionFactor ActualString1000_87 = new DepletionFactor("Pineapple", 0.3, 0.45, 0.6, 0.5);
            DepletionFactor ActualString1000_88 = new DepletionFactor("Rubber Trees", 1.0, 1.25, 1.5, 0.4);
            DepletionFactor ActualString1000_89 = new DepletionFactor("Tea - non-shaded", 0.9, 1.2, 1.5, 0.4);
            DepletionFactor ActualString1000_90 = new DepletionFactor("Tea - shaded", 0.9, 1.2, 1.5, 0.45);
            DepletionFactor ActualString1000_91 = new DepletionFactor("Berries (bushes)", 0.6, 0.9, 1.2, 0.5);
            // These two rows have empty names, so an empty crop name selects the first of them.
            DepletionFactor ActualString1000_92 = new DepletionFactor("", 1.0, 1.5, 2.0, 0.35);
            DepletionFactor ActualString1000_93 = new DepletionFactor("", 1.0, 1.5, 2.0, 0.45);
            DepletionFactor ActualString1000_94 = new DepletionFactor("Hops", 1.0, 1.1, 1.2, 0.5);
            DepletionFactor ActualString1000_95 = new DepletionFactor("Almonds", 1.0, 1.5, 2.0, 0.4);
            DepletionFactor ActualString1000_96 = new DepletionFactor("Apples, Cherries, Pears", 1.0, 1.5, 2.0, 0.5);
            DepletionFactor ActualString1000_97 = new DepletionFactor("Apricots, Peaches, Stone Fruit", 1.0, 1.5, 2.0, 0.5);
            DepletionFactor ActualString1000_98 = new DepletionFactor("Avocado", 0.5, 0.75, 1.0, 0.7);
            DepletionFactor ActualString1000_99 = new DepletionFactor("Citrus - 70% canopy", 1.2, 1.35, 1.5, 0.5);
            DepletionFactor ActualString1000100 = new DepletionFactor("Citrus - 50% canopy", 1.1, 1.3, 1.5, 0.5);
            DepletionFactor ActualString1000101 = new DepletionFactor("Citrus - 20% canopy", 0.8, 0.95, 1.1, 0.5);
            DepletionFactor ActualString1000102 = new DepletionFactor("Conifer Trees", 1.0, 1.25, 1.5, 0.70);
            DepletionFactor ActualString1000103 = new DepletionFactor("Kiwi", 0.7, 1.0, 1.3, 0.35);
            DepletionFactor ActualString1000104 = new DepletionFactor("Olives (40 to 60% ground coverage by canopy)", 1.2, 1.45, 1.7, 0.65);
            DepletionFactor ActualString1000105 = new DepletionFactor("Pistachios", 1.0, 1.25, 1.5, 0.4);
            DepletionFactor ActualString1000106 = new DepletionFactor("Walnut Orchard", 1.7, 2.05, 2.4, 0.5);

            listOfDepletionFactors.Add(ActualString1000_0);
            listOfDepletionFactors.Add(ActualString1000_1);
            listOfDepletionFactors.Add(ActualString1000_2);
            listOfDepletionFactors.Add(ActualString1000_3);
            listOfDepletionFactors.Add(ActualString1000_4);
            listOfDepletionFactors.Add(ActualString1000_5);
            listOfDepletionFactors.Add(ActualString1000_6);
            listOfDepletionFactors.Add(ActualString1000_7);
            listOfDepletionFactors.Add(ActualString1000_8);
            listOfDepletionFactors.Add(ActualString1000_9);
            listOfDepletionFactors.Add(ActualString1000_10);
            listOfDepletionFactors.Add(ActualString1000_11);
            listOfDepletionFactors.Add(ActualString1000_12);
            listOfDepletionFactors.Add(ActualString1000_13);
            listOfDepletionFactors.Add(ActualString1000_14);
            listOfDepletionFactors.Add(ActualString1000_15);
            listOfDepletionFactors.Add(ActualString1000_16);
            listOfDepletionFactors.Add(ActualString1000_17);
            listOfDepletionFactors.Add(ActualString1000_18);
            listOfDepletionFactors.Add(ActualString1000_19);
            listOfDepletionFactors.Add(ActualString1000_20);
            listOfDepletionFactors.Add(ActualString1000_21);
            listOfDepletionFactors.Add(ActualString1000_22);
            listOfDepletionFactors.Add(ActualString1000_23);
            listOfDepletionFactors.Add(ActualString1000_24);
            listOfDepletionFactors.Add(ActualString1000_25);
            listOfDepletionFactors.Add(ActualString1000_26);
            listOfDepletionFactors.Add(ActualString1000_27);
            listOfDepletionFactors.Add(ActualString1000_28);
            listOfDepletionFactors.Add(ActualString1000_29);
            listOfDepletionFactors.Add(ActualString1000_30);
            listOfDepletionFactors.Add(ActualString1000_31);
            listOfDepletionFactors.Add(ActualString1000_32);
            listOfDepletionFactors.Add(ActualString1000_33);
            listOfDepletionFactors.Add(ActualString1000_34);
            listOfDepletionFactors.Add(ActualString1000_35);
            listOfDepletionFactors.Add(ActualString1000_36);
            listOfDepletionFactors.Add(ActualString1000_37);
            listOfDepletionFactors.Add(ActualString1000_38);
            listOfDepletionFactors.Add(ActualString1000_39);
            listOfDepletionFactors.Add(ActualString1000_40);
            listOfDepletionFactors.Add(ActualString1000_41);
            listOfDepletionFactors.Add(ActualString1000_42);
            listOfDepletionFactors.Add(ActualString1000_43);
            listOfDepletionFactors.Add(ActualString1000_44);
            listOfDepletionFactors.Add(ActualString1000_45);
            listOfDepletionFactors.Add(ActualString1000_46);
            listOfDepletionFactors.Add(ActualString1000_47);
            listOfDepletionFactors.Add(ActualString1000_48);
            listOfDepletionFactors.Add(ActualString1000_49);
            listOfDepletionFactors.Add(ActualString1000_50);
            listOfDepletionFactors.Add(ActualString1000_51);
            listOfDepletionFactors.Add(ActualString1000_52);
            listOfDepletionFactors.Add(ActualString1000_53);
            listOfDepletionFactors.Add(ActualString1000_54);
            listOfDepletionFactors.Add(ActualString1000_55);
            listOfDepletionFactors.Add(ActualString1000_56);
            listOfDepletionFactors.Add(ActualString1000_57);
            listOfDepletionFactors.Add(ActualString1000_58);
            listOfDepletionFactors.Add(ActualString1000_59);
            listOfDepletionFactors.Add(ActualString1000_60);
            listOfDepletionFactors.Add(ActualString1000_61);
            listOfDepletionFactors.Add(ActualString1000_62);
            listOfDepletionFactors.Add(ActualString1000_63);
            listOfDepletionFactors.Add(ActualString1000_64);
            listOfDepletionFactors.Add(ActualString1000_65);
            listOfDepletionFactors.Add(ActualString1000_66);
            listOfDepletionFactors.Add(ActualString1000_67);
            listOfDepletionFactors.Add(ActualString1000_68);
            listOfDepletionFactors.Add(ActualString1000_69);
            listOfDepletionFactors.Add(ActualString1000_70);
            listOfDepletionFactors.Add(ActualString1000_71);
            listOfDepletionFactors.Add(ActualString1000_72);
            listOfDepletionFactors.Add(ActualString1000_73);
            listOfDepletionFactors.Add(ActualString1000_74);
            listOfDepletionFactors.Add(ActualString1000_75);
            listOfDepletionFactors.Add(ActualString1000_76);
            listOfDepletionFactors.Add(ActualString1000_77);
            listOfDepletionFactors.Add(ActualString1000_78);
            listOfDepletionFactors.Add(ActualString1000_79);
            listOfDepletionFactors.Add(ActualString1000_80);
            listOfDepletionFactors.Add(ActualString1000_81);
            listOfDepletionFactors.Add(ActualString1000_82);
            listOfDepletionFactors.Add(ActualString1000_83);
            listOfDepletionFactors.Add(ActualString1000_84);
            listOfDepletionFactors.Add(ActualString1000_85);
            listOfDepletionFactors.Add(ActualString1000_86);
            listOfDepletionFactors.Add(ActualString1000_87);
            listOfDepletionFactors.Add(ActualString1000_88);
            listOfDepletionFactors.Add(ActualString1000_89);
            listOfDepletionFactors.Add(ActualString1000_90);
            listOfDepletionFactors.Add(ActualString1000_91);
            listOfDepletionFactors.Add(ActualString1000_92);
            listOfDepletionFactors.Add(ActualString1000_93);
            listOfDepletionFactors.Add(ActualString1000_94);
            listOfDepletionFactors.Add(ActualString1000_95);
            listOfDepletionFactors.Add(ActualString1000_96);
            listOfDepletionFactors.Add(ActualString1000_97);
            listOfDepletionFactors.Add(ActualString1000_98);
            listOfDepletionFactors.Add(ActualString1000_99);
            listOfDepletionFactors.Add(ActualString1000100);
            listOfDepletionFactors.Add(ActualString1000101);
            listOfDepletionFactors.Add(ActualString1000102);
            listOfDepletionFactors.Add(ActualString1000103);
            listOfDepletionFactors.Add(ActualString1000104);
            listOfDepletionFactors.Add(ActualString1000105);
            listOfDepletionFactors.Add(ActualString1000106);
        }

        public void buildListOfSoilTextures()
        {
            if (listOfSoilTextures.Count > 0)
            {
                return;
            }

            // INVALID first with every value NaN; ChooseSoilTexture matches case-insensitively.
            // Each row's twelfth number agrees with the Saxton conductivity in
            // CapillaryRise__mm_per_day, and the trailing numbers repeat those of the same soil in
            // the infiltration table.
            SoilTexture ActualString1000_0 = new SoilTexture("INVALID", Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN, Double.NaN);
            SoilTexture ActualString1000_1 = new SoilTexture("Sand", 0.12, 0.05, 4.5, 0.09, 1.65, 0.453310936999996, 0.100211517203059, 0.041823697243967, 0.0583878199590921, 0.582645803483652, 1.44872601695001, 107.833912291274, 0.437, 0.417, 49.5, 4.95, 0.346, 0.272718, 762);
            SoilTexture ActualString1000_2 = new SoilTexture("Loamy Sand", 0.15, 0.07, 6.0, 0.1125, 1.60, 0.455431623625243, 0.117969171895144, 0.0500658038053961, 0.0679033680897481, 0.575602651090095, 1.4431061973931, 94.6620439864127, 0.437, 0.401, 61.3, 6.13, 0.312, 0.275888, 338);
            SoilTexture ActualString1000_3 = new SoilTexture("Sandy Loam", 0.23, 0.11, 8.0, 0.1725, 1.55, 0.45050262847423, 0.184431534508874, 0.0827297235074833, 0.101701811001391, 0.551433957713437, 1.45616803454329, 48.0097508602948, 0.453, 0.412, 110.1, 11.01, 0.246, 0.310648, 666);
            SoilTexture ActualString1000_4 = new SoilTexture("Loam", 0.25, 0.12, 9.0, 0.1875, 1.50, 0.473565830054955, 0.277329185654249, 0.132644091430848, 0.144685094223401, 0.521708863357003, 1.39505055035437, 19.978354234713, 0.463, 0.434, 88.9, 8.89, 0.193, 0.350238, 383);
            SoilTexture ActualString1000_5 = new SoilTexture("Silty Loam", 0.29, 0.15, 10.0, 0.2175, 1.50, 0.504825816360702, 0.331376659009245, 0.128628665412827, 0.202747993596418, 0.611835469047811, 1.31221158664414, 15.5494693204442, 0.501, 0.486, 166.8, 16.68, 0.171, 0.402894, 206);
            SoilTexture ActualString1000_6 = new SoilTexture("Silt", 0.32, 0.18, 10, 0.24, 1.50, 0.462658683657447, 0.323530049479288, 0.080848425519493, 0.242681623959795, 0.750105359147887, 1.42395448830776, 10.6420922365474, 0.398, 0.330, 218.5, 21.85, 0.143, 0.28281, 98);
            SoilTexture ActualString1000_7 = new SoilTexture("Sandy Clay Loam", 0.33, 0.19, 10, 0.25, 1.50, 0.437898995168495, 0.282575014142893, 0.170869377209909, 0.111705636932984, 0.395313213632174, 1.48956766280349, 9.24417200858804, 0.464, 0.309, 208.8, 20.88, 0.146, 0.263886, 366);
            SoilTexture ActualString1000_8 = new SoilTexture("Clay Loam", 0.34, 0.20, 10, 0.25, 1.39, 0.496750664956246, 0.35196466578016, 0.203217176072972, 0.148747489707188, 0.422620518958846, 1.33361073786595, 7.7359772086592,  0.471, 0.432, 273.0, 27.3, 0.105, 0.38664, 689);
            SoilTexture ActualString1000_9 = new SoilTexture("Silty Clay Loam", 0.34, 0.21, 10, 0.2550, 1.45, 0.546431672864824, 0.382742508704318, 0.204294878527317, 0.178447630177000, 0.466234155127142, 1.20195606690822, 11.3998798365929, 0.430, 0.321, 239.0, 23.9, 0.091, 0.291789, 45);
            SoilTexture ActualString1000_10 = new SoilTexture("Silty Clay", 0.36, 0.23, 11, 0.27, 1.45, 0.542607280439756, 0.412372951512766, 0.275626448780057, 0.136746502732709, 0.331608807588041, 1.21209070683465, 5.28665379807472, 0.479, 0.423, 292.0, 29.2, 0.092, 0.384084, 127);
            SoilTexture ActualString1000_11 = new SoilTexture("Clay", 0.36, 0.22, 11, 0.27, 1.35, 0.531142490456572, 0.434551698498247, 0.318628926195682, 0.115922772302566, 0.266764052938187, 1.24247240029008, 2.10322766354567,  0.475, 0.385, 316.3, 31.63, 0.079, 0.354585, 291);
            // Sandy Clay repeats the Sandy Clay Loam row number for number.
            SoilTexture ActualString1000_12 = new SoilTexture("Sandy Clay", 0.33, 0.19, 10, 0.25, 1.5, 0.437898995168495, 0.282575014142893, 0.170869377209909, 0.111705636932984, 0.395313213632174, 1.48956766280349, 9.24417200858804, 0.464, 0.309, 208.8, 20.88, 0.146, 0.263886, 366);

            listOfSoilTextures.Add(ActualString1000_0);
            listOfSoilTextures.Add(ActualString1000_1);
            listOfSoilTextures.Add(ActualString1000_2);
            listOfSoilTextures.Add(ActualString1000_3);
            listOfSoilTextures.Add(ActualString1000_4);
            listOfSoilTextures.Add(ActualString1000_5);
            listOfSoilTextures.Add(ActualString1000_6);
            listOfSoilTextures.Add(ActualString1000_7);
            listOfSoilTextures.Add(ActualString1000_8);
            listOfSoilTextures.Add(ActualString1000_9);
            listOfSoilTextures.Add(ActualString1000_10);
            listOfSoilTextures.Add(ActualString1000_11);
            listOfSoilTextures.Add(ActualString1000_12);
        }

        public void buildListOfCropGrowthStage()
        {
            if (listOfCropGrowthStages.Count > 0)
            {
                return;
            }

            // These stage names are the exact strings CalculateCropGrowthStageForThisInterval,
            // CropHeight__m and kcb__none_B39 compare against, so renaming one means changing all
            // of them.
            CropGrowthStage ActualString1000_0 = new CropGrowthStage("INVALID", Double.NaN);
            CropGrowthStage ActualString1000_1 = new CropGrowthStage("Initial Stage", 0.80);
            CropGrowthStage ActualString1000_2 = new CropGrowthStage("Crop Development Stage", 0.55);
            CropGrowthStage ActualString1000_3 = new CropGrowthStage("Mid Season Stage", 0.10);
            CropGrowthStage ActualString1000_4 = new CropGrowthStage("Late Season Stage", 0.50);

            listOfCropGrowthStages.Add(ActualString1000_0);
            listOfCropGrowthStages.Add(ActualString1000_1);
            listOfCropGrowthStages.Add(ActualString1000_2);
            listOfCropGrowthStages.Add(ActualString1000_3);
            listOfCropGrowthStages.Add(ActualString1000_4);
        }

        public void buildListOfCropDevelopmentStages()
        {
            if (listOfCropDevelopmentStages.Count > 0)
            {
                return;
            }

            // Each row holds a descriptive name, a simplified name matched against
            // CropType.cropType, then per-stage numbers. Only the "Rapeseed, Canola" and "Maize -
            // Field (Grain)" rows carry a simplified name, so those are the only crops whose stage
            // lengths come from this table.
            CropDevelopmentStage ActualString1000_0 = new CropDevelopmentStage("Broccoli -Sept -Calif. Desert, USA", "", 0.259259259259259, 0.333333333333333, 0.296296296296296, 0.111111111111111, 35, 45, 40, 15, 135);
            CropDevelopmentStage ActualString1000_1 = new CropDevelopmentStage("Brussel Sprouts -Sept -Calif. Desert, USA", "", 0.259259259259259, 0.333333333333333, 0.296296296296296, 0.111111111111111, 35, 45, 40, 15, 135);
            CropDevelopmentStage ActualString1000_2 = new CropDevelopmentStage("Cabbage -Sept -Calif. Desert, USA", "", 0.242424242424242, 0.363636363636364, 0.303030303030303, 0.0909090909090909, 40, 60, 50, 15, 165);
            CropDevelopmentStage ActualString1000_3 = new CropDevelopmentStage("Carrots -Oct -Arid climate", "", 0.166666666666667, 0.25, 0.416666666666667, 0.166666666666667, 20, 30, 50, 20, 120);
            CropDevelopmentStage ActualString1000_4 = new CropDevelopmentStage("Carrots -Jan -Arid climate", "", 0.2, 0.3, 0.3, 0.2, 20, 30, 30, 20, 100);
            CropDevelopmentStage ActualString1000_5 = new CropDevelopmentStage("Carrots -Feb/Mar -Mediterranean", "", 0.2, 0.266666666666667, 0.4, 0.133333333333333, 30, 40, 60, 20, 150);
            CropDevelopmentStage ActualString1000_6 = new CropDevelopmentStage("Carrots -Oct -Calif. Desert, USA", "", 0.15, 0.25, 0.45, 0.15, 30, 50, 90, 30, 200);
            CropDevelopmentStage ActualString1000_7 = new CropDevelopmentStage("Cauliflower -Sept -Calif. Desert, USA", "", 0.25, 0.357142857142857, 0.285714285714286, 0.107142857142857, 35, 50, 40, 15, 140);
            CropDevelopmentStage ActualString1000_8 = new CropDevelopmentStage("Celery -Oct -(Semi) Arid", "", 0.138888888888889, 0.222222222222222, 0.527777777777778, 0.111111111111111, 25, 40, 95, 20, 180);
            CropDevelopmentStage ActualString1000_9 = new CropDevelopmentStage("Celery -April -Mediterranean", "", 0.2, 0.32, 0.36, 0.12, 25, 40, 45, 15, 125);
            CropDevelopmentStage ActualString1000_10 = new CropDevelopmentStage("Celery -Jan -(Semi) Arid", "", 0.142857142857143, 0.261904761904762, 0.5, 0.0952380952380952, 30, 55, 105, 20, 210);
            CropDevelopmentStage ActualString1000_11 = new CropDevelopmentStage("Crucifers1 -April -Mediterranean", "", 0.25, 0.375, 0.25, 0.125, 20, 30, 20, 10, 80);
            CropDevelopmentStage ActualString1000_12 = new CropDevelopmentStage("Crucifers2 -February -Mediterranean", "", 0.263157894736842, 0.368421052631579, 0.263157894736842, 0.105263157894737, 25, 35, 25, 10, 95);
            CropDevelopmentStage ActualString1000_13 = new CropDevelopmentStage("Crucifers3 -Oct/Nov -Mediterranean", "", 0.153846153846154, 0.179487179487179, 0.461538461538462, 0.205128205128205, 30, 35, 90, 40, 195);
            CropDevelopmentStage ActualString1000_14 = new CropDevelopmentStage("Garlic -December -Mediterranean", "", 0.25, 0.375, 0.25, 0.125, 20, 30, 20, 10, 80);
            CropDevelopmentStage ActualString1000_15 = new CropDevelopmentStage("Garlic -October -Mediterranean", "", 0.263157894736842, 0.368421052631579, 0.263157894736842, 0.105263157894737, 25, 35, 25, 10, 95);
            CropDevelopmentStage ActualString1000_16 = new CropDevelopmentStage("Garlic -Oct/Nov -Mediterranean", "", 0.153846153846154, 0.179487179487179, 0.461538461538462, 0.205128205128205, 30, 35, 90, 40, 195);
            CropDevelopmentStage ActualString1000_17 = new CropDevelopmentStage("Lettuce -April -Mediterranean", "", 0.266666666666667, 0.4, 0.2, 0.133333333333333, 20, 30, 15, 10, 75);
            CropDevelopmentStage ActualString1000_18 = new CropDevelopmentStage("Lettuce -Nov/Jan -Mediterranean", "", 0.285714285714286, 0.380952380952381, 0.238095238095238, 0.0952380952380952, 30, 40, 25, 10, 105);
            CropDevelopmentStage ActualString1000_19 = new CropDevelopmentStage("Lettuce -Oct/Nov -Arid Region", "", 0.25, 0.35, 0.3, 0.1, 25, 35, 30, 10, 100);
            CropDevelopmentStage ActualString1000_20 = new CropDevelopmentStage("Lettuce -Feb -Mediterranean", "", 0.25, 0.357142857142857, 0.321428571428571, 0.0714285714285714, 35, 50, 45, 10, 140);
            CropDevelopmentStage ActualString1000_21 = new CropDevelopmentStage("Onions - Dry -April -Mediterranean", "", 0.1, 0.166666666666667, 0.466666666666667, 0.266666666666667, 15, 25, 70, 40, 150);
            CropDevelopmentStage ActualString1000_22 = new CropDevelopmentStage("Onions - Dry -Oct; Jan. -Arid Region; Calif.", "", 0.0952380952380952, 0.166666666666667, 0.523809523809524, 0.214285714285714, 20, 35, 110, 45, 210);
            CropDevelopmentStage ActualString1000_23 = new CropDevelopmentStage("Onions - Green -April/May -Mediterranean", "", 0.357142857142857, 0.428571428571429, 0.142857142857143, 0.0714285714285714, 25, 30, 10, 5, 70);
            CropDevelopmentStage ActualString1000_24 = new CropDevelopmentStage("Onions - Green -October -Arid Region", "", 0.210526315789474, 0.473684210526316, 0.210526315789474, 0.105263157894737, 20, 45, 20, 10, 95);
            CropDevelopmentStage ActualString1000_25 = new CropDevelopmentStage("Onions - Green -March -Calif., USA", "", 0.166666666666667, 0.305555555555556, 0.305555555555556, 0.222222222222222, 30, 55, 55, 40, 180);
            CropDevelopmentStage ActualString1000_26 = new CropDevelopmentStage("Onions - Seed -Sept -Calif. Desert, USA", "", 0.0727272727272727, 0.163636363636364, 0.6, 0.163636363636364, 20, 45, 165, 45, 275);
            CropDevelopmentStage ActualString1000_27 = new CropDevelopmentStage("Spinach -Sep/Oct -Mediterranean", "", 0.285714285714286, 0.285714285714286, 0.357142857142857, 0.0714285714285714, 20, 20, 25, 5, 70);
            CropDevelopmentStage ActualString1000_28 = new CropDevelopmentStage("Spinach -Apr -Mediterranean", "", 0.333333333333333, 0.333333333333333, 0.25, 0.1, 20, 20, 15, 6, 60);
            CropDevelopmentStage ActualString1000_29 = new CropDevelopmentStage("Spinach -November -Arid Region", "", 0.2, 0.3, 0.4, 0.1, 20, 30, 40, 10, 100);
            CropDevelopmentStage ActualString1000_30 = new CropDevelopmentStage("Radishes -Mar/Apr -Medit.; Europe", "", 0.142857142857143, 0.285714285714286, 0.428571428571429, 0.142857142857143, 5, 10, 15, 5, 35);
            CropDevelopmentStage ActualString1000_31 = new CropDevelopmentStage("Radishes -Winter -Arid Region", "", 0.25, 0.25, 0.375, 0.125, 10, 10, 15, 5, 40);
            CropDevelopmentStage ActualString1000_32 = new CropDevelopmentStage("Eggplant -October -Arid Region", "", 0.230769230769231, 0.307692307692308, 0.307692307692308, 0.153846153846154, 30, 40, 40, 20, 130);
            CropDevelopmentStage ActualString1000_33 = new CropDevelopmentStage("Eggplant -May/June -Mediterranean", "", 0.75, 1.125, 1.0, 0.625, 30, 45, 40, 25, 40);
            CropDevelopmentStage ActualString1000_34 = new CropDevelopmentStage("Sweet Peppers -April/June -Europe and Medit.", "", 0.2, 0.28, 0.32, 0.16, 25, 35, 40, 20, 125);
            CropDevelopmentStage ActualString1000_35 = new CropDevelopmentStage("Sweet Peppers -October -Arid Region", "", 0.142857142857143, 0.19047619047619, 0.523809523809524, 0.142857142857143, 30, 40, 110, 30, 210);
            CropDevelopmentStage ActualString1000_36 = new CropDevelopmentStage("Tomato -January -Arid Region", "", 0.222222222222222, 0.296296296296296, 0.296296296296296, 0.185185185185185, 30, 40, 40, 25, 135);
            CropDevelopmentStage ActualString1000_37 = new CropDevelopmentStage("Tomato -Apr/May -Calif., USA", "", 0.225806451612903, 0.258064516129032, 0.32258064516129, 0.193548387096774, 35, 40, 50, 30, 155);
            CropDevelopmentStage ActualString1000_38 = new CropDevelopmentStage("Tomato -Jan -Calif. Desert, USA", "", 0.161290322580645, 0.258064516129032, 0.387096774193548, 0.193548387096774, 25, 40, 60, 30, 155);
            CropDevelopmentStage ActualString1000_39 = new CropDevelopmentStage("Tomato -Oct/Nov -Arid Region", "", 0.194444444444444, 0.25, 0.388888888888889, 0.166666666666667, 35, 45, 70, 30, 180);
            CropDevelopmentStage ActualString1000_40 = new CropDevelopmentStage("Tomato -April/May -Mediterranean", "", 0.206896551724138, 0.275862068965517, 0.310344827586207, 0.206896551724138, 30, 40, 45, 30, 145);
            CropDevelopmentStage ActualString1000_41 = new CropDevelopmentStage("Cantaloupe -Jan -Calif., USA", "", 0.25, 0.375, 0.291666666666667, 0.0833333333333333, 30, 45, 35, 10, 120);
            CropDevelopmentStage ActualString1000_42 = new CropDevelopmentStage("Cantaloupe -Aug -Calif., USA", "", 0.0833333333333333, 0.5, 0.208333333333333, 0.208333333333333, 10, 60, 25, 25, 120);
            CropDevelopmentStage ActualString1000_43 = new CropDevelopmentStage("Cucumber -June/Aug -Arid Region", "", 0.19047619047619, 0.285714285714286, 0.380952380952381, 0.142857142857143, 20, 30, 40, 15, 105);
            CropDevelopmentStage ActualString1000_44 = new CropDevelopmentStage("Cucumber -Nov; Feb -Arid Region", "", 0.192307692307692, 0.269230769230769, 0.384615384615385, 0.153846153846154, 25, 35, 50, 20, 130);
            CropDevelopmentStage ActualString1000_45 = new CropDevelopmentStage("Pumpkin, Winter squash -Mar, Aug -Mediterranean", "", 0.2, 0.3, 0.3, 0.2, 20, 30, 30, 20, 100);
            CropDevelopmentStage ActualString1000_46 = new CropDevelopmentStage("Pumpkin, Winter squash -June -Europe", "", 0.208333333333333, 0.291666666666667, 0.291666666666667, 0.208333333333333, 25, 35, 35, 25, 120);
            CropDevelopmentStage ActualString1000_47 = new CropDevelopmentStage("Squash, Zucchini -Apr; Dec. -Medit.; Arid Reg.", "", 0.25, 0.35, 0.25, 0.15, 25, 35, 25, 15, 100);
            CropDevelopmentStage ActualString1000_48 = new CropDevelopmentStage("Squash, Zucchini -May/June -Medit.; Europe", "", 0.222222222222222, 0.333333333333333, 0.277777777777778, 0.166666666666667, 20, 30, 25, 15, 90);
            CropDevelopmentStage ActualString1000_49 = new CropDevelopmentStage("Sweet melons -May -Mediterranean", "", 0.208333333333333, 0.291666666666667, 0.333333333333333, 0.166666666666667, 25, 35, 40, 20, 120);
            CropDevelopmentStage ActualString1000_50 = new CropDevelopmentStage("Sweet melons -March -Calif., USA", "", 0.214285714285714, 0.214285714285714, 0.357142857142857, 0.214285714285714, 30, 30, 50, 30, 140);
            CropDevelopmentStage ActualString1000_51 = new CropDevelopmentStage("Sweet melons -Aug -Calif. Desert, USA", "", 0.111111111111111, 0.296296296296296, 0.481481481481481, 0.111111111111111, 15, 40, 65, 15, 135);
            CropDevelopmentStage ActualString1000_52 = new CropDevelopmentStage("Sweet melons -Dec/Jan -Arid Region", "", 0.1875, 0.28125, 0.40625, 0.125, 30, 45, 65, 20, 160);
            CropDevelopmentStage ActualString1000_53 = new CropDevelopmentStage("Watermelon -April -Italy", "", 0.181818181818182, 0.272727272727273, 0.272727272727273, 0.272727272727273, 20, 30, 30, 30, 110);
            CropDevelopmentStage ActualString1000_54 = new CropDevelopmentStage("Watermelon -Mat/Aug -Near East (desert)", "", 0.125, 0.25, 0.25, 0.375, 10, 20, 20, 30, 80);
            CropDevelopmentStage ActualString1000_55 = new CropDevelopmentStage("Beets -Apr/May -Mediterranean", "", 0.214285714285714, 0.357142857142857, 0.285714285714286, 0.142857142857143, 15, 25, 20, 10, 70);
            CropDevelopmentStage ActualString1000_56 = new CropDevelopmentStage("Beets -Feb/Mar -Mediterranean & Arid", "", 0.277777777777778, 0.333333333333333, 0.277777777777778, 0.111111111111111, 25, 30, 25, 10, 90);
            CropDevelopmentStage ActualString1000_57 = new CropDevelopmentStage("Cassava - Year 1 -Rainy -Tropical regions", "", 0.0952380952380952, 0.19047619047619, 0.428571428571429, 0.285714285714286, 20, 40, 90, 60, 210);
            CropDevelopmentStage ActualString1000_58 = new CropDevelopmentStage("Cassava - Year 2 -season -", "", 0.416666666666667, 0.111111111111111, 0.305555555555556, 0.166666666666667, 150, 40, 110, 60, 360);
            CropDevelopmentStage ActualString1000_59 = new CropDevelopmentStage("Potato -Jan/Nov -(Semi) Arid Climate", "", 0.192307692307692, 0.230769230769231, 0.307692307692308, 0.230769230769231, 25, 30, 40, 30, 130);
            CropDevelopmentStage ActualString1000_60 = new CropDevelopmentStage("Potato -May -Continental Climate", "", 0.192307692307692, 0.230769230769231, 0.346153846153846, 0.230769230769231, 25, 30, 45, 30, 130);
            CropDevelopmentStage ActualString1000_61 = new CropDevelopmentStage("Potato -April -Europe", "", 0.206896551724138, 0.241379310344828, 0.344827586206897, 0.206896551724138, 30, 35, 50, 30, 145);
            CropDevelopmentStage ActualString1000_62 = new CropDevelopmentStage("Potato -Apr/May -Idaho, USA", "", 0.272727272727273, 0.181818181818182, 0.424242424242424, 0.121212121212121, 45, 30, 70, 20, 165);
            CropDevelopmentStage ActualString1000_63 = new CropDevelopmentStage("Potato -Dec -Calif. Desert, USA", "", 0.214285714285714, 0.25, 0.357142857142857, 0.178571428571429, 30, 35, 50, 25, 140);
            CropDevelopmentStage ActualString1000_64 = new CropDevelopmentStage("Sweet potato -April -Mediterranean", "", 0.133333333333333, 0.2, 0.4, 0.266666666666667, 20, 30, 60, 40, 150);
            CropDevelopmentStage ActualString1000_65 = new CropDevelopmentStage("Sweet potato -Rainy seas. -Tropical regions", "", 0.12, 0.24, 0.4, 0.24, 15, 30, 50, 30, 125);
            CropDevelopmentStage ActualString1000_66 = new CropDevelopmentStage("Sugar Beet -March -Calif., USA", "", 0.166666666666667, 0.25, 0.5, 0.0833333333333333, 30, 45, 90, 15, 180);
            CropDevelopmentStage ActualString1000_67 = new CropDevelopmentStage("Sugar Beet -June -Calif., USA", "", 0.161290322580645, 0.193548387096774, 0.580645161290323, 0.0645161290322581, 25, 30, 90, 10, 155);
            CropDevelopmentStage ActualString1000_68 = new CropDevelopmentStage("Sugar Beet -Sept -Calif. Desert, USA", "", 0.0980392156862745, 0.254901960784314, 0.392156862745098, 0.254901960784314, 25, 65, 100, 65, 255);
            CropDevelopmentStage ActualString1000_69 = new CropDevelopmentStage("Sugar Beet -April -Idaho, USA", "", 0.277777777777778, 0.222222222222222, 0.277777777777778, 0.222222222222222, 50, 40, 50, 40, 180);
            CropDevelopmentStage ActualString1000_70 = new CropDevelopmentStage("Sugar Beet -May -Mediterranean", "", 0.15625, 0.21875, 0.3125, 0.3125, 25, 35, 50, 50, 160);
            CropDevelopmentStage ActualString1000_71 = new CropDevelopmentStage("Sugar Beet -November -Mediterranean", "", 0.195652173913043, 0.326086956521739, 0.347826086956522, 0.130434782608696, 45, 75, 80, 30, 230);
            CropDevelopmentStage ActualString1000_72 = new CropDevelopmentStage("Sugar Beet -November -Arid Regions", "", 0.170731707317073, 0.292682926829268, 0.341463414634146, 0.195121951219512, 35, 60, 70, 40, 205);
            CropDevelopmentStage ActualString1000_73 = new CropDevelopmentStage("Been, Green -Feb/Mar -Calif., Mediterranean", "", 0.222222222222222, 0.333333333333333, 0.333333333333333, 0.111111111111111, 20, 30, 30, 10, 90);
            CropDevelopmentStage ActualString1000_74 = new CropDevelopmentStage("Been, Green -Aug/Sep -Calif., Egypt, Lebanon", "", 0.2, 0.333333333333333, 0.333333333333333, 0.133333333333333, 15, 25, 25, 10, 75);
            CropDevelopmentStage ActualString1000_75 = new CropDevelopmentStage("Beans, Dry and Pulses -May/June -Continental Climates", "", 0.181818181818182, 0.272727272727273, 0.363636363636364, 0.181818181818182, 20, 30, 40, 20, 110);
            CropDevelopmentStage ActualString1000_76 = new CropDevelopmentStage("Beans, Dry and Pulses -June -Pakistan, Calif.", "", 0.157894736842105, 0.263157894736842, 0.368421052631579, 0.210526315789474, 15, 25, 35, 20, 95);
            CropDevelopmentStage ActualString1000_77 = new CropDevelopmentStage("Beans, Dry and Pulses -June -Idaho, USA", "", 0.25, 0.25, 0.3, 0.2, 25, 25, 30, 20, 100);
            CropDevelopmentStage ActualString1000_78 = new CropDevelopmentStage("Fababean - Fresh -May -Europe", "", 0.166666666666667, 0.277777777777778, 0.388888888888889, 0.166666666666667, 15, 25, 35, 15, 90);
            CropDevelopmentStage ActualString1000_79 = new CropDevelopmentStage("Fababean - Fresh -Mar/Apr -Mediterranean", "", 0.2, 0.3, 0.35, 0.15, 20, 30, 35, 15, 100);
            CropDevelopmentStage ActualString1000_80 = new CropDevelopmentStage("Fababean - Fresh -Nov -Europe", "", 0.382978723404255, 0.191489361702128, 0.170212765957447, 0.25531914893617, 90, 45, 40, 60, 235);
            CropDevelopmentStage ActualString1000_81 = new CropDevelopmentStage("Fababean - Fresh -Nov -Europe", "", 0.514285714285714, 0.257142857142857, 0.228571428571429, 0.0, 90, 45, 40, 0, 175);
            CropDevelopmentStage ActualString1000_82 = new CropDevelopmentStage("Green gram, cowpeas -March -Mediterranean", "", 0.181818181818182, 0.272727272727273, 0.272727272727273, 0.181818181818182, 20, 30, 30, 20, 110);
            CropDevelopmentStage ActualString1000_83 = new CropDevelopmentStage("Groundnut -Dry -West Africa", "", 0.192307692307692, 0.269230769230769, 0.346153846153846, 0.192307692307692, 25, 35, 45, 25, 130);
            CropDevelopmentStage ActualString1000_84 = new CropDevelopmentStage("Groundnut -season -High Latitudes", "", 0.25, 0.25, 0.25, 0.25, 35, 35, 35, 35, 140);
            CropDevelopmentStage ActualString1000_85 = new CropDevelopmentStage("Groundnut -May May/June -Mediterranean", "", 0.25, 0.321428571428571, 0.25, 0.178571428571429, 35, 45, 35, 25, 140);
            CropDevelopmentStage ActualString1000_86 = new CropDevelopmentStage("Lentil -April -Europe", "", 0.133333333333333, 0.2, 0.4, 0.266666666666667, 20, 30, 60, 40, 150);
            CropDevelopmentStage ActualString1000_87 = new CropDevelopmentStage("Lentil -Oct/Nov -Arid Region", "", 0.147058823529412, 0.205882352941176, 0.411764705882353, 0.235294117647059, 25, 35, 70, 40, 170);
            CropDevelopmentStage ActualString1000_88 = new CropDevelopmentStage("Peas - Fresh -May -Europe", "", 0.166666666666667, 0.277777777777778, 0.388888888888889, 0.166666666666667, 15, 25, 35, 15, 90);
            CropDevelopmentStage ActualString1000_89 = new CropDevelopmentStage("Peas - Fresh -Mar/Apr -Mediterranean", "", 0.2, 0.3, 0.35, 0.15, 20, 30, 35, 15, 100);
            CropDevelopmentStage ActualString1000_90 = new CropDevelopmentStage("Peas - Fresh -April -Idaho, USA", "", 0.318181818181818, 0.227272727272727, 0.272727272727273, 0.181818181818182, 35, 25, 30, 20, 110);
            CropDevelopmentStage ActualString1000_91 = new CropDevelopmentStage("Soybeans -Dec -Tropics", "", 0.176470588235294, 0.176470588235294, 0.470588235294118, 0.176470588235294, 15, 15, 40, 15, 85);
            CropDevelopmentStage ActualString1000_92 = new CropDevelopmentStage("Soybeans -May -Central USA", "", 0.142857142857143, 0.228571428571429, 0.428571428571429, 0.178571428571429, 20, 32, 60, 25, 140);
            CropDevelopmentStage ActualString1000_93 = new CropDevelopmentStage("Soybeans -June -Japan", "", 0.133333333333333, 0.166666666666667, 0.5, 0.2, 20, 25, 75, 30, 150);
            CropDevelopmentStage ActualString1000_94 = new CropDevelopmentStage("Artichoke -Apr (1st\u00A0yr) -California", "", 0.111111111111111, 0.111111111111111, 0.694444444444444, 0.0833333333333333, 40, 40, 250, 30, 360);
            CropDevelopmentStage ActualString1000_95 = new CropDevelopmentStage("Artichoke -May (2nd\u00A0yr) -(cut in May)", "", 0.0615384615384615, 0.0769230769230769, 0.769230769230769, 0.0923076923076923, 20, 25, 250, 30, 325);
            CropDevelopmentStage ActualString1000_96 = new CropDevelopmentStage("Asparagus -Feb -Warm Winter", "", 0.217391304347826, 0.130434782608696, 0.434782608695652, 0.217391304347826, 50, 30, 100, 50, 230);
            CropDevelopmentStage ActualString1000_97 = new CropDevelopmentStage("Asparagus -Feb -Mediterranean", "", 0.246575342465753, 0.0821917808219178, 0.547945205479452, 0.123287671232877, 90, 30, 200, 45, 365);
            CropDevelopmentStage ActualString1000_98 = new CropDevelopmentStage("Cotton -Mar-May -Egypt; Pakistan; Calif.", "", 0.153846153846154, 0.256410256410256, 0.307692307692308, 0.282051282051282, 30, 50, 60, 55, 195);
            CropDevelopmentStage ActualString1000_99 = new CropDevelopmentStage("Cotton -Mar -Calif. Desert, USA", "", 0.2, 0.4, 0.2, 0.2, 45, 90, 45, 45, 225);
            CropDevelopmentStage ActualString1000100 = new CropDevelopmentStage("Cotton -Sept -Yemen", "", 0.153846153846154, 0.256410256410256, 0.307692307692308, 0.282051282051282, 30, 50, 60, 55, 195);
            CropDevelopmentStage ActualString1000101 = new CropDevelopmentStage("Cotton -April -Texas", "", 0.166666666666667, 0.277777777777778, 0.305555555555556, 0.25, 30, 50, 55, 45, 180);
            CropDevelopmentStage ActualString1000102 = new CropDevelopmentStage("Flax -April -Europe", "", 0.166666666666667, 0.233333333333333, 0.333333333333333, 0.266666666666667, 25, 35, 50, 40, 150);
            CropDevelopmentStage ActualString1000103 = new CropDevelopmentStage("Flax -October -Arizona", "", 0.136363636363636, 0.181818181818182, 0.454545454545455, 0.227272727272727, 30, 40, 100, 50, 220);
            CropDevelopmentStage ActualString1000104 = new CropDevelopmentStage("Castorbean -March -(Semi) Arid Climates", "", 0.138888888888889, 0.222222222222222, 0.361111111111111, 0.277777777777778, 25, 40, 65, 50, 180);
            CropDevelopmentStage ActualString1000105 = new CropDevelopmentStage("Castorbean -Nov. -Indonesia", "", 0.148148148148148, 0.296296296296296, 0.37037037037037, 0.185185185185185, 20, 40, 50, 25, 135);
            CropDevelopmentStage ActualString1000106 = new CropDevelopmentStage("Safflower -April -California, USA", "", 0.16, 0.28, 0.36, 0.2, 20, 35, 45, 25, 125);
            CropDevelopmentStage ActualString1000107 = new CropDevelopmentStage("Safflower -Mar -High Latitudes", "", 0.172413793103448, 0.241379310344828, 0.379310344827586, 0.206896551724138, 25, 35, 55, 30, 145);
            CropDevelopmentStage ActualString1000108 = new CropDevelopmentStage("Safflower -Oct/Nov -Arid Region", "", 0.184210526315789, 0.289473684210526, 0.315789473684211, 0.210526315789474, 35, 55, 60, 40, 190);
            CropDevelopmentStage ActualString1000109 = new CropDevelopmentStage("Sesame -June -China", "", 0.2, 0.3, 0.4, 0.2, 20, 30, 40, 20, 100);
            CropDevelopmentStage ActualString1000110 = new CropDevelopmentStage("Sunflower -April/May -Medit.; California", "", 0.192307692307692, 0.269230769230769, 0.346153846153846, 0.192307692307692, 25, 35, 45, 25, 130);
            CropDevelopmentStage ActualString1000111 = new CropDevelopmentStage("Rapeseed, Canola -April/May -Canada;Min", "", 0.176470588235294, 0.294117647058824, 0.352941176470588, 0.176470588235294, 15, 25, 30, 15, 85);
            // One of the two rows with a simplified name; its day numbers are fractional, and
            // TotalDays is compared against stage lengths as doubles, so fractions are not
            // rounded.
            CropDevelopmentStage ActualString1000112 = new CropDevelopmentStage("Rapeseed, Canola -April/May -Canada;Median", "Rapeseed, Canola", 0.176470588235294, 0.294117647058824, 0.352941176470588, 0.176470588235294, 16.7647058823529, 27.9411764705882, 33.5294117647059, 16.7647058823529, 95);
            CropDevelopmentStage ActualString1000113 = new CropDevelopmentStage("Rapeseed, Canola -April/May -Canada;Max", "", 0.176470588235294, 0.294117647058824, 0.352941176470588, 0.176470588235294, 19.9411764705882, 33.2352941176471, 39.8823529411765, 19.9411764705882, 113);
            CropDevelopmentStage ActualString1000114 = new CropDevelopmentStage("Barley -November -Central India", "", 0.125, 0.208333333333333, 0.416666666666667, 0.25, 15, 25, 50, 30, 120);
            CropDevelopmentStage ActualString1000115 = new CropDevelopmentStage("Barley -March/Apr -35-45 °L", "", 0.148148148148148, 0.185185185185185, 0.444444444444444, 0.222222222222222, 20, 25, 60, 30, 135);
            CropDevelopmentStage ActualString1000116 = new CropDevelopmentStage("Barley -July -East Africa", "", 0.1, 0.2, 0.433333333333333, 0.266666666666667, 15, 30, 65, 40, 150);
            CropDevelopmentStage ActualString1000117 = new CropDevelopmentStage("Barley -Apr -East Africa", "", 0.307692307692308, 0.230769230769231, 0.307692307692308, 0.153846153846154, 40, 30, 40, 20, 130);
            CropDevelopmentStage ActualString1000118 = new CropDevelopmentStage("Barley -Nov -East Africa", "", 0.2, 0.3, 0.3, 0.2, 40, 60, 60, 40, 200);
            CropDevelopmentStage ActualString1000119 = new CropDevelopmentStage("Barley -Dec -Calif. Desert, USA", "", 0.125, 0.3125, 0.375, 0.1875, 20, 50, 60, 30, 160);
            CropDevelopmentStage ActualString1000120 = new CropDevelopmentStage("Oats -November -Central India", "", 0.125, 0.208333333333333, 0.416666666666667, 0.25, 15, 25, 50, 30, 120);
            CropDevelopmentStage ActualString1000121 = new CropDevelopmentStage("Oats -March/Apr -35-45 °L", "", 0.148148148148148, 0.185185185185185, 0.444444444444444, 0.222222222222222, 20, 25, 60, 30, 135);
            CropDevelopmentStage ActualString1000122 = new CropDevelopmentStage("Oats -July -East Africa", "", 0.1, 0.2, 0.433333333333333, 0.266666666666667, 15, 30, 65, 40, 150);
            CropDevelopmentStage ActualString1000123 = new CropDevelopmentStage("Oats -Apr -East Africa", "", 0.307692307692308, 0.230769230769231, 0.307692307692308, 0.153846153846154, 40, 30, 40, 20, 130);
            CropDevelopmentStage ActualString1000124 = new CropDevelopmentStage("Oats -Nov -East Africa", "", 0.2, 0.3, 0.3, 0.2, 40, 60, 60, 40, 200);
            CropDevelopmentStage ActualString1000125 = new CropDevelopmentStage("Oats -Dec -Calif. Desert, USA", "", 0.125, 0.3125, 0.375, 0.1875, 20, 50, 60, 30, 160);
            CropDevelopmentStage ActualString1000126 = new CropDevelopmentStage("Spring Wheat -November -Central India", "", 0.125, 0.208333333333333, 0.416666666666667, 0.25, 15, 25, 50, 30, 120);
            CropDevelopmentStage ActualString1000127 = new CropDevelopmentStage("Spring Wheat -March/Apr -35-45 °L", "", 0.148148148148148, 0.185185185185185, 0.444444444444444, 0.222222222222222, 20, 25, 60, 30, 135);
            CropDevelopmentStage ActualString1000128 = new CropDevelopmentStage("Spring Wheat -July -East Africa", "", 0.1, 0.2, 0.433333333333333, 0.266666666666667, 15, 30, 65, 40, 150);
            CropDevelopmentStage ActualString1000129 = new CropDevelopmentStage("Spring Wheat -Apr -East Africa", "", 0.307692307692308, 0.230769230769231, 0.307692307692308, 0.153846153846154, 40, 30, 40, 20, 130);
            CropDevelopmentStage ActualString1000130 = new CropDevelopmentStage("Spring Wheat -Nov -East Africa", "", 0.2, 0.3, 0.3, 0.2, 40, 60, 60, 40, 200);
            CropDevelopmentStage ActualString1000131 = new CropDevelopmentStage("Spring Wheat -Dec -Calif. Desert, USA", "", 0.125, 0.3125, 0.375, 0.1875, 20, 50, 60, 30, 160);
            CropDevelopmentStage ActualString1000132 = new CropDevelopmentStage("Winter Wheat -December -Calif., USA", "", 1.12222222222222, 3.34444444444444, 0.388888888888889, 0.166666666666667, 202, 602, 70, 30, 180);
            CropDevelopmentStage ActualString1000133 = new CropDevelopmentStage("Winter Wheat -November -Mediterranean", "", 0.125, 0.583333333333333, 0.166666666666667, 0.125, 30, 140, 40, 30, 240);
            CropDevelopmentStage ActualString1000134 = new CropDevelopmentStage("Winter Wheat -October -Idaho, USA", "", 0.477611940298507, 0.223880597014925, 0.223880597014925, 0.0746268656716418, 160, 75, 75, 25, 335);
            CropDevelopmentStage ActualString1000135 = new CropDevelopmentStage("Grains (small) -April -Mediterranean", "", 0.133333333333333, 0.2, 0.4, 0.266666666666667, 20, 30, 60, 40, 150);
            CropDevelopmentStage ActualString1000136 = new CropDevelopmentStage("Grains (small) -Oct/Nov -Pakistan; Arid Reg.", "", 0.151515151515152, 0.212121212121212, 0.393939393939394, 0.242424242424242, 25, 35, 65, 40, 165);
            CropDevelopmentStage ActualString1000137 = new CropDevelopmentStage("Maize - Field (Grain) -April -East Africa (alt.)", "", 0.166666666666667, 0.277777777777778, 0.333333333333333, 0.222222222222222, 30, 50, 60, 40, 180);
            CropDevelopmentStage ActualString1000138 = new CropDevelopmentStage("Maize - Field (Grain) -Dec/Jan -Arid Climate", "", 0.178571428571429, 0.285714285714286, 0.321428571428571, 0.214285714285714, 25, 40, 45, 30, 140);
            CropDevelopmentStage ActualString1000139 = new CropDevelopmentStage("Maize - Field (Grain) -June -Nigeria (humid)", "", 0.16, 0.28, 0.32, 0.24, 20, 35, 40, 30, 125);
            CropDevelopmentStage ActualString1000140 = new CropDevelopmentStage("Maize - Field (Grain) -October -India (dry, cool)", "", 0.16, 0.28, 0.32, 0.24, 20, 35, 40, 30, 125);
            CropDevelopmentStage ActualString1000141 = new CropDevelopmentStage("Maize - Field (Grain) -April -Spain (spr, sum.); Calif.", "", 0.2, 0.266666666666667, 0.333333333333333, 0.2, 30, 40, 50, 30, 150);
            CropDevelopmentStage ActualString1000142 = new CropDevelopmentStage("Maize - Field (Grain) -April -Idaho, USA", "Maize - Field (Grain)", 0.176470588235294, 0.235294117647059, 0.294117647058824, 0.294117647058824, 30, 40, 50, 50, 170);
            CropDevelopmentStage ActualString1000143 = new CropDevelopmentStage("Maize - Sweet -March -Philippines", "", 0.25, 0.25, 0.375, 0.125, 20, 20, 30, 10, 80);
            CropDevelopmentStage ActualString1000144 = new CropDevelopmentStage("Maize - Sweet -May/June -Mediterranean", "", 0.25, 0.3125, 0.3125, 0.125, 20, 25, 25, 10, 80);
            CropDevelopmentStage ActualString1000145 = new CropDevelopmentStage("Maize - Sweet -Oct/Dec -Arid Climate", "", 0.222222222222222, 0.333333333333333, 0.444444444444444, 0.111111111111111, 20, 30, 40, 10, 90);
            CropDevelopmentStage ActualString1000146 = new CropDevelopmentStage("Maize - Sweet -April -Idaho, USA", "", 0.272727272727273, 0.272727272727273, 0.272727272727273, 0.9363636363636360, 30, 30, 30, 103, 110);
            CropDevelopmentStage ActualString1000147 = new CropDevelopmentStage("Maize - Sweet -Jan -Calif. Desert, USA", "", 0.142857142857143, 0.285714285714286, 0.5, 0.0714285714285714, 20, 40, 70, 10, 140);
            CropDevelopmentStage ActualString1000148 = new CropDevelopmentStage("Millet -June -Pakistan", "", 0.142857142857143, 0.238095238095238, 0.380952380952381, 0.238095238095238, 15, 25, 40, 25, 105);
            CropDevelopmentStage ActualString1000149 = new CropDevelopmentStage("Millet -April -Central USA", "", 0.142857142857143, 0.214285714285714, 0.392857142857143, 0.25, 20, 30, 55, 35, 140);
            CropDevelopmentStage ActualString1000150 = new CropDevelopmentStage("Sorghum - Grain -May/June -USA, Pakis., Med.", "", 0.153846153846154, 0.269230769230769, 0.307692307692308, 0.230769230769231, 20, 35, 40, 30, 130);
            CropDevelopmentStage ActualString1000151 = new CropDevelopmentStage("Sorghum - Grain -Mar/April -Arid Region", "", 0.142857142857143, 0.25, 0.321428571428571, 0.214285714285714, 20, 35, 45, 30, 140);
            CropDevelopmentStage ActualString1000152 = new CropDevelopmentStage("Sorghum - Sweet -May/June -USA, Pakis., Med.", "", 0.153846153846154, 0.269230769230769, 0.307692307692308, 0.230769230769231, 20, 35, 40, 30, 130);
            CropDevelopmentStage ActualString1000153 = new CropDevelopmentStage("Sorghum - Sweet -Mar/April -Arid Region", "", 0.142857142857143, 0.25, 0.321428571428571, 0.214285714285714, 20, 35, 45, 30, 140);
            CropDevelopmentStage ActualString1000154 = new CropDevelopmentStage("Rice -Dec; May -Tropics; Mediterranean", "", 0.2, 0.2, 0.4, 0.2, 30, 30, 60, 30, 150);
            CropDevelopmentStage ActualString1000155 = new CropDevelopmentStage("Rice -May -Tropics", "", 0.166666666666667, 0.166666666666667, 0.444444444444444, 0.222222222222222, 30, 30, 80, 40, 180);
            CropDevelopmentStage ActualString1000156 = new CropDevelopmentStage("Alfalfa Hay - Cutting Periods -Jan Apr (last - 4°C) -Calif., USA.", "", 0.166666666666667, 0.333333333333333, 0.333333333333333, 0.166666666666667, 10, 20, 20, 10, 60);
            CropDevelopmentStage ActualString1000157 = new CropDevelopmentStage("Alfalfa Hay - Cutting Periods - -Idaho, USA.", "", 0.133333333333333, 0.4, 0.333333333333333, 0.133333333333333, 10, 30, 25, 10, 75);
            CropDevelopmentStage ActualString1000158 = new CropDevelopmentStage("Alfalfa Hay - Cutting Periods -Mar -Calif., USA.", "", 0.166666666666667, 0.333333333333333, 0.333333333333333, 0.166666666666667, 5, 10, 10, 5, 30);
            CropDevelopmentStage ActualString1000159 = new CropDevelopmentStage("Alfalfa Hay - Cutting Periods -Jun -Idaho, USA.", "", 0.111111111111111, 0.444444444444444, 0.222222222222222, 0.222222222222222, 5, 20, 10, 10, 45);
            CropDevelopmentStage ActualString1000160 = new CropDevelopmentStage("Bermuda Hay - Spring Crop for Seed -March -Calif. Desert, USA", "", 0.0952380952380952, 0.238095238095238, 0.333333333333333, 0.333333333333333, 10, 25, 35, 35, 105);
            CropDevelopmentStage ActualString1000161 = new CropDevelopmentStage("Bermuda Hay - Averaged Cutting Effects ---- -Calif. Desert, USA", "", 0.0740740740740741, 0.111111111111111, 0.555555555555556, 0.259259259259259, 10, 15, 75, 35, 135);
            CropDevelopmentStage ActualString1000162 = new CropDevelopmentStage("Sudan, 1st\u00A0cutting cycle -Apr -Calif. Desert, USA", "", 0.333333333333333, 0.333333333333333, 0.2, 0.133333333333333, 25, 25, 15, 10, 75);
            CropDevelopmentStage ActualString1000163 = new CropDevelopmentStage("Sudan, other cutting cycles -June -Calif. Desert, USA", "", 0.0810810810810811, 0.405405405405405, 0.324324324324324, 0.189189189189189, 3, 15, 12, 7, 37);
            CropDevelopmentStage ActualString1000164 = new CropDevelopmentStage("Sugarcane, virgin - -Low Latitudes", "", 0.0864197530864197, 0.148148148148148, 0.469135802469136, 0.296296296296296, 35, 60, 190, 120, 405);
            CropDevelopmentStage ActualString1000165 = new CropDevelopmentStage("Sugarcane, virgin - -Tropics", "", 0.104166666666667, 0.145833333333333, 0.458333333333333, 0.291666666666667, 50, 70, 220, 140, 480);
            CropDevelopmentStage ActualString1000166 = new CropDevelopmentStage("Sugarcane, virgin - -Hawaii, USA", "", 0.104166666666667, 0.145833333333333, 0.458333333333333, 0.291666666666667, 75, 105, 330, 210, 720);
            CropDevelopmentStage ActualString1000167 = new CropDevelopmentStage("Sugarcane, ratoon - -Low Latitudes", "", 0.0892857142857143, 0.25, 0.482142857142857, 0.178571428571429, 25, 70, 135, 50, 280);
            CropDevelopmentStage ActualString1000168 = new CropDevelopmentStage("Sugarcane, ratoon - -Tropics", "", 0.09375, 0.15625, 0.5625, 0.1875, 30, 50, 180, 60, 320);
            CropDevelopmentStage ActualString1000169 = new CropDevelopmentStage("Sugarcane, ratoon - -Hawaii, USA", "", 0.0833333333333333, 0.25, 0.5, 0.166666666666667, 35, 105, 210, 70, 420);
            CropDevelopmentStage ActualString1000170 = new CropDevelopmentStage("Banana, 1st\u00A0yr -Mar -Mediterranean", "", 0.307692307692308, 0.230769230769231, 0.307692307692308, 0.153846153846154, 120, 90, 120, 60, 390);
            CropDevelopmentStage ActualString1000171 = new CropDevelopmentStage("Banana, 2nd\u00A0yr -Feb -Mediterranean", "", 0.328767123287671, 0.164383561643836, 0.493150684931507, 0.0136986301369863, 120, 60, 180, 5, 365);
            CropDevelopmentStage ActualString1000172 = new CropDevelopmentStage("Pineapple - -Hawaii, USA", "", 0.0759493670886076, 0.151898734177215, 0.759493670886076, 0.0126582278481013, 60, 120, 600, 10, 790);
            CropDevelopmentStage ActualString1000173 = new CropDevelopmentStage("Grapes - Wine -April -Low Latitudes", "", 0.0833333333333333, 0.166666666666667, 0.5, 0.25, 20, 40, 120, 60, 240);
            CropDevelopmentStage ActualString1000174 = new CropDevelopmentStage("Grapes - Wine -Mar -Calif., USA", "", 0.0975609756097561, 0.24390243902439, 0.365853658536585, 0.292682926829268, 20, 50, 75, 60, 205);
            CropDevelopmentStage ActualString1000175 = new CropDevelopmentStage("Grapes - Wine -May -High Latitudes", "", 0.111111111111111, 0.277777777777778, 0.5, 0.111111111111111, 20, 50, 90, 20, 180);
            CropDevelopmentStage ActualString1000176 = new CropDevelopmentStage("Grapes - Wine -April -Mid Latitudes (wine)", "", 0.142857142857143, 0.285714285714286, 0.19047619047619, 0.380952380952381, 30, 60, 40, 80, 210);
            CropDevelopmentStage ActualString1000177 = new CropDevelopmentStage("Hops -April -Idaho, USA", "", 0.161290322580645, 0.258064516129032, 0.516129032258065, 0.0645161290322581, 25, 40, 80, 10, 155);
            CropDevelopmentStage ActualString1000178 = new CropDevelopmentStage("Citrus -Jan -Mediterranean", "", 0.164383561643836, 0.246575342465753, 0.328767123287671, 0.26027397260274, 60, 90, 120, 95, 365);
            CropDevelopmentStage ActualString1000179 = new CropDevelopmentStage("Deciduous Orchard -March -High Latitudes", "", 0.0952380952380952, 0.333333333333333, 0.428571428571429, 0.142857142857143, 20, 70, 90, 30, 210);
            CropDevelopmentStage ActualString1000180 = new CropDevelopmentStage("Deciduous Orchard -March -Low Latitudes", "", 0.0740740740740741, 0.259259259259259, 0.444444444444444, 0.222222222222222, 20, 70, 120, 60, 270);
            CropDevelopmentStage ActualString1000181 = new CropDevelopmentStage("Deciduous Orchard -March -Calif., USA", "", 0.125, 0.208333333333333, 0.541666666666667, 0.125, 30, 50, 130, 30, 240);
            CropDevelopmentStage ActualString1000182 = new CropDevelopmentStage("Olives -March -Mediterranean", "", 0.011090573012939, 0.033271719038817, 0.022181146025878, 0.033271719038817, 30, 90, 60, 90, 2705);
            CropDevelopmentStage ActualString1000183 = new CropDevelopmentStage("Pistachios -Feb -Mediterranean", "", 0.133333333333333, 0.4, 0.2, 0.266666666666667, 20, 60, 30, 40, 150);
            CropDevelopmentStage ActualString1000184 = new CropDevelopmentStage("Walnuts -April -Utah, USA", "", 0.105263157894737, 0.0526315789473684, 0.684210526315789, 0.157894736842105, 20, 10, 130, 30, 190);
            CropDevelopmentStage ActualString1000185 = new CropDevelopmentStage("Wetlands (Cattails, Bulrush) -May -Utah, USA; killing frost", "", 0.0714285714285714, 0.214285714285714, 0.571428571428571, 0.142857142857143, 10, 30, 80, 20, 140);
            CropDevelopmentStage ActualString1000186 = new CropDevelopmentStage("Wetlands (Cattails, Bulrush) -November -Florida, USA", "", 0.493150684931507, 0.164383561643836, 0.246575342465753, 0.0958904109589041, 180, 60, 90, 35, 365);
            CropDevelopmentStage ActualString1000187 = new CropDevelopmentStage("Wetlands (short veg.) -November -frost-free climate", "", 0.493150684931507, 0.164383561643836, 0.246575342465753, 0.0958904109589041, 180, 60, 90, 35, 365);

            listOfCropDevelopmentStages.Add(ActualString1000_0);
            listOfCropDevelopmentStages.Add(ActualString1000_1);
            listOfCropDevelopmentStages.Add(ActualString1000_2);
            listOfCropDevelopmentStages.Add(ActualString1000_3);
            listOfCropDevelopmentStages.Add(ActualString1000_4);
            listOfCropDevelopmentStages.Add(ActualString1000_5);
            listOfCropDevelopmentStages.Add(ActualString1000_6);
            listOfCropDevelopmentStages.Add(ActualString1000_7);
            listOfCropDevelopmentStages.Add(ActualString1000_8);
            listOfCropDevelopmentStages.Add(ActualString1000_9);
            listOfCropDevelopmentStages.Add(ActualString1000_10);
            listOfCropDevelopmentStages.Add(ActualString1000_11);
            listOfCropDevelopmentStages.Add(ActualString1000_12);
            listOfCropDevelopmentStages.Add(ActualString1000_13);
            listOfCropDevelopmentStages.Add(ActualString1000_14);
            listOfCropDevelopmentStages.Add(ActualString1000_15);
            listOfCropDevelopmentStages.Add(ActualString1000_16);
            listOfCropDevelopmentStages.Add(ActualString1000_17);
            listOfCropDevelopmentStages.Add(ActualString1000_18);
            listOfCropDevelopmentStages.Add(ActualString1000_19);
            listOfCropDevelopmentStages.Add(ActualString1000_20);
            listOfCropDevelopmentStages.Add(ActualString1000_21);
            listOfCropDevelopmentStages.Add(ActualString1000_22);
            listOfCropDevelopmentStages.Add(ActualString1000_23);
            listOfCropDevelopmentStages.Add(ActualString1000_24);
            listOfCropDevelopmentStages.Add(ActualString1000_25);
            listOfCropDevelopmentStages.Add(ActualString1000_26);
            listOfCropDevelopmentStages.Add(ActualString1000_27);
            listOfCropDevelopmentStages.Add(ActualString1000_28);
            listOfCropDevelopmentStages.Add(ActualString1000_29);
            listOfCropDevelopmentStages.Add(ActualString1000_30);
            listOfCropDevelopmentStages.Add(ActualString1000_31);
            listOfCropDevelopmentStages.Add(ActualString1000_32);
            listOfCropDevelopmentStages.Add(ActualString1000_33);
            listOfCropDevelopmentStages.Add(ActualString1000_34);
            listOfCropDevelopmentStages.Add(ActualString1000_35);
            listOfCropDevelopmentStages.Add(ActualString1000_36);
            listOfCropDevelopmentStages.Add(ActualString1000_37);
            listOfCropDevelopmentStages.Add(ActualString1000_38);
            listOfCropDevelopmentStages.Add(ActualString1000_39);
            listOfCropDevelopmentStages.Add(ActualString1000_40);
            listOfCropDevelopmentStages.Add(ActualString1000_41);
            listOfCropDevelopmentStages.Add(ActualString1000_42);
            listOfCropDevelopmentStages.Add(ActualString1000_43);
            listOfCropDevelopmentStages.Add(ActualString1000_44);
            listOfCropDevelopmentStages.Add(ActualString1000_45);
            listOfCropDevelopmentStages.Add(ActualString1000_46);
            listOfCropDevelopmentStages.Add(ActualString1000_47);
            listOfCropDevelopmentStages.Add(ActualString1000_48);
            listOfCropDevelopmentStages.Add(ActualString1000_49);
            listOfCropDevelopmentStages.Add(ActualString1000_50);
            listOfCropDevelopmentStages.Add(ActualString1000_51);
            listOfCropDevelopmentStages.Add(ActualString1000_52);
            listOfCropDevelopmentStages.Add(ActualString1000_53);
            listOfCropDevelopmentStages.Add(ActualString1000_54);
            listOfCropDevelopmentStages.Add(ActualString1000_55);
            listOfCropDevelopmentStages.Add(ActualString1000_56);
            listOfCropDevelopmentStages.Add(ActualString1000_57);
            listOfCropDevelopmentStages.Add(ActualString1000_58);
            listOfCropDevelopmentStages.Add(ActualString1000_59);
            listOfCropDevelopmentStages.Add(ActualString1000_60);
            listOfCropDevelopmentStages.Add(ActualString1000_61);
            listOfCropDevelopmentStages.Add(ActualString1000_62);
            listOfCropDevelopmentStages.Add(ActualString1000_63);
            listOfCropDevelopmentStages.Add(ActualString1000_64);
            listOfCropDevelopmentStages.Add(ActualString1000_65);
            listOfCropDevelopmentStages.Add(ActualString1000_66);
            listOfCropDevelopmentStages.Add(ActualString1000_67);
            listOfCropDevelopmentStages.Add(ActualString1000_68);
            listOfCropDevelopmentStages.Add(ActualString1000_69);
            listOfCropDevelopmentStages.Add(ActualString1000_70);
            listOfCropDevelopmentStages.Add(ActualString1000_71);
            listOfCropDevelopmentStages.Add(ActualString1000_72);
            listOfCropDevelopmentStages.Add(ActualString1000_73);
            listOfCropDevelopmentStages.Add(ActualString1000_74);
            listOfCropDevelopmentStages.Add(ActualString1000_75);
            listOfCropDevelopmentStages.Add(ActualString1000_76);
            listOfCropDevelopmentStages.Add(ActualString1000_77);
            listOfCropDevelopmentStages.Add(ActualString1000_78);
            listOfCropDevelopmentStages.Add(ActualString1000_79);
            listOfCropDevelopmentStages.Add(ActualString1000_80);
            listOfCropDevelopmentStages.Add(ActualString1000_81);
            listOfCropDevelopmentStages.Add(ActualString1000_82);
            listOfCropDevelopmentStages.Add(ActualString1000_83);
            listOfCropDevelopmentStages.Add(ActualString1000_84);
            listOfCropDevelopmentStages.Add(ActualString1000_85);
            listOfCropDevelopmentStages.Add(ActualString1000_86);
            listOfCropDevelopmentStages.Add(ActualString1000_87);
            listOfCropDevelopmentStages.Add(ActualString1000_88);
            listOfCropDevelopmentStages.Add(ActualString1000_89);
            listOfCropDevelopmentStages.Add(ActualString1000_90);
            listOfCropDevelopmentStages.Add(ActualString1000_91);
            listOfCropDevelopmentStages.Add(ActualString1000_92);
            listOfCropDevelopmentStages.Add(ActualString1000_93);
            listOfCropDevelopmentStages.Add(ActualString1000_94);
            listOfCropDevelopmentStages.Add(ActualString1000_95);
            listOfCropDevelopmentStages.Add(ActualString1000_96);
            listOfCropDevelopmentStages.Add(ActualString1000_97);
            listOfCropDevelopmentStages.Add(ActualString1000_98);
            listOfCropDevelopmentStages.Add(ActualString1000_99);
            listOfCropDevelopmentStages.Add(ActualString1000100);
            listOfCropDevelopmentStages.Add(ActualString1000101);
            listOfCropDevelopmentStages.Add(ActualString1000102);
            listOfCropDevelopmentStages.Add(ActualString1000103);
            listOfCropDevelopmentStages.Add(ActualString1000104);
            listOfCropDevelopmentStages.Add(ActualString1000105);
            listOfCropDevelopmentStages.Add(ActualString1000106);
            listOfCropDevelopmentStages.Add(ActualString1000107);
            listOfCropDevelopmentStages.Add(ActualString1000108);
            listOfCropDevelopmentStages.Add(ActualString1000109);
            listOfCropDevelopmentStages.Add(ActualString1000110);
            listOfCropDevelopmentStages.Add(ActualString1000111);
            listOfCropDevelopmentStages.Add(ActualString1000112);
            listOfCropDevelopmentStages.Add(ActualString1000113);
            listOfCropDevelopmentStages.Add(ActualString1000114);
            listOfCropDevelopmentStages.Add(ActualString1000115);
            listOfCropDevelopmentStages.Add(ActualString1000116);
            listOfCropDevelopmentStages.Add(ActualString1000117);
            listOfCropDevelopmentStages.Add(ActualString1000118);
            listOfCropDevelopmentStages.Add(ActualString1000119);
            listOfCropDevelopmentStages.Add(ActualString1000120);
            listOfCropDevelopmentStages.Add(ActualString1000121);
            listOfCropDevelopmentStages.Add(ActualString1000122);
            listOfCropDevelopmentStages.Add(ActualString1000123);
            listOfCropDevelopmentStages.Add(ActualString1000124);
            listOfCropDevelopmentStages.Add(ActualString1000125);
            listOfCropDevelopmentStages.Add(ActualString1000126);
            listOfCropDevelopmentStages.Add(ActualString1000127);
            listOfCropDevelopmentStages.Add(ActualString1000128);
            listOfCropDevelopmentStages.Add(ActualString1000129);
            listOfCropDevelopmentStages.Add(ActualString1000130);
            listOfCropDevelopmentStages.Add(ActualString1000131);
            listOfCropDevelopmentStages.Add(ActualString1000132);
            listOfCropDevelopmentStages.Add(ActualString1000133);
            listOfCropDevelopmentStages.Add(ActualString1000134);
            listOfCropDevelopmentStages.Add(ActualString1000135);
            listOfCropDevelopmentStages.Add(ActualString1000136);
            listOfCropDevelopmentStages.Add(ActualString1000137);
            listOfCropDevelopmentStages.Add(ActualString1000138);
            listOfCropDevelopmentStages.Add(ActualString1000139);
            listOfCropDevelopmentStages.Add(ActualString1000140);
            listOfCropDevelopmentStages.Add(ActualString1000141);
            listOfCropDevelopmentStages.Add(ActualString1000142);
            listOfCropDevelopmentStages.Add(ActualString1000143);
            listOfCropDevelopmentStages.Add(ActualString1000144);
            listOfCropDevelopmentStages.Add(ActualString1000145);
            listOfCropDevelopmentStages.Add(ActualString1000146);
            listOfCropDevelopmentStages.Add(ActualString1000147);
            listOfCropDevelopmentStages.Add(ActualString1000148);
            listOfCropDevelopmentStages.Add(ActualString1000149);
            listOfCropDevelopmentStages.Add(ActualString1000150);
            listOfCropDevelopmentStages.Add(ActualString1000151);
            listOfCropDevelopmentStages.Add(ActualString1000152);
            listOfCropDevelopmentStages.Add(ActualString1000153);
            listOfCropDevelopmentStages.Add(ActualString1000154);
            listOfCropDevelopmentStages.Add(ActualString1000155);
            listOfCropDevelopmentStages.Add(ActualString1000156);
            listOfCropDevelopmentStages.Add(ActualString1000157);
            listOfCropDevelopmentStages.Add(ActualString1000158);
            listOfCropDevelopmentStages.Add(ActualString1000159);
            listOfCropDevelopmentStages.Add(ActualString1000160);
            listOfCropDevelopmentStages.Add(ActualString1000161);
            listOfCropDevelopmentStages.Add(ActualString1000162);
            listOfCropDevelopmentStages.Add(ActualString1000163);
            listOfCropDevelopmentStages.Add(ActualString1000164);
            listOfCropDevelopmentStages.Add(ActualString1000165);
            listOfCropDevelopmentStages.Add(ActualString1000166);
            listOfCropDevelopmentStages.Add(ActualString1000167);
            listOfCropDevelopmentStages.Add(ActualString1000168);
            listOfCropDevelopmentStages.Add(ActualString1000169);
            listOfCropDevelopmentStages.Add(ActualString1000170);
            listOfCropDevelopmentStages.Add(ActualString1000171);
            listOfCropDevelopmentStages.Add(ActualString1000172);
            listOfCropDevelopmentStages.Add(ActualString1000173);
            listOfCropDevelopmentStages.Add(ActualString1000174);
            listOfCropDevelopmentStages.Add(ActualString1000175);
            listOfCropDevelopmentStages.Add(ActualString1000176);
            listOfCropDevelopmentStages.Add(ActualString1000177);
            listOfCropDevelopmentStages.Add(ActualString1000178);
            listOfCropDevelopmentStages.Add(ActualString1000179);
            listOfCropDevelopmentStages.Add(ActualString1000180);
            listOfCropDevelopmentStages.Add(ActualString1000181);
            listOfCropDevelopmentStages.Add(ActualString1000182);
            listOfCropDevelopmentStages.Add(ActualString1000183);
            listOfCropDevelopmentStages.Add(ActualString1000184);
            listOfCropDevelopmentStages.Add(ActualString1000185);
            listOfCropDevelopmentStages.Add(ActualString1000186);
            listOfCropDevelopmentStages.Add(ActualString1000187);
        }

        public void buildListOfCropTypes()
        {
            if (listOfCropTypes.Count > 0)
            {
                return;
            }

            // ChooseCropType matches the first argument exactly. The name must also appear,
            // ignoring case, in the depletion-factor table, which crop types such as Cantaloupe,
            // Beets and Turnip do not.
            CropType ActualString1000_0 = new CropType("Broccoli", 0.15, 0.95, 0.85, 0.045, 0.285, 0.285, 0.3, 0.4, 0.6, 0.45, 2.8, 9.2, "MS", 0.95, 2.7);
            CropType ActualString1000_1 = new CropType("Brussel Sprouts", 0.15, 0.95, 0.85, 0.045, 0.285, 0.285, 0.4, 0.4, 0.6, 0.45, 1.8, 9.7, "MS", 0.95, 1.7);
            CropType ActualString1000_2 = new CropType("Cabbage", 0.15, 0.95, 0.85, 0.045, 0.285, 0.285, 0.4, 0.5, 0.8, 0.45, 1.0, 9.8, "MS", 0.95, 0.9);
            CropType ActualString1000_3 = new CropType("Carrots", 0.15, 0.95, 0.85, 0.045, 0.285, 0.285, 0.3, 0.5, 1.0, 0.35, 1.0, 14.0, "S", 0.95, 0.9);
            CropType ActualString1000_4 = new CropType("Cauliflower", 0.15, 0.95, 0.85, 0.045, 0.285, 0.285, 0.4, 0.4, 0.7, 0.45, 1.8, 6.2, "MS", 0.95, 1.7);
            CropType ActualString1000_5 = new CropType("Celery", 0.15, 0.95, 0.90, 0.045, 0.285, 0.285, 0.6, 0.3, 0.5, 0.2, 1.8, 6.2, "MS", 0.95, 1.7);
            CropType ActualString1000_6 = new CropType("Garlic", 0.15, 0.90, 0.6, 0.045, 0.27, 0.27, 0.3, 0.3, 0.5, 0.3, 1.2, 16, "0", 0, 1.1);
            CropType ActualString1000_7 = new CropType("Lettuce", 0.15, 0.90, 0.9, 0.045, 0.27, 0.27, 0.3, 0.3, 0.5, 0.3, 1.3, 12, "MS", 0.95, 1.2);
            CropType ActualString1000_8 = new CropType("Onions - Dry", 0.15, 0.95, 0.65, 0.045, 0.285, 0.285, 0.4, 0.3, 0.6, 0.3, 1.2, 16, "S", 0.95, 1.1);
            CropType ActualString1000_9 = new CropType("Onions - Green", 0.15, 0.90, 0.90, 0.045, 0.27, 0.27, 0.3, 0.3, 0.6, 0.3, 1.2, 16, "S", 0.95, 1.1);
            CropType ActualString1000_10 = new CropType("Onions - Seed", 0.15, 1.05, 0.70, 0.045, 0.315, 0.315, 0.5, 0.3, 0.6, 0.35, 1.2, 16, "S", 0.95, 1.1);
            CropType ActualString1000_11 = new CropType("Spinach", 0.15, 0.90, 0.85, 0.045, 0.27, 0.27, 0.3, 0.3, 0.5, 0.2, 2.0, 7.7, "MS", 0.95, 1.9);
            CropType ActualString1000_12 = new CropType("Radishes", 0.15, 0.85, 0.75, 0.045, 0.255, 0.255, 0.3, 0.3, 0.5, 0.3, 1.2, 7.6, "MS", 0.95, 1.1);
            CropType ActualString1000_13 = new CropType("Eggplant", 0.15, 1.00, 0.8, 0.045, 0.3, 0.3, 0.8, 0.7, 1.2, 0.45, 1.5, 12, "MS", 1.05, 1.4);
            CropType ActualString1000_14 = new CropType("Sweet Peppers", 0.15, 1.00, 0.8, 0.045, 0.3, 0.3, 0.7, 0.5, 1.0, 0.3, 1.5, 12, "MS", 1.05, 1.4);
            CropType ActualString1000_15 = new CropType("Tomato", 0.15, 1.10, 0.8, 0.045, 0.33, 0.33, 0.6, 0.7, 1.5, 0.4, 0.9, 9, "MS", 1.05, 0.8);
            CropType ActualString1000_16 = new CropType("Cantaloupe", 0.15, 0.75, 0.50, 0.045, 0.225, 0.225, 0.3, 0.8, 1.5, 0.4, 3.2, 16, "MS", 1.1, 3.1);
            // Cucumber appears twice; a lookup by name always returns this first row, so the
            // second one is never selected.
            CropType ActualString1000_17 = new CropType("Cucumber", 0.15, 0.95, 0.70, 0.045, 0.285, 0.285, 0.3, 0.9, 1.5, 0.45, 1.1, 7, "MS", 1.1, 1.0);
            CropType ActualString1000_18 = new CropType("Cucumber", 0.15, 0.95, 0.80, 0.045, 0.285, 0.285, 0.3, 0.9, 1.6, 0.46, 1.1, 7, "MS", 2.1, 1.0);
            CropType ActualString1000_19 = new CropType("Pumpkin, Winter Squash", 0.15, 0.95, 0.70, 0.045, 0.285, 0.285, 0.4, 1.0, 1.5, 0.35, 1.2, 13, "MS", 1.1, 1.1);
            CropType ActualString1000_20 = new CropType("Squash, Zucchini", 0.15, 0.90, 0.7, 0.045, 0.27, 0.27, 0.3, 0.6, 1.0, 0.5, 4.7, 10, "MT", 1.1, 4.6);
            CropType ActualString1000_21 = new CropType("Sweet Melons", 0.15, 1.00, 0.7, 0.045, 0.3, 0.3, 0.4, 0.8, 1.5, 0.4, 1.1, 7, "MS", 1.1, 1.0);
            CropType ActualString1000_22 = new CropType("Watermelon", 0.15, 0.95, 0.7, 0.045, 0.285, 0.285, 0.4, 0.8, 1.5, 0.4, 1.1, 7, "MS", 1.1, 1.0);
            CropType ActualString1000_23 = new CropType("Beets", 0.15, 0.95, 0.85, 0.045, 0.285, 0.285, 0.4, 0.6, 1.0, 0.5, 4, 9, "MT", 1.1, 3.9);
            CropType ActualString1000_24 = new CropType("Cassava - Year 1", 0.15, 0.7, 0.2, 0.045, 0.21, 0.21, 1.0, 0.5, 0.8, 0.35, 7.0, 5.9, "T", 1.1, 6.9);
            CropType ActualString1000_25 = new CropType("Cassava - Year 2", 0.15, 1.00, 0.45, 0.045, 0.3, 0.3, 1.5, 0.7, 1.0, 0.4, 7.0, 5.9, "T", 2.1, 6.9);
            CropType ActualString1000_26 = new CropType("Parsnip", 0.15, 0.95, 0.85, 0.045, 0.285, 0.285, 0.4, 0.5, 1.0, 0.4, 1.5, 10, "S", 1.1, 1.4);
            CropType ActualString1000_27 = new CropType("Potato", 0.15, 1.10, 0.65, 0.045, 0.33, 0.33, 0.6, 0.4, 0.6, 0.35, 1.7, 12, "MS", 1.1, 1.6);
            CropType ActualString1000_28 = new CropType("Sweet Potato", 0.15, 1.10, 0.55, 0.045, 0.33, 0.33, 0.4, 1.0, 1.5, 0.65, 1.5, 10, "MS", 1.1, 1.4);
            CropType ActualString1000_29 = new CropType("Turnip", 0.15, 1.00, 0.85, 0.045, 0.30, 0.30, 0.6, 0.5, 1.0, 0.5, 0.9, 9, "MS", 1.1, 0.8);
            CropType ActualString1000_30 = new CropType("Sugar Beet", 0.15, 1.15, 0.50, 0.045, 0.345, 0.345, 0.5, 0.7, 1.2, 0.553, 7.0, 5.9, "T", 1.1, 6.9);
            CropType ActualString1000_31 = new CropType("Been, Green", 0.15, 1.00, 0.8, 0.045, 0.3, 0.3, 0.4, 0.5, 0.7, 0.45, 1.0, 19, "S", 1.15, 0.9);
            CropType ActualString1000_32 = new CropType("Beans, Dry and Pulses", 0.15, 1.10, 0.25, 0.045, 0.33, 0.33, 0.4, 0.6, 0.9, 0.45, 1.0, 19, "S", 1.15, 0.9);
            CropType ActualString1000_33 = new CropType("Chick Pea", 0.15, 0.95, 0.25, 0.045, 0.285, 0.285, 0.4, 0.6, 1.0, 0.5, 1.0, 19, "S", 2.15, 0.9);
            CropType ActualString1000_34 = new CropType("Fababean - Fresh", 0.15, 1.10, 1.05, 0.045, 0.33, 0.33, 0.8, 0.5, 0.7, 0.45, 1.5, 9.6, "MS", 1.15, 1.4);
            CropType ActualString1000_35 = new CropType("Fababean - Dry/Seed", 0.15, 1.10, 0.2, 0.045, 0.33, 0.33, 0.8, 0.5, 0.7, 0.45, 1.5, 9.6, "MS", 2.15, 1.4);
            CropType ActualString1000_36 = new CropType("Grabanzo", 0.15, 1.05, 0.25, 0.045, 0.315, 0.315, 0.8, 0.6, 1.0, 0.45, 1.5, 9.6, "MS", 3.15, 1.4);
            CropType ActualString1000_37 = new CropType("Green Gram and Cowpeas", 0.15, 1.00, 0.55, 0.045, 0.3, 0.3, 0.4, 0.6, 1.0, 0.45, 4.9, 12, "MT", 1.15, 4.8);
            CropType ActualString1000_38 = new CropType("Groundnut (Peanut)", 0.15, 1.10, 0.50, 0.045, 0.33, 0.33, 0.4, 0.5, 1.0, 0.50, 3.2, 29, "MS", 1.15, 3.1);
            CropType ActualString1000_39 = new CropType("Lentil", 0.15, 1.05, 0.20, 0.045, 0.315, 0.315, 0.5, 0.6, 0.8, 0.5, 3.2, 29, "MS", 2.15, 3.1);
            CropType ActualString1000_40 = new CropType("Peas - Fresh", 0.15, 1.10, 1.05, 0.045, 0.33, 0.33, 0.5, 0.6, 1.0, 0.35, 1.5, 14, "S", 1.15, 1.4);
            CropType ActualString1000_41 = new CropType("Peas - Dry/Seed", 0.15, 1.10, 0.20, 0.045, 0.33, 0.33, 0.5, 0.6, 1.0, 0.40, 1.5, 14, "S", 2.15, 1.4);
            CropType ActualString1000_42 = new CropType("Soybeans", 0.15, 1.10, 0.3, 0.045, 0.33, 0.33, 0.8, 0.6, 1.30, 0.50, 5.0, 20, "MT", 0.85, 4.9);
            CropType ActualString1000_43 = new CropType("Artichokes", 0.15, 0.95, 0.9, 0.045, 0.285, 0.285, 0.7, 0.6, 0.9, 0.45, 4.1, 2, "MT", 1.1, 4.0);
            CropType ActualString1000_44 = new CropType("Asparagus", 0.15, 0.90, 0.20, 0.045, 0.270, 0.270, 0.6, 1.2, 1.8, 0.45, 4.1, 2, "T", 1.1, 4.0);
            CropType ActualString1000_45 = new CropType("Mint", 0.4, 1.10, 1.05, 0.12, 0.33, 0.33, 0.6, 0.4, 0.8, 0.4, 1.0, 11, "-", 1.1, 0.9);
            CropType ActualString1000_46 = new CropType("Strawberries", 0.3, 0.8, 0.70, 0.09, 0.24, 0.24, 0.2, 0.2, 0.3, 0.2, 1.0, 11, "S", 1.1, 0.9);
            CropType ActualString1000_47 = new CropType("Cotton", 0.15, 1.15, 0.50, 0.045, 0.345, 0.345, 1.4, 1.0, 1.7, 0.65, 7.7, 5.2, "T", 0.85, 7.6);
            CropType ActualString1000_48 = new CropType("Flax", 0.15, 1.05, 0.20, 0.045, 0.315, 0.315, 1.2, 1.0, 1.5, 0.5, 1.7, 12, "MS", 0.85, 1.6);
            CropType ActualString1000_49 = new CropType("Sisal", 0.15, 0.7, 0.70, 0.045, 0.21, 0.21, 1.5, 0.5, 1.0, 0.8, 1.7, 12, "MS", 1.85, 1.6);
            // No depletion row carries this exact name, because the depletion table's Castorbean
            // entry has extra text after a non-breaking space, so choosing this crop throws in
            // ChooseDepletionFactor.
            CropType ActualString1000_50 = new CropType("Castorbean", 0.15, 1.1, 0.45, 0.045, 0.33, 0.33, 0.33, 1.0, 2.0, 0.5, 1.7, 12, "MS", 0.8, 1.6);
            CropType ActualString1000_51 = new CropType("Rapeseed, Canola", 0.15, 1.10, 0.25, 0.045, 0.33, 0.60, 1.0, 1.0, 1.5, 0.60, 8.0, 5.0, "T", 1.25, 7.9);
            CropType ActualString1000_52 = new CropType("Safflower", 0.15, 1.10, 0.20, 0.045, 0.33, 0.33, 0.8, 1.0, 2.0, 0.60, 8.0, 5.0, "T", 1.25, 7.9);
            CropType ActualString1000_53 = new CropType("Sesame", 0.15, 1.05, 0.20, 0.045, 0.315, 0.315, 1.0, 1.0, 1.5, 0.6, 1.7, 12, "MS", 0.8, 1.6);
            CropType ActualString1000_54 = new CropType("Sunflower", 0.15, 1.10, 0.25, 0.045, 0.33, 0.33, 2.0, 0.8, 1.5, 0.45, 1.7, 12, "MS", 0.95, 1.6);
            CropType ActualString1000_55 = new CropType("Barley", 0.15, 1.10, 0.15, 0.045, 0.33, 0.33, 1.0, 1.0, 1.5, 0.55, 8.0, 5.0, "T", 1.25, 7.9);
            CropType ActualString1000_56 = new CropType("Oats", 0.15, 1.10, 0.15, 0.045, 0.33, 0.33, 1.0, 1.0, 1.5, 0.55, 1.7, 12, "MS", 0.25, 1.6);
            CropType ActualString1000_57 = new CropType("Spring Wheat", 0.15, 1.10, 0.3, 0.045, 0.33, 0.33, 1.0, 1.0, 1.5, 0.55, 6.0, 7.1, "MT", 0.9, 5.9);
            CropType ActualString1000_58 = new CropType("Winter Wheat", 0.15, 1.10, 0.3, 0.045, 0.33, 0.33, 0.33, 1.5, 1.8, 0.55, 6.0, 7.1, "MT", 1.9, 5.9);
            CropType ActualString1000_59 = new CropType("Maize - Field (Grain)", 0.15, 1.15, 0.50, 0.045, 0.345, 0.345, 2.0, 1.0, 1.7, 0.55, 1.7, 12, "MS", 1.25, 1.6);
            CropType ActualString1000_60 = new CropType("Maize - Sweet", 0.15, 1.10, 1.0, 0.045, 0.33, 0.33, 1.5, 0.8, 1.20, 0.50, 1.7, 12, "MS", 1.25, 1.6);
            CropType ActualString1000_61 = new CropType("Millet", 0.15, 0.95, 0.20, 0.045, 0.285, 0.285, 1.5, 1.0, 2.0, 0.55, 1.7, 12, "MS", 2.25, 1.6);
            CropType ActualString1000_62 = new CropType("Sorghum - Grain", 0.15, 1.05, 0.35, 0.045, 0.315, 0.315, 1.1, 1.0, 2.0, 0.55, 6.8, 16, "MT", 0.9, 6.7);
            CropType ActualString1000_63 = new CropType("Sorghum - Sweet", 0.15, 1.15, 1.0, 0.045, 0.345, 0.345, 1.2, 1.0, 2.0, 0.50, 6.8, 16, "MT", 1.9, 6.7);
            CropType ActualString1000_64 = new CropType("Rice", 1.00, 1.15, 0.70, 0.3, 0.345, 0.345, 1.0, 0.5, 1.0, 0.204, 3.0, 12, "S", 0.9, 2.9);
            CropType ActualString1000_65 = new CropType("Alfalfa Hay - Cutting Periods", 0.3, 1.15, 1.10, 0.09, 0.345, 0.345, 0.7, 1.0, 2.0, 0.55, 2.0, 7.3, "MS", 1.1, 1.9);
            CropType ActualString1000_66 = new CropType("Alfalfa Hay - For Seed", 0.3, 0.45, 0.45, 0.09, 0.135, 0.135, 0.7, 1.0, 3.0, 0.6, 2.0, 7.3, "MS", 2.1, 1.9);
            CropType ActualString1000_67 = new CropType("Bermuda Hay - Averaged Cutting Effects", 0.5, 0.95, 0.8, 0.15, 0.285, 0.285, 0.35, 1.0, 1.5, 0.55, 6.9, 6.4, "T", 1.1, 6.8);
            CropType ActualString1000_68 = new CropType("Bermuda Hay - Spring Crop for Seed", 0.15, 0.85, 0.6, 0.045, 0.255, 0.255, 0.4, 1.0, 1.5, 0.6, 6.9, 6.4, "T", 2.1, 6.8);
            CropType ActualString1000_69 = new CropType("Clover Hay (Berseem)", 0.3, 1.10, 1.05, 0.09, 0.33, 0.33, 0.33, 0.6, 0.9, 0.5, 1.5, 5.7, "MS", 1.1, 1.4);
            CropType ActualString1000_70 = new CropType("Rye Grass Hay", 0.85, 1.00, 0.95, 0.255, 0.30, 0.30, 0.33, 0.6, 1.0, 0.6, 5.6, 7.6, "MT", 1.1, 5.5);
            CropType ActualString1000_71 = new CropType("Sudan Grass Hay", 0.3, 1.10, 1.05, 0.09, 0.33, 0.33, 1.2, 1.0, 1.5, 0.55, 2.8, 4.3, "MT", 1.1, 2.7);
            CropType ActualString1000_72 = new CropType("Grazing Pasture - Rotated Grazing", 0.3, 1.00, 0.8, 0.09, 0.30, 0.30, 0.3, 0.5, 1.5, 0.6, 3.9, 5.3, "MT", -0.9, 3.8);
            CropType ActualString1000_73 = new CropType("Grazing Pasture - Extensive Grazing", 0.3, 0.70, 0.7, 0.09, 0.21, 0.21, 0.1, 0.5, 1.5, 0.6, 3.9, 5.3, "MT", 1.1, 3.8);
            CropType ActualString1000_74 = new CropType("Turf Grass - Cool Season", 0.85, 0.9, 0.9, 0.255, 0.27, 0.27, 0.1, 0.5, 1.0, 0.4, 3.9, 5.3, "MT", 1.1, 3.8);
            CropType ActualString1000_75 = new CropType("Turf Grass - Warm Season", 0.75, 0.8, 0.8, 0.225, 0.24, 0.24, 0.1, 0.5, 1.0, 0.5, 3.9, 5.3, "MT", 2.1, 3.8);
            CropType ActualString1000_76 = new CropType("Sugarcane", 0.15, 1.20, 0.7, 0.045, 0.36, 0.36, 3.0, 1.2, 2.0, 0.65, 1.7, 5.9, "MS", 1.1, 1.6);
            CropType ActualString1000_77 = new CropType("Banana - 1st Year", 0.15, 1.05, 0.9, 0.045, 0.315, 0.315, 3.0, 0.5, 0.9, 0.35, 1.0, 1.0, "MS", 0.2, 0.9);
            CropType ActualString1000_78 = new CropType("Banana - 2nd Year", 0.6, 1.10, 1.05, 0.18, 0.33, 0.33, 4.0, 0.5, 0.9, 0.35, 1.0, 1.0, "MS", 1.2, 0.9);
            CropType ActualString1000_79 = new CropType("Cacao", 0.9, 1.00, 1.0, 0.27, 0.3, 0.3, 3.0, 0.7, 1.0, 0.3, 1.0, 1.0, "-", 1.0, 0.9);
            CropType ActualString1000_80 = new CropType("Coeffee - Bare Ground Cover", 0.8, 0.90, 0.9, 0.24, 0.27, 0.27, 2.5, 0.9, 1.5, 0.4, 4.0, 3.6, "T", 1.0, 3.9);
            CropType ActualString1000_81 = new CropType("Coeffee - With Seeds", 1.0, 1.05, 1.05, 0.30, 0.315, 0.315, 2.5, 0.9, 1.5, 0.4, 4.0, 3.6, "T", 1.0, 3.9);
            CropType ActualString1000_82 = new CropType("Date Palms", 0.8, 0.85, 0.85, 0.24, 0.255, 0.255, 8.0, 1.5, 2.5, 0.5, 4.0, 3.6, "T", 1.0, 3.9);
            CropType ActualString1000_83 = new CropType("Palm Trees", 0.85, 0.90, 0.9, 0.255, 0.27, 0.27, 8.0, 0.7, 1.1, 0.65, 1.0, 1.0, "T", 1.0, 0.9);
            CropType ActualString1000_84 = new CropType("Pineapple - Bare Soil", 0.15, 0.25, 0.25, 0.045, 0.075, 0.075, 0.9, 0.3, 0.6, 0.5, 1.0, 1.0, "MT", 1.0, 0.9);
            CropType ActualString1000_85 = new CropType("Pineapple - With Grass Cover", 0.30, 0.45, 0.45, 0.09, 0.135, 0.135, 0.9, 0.3, 0.6, 0.5, 1.0, 1.0, "MT", 2.0, 0.9);
            CropType ActualString1000_86 = new CropType("Rubber Trees", 0.85, 0.90, 0.9, 0.255, 0.27, 0.27, 10.0, 1.0, 1.5, 0.4, 0.0, 0.0, "0", 0.0, -0.1);
            CropType ActualString1000_87 = new CropType("Tea - Nonshaded", 0.9, 0.95, 0.9, 0.270, 0.285, 0.285, 1.5, 0.9, 1.5, 0.4, 1.0, 1.0, "-", 1.0, 0.9);
            CropType ActualString1000_88 = new CropType("Tea - Shaded", 1.0, 1.1, 1.05, 0.30, 0.33, 0.33, 2.0, 0.9, 1.5, 0.45, 1.0, 1.0, "-", 2.0, 0.9);
            CropType ActualString1000_89 = new CropType("Berries (Bushes)", 0.2, 1.00, 0.4, 0.06, 0.3, 0.3, 1.5, 0.6, 1.2, 0.5, 1.5, 22, "S", 0.85, 1.4);
            CropType ActualString1000_90 = new CropType("Grapes - Table or Raisin", 0.15, 0.8, 0.4, 0.045, 0.24, 0.24, 2.0, 1.0, 2.0, 0.35, 1.5, 9.6, "MS", 0.85, 1.4);
            CropType ActualString1000_91 = new CropType("Grapes - Wine", 0.15, 0.65, 0.4, 0.045, 0.195, 0.195, 1.8, 1.0, 2.0, 0.45, 1.5, 9.6, "MS", 1.85, 1.4);
            CropType ActualString1000_92 = new CropType("Hops", 0.15, 1.0, 0.8, 0.045, 0.3, 0.3, 5.0, 1.0, 1.2, 0.5, 1.5, 9.6, "-", 0.85, 1.4);
            CropType ActualString1000_93 = new CropType("Almonds", 0.2, 0.85, 0.6, 0.06, 0.255, 0.255, 5.0, 1.0, 2.0, 0.4, 1.5, 19, "S", 1.1, 1.4);
            CropType ActualString1000_94 = new CropType("Apples, Cherries, Pears - No Ground Cover, Killing Frost", 0.35, 0.90, 0.65, 0.105, 0.270, 0.270, 4.0, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000_95 = new CropType("Apples, Cherries, Pears - No Ground Cover, No Frost", 0.50, 0.9, 0.7, 0.15, 0.27, 0.27, 4.0, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000_96 = new CropType("Apples, Cherries, Pears - Active Ground Cover, Killing Frost", 0.45, 1.15, 0.9, 0.135, 0.345, 0.345, 4.0, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000_97 = new CropType("Apples, Cherries, Pears - Active Ground Cover, No Frost", 0.75, 1.15, 0.8, 0.225, 0.345, 0.345, 4.0, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000_98 = new CropType("Apricots, Peaches, Stone Fruit - No Ground Cover, Killing Frost", 0.35, 0.85, 0.6, 0.105, 0.255, 0.255, 3.0, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000_99 = new CropType("Apricots, Peaches, Stone Fruit - No Ground Cover, No Frost", 0.45, 0.85, 0.6, 0.135, 0.255, 0.255, 3.0, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000100 = new CropType("Apricots, Peaches, Stone Fruit - Active Ground Cover, Killing Frost", 0.45, 1.1, 0.85, 0.135, 0.33, 0.33, 3, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000101 = new CropType("Apricots, Peaches, Stone Fruit - Active Ground Cover, No Frost", 0.75, 1.1, 0.80, 0.225, 0.33, 0.33, 3.0, 1.0, 2.0, 0.5, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000102 = new CropType("Avocado", 0.5, 0.80, 0.7, 0.15, 0.24, 0.24, 3, 0.5, 1.0, 0.70, 1.5, 21, "S", 1.1, 1.4);
            CropType ActualString1000103 = new CropType("Citrus, No Ground Cover, 70% Canopy", 0.65, 0.60, 0.65, 0.195, 0.180, 0.180, 4.0, 1.2, 1.5, 0.50, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000104 = new CropType("Citrus, No Ground Cover, 50% Canopy", 0.6, 0.55, 0.6, 0.18, 0.165, 0.165, 3.0, 1.1, 1.5, 0.50, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000105 = new CropType("Citrus, No Ground Cover, 20% Canopy", 0.45, 0.40, 0.5, 0.135, 0.120, 0.120, 2.0, 0.8, 1.1, 0.50, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000106 = new CropType("Citrus, Active Ground Cover or Weeds, 70% Canopy", 0.75, 0.70, 0.75, 0.225, 0.210, 0.210, 4.0, 1.2, 1.5, 0.50, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000107 = new CropType("Citrus, Active Ground Cover or Weeds, 50% Canopy", 0.75, 0.75, 0.75, 0.225, 0.225, 0.225, 3.0, 1.1, 1.5, 0.50, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000108 = new CropType("Citrus, Active Ground Cover or Weeds, 20% Canopy", 0.8, 0.80, 0.85, 0.24, 0.24, 0.24, 2.0, 0.8, 1.1, 0.50, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000109 = new CropType("Conifer Trees", 0.95, 0.95, 0.95, 0.285, 0.285, 0.285, 10.0, 1.0, 1.5, 0.7, 0.0, 0.0, "0", 0.0, -0.1);
            CropType ActualString1000110 = new CropType("Kiwi", 0.2, 1.00, 1.0, 0.06, 0.30, 0.30, 3.0, 0.7, 1.3, 0.35, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000111 = new CropType("Olives", 0.55, 0.65, 0.65, 0.165, 0.195, 0.195, 4.0, 1.2, 1.7, 0.65, 1.7, 16, "MT", 1.1, 1.6);
            CropType ActualString1000112 = new CropType("Pistachios", 0.2, 1.05, 0.4, 0.06, 0.315, 0.315, 4.0, 1.0, 1.5, 0.4, 1.7, 16, "S", 1.1, 1.6);
            CropType ActualString1000113 = new CropType("Walnut Orchard", 0.4, 1.05, 0.6, 0.12, 0.315, 0.315, 4.5, 1.7, 2.4, 0.5, 1.7, 16, "S", 1.1, 1.6);

            listOfCropTypes.Add(ActualString1000_0);
            listOfCropTypes.Add(ActualString1000_1);
            listOfCropTypes.Add(ActualString1000_2);
            listOfCropTypes.Add(ActualString1000_3);
            listOfCropTypes.Add(ActualString1000_4);
            listOfCropTypes.Add(ActualString1000_5);
            listOfCropTypes.Add(ActualString1000_6);
            listOfCropTypes.Add(ActualString1000_7);
            listOfCropTypes.Add(ActualString1000_8);
            listOfCropTypes.Add(ActualString1000_9);
            listOfCropTypes.Add(ActualString1000_10);
            listOfCropTypes.Add(ActualString1000_11);
            listOfCropTypes.Add(ActualString1000_12);
            listOfCropTypes.Add(ActualString1000_13);
            listOfCropTypes.Add(ActualString1000_14);
            listOfCropTypes.Add(ActualString1000_15);
            listOfCropTypes.Add(ActualString1000_16);
            listOfCropTypes.Add(ActualString1000_17);
            listOfCropTypes.Add(ActualString1000_18);
            listOfCropTypes.Add(ActualString1000_19);
            listOfCropTypes.Add(ActualString1000_20);
            listOfCropTypes.Add(ActualString1000_21);
            listOfCropTypes.Add(ActualString1000_22);
            listOfCropTypes.Add(ActualString1000_23);
            listOfCropTypes.Add(ActualString1000_24);
            listOfCropTypes.Add(ActualString1000_25);
            listOfCropTypes.Add(ActualString1000_26);
            listOfCropTypes.Add(ActualString1000_27);
            listOfCropTypes.Add(ActualString1000_28);
            listOfCropTypes.Add(ActualString1000_29);
            listOfCropTypes.Add(ActualString1000_30);
            listOfCropTypes.Add(ActualString1000_31);
            listOfCropTypes.Add(ActualString1000_32);
            listOfCropTypes.Add(ActualString1000_33);
            listOfCropTypes.Add(ActualString1000_34);
            listOfCropTypes.Add(ActualString1000_35);
            listOfCropTypes.Add(ActualString1000_36);
            listOfCropTypes.Add(ActualString1000_37);
            listOfCropTypes.Add(ActualString1000_38);
            listOfCropTypes.Add(ActualString1000_39);
            listOfCropTypes.Add(ActualString1000_40);
            listOfCropTypes.Add(ActualString1000_41);
            listOfCropTypes.Add(ActualString1000_42);
            listOfCropTypes.Add(ActualString1000_43);
            listOfCropTypes.Add(ActualString1000_44);
            listOfCropTypes.Add(ActualString1000_45);
            listOfCropTypes.Add(ActualString1000_46);
            listOfCropTypes.Add(ActualString1000_47);
            listOfCropTypes.Add(ActualString1000_48);
            listOfCropTypes.Add(ActualString1000_49);
            listOfCropTypes.Add(ActualString1000_50);
            listOfCropTypes.Add(ActualString1000_51);
            listOfCropTypes.Add(ActualString1000_52);
            listOfCropTypes.Add(ActualString1000_53);
            listOfCropTypes.Add(ActualString1000_54);
            listOfCropTypes.Add(ActualString1000_55);
            listOfCropTypes.Add(ActualString1000_56);
            listOfCropTypes.Add(ActualString1000_57);
            listOfCropTypes.Add(ActualString1000_58);
            listOfCropTypes.Add(ActualString1000_59);
            listOfCropTypes.Add(ActualString1000_60);
            listOfCropTypes.Add(ActualString1000_61);
            listOfCropTypes.Add(ActualString1000_62);
            listOfCropTypes.Add(ActualString1000_63);
            listOfCropTypes.Add(ActualString1000_64);
            listOfCropTypes.Add(ActualString1000_65);
            listOfCropTypes.Add(ActualString1000_66);
            listOfCropTypes.Add(ActualString1000_67);
            listOfCropTypes.Add(ActualString1000_68);
            listOfCropTypes.Add(ActualString1000_69);
            listOfCropTypes.Add(ActualString1000_70);
            listOfCropTypes.Add(ActualString1000_71);
            listOfCropTypes.Add(ActualString1000_72);
            listOfCropTypes.Add(ActualString1000_73);
            listOfCropTypes.Add(ActualString1000_74);
            listOfCropTypes.Add(ActualString1000_75);
            listOfCropTypes.Add(ActualString1000_76);
            listOfCropTypes.Add(ActualString1000_77);
            listOfCropTypes.Add(ActualString1000_78);
            listOfCropTypes.Add(ActualString1000_79);
            listOfCropTypes.Add(ActualString1000_80);
            listOfCropTypes.Add(ActualString1000_81);
            listOfCropTypes.Add(ActualString1000_82);
            listOfCropTypes.Add(ActualString1000_83);
            listOfCropTypes.Add(ActualString1000_84);
            listOfCropTypes.Add(ActualString1000_85);
            listOfCropTypes.Add(ActualString1000_86);
            listOfCropTypes.Add(ActualString1000_87);
            listOfCropTypes.Add(ActualString1000_88);
            listOfCropTypes.Add(ActualString1000_89);
            listOfCropTypes.Add(ActualString1000_90);
            listOfCropTypes.Add(ActualString1000_91);
            listOfCropTypes.Add(ActualString1000_92);
            listOfCropTypes.Add(ActualString1000_93);
            listOfCropTypes.Add(ActualString1000_94);
            listOfCropTypes.Add(ActualString1000_95);
            listOfCropTypes.Add(ActualString1000_96);
            listOfCropTypes.Add(ActualString1000_97);
            listOfCropTypes.Add(ActualString1000_98);
            listOfCropTypes.Add(ActualString1000_99);
            listOfCropTypes.Add(ActualString1000100);
            listOfCropTypes.Add(ActualString1000101);
            listOfCropTypes.Add(ActualString1000102);
            listOfCropTypes.Add(ActualString1000103);
            listOfCropTypes.Add(ActualString1000104);
            listOfCropTypes.Add(ActualString1000105);
            listOfCropTypes.Add(ActualString1000106);
            listOfCropTypes.Add(ActualString1000107);
            listOfCropTypes.Add(ActualString1000108);
            listOfCropTypes.Add(ActualString1000109);
            listOfCropTypes.Add(ActualString1000110);
            listOfCropTypes.Add(ActualString1000111);
            listOfCropTypes.Add(ActualString1000112);
            listOfCropTypes.Add(ActualString1000113);
        }
    }
}
