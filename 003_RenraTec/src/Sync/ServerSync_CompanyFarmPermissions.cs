/*
 * Types for granting a company permissions on a farm. The request names the farm and the company
 * by ID and carries one flag per role, plus WholeFarmPermission, Active and IsOwner; the reply
 * reports only Success. Every flag starts false and both IDs start at Guid.Empty, so each flag and
 * ID has to be set explicitly.
 */
using System;
using RenraTec.Http;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class AddCompanyFarmPermissionResult
    {
        public bool Errors;
        public string ErrorMessage = "";
        public ServerSync_AddCompanyFarmPermissionResult_V1 Result;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddCompanyFarmPermissionRequest_V1
    {
        /// <summary>
        /// FarmID and CompanyID together pick the pair the permission applies to; they stay
        /// Guid.Empty unless assigned.
        /// </summary>
        [JsonProperty]
        public Guid FarmID { get; set; }
        [JsonProperty]
        public Guid CompanyID { get; set; }
        [JsonProperty]
        public bool IsConsultant { get; set; }
        [JsonProperty]
        public bool IsFarmer { get; set; }
        [JsonProperty]
        public bool IsSprayOperator { get; set; }
        [JsonProperty]
        public bool IsHarvester { get; set; }
        [JsonProperty]
        public bool IsVariableRateOperator { get; set; }
        [JsonProperty]
        public bool WholeFarmPermission { get; set; }
        [JsonProperty]
        public bool Active { get; set; }
        [JsonProperty]
        public bool IsSeederOperator { get; set; }
        [JsonProperty]
        public bool IsSoilTestOperator { get; set; }
        [JsonProperty]
        public bool IsFieldOperator { get; set; }
        [JsonProperty]
        public bool IsFertilizerOperator { get; set; }
        [JsonProperty]
        public bool IsFieldScoutingOperator { get; set; }
        [JsonProperty]
        public bool IsOwner { get; set; }

        /// <summary>
        /// Restates the C# defaults so every field has a known starting value: both IDs are
        /// Guid.Empty and all thirteen flags are false. Active is one of those flags, so it stays
        /// false unless the caller sets it along with the roles.
        /// </summary>
        public ServerSync_AddCompanyFarmPermissionRequest_V1()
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
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_AddCompanyFarmPermissionResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Success starts false, so a reply without that field reads as not successful.
        /// </summary>
        public ServerSync_AddCompanyFarmPermissionResult_V1()
        {
            Success = false;
        }
    }

}
