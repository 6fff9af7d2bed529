/*
 * Holds one field's hydrology model settings for JSON sync. These cover soil and location values,
 * weather and irrigation choices, and divergence limits against probe readings. It also has
 * switches for capillary rise, overland flow and temporal depressions. Defaults come from property
 * initializers rather than a constructor: six of the booleans start true,
 * CalculateTexturesUsingSaxton starts false, and every double starts at 0.
 */
using RenraTec.Sync;
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    /// <summary>
    /// Represents version 9 of the Obj_FieldHydrology class.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class Obj_FieldHydrology_V9 : ISyncObject
    {
        /// <summary>
        /// The row identity is the field's own ID, so any two hydrology objects for the same field
        /// share a RowID.
        /// </summary>
        public Guid RowID { get { return FieldID; } set { FieldID = value; } }

        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty]
        public double Ze { get; set; }

        [JsonProperty]
        public double BulkDensity { get; set; }

        [JsonProperty]
        public double Lat { get; set; }

        [JsonProperty]
        public double Lon { get; set; }

        [JsonProperty]
        public bool CalculateTexturesUsingSaxton { get; set; }

        [JsonProperty]
        public string IrrigationMethod { get; set; } = "";

        [JsonProperty]
        public string PrimaryWeatherDataSource { get; set; } = "";

        /// <summary>
        /// Unit suffixes sit in the name after a double underscore: millimetres per metre here, and
        /// percent in the two divergence limits below.
        /// </summary>
        [JsonProperty]
        public double DefinedMaxFieldCapacity__mm_per_m { get; set; }

        [JsonProperty]
        public double MaxAllowableDivergenceGreaterThanProbeReading__percent { get; set; }

        [JsonProperty]
        public double MaxAllowableDivergenceLessThanProbeReading__percent { get; set; }

        [JsonProperty]
        public Guid AutoGenerateWaterMapsCompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string CapillaryRiseMethod { get; set; } = "";

        /// <summary>
        /// Initializers run before Newtonsoft.Json fills in JSON values, so a payload without this
        /// key leaves the switch on rather than false.
        /// </summary>
        [JsonProperty]
        public bool SaturatedFlowCondition { get; set; } = true;

        [JsonProperty]
        public bool PartialDerivativeFlow { get; set; } = true;

        [JsonProperty]
        public bool UseExcessCellOverflow { get; set; } = true;

        [JsonProperty]
        public double WaterTableDepth { get; set; }

        [JsonProperty]
        public bool ModelCapillaryRise { get; set; } = true;

        [JsonProperty]
        public bool ModelOverlandFlow { get; set; } = true;

        [JsonProperty]
        public double MinGradientForInducingFlow { get; set; }

        [JsonProperty]
        public bool IncorporateTemporalDepressions { get; set; } = true;

        [JsonProperty]
        public double TemporalDepressionEvaporationFactor { get; set; }

        [JsonProperty]
        public double TemporalDepressionInfiltrationFactor { get; set; }



    }


    /*end class definitions*/

}
