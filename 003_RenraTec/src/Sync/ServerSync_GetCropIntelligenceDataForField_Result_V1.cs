/*
 * Defines the request and reply for a field's crop intelligence data, plus a wrapper adding an
 * error flag and message.
 */
using System;
using Newtonsoft.Json;
using NLog;

namespace RenraTec.Sync {
    public class GetCropIntelligenceDataForFieldResult
    {
        public bool Errors;
        public ServerSync_GetCropIntelligenceDataForField_Result_V1 Result;
        public string ErrorMessage = "";
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCropIntelligenceDataForField_Request_V1 {
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCropIntelligenceDataForField_Result_V1 {
        [JsonProperty]
        public bool SensorDataExists { get; set; }

        /// <summary>
        /// A reply without Zone leaves Int32.MinValue here rather than 0.
        /// </summary>
        [JsonProperty]
        public Int32 Zone { get; set; } = Int32.MinValue;

    }
}
