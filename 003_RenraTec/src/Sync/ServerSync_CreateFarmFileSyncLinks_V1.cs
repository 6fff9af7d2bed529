/*
 * Defines the messages for creating file-sync links between a farm or field and another company,
 * each link naming a topic, share type and share direction. The batch request holds a list of link
 * entries with the same six fields as the caller-side CreateFarmFileSyncLinkRequest. The reply
 * pairs an overall Success flag with per-link entries that carry their own Success,
 * NoFileSyncTopic and RequestAlreadyExists flags. CreateFarmFileSyncLinksResult wraps the reply
 * with an error flag and message.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    public class CreateFarmFileSyncLinkRequest
    {
        public Guid FarmID { get; set; }
        public Guid FieldID { get; set; }
        public Guid OtherCompanyID { get; set; }
        public string TopicType { get; set; }
        public string ShareType { get; set; }
        public string ShareDirection { get; set; }

        /// <summary>
        /// All three IDs start as Guid.Empty and all three strings as empty, so a fresh request
        /// holds no nulls.
        /// </summary>
        public CreateFarmFileSyncLinkRequest()
        {
            FarmID = Guid.Empty;
            FieldID = Guid.Empty;
            OtherCompanyID = Guid.Empty;
            TopicType = "";
            ShareType = "";
            ShareDirection = "";
        }
    }


    public class CreateFarmFileSyncLinksResult
    {
        public bool Errors;
        public ServerSync_CreateFarmFileSyncLinksResult_V1 Result;
        public string ErrorMessage = "";
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmFileSyncLinksRequest_V1
    {
        /// <summary>
        /// Opt-in serialization writes this list as the only member, under the key links as
        /// spelled; because it starts empty, a batch with no links goes out as an empty array, not
        /// null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_CreateFarmFileSyncLinksRequest_Link_V1> links { get; set; }

        public ServerSync_CreateFarmFileSyncLinksRequest_V1()
        {
            links = new List<ServerSync_CreateFarmFileSyncLinksRequest_Link_V1>();
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmFileSyncLinksResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public List<ServerSync_CreateFarmFileSyncLinksResult_Link_V1> links { get; set; }

        /// <summary>
        /// Deserialization runs this constructor before reading keys, so a reply that omits Success
        /// reads false and one that omits links gives an empty list.
        /// </summary>
        public ServerSync_CreateFarmFileSyncLinksResult_V1()
        {
            Success = false;
            links = new List<ServerSync_CreateFarmFileSyncLinksResult_Link_V1>();
        }
    }


    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmFileSyncLinksRequest_Link_V1
    {
        [JsonProperty]
        public Guid OtherCompanyID { get; set; }

        [JsonProperty]
        public Guid FarmID { get; set; }

        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string TopicType { get; set; }

        [JsonProperty]
        public string ShareType { get; set; }

        [JsonProperty]
        public string ShareDirection { get; set; }

        public ServerSync_CreateFarmFileSyncLinksRequest_Link_V1()
        {
            OtherCompanyID = Guid.Empty;
            FarmID = Guid.Empty;
            FieldID = Guid.Empty;
            TopicType = "";
            ShareType = "";
            ShareDirection = "";
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmFileSyncLinksResult_Link_V1
    {
        [JsonProperty]
        public Guid OtherCompanyID { get; set; }

        [JsonProperty]
        public Guid FarmID { get; set; }

        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string TopicType { get; set; }

        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public bool NoFileSyncTopic { get; set; }

        [JsonProperty]
        public bool RequestAlreadyExists { get; set; }

        /// <summary>
        /// Each flag starts false, so an entry lacking one reads as not succeeded, no missing topic
        /// and no duplicate request.
        /// </summary>
        public ServerSync_CreateFarmFileSyncLinksResult_Link_V1()
        {
            OtherCompanyID = Guid.Empty;
            FarmID = Guid.Empty;
            FieldID = Guid.Empty;
            TopicType = "";
            Success = false;
            NoFileSyncTopic = false;
            RequestAlreadyExists = false;
        }
    }
}
