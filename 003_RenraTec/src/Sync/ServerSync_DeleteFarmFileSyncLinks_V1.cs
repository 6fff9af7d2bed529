/*
 * Defines the messages for removing file-sync links by their FileSyncTopicLinkID. The caller-side
 * DeleteFarmFileSyncLinkRequest holds one ID, and the batch request carries a list of link entries
 * with one ID each. The reply has an overall Success flag plus a list of per-link entries pairing
 * an ID with its own Success. DeleteFarmFileSyncLinksResult wraps that reply with an error flag
 * and message.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class DeleteFarmFileSyncLinkRequest
    {
        public Guid FileSyncTopicLinkID { get; set; }

        public DeleteFarmFileSyncLinkRequest()
        {
            FileSyncTopicLinkID = Guid.Empty;
        }
    }


    public class DeleteFarmFileSyncLinksResult
    {
        public bool Errors;
        public ServerSync_DeleteFarmFileSyncLinksResult_V1 Result;
        public string ErrorMessage = "";
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteFarmFileSyncLinksRequest_V1
    {
        /// <summary>
        /// The constructor makes this an empty list, so an empty batch serializes as an empty array
        /// and items can be added without a null check.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_DeleteFarmFileSyncLinksRequest_Link_V1> links { get; set; }

        public ServerSync_DeleteFarmFileSyncLinksRequest_V1()
        {
            links = new List<ServerSync_DeleteFarmFileSyncLinksRequest_Link_V1>();
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteFarmFileSyncLinksResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public List<ServerSync_DeleteFarmFileSyncLinksResult_Link_V1> links { get; set; }

        public ServerSync_DeleteFarmFileSyncLinksResult_V1()
        {
            Success = false;
            links = new List<ServerSync_DeleteFarmFileSyncLinksResult_Link_V1>();
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteFarmFileSyncLinksRequest_Link_V1
    {
        [JsonProperty]
        public Guid FileSyncTopicLinkID { get; set; }

        public ServerSync_DeleteFarmFileSyncLinksRequest_Link_V1()
        {
            FileSyncTopicLinkID = Guid.Empty;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteFarmFileSyncLinksResult_Link_V1
    {
        [JsonProperty]
        public Guid FileSyncTopicLinkID { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// A reply entry that omits either key keeps Guid.Empty or false, so it reads as not
        /// deleted.
        /// </summary>
        public ServerSync_DeleteFarmFileSyncLinksResult_Link_V1()
        {
            FileSyncTopicLinkID = Guid.Empty;
            Success = false;
        }
    }
}
