/*
 * Request and reply types for recording one timed operation. The request names the record, its
 * creator (user, client device and company), and the company, farm and field it concerns, along
 * with a creation time stamp, free-form DetailsJson, an Operation label and ElapsedTime; the reply
 * reports only Success. Every ID starts at Guid.Empty.
 */
using System;
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddOperationsPerformanceRecordResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AddOperationsPerformanceResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddOperationsPerformanceRecordRequest_V1
    {
        [JsonProperty]
        public Guid OperationsPerformanceRecordID { get; set; } = Guid.Empty;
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
        [JsonProperty]
        public string DetailsJson { get; set; } = "";
        /// <summary>
        /// Starts as "UNKNOWN", so a record whose operation was never named still carries a
        /// non-empty label.
        /// </summary>
        [JsonProperty]
        public string Operation { get; set; } = "UNKNOWN";
        /// <summary>
        /// Defaults to Double.NaN rather than 0, so an unset time cannot be mistaken for a run of
        /// zero length; test it with double.IsNaN, because NaN == NaN is false.
        /// </summary>
        [JsonProperty]
        public double ElapsedTime { get; set; } = Double.NaN;
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddOperationsPerformanceResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
    }

}
