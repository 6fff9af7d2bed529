/*
 * Defines the JSON request for one client device's file sync error logs, keyed by device ID, and
 * the result that holds those logs in a list. Both constructors fill their members, so the device
 * ID starts as Guid.Empty and the list starts empty rather than null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Request_V1
    {
        [JsonProperty]
        public Guid ClientDeviceID { get; set; }

        public ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Request_V1()
        {
            ClientDeviceID = Guid.Empty;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_V1
    {
        [JsonProperty]
        public List<ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_Log_V1> Logs { get; set; }

        public ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_V1()
        {
            Logs = new List<ServerSync_UserManagement_GetClientDeviceFileSyncErrorLogs_Result_Log_V1>();
        }
    }
}
