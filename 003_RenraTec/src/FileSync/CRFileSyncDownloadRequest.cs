/*
 * Describes one file download request and records its progress. It holds what to fetch (an
 * identifier, a SHA1 checksum, a destination path and the cached-file record) and, for each phase,
 * the start and end times, a status text and the outcome. FileSyncCache fills the identifier,
 * checksum, destination and record, then hands the object to the S3 transfer pipeline. Opt-in
 * member serialization means only members marked JsonProperty are written. Every phase's
 * milliseconds property uses the same rule, with DateTime.MinValue meaning "not set".
 */
using RenraTec.Models;
using RenraTec.Models.FileSync;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.FileSync
{
    /// <summary>
    /// With opt-in serialization, DestinationFilePath, fastUpdates and fileSyncCachedFile are left
    /// out of the JSON, so the destination is written through the string property
    /// DestinationFilePath1 instead.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class CRFileSyncDownloadRequest
    {
        [JsonProperty]
        public Guid CRFileSyncDownloadRequestID { get; } = Guid.NewGuid();
        [JsonProperty]
        public string FileIdentifier { get; set; } = "";
        public FilePathApp DestinationFilePath { get; set; } = new FilePathApp("");
        [JsonProperty]
        public string DestinationFilePath1 => DestinationFilePath.ToString();
        /// <summary>
        /// Not serialized; it starts as an empty list and nothing in this class reads it.
        /// </summary>
        public List<IBaseRow_FastUpdate3> fastUpdates { get; set; } = new List<IBaseRow_FastUpdate3>();
        [JsonProperty]
        public string Sha1CheckSum { get; set; } = "";
        [JsonProperty]
        public DateTime StartTimeStamp { get; } = DateTime.UtcNow;
        [JsonProperty]
        public DateTime EndTimeStamp { get; set; } = DateTime.MinValue;
        [JsonProperty]
        public bool Success { get; set; } = false;
        public IFileSyncCachedFile fileSyncCachedFile { get; set; }
        [JsonProperty]
        public long FileSize => fileSyncCachedFile.FileSize;
        [JsonProperty]
        public Exception Exception { get; set; } = null;
        [JsonProperty]
        public double TotalMilliseconds 
        { 
            get 
            {
                if (StartTimeStamp != DateTime.MinValue && EndTimeStamp != DateTime.MinValue)
                {
                    return (EndTimeStamp-StartTimeStamp).TotalMilliseconds;
                }
                else if (StartTimeStamp != DateTime.MinValue)
                {
                    return -1.0*(DateTime.UtcNow - StartTimeStamp).TotalMilliseconds;
                }
                return 0.0;
            } 
        }
        [JsonProperty]
        public bool NeedsDownloaded { get; set; } = false;
        [JsonProperty]
        public DateTime DownloadStartTimeStamp { get; set; } = DateTime.MinValue;
        [JsonProperty]
        public DateTime DownloadEndTimeStamp { get; set; } = DateTime.MinValue;
        [JsonProperty]
        public double DownloadMilliseconds
        {
            get
            {
                if (DownloadStartTimeStamp != DateTime.MinValue && DownloadEndTimeStamp != DateTime.MinValue)
                {
                    return (DownloadEndTimeStamp - DownloadStartTimeStamp).TotalMilliseconds;
                }
                else if (DownloadStartTimeStamp != DateTime.MinValue)
                {
                    return -1.0 * (DateTime.UtcNow - DownloadStartTimeStamp).TotalMilliseconds;
                }
                return 0.0;
            }
        }
        [JsonProperty]
        public string DownloadStatus { get; set; } = "";
        [JsonProperty]
        public DateTime AskServerIfFileIsAvailableStartTimeStamp { get; set; } = DateTime.MinValue;
        [JsonProperty]
        public DateTime AskServerIfFileIsAvailableEndTimeStamp { get; set; } = DateTime.MinValue;
        [JsonProperty]
        public double AskServerIfFileIsAvailableMilliseconds
        {
            get
            {
                if (AskServerIfFileIsAvailableStartTimeStamp != DateTime.MinValue && AskServerIfFileIsAvailableEndTimeStamp != DateTime.MinValue)
                {
                    return (AskServerIfFileIsAvailableEndTimeStamp - AskServerIfFileIsAvailableStartTimeStamp).TotalMilliseconds;
                }
                else if (AskServerIfFileIsAvailableStartTimeStamp != DateTime.MinValue)
                {
                    return -1.0 * (DateTime.UtcNow - AskServerIfFileIsAvailableStartTimeStamp).TotalMilliseconds;
                }
                return 0.0;
            }
        }
        [JsonProperty]
        public string AskServerIfFileIsAvailableStatus { get; set; } = "";
        [JsonProperty]
        public DateTime CopyToDirectoriesStartTimeStamp { get; set; } = DateTime.MinValue;
        [JsonProperty]
        public DateTime CopyToDirectoriesEndTimeStamp { get; set; } = DateTime.MinValue;
        [JsonProperty]
        public double CopyToDirectoriesMilliseconds
        {
            get
            {
                if (CopyToDirectoriesStartTimeStamp != DateTime.MinValue && CopyToDirectoriesEndTimeStamp != DateTime.MinValue)
                {
                    return (CopyToDirectoriesEndTimeStamp - CopyToDirectoriesStartTimeStamp).TotalMilliseconds;
                }
                else if (CopyToDirectoriesStartTimeStamp != DateTime.MinValue)
                {
                    return -1.0 * (DateTime.UtcNow - CopyToDirectoriesStartTimeStamp).TotalMilliseconds;
                }
                return 0.0;
            }
        }
        [JsonProperty]
        public bool Finished { get; set; } = false;
    }
}
