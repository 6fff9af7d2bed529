/*
 * Types for linking a contact to a farm through FarmID and ContactID. Besides Success, the reply
 * reports AlreadyExists, the FarmContactID and a list of Changes as strings. All of these start at
 * false, Guid.Empty or an empty list, so a reply missing a field still reads without null checks.
 */
using System;
using System.Collections.Generic;
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddFarmContactResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AddFarmContactResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddFarmContactRequest_V1
    {
        [JsonProperty]
        public Guid FarmID { get; set; }
        [JsonProperty]
        public Guid ContactID { get; set; }

        public ServerSync_AddFarmContactRequest_V1()
        {
            FarmID = Guid.Empty;
            ContactID = Guid.Empty;
        }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddFarmContactResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        /// <summary>
        /// A separate flag from Success, so both have to be read to tell a newly created link from
        /// one that was already there.
        /// </summary>
        [JsonProperty]
        public bool AlreadyExists { get; set; }
        [JsonProperty]
        public Guid FarmContactID { get; set; }
        [JsonProperty]
        public List<string> Changes { get; set; }

        public ServerSync_AddFarmContactResult_V1()
        {
            Success = false;
            AlreadyExists = false;
            Changes = new List<string>();
            FarmContactID = Guid.Empty;
        }
    }
}
