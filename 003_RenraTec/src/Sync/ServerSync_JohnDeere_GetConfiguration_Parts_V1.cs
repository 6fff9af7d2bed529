/*
 * Describes the rows that link John Deere farms and fields to Guid-keyed farm and field records.
 * They are read with Newtonsoft under opt-in rules, so only [JsonProperty] members travel, under
 * their C# names. A farm row pairs JDOrgID, JDFarmID and JDFarmName with a Guid FarmID and
 * FarmName. It also holds two lists: Fields, whose rows pair JD field ids with Guid field ids, and
 * CRFields, which holds bare Guid-and-name entries. The WelteTo classes each carry just one Guid
 * id and its name.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    // The farm, field and company rows inside ServerSync_JohnDeere_GetConfiguration_Result_V1.

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_Farm_Result_V1
    {
        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        [JsonProperty]
        public string JDFarmID { get; set; } = "";

        [JsonProperty]
        public string JDFarmName { get; set; } = "";

        /// <summary>
        /// A Guid, unlike the string JDFarmID above, so each farm row carries one id of each kind.
        /// </summary>
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string FarmName { get; set; } = "";

        /// <summary>
        /// Both lists start empty, so a reply that omits either key deserialises to an empty list
        /// rather than null; a key sent as JSON null would still set null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_Field_Result_V1> Fields { get; set; } = new List<ServerSync_JohnDeere_GetConfiguration_Field_Result_V1>();

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_WelteToField_Result_V1> CRFields { get; set; } = new List<ServerSync_JohnDeere_GetConfiguration_WelteToField_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_Field_Result_V1
    {
        /// <summary>
        /// Carries the same kind of id as the farm row's JDFarmID, so a field row can be matched to
        /// a farm on its own.
        /// </summary>
        [JsonProperty]
        public string JDFarmID { get; set; } = "";

        [JsonProperty]
        public string JDFieldID { get; set; } = "";

        [JsonProperty]
        public string JDFieldName { get; set; } = "";

        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string FieldName { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_WelteToCompany_Result_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string CompanyName { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_WelteToFarm_Result_V1
    {
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string FarmName { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetConfiguration_WelteToField_Result_V1
    {
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string FieldName { get; set; } = "";
    }
}
