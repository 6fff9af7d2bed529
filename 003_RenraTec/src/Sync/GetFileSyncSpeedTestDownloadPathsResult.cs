/*
 * Shapes a speed-test download path request and its reply. The OptIn request sends a client device
 * Guid and how many paths it wants. The reply returns Errors, Success, a message and a list of
 * path-and-checksum pairs. GetFileSyncSpeedTestDownloadPathsResult uses a separate pair type,
 * DownloadPathAndCheckSum, whose lower-case property names differ from FilePath and Checksum.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncSpeedTestDownloadPaths_Request_v1
    {
        [JsonProperty]
        public Guid ClientDeviceID { get; set; } = Guid.Empty;

        /// <summary>
        /// Defaults to one path when the caller does not set a count.
        /// </summary>
        [JsonProperty]
        public int NumPaths { get; set; } = 1;
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncSpeedTestDownloadPaths_Request_Result_v1
    {
        [JsonProperty]
        public bool Errors { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<FileSync_GetFileSyncSpeedTestDownloadPaths_PathAndCheckSum> DownloadPaths { get; set; } = new List<FileSync_GetFileSyncSpeedTestDownloadPaths_PathAndCheckSum>();

    }


    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncSpeedTestDownloadPaths_PathAndCheckSum
    {
        [JsonProperty]
        public string FilePath { get; set; } = "";

        [JsonProperty]
        public string Checksum { get; set; } = "";
    }
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncSpeedTestDownloadPathsResult
    {
        public bool Errors;
        public List<DownloadPathAndCheckSum> DownloadPaths = new List<DownloadPathAndCheckSum>();
        public string ErrorMessage = "";
    }




    /// <summary>
    /// Has no JSON attributes, so a serializer uses its property names as written. Both strings
    /// start empty.
    /// </summary>
    public class DownloadPathAndCheckSum
    {
        public string downloadPath { get; set; } = "";
        public string sha1checksum { get; set; } = "";
    }
}
