using System;
using RenraTec.SoilSurvey;

namespace RenraTec.WaterModel
{
    /// <summary>
    /// A soil's water characteristics as the Saxton and Rawls (2006) equations give them from its
    /// texture, organic matter, density, gravel and salinity. Water contents are fractions of
    /// volume, conductivities mm/h, densities g/cm3.
    /// </summary>
    public class SoilWaterCharacteristics
    {
        /// <summary>Texture class of the sand and clay fractions ("Loam", "Silty Loam", ...).</summary>
        public string Texture { get; set; }
        /// <summary>Water content at 1500 kPa.</summary>
        public double WiltingPoint { get; set; }
        /// <summary>Water content at 33 kPa.</summary>
        public double FieldCapacity { get; set; }
        /// <summary>Water content at saturation.</summary>
        public double Saturation { get; set; }
        /// <summary>Field capacity less wilting point, of the whole soil (gravel included).</summary>
        public double AvailableWater { get; set; }
        /// <summary>Saturated conductivity of the fine earth: 1930 (θs - θ33)^(3 - λ).</summary>
        public double SaturatedHydraulicConductivityFromPaper { get; set; }
        /// <summary>Saturated conductivity of the whole soil, reduced for gravel.</summary>
        public double SaturatedHydraulicConductivityFromProgram { get; set; }
        /// <summary>Density of the fine earth, with the density factor applied.</summary>
        public double MatricBulkDensity { get; set; }
    }

    /// <summary>
    /// The soil-water model.
    /// </summary>
    public class HydrologyWaterModel
    {
        /// <summary>
        /// Sand, clay, organic matter and gravel are percentages by weight, the density factor is
        /// 0.9 to 1.3 (1 for normal), salinity is the EC in dS/m (it lowers plant-available water
        /// by its osmotic potential).
        /// </summary>
        public SoilWaterCharacteristics CalcSoilWaterCharacteristics(double sand__percentage, double clay__percentage, double organicMatter__percentage, double gravel__percentage, double densityFactor, double salinity__dS_per_m)
        {
            double S = sand__percentage / 100, C = clay__percentage / 100, OM = organicMatter__percentage, Rw = gravel__percentage / 100;

            double t1500t = -0.024 * S + 0.487 * C + 0.006 * OM + 0.005 * S * OM - 0.013 * C * OM + 0.068 * S * C + 0.031;
            double t1500 = t1500t + (0.14 * t1500t - 0.02);
            double t33t = -0.251 * S + 0.195 * C + 0.011 * OM + 0.006 * S * OM - 0.027 * C * OM + 0.452 * S * C + 0.299;
            double t33 = t33t + (1.283 * t33t * t33t - 0.374 * t33t - 0.015);
            double tS33t = 0.278 * S + 0.034 * C + 0.022 * OM - 0.018 * S * OM - 0.027 * C * OM - 0.584 * S * C + 0.078;
            double tS33 = tS33t + (0.636 * tS33t - 0.107);
            double tS = t33 + tS33 - 0.097 * S + 0.043;

            // density effects
            double densityNormal = (1 - tS) * 2.65;
            double density = densityNormal * densityFactor;
            double tSDF = 1 - density / 2.65;
            double t33DF = t33 - 0.2 * (tS - tSDF);

            // moisture-tension slope and conductivity
            double B = (Math.Log(1500) - Math.Log(33)) / (Math.Log(t33DF) - Math.Log(t1500));
            double lambda = 1 / B;
            double ks = 1930 * Math.Pow(tSDF - t33DF, 3 - lambda);

            // salinity: osmotic potential (kPa) raises the effective wilting point
            double osmotic = 36 * salinity__dS_per_m;
            double A = Math.Exp(Math.Log(33) + B * Math.Log(t33DF));
            double wiltingPoint = osmotic > 0 ? Math.Pow((1500 + osmotic) / A, -1 / B) : t1500;

            // gravel: volume fraction and its effect on the whole soil
            double alpha = density / 2.65;
            double Rv = alpha * Rw / (1 - Rw * (1 - alpha));
            double ksGravel = ks * (1 - Rw) / (1 - Rw * (1 - 3 * alpha / 2));

            string texture = SoilTextureTriangle.GetTexture(sand__percentage, clay__percentage, 100 - sand__percentage - clay__percentage).Texture;

            return new SoilWaterCharacteristics
            {
                Texture = texture == "Silt Loam" ? "Silty Loam" : texture,
                WiltingPoint = wiltingPoint,
                FieldCapacity = t33DF,
                Saturation = tSDF,
                AvailableWater = (t33DF - wiltingPoint) * (1 - Rv),
                SaturatedHydraulicConductivityFromPaper = ks,
                SaturatedHydraulicConductivityFromProgram = ksGravel,
                MatricBulkDensity = density
            };
        }
    }

