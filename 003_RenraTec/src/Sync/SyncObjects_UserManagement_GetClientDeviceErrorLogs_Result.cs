/*
 * Defines the JSON request for the error logs of one client device, and the result that lists
 * them. Each entry holds a log's ID, upload time, description and the length of its text, but not
 * the text itself. Every constructor fills its members, so lists start empty and no string starts
 * null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_UserManagement_GetClientDeviceErrorLogs_Request_V1
    {
        [JsonProperty]
        public Guid ClientDeviceID { get; set; }

        public ServerSync_UserManagement_GetClientDeviceErrorLogs_Request_V1()
        {
            ClientDeviceID = Guid.Empty;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_V1
    {
        [JsonProperty]
        public List<ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_Log_V1> Logs { get; set; }

        public ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_V1()
        {
            // Starts empty, so a result with no logs serializes as an empty array rather than
            // null.
            Logs = new List<ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_Log_V1>();
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_Log_V1
    {
        [JsonProperty]
        public Guid ClientDeviceErrorLogID { get; set; }

        [JsonProperty]
        public long UploadDateTicks { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        /// <summary>
        /// A long, so the length is not capped at int.MaxValue; it is 0 until set.
        /// </summary>
        [JsonProperty]
        public long LogFileLength { get; set; }

        public ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_Log_V1()
        {
            ClientDeviceErrorLogID = Guid.Empty;
            UploadDateTicks = 0;
            Description = "";
            LogFileLength = 0;
        }
    }

    /// <summary>
    /// This object is the output of UserManagement.GetClientDeviceErrorLogs
    /// </summary>
    public class UserManagement_GetClientDeviceErrorLogs_Result
    {
        public bool Errors = false;
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public ServerSync_UserManagement_GetClientDeviceErrorLogs_Result_V1 Result;
        public string ErrorMessage = "";
    }
}
