using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Result may be null when Errors is true.
    /// </summary>
    public class GetAdminWelsaRexBuilderOverviewResult
    {
        public string ErrorMessage = "";
        public bool Errors = false;
        public ServerSync_GetAdminWelsaRexBuilderOverviewResult_V1 Result;
    }

    /// <summary>
    /// Gets an overview of the WelsaRex operations for given a company/farm, and year.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetAdminWelsaRexBuilderOverviewRequest_V1
    {
        /// <summary>
        /// If supplied then results will be limited to only field work orders from these companies.
        /// </summary>
        [JsonProperty] public List<Guid> CompanyIDs { get; set; } = new List<Guid>();
        /// <summary>
        /// The year to look at WelsaRex operations over.
        /// </summary>
        [JsonProperty] public int Year { get; set; }
    }

    /// <summary>
    /// Gets an overview of the WelsaRex operations for given a company/farm, and year.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetAdminWelsaRexBuilderOverviewResult_V1
    {
        /// <summary>
        /// True if the request was processed successfully.
        /// </summary>
        [JsonProperty] public bool Success { get; set; }
        /// <summary>
        /// Results
        /// </summary>
        [JsonProperty] public List<ServerSync_GetAdminWelsaRexBuilderOverview_FieldWorkOrder_V1> FieldWorkOrders { get; set; } = new List<ServerSync_GetAdminWelsaRexBuilderOverview_FieldWorkOrder_V1>();
    }

    /// <summary>
    /// Gets an overview of the WelsaRex operations for given a company/farm, and year.
    /// 
    /// URL: SelfHost
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetAdminWelsaRexBuilderOverview_FieldWorkOrder_V1
    {
        /// <summary>
        /// The unique identifer of the field work order.
        /// </summary>
        [JsonProperty] public Guid FieldWorkOrderID { get; set; } = Guid.Empty;
        /// <summary>
        /// The unique identifier of the company who created the operation.
        /// </summary>
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;
        /// <summary>
        /// The name of the company who created the operation.
        /// </summary>
        [JsonProperty] public string CompanyName { get; set; } = "";
        /// <summary>
        /// The unique identifier of the farm who the field work order was created for.
        /// </summary>
        [JsonProperty] public Guid FarmID { get; set; } = Guid.Empty;
        /// <summary>
        /// The name of the farm the field work order was created for.
        /// </summary>
        [JsonProperty] public string FarmName { get; set; } = "";
        /// <summary>
        /// The unique identifier of the field where the work was completed.
        /// </summary>
        [JsonProperty] public Guid FieldID { get; set; } = Guid.Empty;
        /// <summary>
        /// The name of the field where the work was completed.
        /// </summary>
        [JsonProperty] public string FieldName { get; set; } = "";
        /// <summary>
        /// The country where the field is located.
        /// </summary>
        [JsonProperty] public string Country { get; set; } = "";
        /// <summary>
        /// The state where the field is located.
        /// </summary>
        [JsonProperty] public string State { get; set; } = "";
    }
}