    /// <summary>
    /// One row of the soil-texture table the evapotranspiration model chooses from: the FAO-56
    /// water contents, the texture's Saxton values and its Green-Ampt infiltration values.
    /// </summary>
    public class SoilTexture
    {
        public string soilType;
        public double fieldCapacityFromPenmanMonteith;
        public double permanentWiltingPointFromPenmanMonteithPWP;
        /// <summary>Readily evaporable water (mm).</summary>
        public double rew;
        public double temporaryWiltingPointPWP;
        public double bulkDensity__g_per_cm3;
        public double saturationFromSaxton__PercentageOfVolume;
        public double fieldCapacityFromSaxton__PercentageOfVolume;
        public double wiltingPointFromSaxton__PercentageOfVolume;
        public double availableWaterFromSaxton__PercentageOfVolume;
        /// <summary>Available water as a fraction of field capacity.</summary>
        public double availableWaterFractionOfFieldCapacity;
        public double matricDensityFromSaxton__g_per_cm3;
        public double saturatedHydraulicConductivityFromSaxton__mm_per_hr;
        public double porosity;
        public double effectivePorosity;
        public double suctionHead__mm;
        public double suctionHead__cm;
        /// <summary>Two further Green-Ampt table values that no caller reads.</summary>
        public double greenAmptValueA;
        public double greenAmptValueB;
        public double sampleSize_count;

        public SoilTexture(string SoilType, double FieldCapacityFromPenmanMonteith, double PermanentWiltingPointFromPenmanMonteithPWP, double Rew,
            double TemporaryWiltingPointPWP, double BulkDensity__g_per_cm3, double SaturationFromSaxton, double FieldCapacityFromSaxton,
            double WiltingPointFromSaxton, double AvailableWaterFromSaxton, double AvailableWaterFractionOfFieldCapacity, double MatricDensityFromSaxton,
            double SaturatedHydraulicConductivityFromSaxton, double Porosity, double EffectivePorosity, double SuctionHead__mm, double SuctionHead__cm,
            double GreenAmptValueA, double GreenAmptValueB, double SampleSize_count)
        {
            soilType = SoilType;
            fieldCapacityFromPenmanMonteith = FieldCapacityFromPenmanMonteith;
            permanentWiltingPointFromPenmanMonteithPWP = PermanentWiltingPointFromPenmanMonteithPWP;
            rew = Rew;
            temporaryWiltingPointPWP = TemporaryWiltingPointPWP;
            bulkDensity__g_per_cm3 = BulkDensity__g_per_cm3;
            saturationFromSaxton__PercentageOfVolume = SaturationFromSaxton;
            fieldCapacityFromSaxton__PercentageOfVolume = FieldCapacityFromSaxton;
            wiltingPointFromSaxton__PercentageOfVolume = WiltingPointFromSaxton;
            availableWaterFromSaxton__PercentageOfVolume = AvailableWaterFromSaxton;
            availableWaterFractionOfFieldCapacity = AvailableWaterFractionOfFieldCapacity;
            matricDensityFromSaxton__g_per_cm3 = MatricDensityFromSaxton;
            saturatedHydraulicConductivityFromSaxton__mm_per_hr = SaturatedHydraulicConductivityFromSaxton;
            porosity = Porosity;
            effectivePorosity = EffectivePorosity;
            suctionHead__mm = SuctionHead__mm;
            suctionHead__cm = SuctionHead__cm;
            greenAmptValueA = GreenAmptValueA;
            greenAmptValueB = GreenAmptValueB;
            sampleSize_count = SampleSize_count;
        }
    }

    /// <summary>
    /// An irrigation method and the fraction of the soil surface it wets (FAO-56 fw).
    /// </summary>
    public class IrrigationMethod
    {
        public string irrigationMethod;
        public double value_fw;

        public IrrigationMethod(string IrrigationMethod, double Value_fw)
        {
            irrigationMethod = IrrigationMethod;
            value_fw = Value_fw;
        }
    }

