using System;

using Newtonsoft.Json;

using System.Net.Http;
using RenraTec.Models.FileSync;

namespace RenraTec.Sync
{
    /// <summary>
    /// Gets the details of a lab sample import batch for a company.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAandLImportDetailsRequest_V1
    {
        /// <summary>
        /// The unique identifier of the company to list lab samples from
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;
        /// <summary>
        /// The unique identifier of the sample import batch.
        /// </summary>
        [JsonProperty] public Guid CompanyAandLSamplesImportID { get; set; } = Guid.Empty;
    }

}
