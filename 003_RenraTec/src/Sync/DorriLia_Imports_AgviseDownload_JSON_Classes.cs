/*
 * Carries the company and export IDs for retrying an Agvise samples import, and the server's
 * reply: the export's ID, sampling year and date as ticks, Agvise status text, download, processed
 * and action flags, item counts and detail held as JSON text. RetryAgviseImportResult wraps that
 * reply with a client-side Errors flag and message, its Result null until assigned.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class RetryAgviseImportResult
    {
        public bool Errors = false;
        public ServerSync_RetryAgviseImportResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_RetryAgviseImportRequest_V1
    {
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty] public Guid CompanyAgviseSamplesExportID { get; set; } = Guid.Empty;
    }
    
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_RetryAgviseImportResult_V1
    {
        [JsonProperty] public bool Success { get; set; } = false;
        [JsonProperty] public Guid CompanyAgviseSamplesExportID { get; set; } = Guid.Empty;
        [JsonProperty] public string ExportID { get; set; } = "";
        [JsonProperty] public int SamplingYear { get; set; } = 0;
        /// <summary>
        /// A DateTime.Ticks value; the default of 0 converts back to DateTime.MinValue.
        /// </summary>
        [JsonProperty] public long ExportDateTicks { get; set; } = 0;


        /// <summary>
        /// Status and message arrive as free strings, so nothing here limits them to a fixed set of
        /// values.
        /// </summary>
        [JsonProperty] public string AgviseExportStatus { get; set; } = "";
        [JsonProperty] public string AgviseExportStatusMessage { get; set; } = "";

        [JsonProperty] public bool Downloaded { get; set; }
        [JsonProperty] public bool Processed { get; set; }
        [JsonProperty] public bool ActionRequired { get; set; }

        [JsonProperty] public int NumberImported { get; set; }
        [JsonProperty] public int NumberFailed { get; set; }

        /// <summary>
        /// JSON text nested inside the JSON, which needs its own deserialize step; empty strings by
        /// default.
        /// </summary>
        [JsonProperty] public string ResultsJson { get; set; } = "";
        [JsonProperty] public string FailedItemsJson { get; set; } = "";
    }
}
