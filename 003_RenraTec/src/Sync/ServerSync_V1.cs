/*
 * Defines the request to remove a company affiliation by CompanyID, which starts as Guid.Empty,
 * and the reply with a single Success flag that defaults to false, wrapped by
 * DeleteCompanyAffiliateResult with an error flag and message.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class DeleteCompanyAffiliateResult
    {
        public bool Errors;
        public ServerSync_DeleteCompanyAffiliateResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteCompanyAffiliateRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }

        public ServerSync_DeleteCompanyAffiliateRequest_V1()
        {
            CompanyID = Guid.Empty;
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_DeleteCompanyAffiliateResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        public ServerSync_DeleteCompanyAffiliateResult_V1()
        {
            Success = false;
        }
    }
}
