/*
 * Defines the request and reply for which companies hold crop intelligence permissions on a field.
 * The request sends a field id, and the reply returns a success flag and the companies with their
 * ids and names. A wrapper adds an error flag and message.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync {
    public class GetFieldCropIntelligencePermissionsResult
    {
        public bool Errors;
        public ServerSync_GetFieldCropIntelligencePermissionsResult_V1 Result;
        public string ErrorMessage = "";
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetFieldCropIntelligencePermissionsRequest_V1
    {
        [JsonProperty]
        public System.Guid FieldID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetFieldCropIntelligencePermissionsResult_V1 {
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Starts empty, so a reply with no companies still enumerates.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetFieldCropIntelligencePermissions_Company_V1> Companies { get; set; } = new List<ServerSync_GetFieldCropIntelligencePermissions_Company_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetFieldCropIntelligencePermissions_Company_V1 {

        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string CompanyName { get; set; } = "";
    }
}
