/*
 * Defines the request and reply for a field's last known good reading. The request carries a field
 * id and a tick timestamp, and the reply carries water amounts, a reading time and an
 * evapotranspiration rate. A wrapper adds an error flag and message.
 */
using System;
using Newtonsoft.Json;
using NLog;

namespace RenraTec.Sync {
    public class GetCropIntelligenceLastKnownGoodReadingForFieldResult
    {
        public bool Errors;
        public ServerSync_GetCropIntelligenceLastKnownGoodReadingForField_Result_V1 Result;
        public string ErrorMessage = "";
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCropIntelligenceLastKnownGoodReadingForField_Request_V1 {
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty]
        public long TimeStampTicks { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCropIntelligenceLastKnownGoodReadingForField_Result_V1 {

        /// <summary>
        /// NaN and DateTime.MinValue defaults mark values the reply left out.
        /// </summary>
        [JsonProperty]
        public double TotalWater_mm { get; set; } = Double.NaN;

        [JsonProperty]
        public double AvailableWater_mm_per_100mm { get; set; } = Double.NaN;

        [JsonProperty]
        public DateTime LastKnownGoodDT { get; set; } = DateTime.MinValue;

        [JsonProperty]
        public Double EvapotranspirationRate_mm_per_day { get; set; } = Double.NaN; //used to show water used indicator

    }
}
