/*
 * Defines the JSON request for one client device error log by its ID, and the result that returns
 * that log's upload time, description and full text. The constructors set every member to an empty
 * value (Guid.Empty, 0 or empty text), so a fresh object never holds a null string.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_UserManagement_GetClientDeviceErrorLog_Request_V1
    {
        [JsonProperty]
        public Guid ClientDeviceErrorLogID { get; set; }

        public ServerSync_UserManagement_GetClientDeviceErrorLog_Request_V1()
        {
            ClientDeviceErrorLogID = Guid.Empty;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_UserManagement_GetClientDeviceErrorLog_Result_V1
    {
        [JsonProperty]
        public Guid ClientDeviceErrorLogID { get; set; }

        [JsonProperty]
        public long UploadDateTicks { get; set; }

        [JsonProperty]
        public string Description { get; set; }

        [JsonProperty]
        public string LogFileText { get; set; }

        public ServerSync_UserManagement_GetClientDeviceErrorLog_Result_V1()
        {
            ClientDeviceErrorLogID = Guid.Empty;
            // Upload time in ticks, where 0 is 0001-01-01 00:00.
            UploadDateTicks = 0;
            Description = "";
            LogFileText = "";
        }
    }


    /// <summary>
    /// This object is the output of UserManagement.GetClientDeviceErrorLog
    /// </summary>
    public class UserManagement_GetClientDeviceErrorLog_Result
    {
        public bool Errors = false;
        /// <summary>
        /// Has no initializer, so it is null until assigned.
        /// </summary>
        public ServerSync_UserManagement_GetClientDeviceErrorLog_Result_V1 Result;
        public string ErrorMessage = "";
    }
}