    /// <summary>
    /// The soil data of one zone of one layer.
    /// </summary>
    public class HydrologyZoneDataPoints
    {
        public double Sand__percentage = double.NaN;
        public double Clay__percentage = double.NaN;
        public double OrganicMatter__percentage = double.NaN;
        public double Gravels__percentage = double.NaN;
        public double DensityFactor__unitless = 1d;
        public double Salinity__DsPerM = double.NaN;
        public string SoilClassification = "";
        public double StartingMoistureFractionDouble;

        /// <summary>
        /// Values outside their ranges are stored as NaN, so any NaN fails the check.
        /// </summary>
        public bool CheckParametersForThisZoneAreWithinLimits()
        {
            return !double.IsNaN(Sand__percentage) && !double.IsNaN(Clay__percentage) && !double.IsNaN(OrganicMatter__percentage)
                && !double.IsNaN(Gravels__percentage) && !double.IsNaN(DensityFactor__unitless) && !double.IsNaN(Salinity__DsPerM);
        }
    }

    /// <summary>
    /// One zone's water-balance model over the season.
    /// </summary>
    public class VwcZoneDataPoints
    {
        public int zone;
        public double vwc;
        public Evapotranspiration et;

        public VwcZoneDataPoints(double Vwc, TimeInterval timeInterval, int entries)
        {
            vwc = Vwc;
            et = new Evapotranspiration(timeInterval, entries);
        }
    }

    /// <summary>
    /// The ponding of one rain event, with each zone's water lost since then (double.MinValue
    /// until that zone's total is known).
    /// </summary>
    public class DepressionGridsOfRainEvents
    {
        public DateTime dtOfThisGrid;
        public GIS.SurferGrid.Grid depressionGrid;
        public double[] cumulativeET = NotSet();
        public double[] cumulativeEvapotranspiration = NotSet();
        public double[] cumulativeDrainRate = NotSet();

        private static double[] NotSet()
        {
            double[] values = new double[10];
            for (int i = 0; i < values.Length; i++) values[i] = double.MinValue;
            return values;
        }
    }

    public class HydrologyMaps_Generator_Result
    {
        public bool Success { get; set; }
        public System.Collections.Generic.List<HydrologyMaps_Error> ErrorsAndWarnings { get; set; } = new System.Collections.Generic.List<HydrologyMaps_Error>();

        public override string ToString()
        {
            string text = "Success = " + Success;
            foreach (HydrologyMaps_Error error in ErrorsAndWarnings)
            {
                text += Environment.NewLine + error.ErrorType + ": " + error.Message;
            }
            return text;
        }
    }

    public enum HydrologyMaps_Error_Type
    {
        Error,
        Warning,
        Info
    }

    /// <summary>
    /// Which grid a run ends with: the selected layer, all layers combined, or the layers down to
    /// the rooting depth.
    /// </summary>
    public enum HydrologyFinalGridType
    {
        Normal,
        Total,
        RootingDepth
    }

    public enum TotalGridOperation
    {
        Sum,
        Average,
        FirstLayerOnly
    }

    public enum TimeInterval
    {
        undefined,
        Hourly,
        Daily
    }

    public enum TypeOfTimeSeriesGrid
    {
        Undefined,
        Static,
        Dynamic
    }

    public interface IHydrologyMaps_Generator_ProgressUpdater
    {
        void ResetProgressBar();
        void UpdateStatusMessage(string message);
        void UpdateProgress(int increment);
    }

    /// <summary>
    /// Where a run gets its weather and its last-known-good crop-intelligence readings from (the
    /// server, or a store of their own).
    /// </summary>
    public abstract class WeatherDetails_Provider
    {
        public abstract Sync.ServerSync_GetWeatherDetailsForField_Result_V2 GetWeatherDetailsForField_V2(Guid fieldID, DateTime start, DateTime end, double latitude, double longitude, string primaryWeatherDataSource);

        public abstract CI_LastKnownGood GetLKGCropIntelligenceData(Models.IField field, DateTime startOfWeek);
    }
}

namespace RenraTec.ZoneModel
{
    public enum TypeOfZoneGrid
    {
        undefined,
        chooseunits,
        zone,
        nounits,
        percent,
        percentByVolume,
        mmPerHr
    }

    /// <summary>
    /// The colour tables a grid can be drawn with (see GIS.ColorArrays).
    /// </summary>
    public enum GridColorType
    {
        Rainbow,
        Desert,
        DesertWetToDry,
        BlackAndWhite,
        WhiteToBlack,
        RedYellowGreen,
        SWATCAMBrownToGreen
    }
}
