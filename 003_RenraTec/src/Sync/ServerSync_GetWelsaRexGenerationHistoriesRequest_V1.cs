/*
 * Asks for generation histories by the creating company's ID, which defaults to Guid.Empty.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetWelsaRexGenerationHistoriesRequest_V1
    {
        [JsonProperty]
        public Guid CreatedByCompanyID { get; set; } = Guid.Empty;
    }
}
