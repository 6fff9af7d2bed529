/*
 * Request, reply and wrapper types for adding a company affiliate by identifier code. Json.NET
 * runs the constructors before filling properties, so a reply that lacks CompanyName or Success
 * keeps "" and false instead of null text.
 */
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddCompanyAffiliateResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AddCompanyAffiliateResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddCompanyAffiliateRequest_V1
    {
        [JsonProperty]
        public string IdentifierCode { get; set; }

        public ServerSync_AddCompanyAffiliateRequest_V1()
        {
            IdentifierCode = "";
        }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddCompanyAffiliateResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
        public string CompanyName { get; set; }

        public ServerSync_AddCompanyAffiliateResult_V1()
        {
            Success = false;
            CompanyName = "";
        }
    }

}
