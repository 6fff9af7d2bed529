/*
 * Plain data holders for registering a client device with the sync server. The request carries a
 * device description, a contact, a sync type and the farms to sync, and both result types report
 * success plus the user and contact IDs, which stay Guid.Empty unless set.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class RegisterClientDevice2Result
    {
        public bool Success { get; set; }
      
        public Guid UserID { get; set; } = Guid.Empty;
        public Guid ContactID { get; set; } = Guid.Empty;
    }

    public class ServerSync_RegisterClientDevice_Request_V1
    {
        public string ClientDeviceDescription { get; set; } = "";

        public Guid ContactID { get; set; } = Guid.Empty;

        public string SyncType { get; set; } = "";
        public List<string> FarmIDs { get; set; } = new List<string>();
        /// <summary>
        /// Sent next to FarmIDs, whose list starts empty rather than null.
        /// </summary>
        public bool SyncAllFarms { get; set; }
    }

    public class ServerSync_RegisterClientDevice_Result_V1
    {
        public bool Success { get; set; }
      
        public Guid UserID { get; set; } = Guid.Empty;
        public Guid ContactID { get; set; } = Guid.Empty;
    }
}
