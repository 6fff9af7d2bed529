/*
 * Defines a request for one contact's time entries between two tick values and a reply that reuses
 * the time-entry record from the bug time-entry types, so the same sentinel rules apply. A plain
 * wrapper adds local error and connectivity flags.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class GetUserTimeEntries_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public bool NoInternetAccess = false;
        public ServerSync_GetUserTimeEntries_Result_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetUserTimeEntries_Request_V1
    {
        /// <summary>
        /// No defaults: ContactID is Guid.Empty and both tick bounds are 0 unless set.
        /// </summary>
        [JsonProperty]
        public Guid ContactID { get; set; }

        [JsonProperty]
        public long DateFromTicks { get; set; }

        [JsonProperty]
        public long DateToTicks { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetUserTimeEntries_Result_V1
    {
        [JsonProperty]
        public List<ServerSync_TimeEntry_Result_V1> TimeEntries { get; set; } = new List<ServerSync_TimeEntry_Result_V1>();
    }
}
