/*
 * Defines the JSON request and reply for a contact's changed timestamp, plus a plain wrapper
 * around the reply. OptIn means Json.NET writes only the [JsonProperty] members: ContactID in the
 * request, and Errors, ErrorMessage, Success and TimeStampTicks in the reply.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncContactChangedTimeStamp_Request_v1
    {
        [JsonProperty]
        public Guid ContactID { get; set; }

        public FileSync_GetFileSyncContactChangedTimeStamp_Request_v1()
        {
            ContactID = Guid.Empty;
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class FileSync_GetFileSyncContactChangedTimeStamp_RequestResult_v1
    {
        [JsonProperty]
        public bool Errors { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public long TimeStampTicks { get; set; }


        /// <summary>
        /// A fresh reply reports neither success nor error and has a zero timestamp, so Success
        /// must be checked rather than Errors alone.
        /// </summary>
        public FileSync_GetFileSyncContactChangedTimeStamp_RequestResult_v1()
        {
            Errors = false;
            ErrorMessage = "";
            Success = false;
            TimeStampTicks = 0;
        }
    }

    /// <summary>
    /// Boilerplate class for PCL-BSD Synchronous Methods
    /// </summary>
    public class GetFileSyncContactChangedTimeStampResult
    {
        public FileSync_GetFileSyncContactChangedTimeStamp_RequestResult_v1 Result;
        public bool Errors;
        public string ErrorMessage = "";
    }

}
