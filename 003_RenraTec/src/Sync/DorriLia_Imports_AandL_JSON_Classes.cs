/*
 * Carries the company and import IDs for retrying an AandL samples import, and the server's reply
 * about it: dates as tick counts, a report number, processed and action flags, item counts and
 * detail held as JSON text. RetryAandLImportResult wraps that reply with a client-side Errors flag
 * and message.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class RetryAandLImportResult
    {
        public bool Errors = false;
        public ServerSync_RetryAandLImportResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_RetryAandLImportRequest_V1
    {
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty] public Guid CompanyAandLSamplesImportID { get; set; } = Guid.Empty;
    }
    
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_RetryAandLImportResult_V1
    {
        [JsonProperty] public bool Success { get; set; } = false;

        [JsonProperty] public Guid CompanyAandLSamplesImportID { get; set; } = Guid.Empty;

        /// <summary>
        /// Dates travel as DateTime.Ticks values; the default of 0 converts back to
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty] public long ImportDateTicks { get; set; } = 0;
        [JsonProperty] public long ReportDateTicks { get; set; } = 0;
        /// <summary>
        /// Has no initializer, so it stays null unless the reply sets it.
        /// </summary>
        [JsonProperty] public string ReportNo { get; set; }

        [JsonProperty] public bool Processed { get; set; }
        [JsonProperty] public bool ActionRequired { get; set; }

        [JsonProperty] public int NumberImported { get; set; }
        [JsonProperty] public int NumberFailed { get; set; }

        /// <summary>
        /// Both hold JSON text nested inside the JSON, so a reader must deserialize them a second
        /// time; they start as empty strings.
        /// </summary>
        [JsonProperty] public string ResultsJson { get; set; } = "";
        [JsonProperty] public string FailedItemsJson { get; set; } = "";
    }
}
