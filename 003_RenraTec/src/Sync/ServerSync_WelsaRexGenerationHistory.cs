/*
 * Request and reply types for recording one generation history entry. The request carries the
 * record ID, the creator (user, client device and company), the company, farm and field, a
 * creation time stamp, two acreage values, a description and free-form DetailsJson; the reply
 * reports only Success. IDs start at Guid.Empty and the text fields start as "".
 */
using System;
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddWelsaRexGenerationHistoryResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AddWelsaRexGenerationHistoryResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddWelsaRexGenerationHistoryRequest_V1
    {
        [JsonProperty]
        public Guid WelsaRexGenerationHistoryID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid CreatedByUserID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid CreatedByClientDeviceID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid CreatedByCompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        /// <summary>
        /// No initializer, so it starts at 0 unless set.
        /// </summary>
        [JsonProperty]
        public long CreatedTimeStamp { get; set; }
        /// <summary>
        /// AcresGPS and BillingAcres are kept as two separate values, and both start at 0 unless
        /// assigned.
        /// </summary>
        [JsonProperty]
        public double AcresGPS { get; set; }
        [JsonProperty]
        public double BillingAcres { get; set; }
        [JsonProperty]
        public string Description { get; set; } = "";
        [JsonProperty]
        public string DetailsJson { get; set; } = "";
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddWelsaRexGenerationHistoryResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
    }
}
