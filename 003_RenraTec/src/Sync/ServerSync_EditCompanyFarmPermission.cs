/*
 * Defines the request and reply bodies for editing one company's permissions on one farm. The
 * request names the farm and company by ID and carries role flags plus whole-farm and active
 * switches. The reply reports only whether the edit succeeded. Both types opt in to serialization,
 * so only members marked JsonProperty are sent or read.
 */
using Newtonsoft.Json;
using System;
using System.Net.Http;

namespace RenraTec.Sync
{
    /// <summary>
    /// PartnersPortal Only
    /// Edits a permission for a user to a company/farm combo
    /// 
    /// URL: PartnersPortal - /EditCompanyFarmPermission
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_EditCompanyFarmPermissionRequest_V1
    {
        /// <summary>
        /// The farm and company IDs together pick the pairing whose permission is edited; both
        /// start as Guid.Empty.
        /// </summary>
        [JsonProperty] public Guid FarmID { get; set; }
        [JsonProperty] public Guid CompanyID { get; set; }
        /// <summary>
        /// Each role flag is an independent boolean, and nothing in this type stops several roles
        /// from being set at once.
        /// </summary>
        [JsonProperty] public bool IsConsultant { get; set; }
        [JsonProperty] public bool IsFarmer { get; set; }
        [JsonProperty] public bool IsSprayOperator { get; set; }
        [JsonProperty] public bool IsHarvester { get; set; }
        [JsonProperty] public bool IsVariableRateOperator { get; set; }
        [JsonProperty] public bool WholeFarmPermission { get; set; }
        [JsonProperty] public bool Active { get; set; }
        [JsonProperty] public bool IsSeederOperator { get; set; }
        [JsonProperty] public bool IsSoilTestOperator { get; set; }
        [JsonProperty] public bool IsFieldOperator { get; set; }
        [JsonProperty] public bool IsFertilizerOperator { get; set; }
        [JsonProperty] public bool IsFieldScoutingOperator { get; set; }
        [JsonProperty] public bool IsOwner { get; set; }

        /// <summary>
        /// Sets every member to its runtime default, so a new request grants no roles and has
        /// WholeFarmPermission and Active false until the caller sets them.
        /// </summary>
        public ServerSync_EditCompanyFarmPermissionRequest_V1()
        {
            FarmID = Guid.Empty;
            CompanyID = Guid.Empty;
            IsConsultant = false;
            IsFarmer = false;
            IsSprayOperator = false;
            IsHarvester = false;
            IsVariableRateOperator = false;
            WholeFarmPermission = false;
            Active = false;
            IsSeederOperator = false;
            IsSoilTestOperator = false;
            IsFieldOperator = false;
            IsFertilizerOperator = false;
            IsFieldScoutingOperator = false;
            IsOwner = false;
        }
    }

    /// <summary>
    /// PartnersPortal Only
    /// Edits a permission for a user to a company/farm combo
    /// 
    /// URL: PartnersPortal - /EditCompanyFarmPermission
    /// Method: POST
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_EditCompanyFarmPermissionResult_V1
    {
        /// <summary>
        /// Starts false, so a reply that omits Success deserializes as a failure.
        /// </summary>
        [JsonProperty] public bool Success { get; set; }

        public ServerSync_EditCompanyFarmPermissionResult_V1()
        {
            Success = false;
        }
    }
}
