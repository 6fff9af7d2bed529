/*
 * Types for sharing fields of a farm. The request names the farm by FarmID and lists FarmIDs and
 * FieldIDs, both of which start as empty lists. The reply carries its own Errors and ErrorMessage
 * besides Success, so a failure can show up either in the wrapper's Errors or inside Result, and
 * callers need to check both.
 */
using System;
using System.Collections.Generic;
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddFarmFieldSharingPermissionsResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AddFarmFieldSharingPermissionsResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddFarmFieldSharingPermissionsRequest_V1
    {
        [JsonProperty]
        public Guid FarmID { get; set; }
        [JsonProperty]
        public List<Guid> FarmIDs { get; set; }
        [JsonProperty]
        public List<Guid> FieldIDs { get; set; }

        public ServerSync_AddFarmFieldSharingPermissionsRequest_V1()
        {
            FarmID = Guid.Empty;
            FarmIDs = new List<Guid>();
            FieldIDs = new List<Guid>();
        }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddFarmFieldSharingPermissionsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        /// <summary>
        /// Separate from the Errors field of AddFarmFieldSharingPermissionsResult, which holds the
        /// wrapper's own flag.
        /// </summary>
        [JsonProperty]
        public bool Errors { get; set; }
        [JsonProperty]
        public string ErrorMessage { get; set; }

        public ServerSync_AddFarmFieldSharingPermissionsResult_V1()
        {
            Success = false;
            Errors = false;
            ErrorMessage = "";
        }
    }

}
