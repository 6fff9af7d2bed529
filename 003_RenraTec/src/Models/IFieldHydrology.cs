/*
 * Declares the hydrology settings kept for each field: location and soil values, the weather data
 * source, flags that switch model behaviours on or off, and Load, Reload, Save and Delete calls
 * that each return a bool. No separate hydrology ID property is declared, so FieldID and the Load
 * parameter are what tie a record to its field.
 */
using System;

namespace RenraTec.Models
{
    public interface IFieldHydrology
    {
        #region Properties
        double BulkDensity { get; set; }
        Guid FieldID { get; set; }
        string IrrigationMethod { get; set; }
        double Lat { get; set; }
        double Lon { get; set; }
        double Ze { get; set; }
        string PrimaryWeatherDataSource { get; set; }
        bool CalculateTexturesUsingSaxton { get; set; }
        Guid AutoGenerateWaterMapsCompanyID { get; set; }
        /// <summary>
        /// The text after the double underscore names the unit: millimetres per metre here, and
        /// percent for the two divergence limits that follow.
        /// </summary>
        double DefinedMaxFieldCapacity__mm_per_m { get; set; }
        double MaxAllowableDivergenceGreaterThanProbeReading__percent { get; set; }
        double MaxAllowableDivergenceLessThanProbeReading__percent { get; set; }
        string CapillaryRiseMethod { get; set; }
        double WaterTableDepth { get; set; }
        double MinGradientForInducingFlow { get; set; }
        bool SaturatedFlowCondition { get; set; }
        bool PartialDerivativeFlow { get; set; }
        bool UseExcessCellOverflow { get; set; }
        bool ModelCapillaryRise { get; set; }
        bool ModelOverlandFlow { get; set; }
        bool IncorporateTemporalDepressions { get; set; }
        double TemporalDepressionEvaporationFactor { get; set; }
        double TemporalDepressionInfiltrationFactor { get; set; }
        bool ReintroduceStreamLines { get; set; }
        int ReintroduceStreamLinesPixelBuffer { get; set; }
        bool TrackSoilMoisture { get; set; }
        bool PublishTrackedSoilMoisture { get; set; }
        bool PublishStandardGrid { get; set; }
        string SchedulerSettings { get; set; }
        string DravinixStationID { get; set; }
        string DravinixStationKey { get; set; }
        int FlowAccumulationMainMinimumPixelCount { get; set; }
        #endregion

        /// <summary>
        /// Delete method
        /// </summary>
        bool Delete();

        /// <summary>
        /// Delete with AddRevision
        /// </summary>
        /// <param name="AddRevision"></param>
        /// <returns></returns>
        bool Delete(bool AddRevision);

        /// <summary>
        /// Takes a field ID rather than an ID of the hydrology record itself.
        /// </summary>
        bool Load(Guid FieldIDToLoad);

        /// <summary>
        /// Reloads the same record as currently referenced in memory
        /// </summary>
        bool Reload();

        /// <summary>
        /// Returns bool so a caller can test the outcome of the write.
        /// </summary>
        bool Save();

    }
}
