/*
 * Defines the JSON shapes for a crop-year Rx logistics report. The request names a crop year and
 * farm IDs; the reply nests farms, and each farm holds per-field operations with status flags. In
 * Newtonsoft's OptIn mode only members marked JsonProperty are read or written. Initializers
 * supply the values for any field the JSON leaves out. The wrapper class carries the parsed reply
 * in Result.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    /// <summary>
    /// Holds the deserialized server reply in Result, which stays null until it is assigned.
    /// </summary>
    public class GetCompanyLogisticsRxReport_Result : CR_Result_Base
    {
        // information which server sent back
        public ServerSync_GetCompanyLogisticsRxReport_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyLogisticsRxReport_Farm_V1
    {
        [JsonProperty]
        public string FarmName { get; set; } = "";
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public List<ServerSync_GetCompanyLogisticsRxReport_Farm_FieldOperation_V1> FieldOperations { get; set; } = new List<ServerSync_GetCompanyLogisticsRxReport_Farm_FieldOperation_V1>();
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyLogisticsRxReport_Farm_FieldOperation_V1
    {
        [JsonProperty]
        public string FieldName { get; set; } = "";
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string Operation { get; set; } = "";
        [JsonProperty]
        public bool Required { get; set; }
        /// <summary>
        /// Required and NotRequired are separate flags, so nothing here stops both from being true
        /// or both from being false.
        /// </summary>
        [JsonProperty]
        public bool NotRequired { get; set; }
        /// <summary>
        /// The report and file flags are independent booleans, and each is false when the JSON
        /// leaves it out.
        /// </summary>
        [JsonProperty]
        public bool ReportMade { get; set; }
        [JsonProperty]
        public bool ReportSent { get; set; }
        [JsonProperty]
        public bool ReportApproved { get; set; }
        [JsonProperty]
        public bool MadeFiles { get; set; }
        [JsonProperty]
        public bool SentFiles { get; set; }
    }

    // This is the main data structure request
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyLogisticsRxReport_Request_V1
    {
        [JsonProperty]
        public long CropYear { get; set; }
        /// <summary>
        /// Starts empty, so a request built without adding farms serializes FarmIDs as an empty
        /// JSON array.
        /// </summary>
        [JsonProperty]
        public List<Guid> FarmIDs { get; set; } = new List<Guid>();
    }

    // This is the main data structure result
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyLogisticsRxReport_Result_V1
    {
        [JsonProperty]
        public long CropYear { get; set; }
        /// <summary>
        /// Each farm entry carries its own FieldOperations list, which starts empty, so a farm with
        /// no operations still deserializes to a usable list.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanyLogisticsRxReport_Farm_V1> Farms { get; set; } = new List<ServerSync_GetCompanyLogisticsRxReport_Farm_V1>();
    }
}
