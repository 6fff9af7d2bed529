/*
 * Declares the request bodies for the John Deere endpoints as Newtonsoft opt-in classes. Each
 * [JsonProperty] goes out under its exact C# name, so renaming a property changes the wire format.
 * Every top-level request except GetStatistics carries a CompanyID. The string ids after it match
 * what earlier replies return: OrgID from GetOrganizations, JDFarmID from GetFarms, JDFieldID from
 * GetFields, FieldOperationID from GetFieldOperations and MapLayerSummaryID from
 * GetMapLayerSummaries. The Set requests pair those string ids with Guid values, and the
 * StandardMaps requests name a farm and a list of its fields.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    // Bodies the client posts to /api1/JohnDeere; the server answers each with the matching _Result_V1.

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetOrganizations_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    /// <summary>
    /// Has no properties, so it serialises as an empty JSON object {}.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetStatistics_Request_V1
    {
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetStatus_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetLoginURL_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFarms_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Takes the OrgID from a GetOrganizations reply. The same id is named JDOrgID here and in
        /// the Machines, Set and StandardMaps requests, but OrgID in the boundary, operation,
        /// measurement and map-layer requests.
        /// </summary>
        [JsonProperty]
        public string JDOrgID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFields_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        [JsonProperty]
        public string JDFarmID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMachines_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDOrgID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldBoundaries_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string OrgID { get; set; } = "";

        /// <summary>
        /// A string, like JDFieldID in GetFields replies, unlike the Guid FieldID of the
        /// StandardMaps field entries.
        /// </summary>
        [JsonProperty]
        public string FieldID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldOperations_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string OrgID { get; set; } = "";

        [JsonProperty]
        public string FieldID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string OrgID { get; set; } = "";

        /// <summary>
        /// Filled from FieldOperationID in a GetFieldOperations reply; the key name differs between
        /// the two.
        /// </summary>
        [JsonProperty]
        public string OperationID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMapLayerSummaries_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string OrgID { get; set; } = "";

        [JsonProperty]
        public string FieldID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMapLayers_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string OrgID { get; set; } = "";

        /// <summary>
        /// Filled from MapLayerSummaryID in a GetMapLayerSummaries reply, under the same key name.
        /// </summary>
        [JsonProperty]
        public string MapLayerSummaryID { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_SetJDOrgSettings_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        /// <summary>
        /// A separate Guid sent alongside CompanyID, so the company the request is made under and
        /// the value being set can differ.
        /// </summary>
        [JsonProperty]
        public Guid NewCompanyID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_SetJDOrgFarmSettings_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        [JsonProperty]
        public string JDFarmID { get; set; } = "";

        [JsonProperty]
        public Guid NewFarmID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_SetJDOrgFarmFieldSettings_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// This request names the farm twice: by the Guid FarmID and by JDOrgID plus JDFarmID. Both
        /// are sent exactly as set.
        /// </summary>
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        [JsonProperty]
        public string JDFarmID { get; set; } = "";

        [JsonProperty]
        public string JDFieldID { get; set; } = "";

        [JsonProperty]
        public Guid NewFieldID { get; set; } = Guid.Empty;
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_UploadStandardMaps_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Defaults to false and is always sent together with Fields. A request with AllFields true
        /// still carries whatever Fields holds, and one built without setting either sends false
        /// and an empty array.
        /// </summary>
        [JsonProperty]
        public bool AllFields { get; set; }

        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        [JsonProperty]
        public string JDFarmID { get; set; } = "";

        /// <summary>
        /// Each entry pairs a Guid FieldID with the string JDFieldID of one field. The list starts
        /// empty, so it serialises as an array unless a caller assigns null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_JohnDeere_UploadStandardMaps_Field_Request_V1> Fields { get; set; } = new List<ServerSync_JohnDeere_UploadStandardMaps_Field_Request_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_UploadStandardMaps_Field_Request_V1
    {
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDFieldID { get; set; } = "";
    }

    /// <summary>
    /// Mirrors UploadStandardMaps_Request_V1 field for field but is a distinct type, so a change to
    /// one is not carried to the other.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_RemoveStandardMaps_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public bool AllFields { get; set; }

        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDOrgID { get; set; } = "";

        [JsonProperty]
        public string JDFarmID { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_RemoveStandardMaps_Field_Request_V1> Fields { get; set; } = new List<ServerSync_JohnDeere_RemoveStandardMaps_Field_Request_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_RemoveStandardMaps_Field_Request_V1
    {
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string JDFieldID { get; set; } = "";
    }
}
