/*
 * Request, reply and wrapper for adding a company identifier code, shaped like the affiliate
 * types: the code starts as an empty string and Success as false, and the reply carries nothing
 * besides that flag.
 */
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddCompanyIdentifierResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AddCompanyIdentifierResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddCompanyIdentifierRequest_V1
    {
        [JsonProperty]
        public string IdentifierCode { get; set; }

        public ServerSync_AddCompanyIdentifierRequest_V1()
        {
            IdentifierCode = "";
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddCompanyIdentifierResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        public ServerSync_AddCompanyIdentifierResult_V1()
        {
            Success = false;
        }
    }
}
