/*
 * Returns the users linked to one farm, each with name, email and company text, account and
 * membership state, a farm contact ID and a set of role and permission flags. The result has no
 * Success flag, only the list, which the constructor makes empty. Both classes opt in to JSON and
 * mark every property, so each one shown is sent.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetUsersForFarmResult_V1
    {
        [JsonProperty]
        public List<ServerSync_GetUsersForFarm_User_V1> FarmUsers { get; set; }

        public ServerSync_GetUsersForFarmResult_V1()
        {
            FarmUsers = new List<ServerSync_GetUsersForFarm_User_V1>();
        }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_GetUsersForFarm_User_V1
    {
        [JsonProperty]
        public string FullName { get; set; }
        [JsonProperty]
        public string Email { get; set; }
        [JsonProperty]
        public string CompanyName { get; set; }
        [JsonProperty]
        public bool AccountDisabled { get; set; }
        [JsonProperty]
        public bool MemberOfThisFarm { get; set; }
        [JsonProperty]
        public Guid FarmContactID { get; set; }
        /// <summary>
        /// IsConsultant, IsFarmer, WholeFarmPermission and the operator flags are independent
        /// booleans, so one user may hold several roles at once or none.
        /// </summary>
        [JsonProperty]
        public bool IsConsultant { get; set; }
        [JsonProperty]
        public bool IsFarmer { get; set; }
        [JsonProperty]
        public bool IsSprayOperator { get; set; }
        [JsonProperty]
        public bool IsHarvestOperator { get; set; }
        [JsonProperty]
        public bool IsVariableRateOperator { get; set; }
        [JsonProperty]
        public bool WholeFarmPermission { get; set; }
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

        /// <summary>
        /// Sets empty text and a Guid.Empty contact ID; these are the values left for any member
        /// the JSON omits.
        /// </summary>
        public ServerSync_GetUsersForFarm_User_V1()
        {
            FullName = "";
            Email = "";
            CompanyName = "";
            // AccountDisabled is the only flag that defaults to true, so a user whose JSON omits
            // it reads as disabled.
            AccountDisabled = true;
            MemberOfThisFarm = false;
            FarmContactID = Guid.Empty;
            IsConsultant = false;
            IsFarmer = false;
            IsSprayOperator = false;
            IsHarvestOperator = false;
            IsVariableRateOperator = false;
            WholeFarmPermission = false;
            IsSeederOperator = false;
            IsSoilTestOperator = false;
            IsFieldOperator = false;
            IsFertilizerOperator = false;
            IsFieldScoutingOperator = false;
        }
    }
}
