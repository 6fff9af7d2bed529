/*
 * Defines the OptIn JSON request, which sends a client device Guid, and its reply, which returns
 * Errors, Success, an error message and a list of maintenance flag strings. A flat result carries
 * the same list.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncMaintenanceFlags_Request_v1
    {
        [JsonProperty]
        public Guid ClientDeviceID { get; set; } = Guid.Empty;
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncMaintenanceFlags_RequestResult_v1
    {
        [JsonProperty]
        public bool Errors { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// Starts empty, so an omitted list reads as no flags rather than null.
        /// </summary>
        [JsonProperty]
        public List<string> MaintenanceFlags { get; set; } = new List<string>();

    }
    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncMaintenaceFlagsResult
    {
        public bool Errors;
        public List<string> MaintenanceFlags = new List<string>();
        public string ErrorMessage = "";
    }
}
