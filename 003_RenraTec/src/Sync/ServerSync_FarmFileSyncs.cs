/*
 * Types for accepting a batch of farm file-sync links in a single request. The request wraps a
 * list of link entries, each with one FileSyncTopicLinkID. The reply carries an overall Success
 * plus a list of per-link entries, each with its own ID and Success, so one link can fail while
 * others succeed. AcceptFarmFileSyncLinkRequest holds the same single ID but has no Json
 * attributes, so it is not one of the opt-in wire types.
 */
using System;
using System.Collections.Generic;
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AcceptFarmFileSyncLinkRequest
    {
        public Guid FileSyncTopicLinkID { get; set; }

        public AcceptFarmFileSyncLinkRequest()
        {
            FileSyncTopicLinkID = Guid.Empty;
        }
    }

    public class AcceptFarmFileSyncLinksResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AcceptFarmFileSyncLinksResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AcceptFarmFileSyncLinksRequest_V1
    {
        /// <summary>
        /// JsonProperty without a name keeps the member name, so the JSON key is the lowercase
        /// links; renaming this property changes the wire format.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_AcceptFarmFileSyncLinksRequest_Link_V1> links { get; set; }

        public ServerSync_AcceptFarmFileSyncLinksRequest_V1()
        {
            links = new List<ServerSync_AcceptFarmFileSyncLinksRequest_Link_V1>();
        }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AcceptFarmFileSyncLinksResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        /// <summary>
        /// Also serialized under the lowercase name links.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_AcceptFarmFileSyncLinksResult_Link_V1> links { get; set; }

        public ServerSync_AcceptFarmFileSyncLinksResult_V1()
        {
            Success = false;
            links = new List<ServerSync_AcceptFarmFileSyncLinksResult_Link_V1>();
        }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AcceptFarmFileSyncLinksRequest_Link_V1
    {
        [JsonProperty]
        public Guid FileSyncTopicLinkID { get; set; }

        public ServerSync_AcceptFarmFileSyncLinksRequest_Link_V1()
        {
            FileSyncTopicLinkID = Guid.Empty;
        }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AcceptFarmFileSyncLinksResult_Link_V1
    {
        [JsonProperty]
        public Guid FileSyncTopicLinkID { get; set; }
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Starts as Guid.Empty and false, so an entry missing either field reads as a failure that
        /// names no link.
        /// </summary>
        public ServerSync_AcceptFarmFileSyncLinksResult_Link_V1()
        {
            FileSyncTopicLinkID = Guid.Empty;
            Success = false;
        }
    }
}
