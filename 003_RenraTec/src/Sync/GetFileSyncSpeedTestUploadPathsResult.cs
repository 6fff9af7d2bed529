/*
 * Mirrors the download case for uploads. An OptIn request sends a client device Guid and a path
 * count, a reply returns Errors, Success, a message and a list of upload path strings, and a flat
 * result holds the same three pieces.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncSpeedTestUploadPaths_Request_v1
    {
        [JsonProperty]
        public Guid ClientDeviceID { get; set; } = Guid.Empty;

        /// <summary>
        /// One path unless the caller asks for more.
        /// </summary>
        [JsonProperty]
        public int NumPaths { get; set; } = 1;
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncSpeedTestUploadPaths_Request_Result_v1
    {
        [JsonProperty]
        public bool Errors { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<string> UploadPaths { get; set; } = new List<string>();

    }
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncSpeedTestUploadPathsResult
    {
        public bool Errors;
        public List<string> UploadPaths = new List<string>();
        public string ErrorMessage = "";
    }

}
