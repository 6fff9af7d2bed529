/*
 * Defines the JSON message shapes for a ClimateFieldView sync exchange. Request types are
 * serialized and sent, V1 result types are deserialized from the reply, and per-operation wrapper
 * types pair a local Errors flag and ErrorMessage with a deserialized result. Every type marked
 * OptIn serializes only members carrying JsonProperty, so a new member stays out of the payload
 * until it gets that attribute. Defaults of empty strings, Guid.Empty, false and empty lists mean
 * a reply that omits a member still gives a usable object. Wrapper Result fields have no
 * initializer and start null until assigned.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    // ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1
    {
        /// <summary>
        /// The CFV-prefixed ids are strings, while FarmID is a Guid, so this class holds both kinds
        /// of identity for one farm in a single object.
        /// </summary>
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmName { get; set; } = "";
        /// <summary>
        /// Defaults to false, so a reply that omits Active deserializes as inactive.
        /// </summary>
        [JsonProperty]
        public bool Active { get; set; } = false;
        /// <summary>
        /// An omitted FarmID stays Guid.Empty, which cannot be told apart from an explicit empty
        /// Guid in the payload.
        /// </summary>
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string FarmName { get; set; } = "";
        /// <summary>
        /// Declared as a public field rather than a property; OptIn still serializes it because it
        /// carries JsonProperty. It starts as an empty list, so looping over it needs no null check
        /// unless the payload sends an explicit null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_Field_Result_V1> Fields = new List<ServerSync_ClimateFieldView_GetConfiguration_Field_Result_V1>();
        /// <summary>
        /// Each entry holds only FieldID and FieldName. This is a smaller shape than Fields, whose
        /// entries also carry the CFV ids and Active.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsField_Result_V1> CRFields = new List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsField_Result_V1>();
    }

    // ServerSync_ClimateFieldView_GetConfiguration_Field_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetConfiguration_Field_Result_V1
    {
        /// <summary>
        /// Repeats the org and farm CFV ids on each field entry, so a field can be read without its
        /// parent farm object.
        /// </summary>
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
        [JsonProperty]
        public string CFVFieldID { get; set; } = "";
        [JsonProperty]
        public string CFVFieldName { get; set; } = "";
        /// <summary>
        /// Guid.Empty here is what a reply that leaves FieldID out deserializes to.
        /// </summary>
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string FieldName { get; set; } = "";
        /// <summary>
        /// Same default-false rule as the farm's Active; a field's Active is stored independently
        /// of its farm's.
        /// </summary>
        [JsonProperty]
        public bool Active { get; set; } = false;
    }

    // ServerSync_ClimateFieldView_GetConfiguration_CropRecordsField_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetConfiguration_CropRecordsField_Result_V1
    {
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string FieldName { get; set; } = "";
    }

    // ServerSync_ClimateFieldView_GetConfiguration_CropRecordsCompany_Result_V1
    public class ServerSync_ClimateFieldView_GetConfiguration_CropRecordsCompany_Result_V1
    {
        /// <summary>
        /// This class lacks the OptIn attribute, so Json.NET's default member serialization
        /// applies. Any public member added later would be serialized even without JsonProperty.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CompanyName { get; set; } = "";
    }

    // ServerSync_ClimateFieldView_GetConfiguration_CropRecordsFarm_Result_V1
    public class ServerSync_ClimateFieldView_GetConfiguration_CropRecordsFarm_Result_V1
    {
        /// <summary>
        /// Also lacks OptIn, so the same default rule applies: every public member is serialized,
        /// with or without JsonProperty.
        /// </summary>
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string FarmName { get; set; } = "";
    }

    // ClimateFieldView_GetFarms_Result
    public class ClimateFieldView_GetFarms_Result
    {
        /// <summary>
        /// Errors and ErrorMessage sit beside Result and are separate from the Success and
        /// ErrorMessage inside it, so a caller has two failure signals to check.
        /// </summary>
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// No initializer, so Result is null until assigned; check for null before dereferencing
        /// it.
        /// </summary>
        public ServerSync_ClimateFieldView_GetFarms_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_GetFarms_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFarms_Request_V1
    {
        /// <summary>
        /// Both values are always sent together; if left unset they go out as Guid.Empty and an
        /// empty string.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
    }

    // ServerSync_ClimateFieldView_GetFarms_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFarms_Result_V1
    {
        /// <summary>
        /// Defaults to false, so a reply that omits Success reads as a failure.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        /// <summary>
        /// Mirrors the request's CFVOrgID by name and type, so request and reply use the same JSON
        /// key.
        /// </summary>
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Starts empty, so a reply with no farms and a reply that omits Farms look the same to a
        /// caller.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetFarms_Farm_Result_V1> Farms { get; set; } = new List<ServerSync_ClimateFieldView_GetFarms_Farm_Result_V1>();
    }

    // ServerSync_ClimateFieldView_GetFarms_Farm_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFarms_Farm_Result_V1
    {
        /// <summary>
        /// Pairs a CFV farm id and name with a local FarmID; an omitted FarmID stays Guid.Empty.
        /// </summary>
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmName { get; set; } = "";
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
    }

    // ClimateFieldView_GetFieldBoundaries_Result
    public class ClimateFieldView_GetFieldBoundaries_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned, as in the other wrappers.
        /// </summary>
        public ServerSync_ClimateFieldView_GetFieldBoundaries_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_GetFieldBoundaries_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFieldBoundaries_Request_V1
    {
        /// <summary>
        /// Uses OrgID and FieldID without the CFV prefix, so the JSON keys are "OrgID" and
        /// "FieldID", unlike the CFVOrgID key used by the GetFarms and GetFields requests.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string OrgID { get; set; } = "";
        [JsonProperty]
        public string FieldID { get; set; } = "";
    }

    // ServerSync_ClimateFieldView_GetFieldBoundaries_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFieldBoundaries_Result_V1
    {
        /// <summary>
        /// False unless the reply sets it.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string OrgID { get; set; } = "";
        [JsonProperty]
        public string FieldID { get; set; } = "";
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Each entry is one boundary with an id, a name and geometry text. The list starts empty,
        /// so zero boundaries and a missing member look the same.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetFieldOperations_FieldBoundary_Result_V1> FieldBoundaries { get; set; } = new List<ServerSync_ClimateFieldView_GetFieldOperations_FieldBoundary_Result_V1>();
    }

    // ServerSync_ClimateFieldView_GetFieldOperations_FieldBoundary_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFieldOperations_FieldBoundary_Result_V1
    {
        [JsonProperty]
        public string BoundaryID { get; set; } = "";
        [JsonProperty]
        public string BoundaryName { get; set; } = "";
        /// <summary>
        /// Held as an unparsed string; nothing in these types checks its contents.
        /// </summary>
        [JsonProperty]
        public string BoundaryWKT { get; set; } = "";
    }

    // ClimateFieldView_GetFields_Result
    public class ClimateFieldView_GetFields_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ServerSync_ClimateFieldView_GetFields_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_GetFields_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFields_Request_V1
    {
        /// <summary>
        /// Has the same CompanyID and CFVOrgID shape as the GetFarms request, plus CFVFarmID.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
    }

    // ServerSync_ClimateFieldView_GetFields_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFields_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Entries carry only CFV ids, names and Archived, with no local Guid, unlike the
        /// configuration field type.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetFields_Field_Result_V1> Fields { get; set; } = new List<ServerSync_ClimateFieldView_GetFields_Field_Result_V1>();
    }

    // ServerSync_ClimateFieldView_GetFields_Field_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetFields_Field_Result_V1
    {
        /// <summary>
        /// Defaults to false, so a reply without Archived reads the field as not archived.
        /// </summary>
        [JsonProperty]
        public bool Archived { get; set; } = false;
        [JsonProperty]
        public string CFVFieldID { get; set; } = "";
        [JsonProperty]
        public string CFVFieldName { get; set; } = "";
    }

    // ClimateFieldView_GetLoginURL_Result
    public class ClimateFieldView_GetLoginURL_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Unlike most wrappers here, this one holds LoginURL as a plain string rather than a
        /// Result object.
        /// </summary>
        public string LoginURL = "";
    }

    // ServerSync_ClimateFieldView_GetLoginURL_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetLoginURL_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    // ServerSync_ClimateFieldView_GetLoginURL_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetLoginURL_Result_V1
    {
        /// <summary>
        /// This result has no Success member; ErrorMessage is its only failure-related member. A
        /// reply that omits both leaves LoginURL and ErrorMessage as empty strings.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string LoginURL { get; set; } = "";
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    // ClimateFieldView_GetOrganizations_Result
    public class ClimateFieldView_GetOrganizations_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ServerSync_ClimateFieldView_GetOrganizations_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_GetOrganizations_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetOrganizations_Request_V1
    {
        /// <summary>
        /// CompanyID is the only request member; unset, it is sent as Guid.Empty.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    // ServerSync_ClimateFieldView_GetOrganizations_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetOrganizations_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Starts empty; a reply without Organizations keeps it empty rather than null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetOrganizations_Organization_Result_V1> Organizations { get; set; } = new List<ServerSync_ClimateFieldView_GetOrganizations_Organization_Result_V1>();
    }

    // ServerSync_ClimateFieldView_GetOrganizations_Organization_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetOrganizations_Organization_Result_V1
    {
        [JsonProperty]
        public string OrgID { get; set; } = "";
        [JsonProperty]
        public string Name { get; set; } = "";
        /// <summary>
        /// Type is a free-form string; no enumeration or validation constrains it here.
        /// </summary>
        [JsonProperty]
        public string Type { get; set; } = "";
        /// <summary>
        /// Defaults to true, unlike the other booleans in this document apart from the status
        /// result's ValidToken. A reply without Member reads every organization as a member.
        /// </summary>
        [JsonProperty]
        public bool Member { get; set; } = true;
    }

    // ClimateFieldView_GetStatistics_Result
    public class ClimateFieldView_GetStatistics_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned; the matching request type has no members and serializes as an empty
        /// object.
        /// </summary>
        public ServerSync_ClimateFieldView_GetStatistics_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_GetStatistics_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetStatistics_Request_V1
    {
    }

    // ServerSync_ClimateFieldView_GetStatistics_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetStatistics_Result_V1
    {
        /// <summary>
        /// False unless the reply sets it.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// No initializer, so Statistics is null unless the payload supplies it. Tuple element
        /// names exist only at compile time, so Json.NET reads and writes the entries as Item1,
        /// Item2 and Item3 rather than title, description and value.
        /// </summary>
        [JsonProperty]
        public List<(string title, string description, double value)> Statistics { get; set; }
    }

    // ClimateFieldView_GetStatus_Result
    public class ClimateFieldView_GetStatus_Result
    {
        public bool Errors = false;
        /// <summary>
        /// Defaults to false here, while ValidToken in the server status result defaults to true;
        /// the two defaults differ.
        /// </summary>
        public bool ValidToken = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Held as a string, so no date parsing or time-zone handling happens in these types.
        /// </summary>
        public string TokenExpiry = "";
    }

    // ServerSync_ClimateFieldView_GetStatus_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetStatus_Request_V1
    {
        /// <summary>
        /// CompanyID is the only request member.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    // ServerSync_ClimateFieldView_GetStatus_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_GetStatus_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        /// <summary>
        /// Defaults to true, so a reply that omits ValidToken deserializes as a valid token.
        /// </summary>
        [JsonProperty]
        public bool ValidToken { get; set; } = true;
        [JsonProperty]
        public string TokenExpiry { get; set; } = "";
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    // ClimateFieldView_ResetLinking_Result
    public class ClimateFieldView_ResetLinking_Result
    {
        /// <summary>
        /// The only wrapper here with no result member at all; just Errors and ErrorMessage are
        /// carried.
        /// </summary>
        public bool Errors = false;
        public string ErrorMessage = "";
    }

    // ServerSync_ClimateFieldView_ResetLinking_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_ResetLinking_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }

    // ServerSync_ClimateFieldView_ResetLinking_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_ResetLinking_Result_V1
    {
        /// <summary>
        /// No Success member; only CompanyID and ErrorMessage come back.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    // ClimateFieldView_SetCFVOrgFarmFieldSettings_Result
    public class ClimateFieldView_SetCFVOrgFarmFieldSettings_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Request_V1
    {
        /// <summary>
        /// Carries local Guids (CompanyID, FarmID) alongside the three CFV string ids, so a single
        /// request names both sides.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
        [JsonProperty]
        public string CFVFieldID { get; set; } = "";
        /// <summary>
        /// A local Guid separate from every CFV id; if left unset it is sent as Guid.Empty.
        /// </summary>
        [JsonProperty]
        public Guid NewFieldID { get; set; } = Guid.Empty;
    }

    // ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_SetCFVOrgFarmFieldSettings_Result_V1
    {
        /// <summary>
        /// The reply describes one field by FieldID and FieldName, the same pair as a crop-records
        /// field entry.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string FieldName { get; set; } = "";
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    // ClimateFieldView_SetCFVOrgFarmSettings_Result
    public class ClimateFieldView_SetCFVOrgFarmSettings_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
        /// <summary>
        /// Left unset, NewFarmID goes out as Guid.Empty, the same value a deserializer gives for a
        /// missing Guid.
        /// </summary>
        [JsonProperty]
        public Guid NewFarmID { get; set; } = Guid.Empty;
    }

    // ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_SetCFVOrgFarmSettings_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Reuses the configuration farm type, so the reply can carry the farm with its Fields and
        /// CRFields lists. It starts as a new instance, so Farm is non-null with all defaults when
        /// the reply omits it.
        /// </summary>
        [JsonProperty]
        public ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1 Farm { get; set; } = new ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1();
    }

    // ClimateFieldView_SetCFVOrgSettings_Result
    public class ClimateFieldView_SetCFVOrgSettings_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ServerSync_ClimateFieldView_SetCFVOrgSettings_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_SetCFVOrgSettings_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_SetCFVOrgSettings_Request_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        /// <summary>
        /// Sits beside CompanyID as a second Guid; both default to Guid.Empty.
        /// </summary>
        [JsonProperty]
        public Guid NewCompanyID { get; set; } = Guid.Empty;
    }

    // ServerSync_ClimateFieldView_SetCFVOrgSettings_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_SetCFVOrgSettings_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        /// <summary>
        /// CompanyName defaults to empty, so an omitted name reads as "".
        /// </summary>
        [JsonProperty]
        public string CompanyName { get; set; } = "";
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// A public field reused from the configuration types. An org result nests farms, and each
        /// farm nests Fields and CRFields, giving three levels in one reply.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1> Farms = new List<ServerSync_ClimateFieldView_GetConfiguration_Farm_Result_V1>();
        /// <summary>
        /// Each entry holds only FarmID and FarmName, without the CFV ids or nested field lists
        /// that Farms entries carry.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsFarm_Result_V1> CRFarms = new List<ServerSync_ClimateFieldView_GetConfiguration_CropRecordsFarm_Result_V1>();
    }

    // ClimateFieldView_UploadFieldBoundary_Result
    public class ClimateFieldView_UploadFieldBoundary_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null until assigned.
        /// </summary>
        public ServerSync_ClimateFieldView_UploadFieldBoundary_Result_V1 Result;
    }

    // ServerSync_ClimateFieldView_UploadFieldBoundary_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_UploadFieldBoundary_Request_V1
    {
        /// <summary>
        /// Mixes local Guids (CompanyID, FarmID) with CFV string ids (CFVOrgID, CFVFarmID) in one
        /// request.
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVOrgID { get; set; } = "";
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string CFVFarmID { get; set; } = "";
        /// <summary>
        /// AllFields and the Fields list are both sent in every request, and these types do not tie
        /// them together. For example, AllFields true with two entries in Fields sends both.
        /// </summary>
        [JsonProperty]
        public bool AllFields { get; set; } = false;
        /// <summary>
        /// Each entry pairs a local FieldID with a CFVFieldID; the list starts empty.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Request_V1> Fields { get; set; } = new List<ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Request_V1>();
    }

    // ServerSync_ClimateFieldView_UploadFieldBoundary_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_UploadFieldBoundary_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
        /// <summary>
        /// Per-field results sit under the overall Success, and each entry has its own flag.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Result_V1> Fields { get; set; } = new List<ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Result_V1>();
    }

    // ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Request_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Request_V1
    {
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        /// <summary>
        /// Unset, the CFVFieldID goes out as an empty string.
        /// </summary>
        [JsonProperty]
        public string CFVFieldID { get; set; } = "";
    }

    // ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Result_V1
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_ClimateFieldView_UploadFieldBoundary_Field_Result_V1
    {
        /// <summary>
        /// Independent of the top-level Success, so the types allow a reply with Success true that
        /// still lists a field whose Success is false.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; } = false;
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        /// <summary>
        /// Carries both ids, so each result entry can be paired with the request entry that has the
        /// same FieldID and CFVFieldID.
        /// </summary>
        [JsonProperty]
        public string CFVFieldID { get; set; } = "";
    }

    // ClimateFieldView_UploadStandardMaps_Result
    public class ClimateFieldView_UploadStandardMaps_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Same wrapper pattern as the others: a null Result until assigned, beside Errors and
        /// ErrorMessage.
        /// </summary>
        public ServerSync_ClimateFieldView_UploadStandardMaps_Result_V1 Result;
    }

}
