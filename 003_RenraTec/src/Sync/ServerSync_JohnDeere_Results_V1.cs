/*
 * Declares the reply bodies for the John Deere endpoints. Newtonsoft reads them under opt-in
 * rules, filling only [JsonProperty] members whose keys match the C# names. Many replies pair
 * Success and ErrorMessage with one list of rows. Each list starts empty, so a reply that leaves
 * out the key yields an empty list rather than null. The ids in these rows are what the request
 * types send next. The two Set replies that carry data return it as GetConfiguration farm rows and
 * WelteToFarm entries.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    // Replies from /api1/JohnDeere. Success and ErrorMessage are the server's own verdict.

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetOrganizations_Result_V1
    {
        /// <summary>
        /// A plain bool, so a reply without the key deserialises as false. Check it before trusting
        /// the list, which may be empty in either case.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetOrganizations_Organization_Result_V1> Organizations { get; set; } = new List<ServerSync_JohnDeere_GetOrganizations_Organization_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetOrganizations_Organization_Result_V1
    {
        /// <summary>
        /// The value later requests send as JDOrgID or OrgID.
        /// </summary>
        [JsonProperty]
        public string OrgID { get; set; } = "";

        [JsonProperty]
        public string Name { get; set; } = "";

        [JsonProperty]
        public string Type { get; set; } = "";

        [JsonProperty]
        public bool Member { get; set; }
    }

    /// <summary>
    /// Carries only the verdict fields; no statistics come back in this type.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetStatistics_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetStatus_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// ValidToken and TokenExpiry sit beside Success, so a status call that succeeds can still
        /// report an invalid token.
        /// </summary>
        [JsonProperty]
        public bool ValidToken { get; set; }

        /// <summary>
        /// Kept as the server's string and not converted to DateTime on deserialisation, so any
        /// comparison needs the caller to parse it first.
        /// </summary>
        [JsonProperty]
        public string TokenExpiry { get; set; } = "";
    }

    /// <summary>
    /// The only reply here with no Success flag, so ErrorMessage and LoginURL are all it returns.
    /// Under Newtonsoft's default settings, a Success key in the body would simply be skipped.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetLoginURL_Result_V1
    {
        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public string LoginURL { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFarms_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetFarms_Farm_Result_V1> Farms { get; set; } = new List<ServerSync_JohnDeere_GetFarms_Farm_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFarms_Farm_Result_V1
    {
        /// <summary>
        /// The id GetFields and the farm-level Set and StandardMaps requests take as JDFarmID.
        /// </summary>
        [JsonProperty]
        public string JDFarmID { get; set; } = "";

        [JsonProperty]
        public string JDFarmName { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFields_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetFields_Field_Result_V1> Fields { get; set; } = new List<ServerSync_JohnDeere_GetFields_Field_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFields_Field_Result_V1
    {
        /// <summary>
        /// The id the field-level Set and StandardMaps requests send as JDFieldID.
        /// </summary>
        [JsonProperty]
        public string JDFieldID { get; set; } = "";

        [JsonProperty]
        public string JDFieldName { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMachines_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetMachines_Machine_Result_V1> Machines { get; set; } = new List<ServerSync_JohnDeere_GetMachines_Machine_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMachines_Machine_Result_V1
    {
        [JsonProperty]
        public string MachineID { get; set; } = "";

        [JsonProperty]
        public string VIN { get; set; } = "";

        [JsonProperty]
        public string MachineName { get; set; } = "";

        [JsonProperty]
        public string ModelYear { get; set; } = "";

        /// <summary>
        /// A Guid kept alongside the string MachineID; if its key is absent, it stays Guid.Empty.
        /// </summary>
        [JsonProperty]
        public Guid MachineGuid { get; set; } = Guid.Empty;

        [JsonProperty]
        public string VisualizationCategory { get; set; } = "";

        [JsonProperty]
        public string EngineSerialNumber { get; set; } = "";

        [JsonProperty]
        public string ProductKey { get; set; } = "";

        [JsonProperty]
        public string TelematicsState { get; set; } = "";

        [JsonProperty]
        public string MachineCategory { get; set; } = "";

        [JsonProperty]
        public string MachineMake { get; set; } = "";

        [JsonProperty]
        public string MachineModel { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldBoundaries_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// The element type is named under GetFieldOperations but serves as the row type of this
        /// boundaries reply. Class names never reach the JSON, so it can be renamed without
        /// changing the wire format, unlike its property names.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_JohnDeere_GetFieldOperations_FieldBoundary_Result_V1> FieldBoundaries { get; set; } = new List<ServerSync_JohnDeere_GetFieldOperations_FieldBoundary_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldOperations_FieldBoundary_Result_V1
    {
        [JsonProperty]
        public string BoundaryID { get; set; } = "";

        [JsonProperty]
        public string BoundaryName { get; set; } = "";

        /// <summary>
        /// The boundary geometry as a single string; nothing in this type parses it.
        /// </summary>
        [JsonProperty]
        public string BoundaryWKT { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldOperations_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetFieldOperations_FieldOperation_Result_V1> FieldOperations { get; set; } = new List<ServerSync_JohnDeere_GetFieldOperations_FieldOperation_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldOperations_FieldOperation_Result_V1
    {
        /// <summary>
        /// Sent back as OperationID in a GetFieldOperationMeasurementTypes request.
        /// </summary>
        [JsonProperty]
        public string FieldOperationID { get; set; } = "";

        [JsonProperty]
        public string FieldOperationType { get; set; } = "";

        [JsonProperty]
        public string AdaptMachineType { get; set; } = "";

        [JsonProperty]
        public string CropSeason { get; set; } = "";

        /// <summary>
        /// These three dates are non-nullable DateTime values. An absent key leaves
        /// DateTime.MinValue, and a JSON null for any of them makes deserialisation fail.
        /// </summary>
        [JsonProperty]
        public DateTime ModifiedTime { get; set; }

        [JsonProperty]
        public DateTime StartDate { get; set; }

        [JsonProperty]
        public DateTime EndDate { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_MeasurementType_Result_V1> MeasurementTypes { get; set; } = new List<ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_MeasurementType_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_MeasurementType_Result_V1
    {
        [JsonProperty]
        public string MeasurementName { get; set; } = "";

        [JsonProperty]
        public string MeasurementCategory { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMapLayerSummaries_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetMapLayerSummaries_MapLayerSummary_Result_V1> MapLayerSummaries { get; set; } = new List<ServerSync_JohnDeere_GetMapLayerSummaries_MapLayerSummary_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMapLayerSummaries_MapLayerSummary_Result_V1
    {
        /// <summary>
        /// The id GetMapLayers takes as MapLayerSummaryID.
        /// </summary>
        [JsonProperty]
        public string MapLayerSummaryID { get; set; } = "";

        [JsonProperty]
        public string Title { get; set; } = "";

        [JsonProperty]
        public string SummaryText { get; set; } = "";

        [JsonProperty]
        public string MapLayerName { get; set; } = "";

        [JsonProperty]
        public string MapLayerValue { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMapLayers_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetMapLayers_MapLayer_Result_V1> MapLayers { get; set; } = new List<ServerSync_JohnDeere_GetMapLayers_MapLayer_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_GetMapLayers_MapLayer_Result_V1
    {
        [JsonProperty]
        public string MapLayerID { get; set; } = "";

        [JsonProperty]
        public string MapLayerTitle { get; set; } = "";

        [JsonProperty]
        public string SortName { get; set; } = "";

        /// <summary>
        /// The four doubles form a latitude/longitude box, and each defaults to 0 if its key is
        /// absent. For example, a layer spanning latitude 51.2 to 51.3 arrives as MinimumLatitude
        /// 51.2 and MaximumLatitude 51.3. Nothing here checks that the minimum is below the
        /// maximum.
        /// </summary>
        [JsonProperty]
        public double MinimumLatitude { get; set; }

        [JsonProperty]
        public double MaximumLatitude { get; set; }

        [JsonProperty]
        public double MinimumLongitude { get; set; }

        [JsonProperty]
        public double MaximumLongitude { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_SetJDOrgSettings_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string CompanyName { get; set; } = "";

        /// <summary>
        /// Farms holds GetConfiguration farm rows, each with its own Fields and CRFields lists, and
        /// CRFarms holds WelteToFarm entries, so one reply returns two levels of rows.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_Farm_Result_V1> Farms { get; set; } = new List<ServerSync_JohnDeere_GetConfiguration_Farm_Result_V1>();

        [JsonProperty]
        public List<ServerSync_JohnDeere_GetConfiguration_WelteToFarm_Result_V1> CRFarms { get; set; } = new List<ServerSync_JohnDeere_GetConfiguration_WelteToFarm_Result_V1>();
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_SetJDOrgFarmSettings_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";

        /// <summary>
        /// Has no initialiser, unlike the list members, so it stays null when the reply omits it.
        /// Check for null before reading Farm.Fields.
        /// </summary>
        [JsonProperty]
        public ServerSync_JohnDeere_GetConfiguration_Farm_Result_V1 Farm { get; set; }
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_SetJDOrgFarmFieldSettings_Result_V1
    {
        /// <summary>
        /// Only the verdict returns, so after a field mapping this reply has no updated row to
        /// read.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    /// <summary>
    /// Upload and remove replies carry only an overall verdict, with no outcome per field.
    /// </summary>
    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_UploadStandardMaps_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }

    [JsonObject(MemberSerialization = MemberSerialization.OptIn)]
    public class ServerSync_JohnDeere_RemoveStandardMaps_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string ErrorMessage { get; set; } = "";
    }
}
