using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    // The result that Server_Sync_GetCompanyIdentifiers has returned
    public class GetCompanyIdentifiersResult
    {
        // true if there were errors
        // false if there were no errors
        public bool Errors;
        // information which server sent back
        public ServerSync_GetCompanyIdentifiersResult_V1 Result;
        // if Errors, this will have an error message
        public string ErrorMessage = "";
    }

    // This is the main data structure request
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyIdentifiersRequest_V1
    {
        /// <summary>
        /// With OptIn, only members marked JsonProperty are serialized, so a new member needs this
        /// attribute to reach the server.
        /// </summary>
        [JsonProperty()]
        public Guid CompanyID { get; set; }

        /// <summary>
        /// Starts with Guid.Empty so that an unset request still sends a well-formed id instead of
        /// failing.
        /// </summary>
        public ServerSync_GetCompanyIdentifiersRequest_V1()
        {
            CompanyID = Guid.Empty;
        }
    }

    // This is the main data structure result
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyIdentifiersResult_V1
    {
        [JsonProperty()]
        public List<ServerSync_GetCompanyIdentifiers_ID_V1> CompanyIdentifiers { get; set; }

        /// <summary>
        /// Starts with an empty list so callers can enumerate the result without a null check.
        /// </summary>
        public ServerSync_GetCompanyIdentifiersResult_V1()
        {
            CompanyIdentifiers = new List<ServerSync_GetCompanyIdentifiers_ID_V1>();
        }
    }
    // Key/value pair of a company identifier and its code
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyIdentifiers_ID_V1
    {
        [JsonProperty()]
        public Guid CompanyIdentifier { get; set; }

        [JsonProperty()]
        public string IdentifierCode { get; set; }

        /// <summary>
        /// This is the only constructor and it takes arguments, so Newtonsoft binds the JSON values
        /// to these parameters by name when it deserializes.
        /// </summary>
        public ServerSync_GetCompanyIdentifiers_ID_V1(Guid companyIdentifier, string identifierCode)
        {
            this.CompanyIdentifier = companyIdentifier;
            this.IdentifierCode = identifierCode;
        }
    }
}
