/*
 * Declares the JSON request and result shapes that the sync layer exchanges for per-company
 * queries: AandL imports and settings, affiliates, Agvise exports and settings, certifications,
 * farm file-sync permissions, farm permissions and grower invoice data. Most queries come as a
 * trio: a `_Request_V1` sent to the server, a `_Result_V1` read back through Json.NET, and an
 * untagged wrapper that pairs that result with an `Errors` flag and an `ErrorMessage`. Most
 * classes use `MemberSerialization.OptIn`, so only members marked `[JsonProperty]` reach the wire.
 * Constructors and initialisers set GUIDs to `Guid.Empty`, strings to empty, and lists to new
 * empty lists, so a JSON document that omits a member still leaves a usable default.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Detail of one AandL import. Because of OptIn, a property added here without `[JsonProperty]`
    /// is neither sent nor read.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAandLImportDetailsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public Guid CompanyAandLSamplesImportID { get; set; } = Guid.Empty;

        /// <summary>
        /// Both dates travel as `long` tick counts rather than as `DateTime`. Any conversion back
        /// to a date happens outside this class.
        /// </summary>
        [JsonProperty]
        public long ImportDateTicks { get; set; }

        [JsonProperty]
        public long ReportDateTicks { get; set; }

        [JsonProperty]
        public string ReportNo { get; set; }

        [JsonProperty]
        public bool Processed { get; set; }

        [JsonProperty]
        public bool ActionRequired { get; set; }

        /// <summary>
        /// The counts are `int` here, but the matching list entry
        /// `ServerSync_GetCompanyAandLImportsResult_Import_V1` carries them as `long`. Copying a
        /// count from the list entry into this class therefore needs an explicit cast.
        /// </summary>
        [JsonProperty]
        public int NumberImported { get; set; }

        [JsonProperty]
        public int NumberFailed { get; set; }

        /// <summary>
        /// Holds a nested JSON document as a plain string, so it needs a second deserialisation
        /// step. It stays empty when the server sends nothing.
        /// </summary>
        [JsonProperty]
        public string ResultsJson { get; set; } = "";

        [JsonProperty]
        public string FailedItemsJson { get; set; } = "";
    }

    /// <summary>
    /// Wrapper for the import-list call. When the call fails, `Errors` is set and `Result` can stay
    /// null, so callers should check `Errors` and test `Result` for null before reading it.
    /// </summary>
    public class GetCompanyAandLImportsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyAandLImportsResult_V1 Result = null;
    }

    /// <summary>
    /// Request for a company's import list. The bool and the cap default to false and 0 when the
    /// caller does not set them.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAandLImportsRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
        [JsonProperty]
        public bool InitiateAandLDownload { get; set; }
        [JsonProperty]
        public int MaxImports { get; set; }
    }

    /// <summary>
    /// `Status` is a free string next to the `Success` flag.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAandLImportsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public string Status { get; set; } = "";

        /// <summary>
        /// Starts as an empty list, so a result with no `Imports` member in its JSON still lets a
        /// caller loop over it without a null check.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanyAandLImportsResult_Import_V1> Imports { get; set; } = new List<ServerSync_GetCompanyAandLImportsResult_Import_V1>();

    }
    
    /// <summary>
    /// List entry for one import. It repeats the header fields of the detail result but omits the
    /// two embedded JSON strings, and it uses `long` counts.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAandLImportsResult_Import_V1
    {
        [JsonProperty]
        public Guid CompanyAandLSamplesImportID { get; set; } = Guid.Empty;

        [JsonProperty]
        public long ImportDateTicks { get; set; }

        [JsonProperty]
        public long ReportDateTicks { get; set; }

        [JsonProperty]
        public string ReportNo { get; set; }

        [JsonProperty]
        public bool Processed { get; set; }

        [JsonProperty]
        public bool ActionRequired { get; set; }

        [JsonProperty]
        public long NumberImported { get; set; }

        [JsonProperty]
        public long NumberFailed { get; set; }
    }



    /// <summary>
    /// Wrapper around the AandL settings result. It uses the same `Errors`/`ErrorMessage`/nullable
    /// `Result` pattern as the other wrappers.
    /// </summary>
    public class GetCompanyAandLSettingsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyAandLSettingsResult_V1 Result = null;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAandLSettingsRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }

        /// <summary>
        /// Sets `CompanyID` to the empty GUID explicitly, which matches the default value of a
        /// `Guid` field.
        /// </summary>
        public ServerSync_GetCompanyAandLSettingsRequest_V1() { CompanyID = Guid.Empty; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAandLSettingsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public bool Active { get; set; }

        /// <summary>
        /// Both strings default to empty rather than null, so they stay empty unless the JSON
        /// supplies them.
        /// </summary>
        [JsonProperty]
        public string Username { get; set; } = "";

        [JsonProperty]
        public string ErrorEmail { get; set; } = "";
    }


    /// <summary>
    /// Wrapper for the affiliates call. `Result` is null until it is assigned.
    /// </summary>
    public class GetCompanyAffiliatesResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyAffiliatesResult_V1 Result = null;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAffiliatesRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }

        public ServerSync_GetCompanyAffiliatesRequest_V1() { CompanyID = Guid.Empty; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAffiliatesResult_V1
    {
        [JsonProperty]
        public List<ServerSync_GetCompanyAffiliates_Company_V1> CompanyAffiliates { get; set; }

        /// <summary>
        /// Creates the list up front. Json.NET then adds deserialised entries to this existing list
        /// instead of leaving the property null.
        /// </summary>
        public ServerSync_GetCompanyAffiliatesResult_V1() { CompanyAffiliates = new List<ServerSync_GetCompanyAffiliates_Company_V1>(); }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAffiliates_Company_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }
        
        [JsonProperty]
        public string CompanyName { get; set; }

        /// <summary>
        /// This is the only constructor. Json.NET therefore builds instances through it, matching
        /// the `companyID` and `companyName` parameters to the JSON property names without regard
        /// to case.
        /// </summary>
        public ServerSync_GetCompanyAffiliates_Company_V1 (Guid companyID, string companyName) { CompanyID = companyID; CompanyName = companyName; }
    }


    /// <summary>
    /// Wrapper for the export-detail call.
    /// </summary>
    public class GetCompanyAgviseExportDetailsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyAgviseExportDetailsResult_V1 Result = null;
    }

    /// <summary>
    /// Identifies both the company and the export it owns. Either GUID left as `Guid.Empty` is sent
    /// as the all-zero GUID.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAgviseExportDetailsRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public Guid CompanyAgviseSamplesExportID { get; set; } = Guid.Empty;
    }

    /// <summary>
    /// Detail of one Agvise export. Unlike the import detail, it carries a sampling year, a
    /// `Downloaded` flag, and a status string with its own message.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAgviseExportDetailsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public Guid CompanyAgviseSamplesExportID { get; set; } = Guid.Empty;

        [JsonProperty]
        public int SamplingYear { get; set; }

        [JsonProperty]
        public long ExportDateTicks { get; set; }

        [JsonProperty]
        public string ExportID { get; set; } = "";

        [JsonProperty]
        public bool Downloaded { get; set; }

        [JsonProperty]
        public bool Processed { get; set; }

        [JsonProperty]
        public bool ActionRequired { get; set; }

        [JsonProperty]
        public string AgviseExportStatus { get; set; } = "";

        [JsonProperty]
        public string AgviseExportStatusMessage { get; set; } = "";

        [JsonProperty]
        public int NumberImported { get; set; }

        [JsonProperty]
        public int NumberFailed { get; set; }

        /// <summary>
        /// Embedded JSON strings, as in the import detail. They default to empty.
        /// </summary>
        [JsonProperty]
        public string ResultsJson { get; set; } = "";

        [JsonProperty]
        public string FailedItemsJson { get; set; } = "";
    }

    /// <summary>
    /// Wrapper for the export-list call.
    /// </summary>
    public class GetCompanyAgviseExportsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyAgviseExportsResult_V1 Result = null;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAgviseExportsRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Caps how many exports are requested. It is sent as 0 when the caller does not set it.
        /// </summary>
        [JsonProperty]
        public int MaxExports { get; set; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAgviseExportsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Initialised empty so that an omitted `Exports` member still gives a list to iterate.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanyAgviseExportsResult_Export_V1> Exports { get; set; } = new List<ServerSync_GetCompanyAgviseExportsResult_Export_V1>();

    }

    /// <summary>
    /// List entry for one export. It has no embedded JSON strings, and its counts are `long` while
    /// the detail class uses `int`.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAgviseExportsResult_Export_V1
    {
        [JsonProperty]
        public Guid CompanyAgviseSamplesExportID { get; set; } = Guid.Empty;

        [JsonProperty]
        public int SamplingYear { get; set; }

        [JsonProperty]
        public long ExportDateTicks { get; set; }

        [JsonProperty]
        public string ExportID { get; set; } = "";

        [JsonProperty]
        public bool Downloaded { get; set; }

        [JsonProperty]
        public bool Processed { get; set; }

        [JsonProperty]
        public bool ActionRequired { get; set; }

        [JsonProperty]
        public string AgviseExportStatus { get; set; } = "";

        [JsonProperty]
        public string AgviseExportStatusMessage { get; set; } = "";

        [JsonProperty]
        public long NumberImported { get; set; }

        [JsonProperty]
        public long NumberFailed { get; set; }
    }



    /// <summary>
    /// Wrapper for the Agvise settings call.
    /// </summary>
    public class GetCompanyAgviseSettingsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyAgviseSettingsResult_V1 Result = null;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAgviseSettingsRequest_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }

        public ServerSync_GetCompanyAgviseSettingsRequest_V1() { CompanyID = Guid.Empty; }
    }

    /// <summary>
    /// Settings result. `APIKey` defaults to empty and is filled only from the deserialised JSON.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyAgviseSettingsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public bool Active { get; set; }

        [JsonProperty]
        public string APIKey { get; set; } = "";
    }

    /// <summary>
    /// Wrapper for the batched companies-and-certifications call. Its `Result` holds one
    /// certification result per company.
    /// </summary>
    public class GetCompaniesAndCertificationsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompaniesAndCertificationsResult_V1 Result = null;
    }


    

    /// <summary>
    /// Wrapper for the single-company certification call.
    /// </summary>
    public class GetCompanyCertificationsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyCertificationsResult_V1 Result = null;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyCertificationsRequest_V1
    {
        /// <summary>
        /// A single GUID field that the name says can identify either a company or a farm.
        /// </summary>
        [JsonProperty]
        public Guid CompanyOrFarmID { get; set; }

        public ServerSync_GetCompanyCertificationsRequest_V1() { CompanyOrFarmID = Guid.Empty; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompaniesAndCertificationsRequest_V1
    {
        [JsonProperty]
        public List<Guid> CompanyOrFarmIDs { get; set; }

        /// <summary>
        /// Begins as an empty list. Callers add the IDs they want before sending, and an unfilled
        /// request sends an empty JSON array.
        /// </summary>
        public ServerSync_GetCompaniesAndCertificationsRequest_V1() { CompanyOrFarmIDs = new List<Guid>(); }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompaniesAndCertificationsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Reuses the single-company result type for each entry, so every entry carries its own
        /// `Success` flag alongside the outer one.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_GetCompanyCertificationsResult_V1> CompaniesAndCertifications { get; set; }

        public ServerSync_GetCompaniesAndCertificationsResult_V1() { CompaniesAndCertifications = new List<ServerSync_GetCompanyCertificationsResult_V1>(); }
    }


    /// <summary>
    /// Certifications for one company. `CompanyName` starts as `string.Empty`, and
    /// `CompanyCertifications` starts as an empty list from the constructor.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyCertificationsResult_V1
    {
        [JsonProperty]
        public bool Success { get; set; }

        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty]
        public string CompanyName { get; set; } = string.Empty;

        [JsonProperty]
        public List<ServerSync_Certification_V1> CompanyCertifications { get; set; }

        public ServerSync_GetCompanyCertificationsResult_V1() { CompanyCertifications = new List<ServerSync_Certification_V1>(); }
    }

    /// <summary>
    /// One certification record. The string fields default to `string.Empty`, and the user ID
    /// defaults to the empty GUID.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Certification_V1
    {
        [JsonProperty]
        public string CertificationType { get; set; } = string.Empty;

        [JsonProperty]
        public string CertificationCategory { get; set; } = string.Empty;

        [JsonProperty]
        public string Agreement { get; set; } = string.Empty;

        [JsonProperty]
        public Guid CertifiedByUserID { get; set; } = Guid.Empty;

        /// <summary>
        /// Both dates default to `DateTime.MinValue` and are non-nullable. A missing date therefore
        /// shows up as `MinValue`, not null, and checks must compare against it.
        /// </summary>
        [JsonProperty]
        public DateTime CertificationDate { get; set; } = DateTime.MinValue;

        [JsonProperty]
        public DateTime ExpiryDate { get; set; } = DateTime.MinValue;
    }


    /// <summary>
    /// Wrapper for the farm file-sync permissions call.
    /// </summary>
    public class GetCompanyFarmFileSyncPermissionsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyFarmFileSyncPermissionsResult_V1 Result = null;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmFileSyncPermissionsRequest_V1
    {
        /// <summary>
        /// This request is keyed by farm, not by company.
        /// </summary>
        [JsonProperty]
        public Guid FarmID { get; set; }

        public ServerSync_GetCompanyFarmFileSyncPermissionsRequest_V1() { FarmID = Guid.Empty; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmFileSyncPermissionsResult_V1
    {
        [JsonProperty]
        public List<ServerSync_GetCompanyFarmFileSyncPermissions_Company_V1> CompanyAffiliates { get; set; }

        [JsonProperty]
        public List<ServerSync_GetCompanyFarmFileSyncPermissions_GKField_V1> GKFields { get; set; }

        /// <summary>
        /// Creates both lists at once so that either can be iterated even when the JSON omits it.
        /// </summary>
        public ServerSync_GetCompanyFarmFileSyncPermissionsResult_V1() { CompanyAffiliates = new List<ServerSync_GetCompanyFarmFileSyncPermissions_Company_V1>(); GKFields = new List<ServerSync_GetCompanyFarmFileSyncPermissions_GKField_V1>(); }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmFileSyncPermissions_Company_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }

        [JsonProperty]
        public string CompanyName { get; set; }

        /// <summary>
        /// As with the affiliates company type, the lack of a parameterless constructor makes
        /// Json.NET bind JSON through this constructor by parameter name.
        /// </summary>
        public ServerSync_GetCompanyFarmFileSyncPermissions_Company_V1(Guid companyID, string companyName) { CompanyID = companyID; CompanyName = companyName; }
    }


    /// <summary>
    /// A field together with its file-sync links.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmFileSyncPermissions_GKField_V1
    {
        [JsonProperty]
        public Guid FieldID { get; set; }

        [JsonProperty]
        public string FieldName {get; set;}

        [JsonProperty]
        public List<ServerSync_GetCompanyFarmFileSyncPermissions_GKField_Link_V1> Links { get; set; }

        /// <summary>
        /// Fills every member with an empty value, so a field read from sparse JSON has no null
        /// name or null `Links` list.
        /// </summary>
        public ServerSync_GetCompanyFarmFileSyncPermissions_GKField_V1()
        {
            FieldID = Guid.Empty;
            FieldName = "";
            Links = new List<ServerSync_GetCompanyFarmFileSyncPermissions_GKField_Link_V1>();
        }
    }

    /// <summary>
    /// One file-sync link between this company and another company for the field. Each side has its
    /// own name and status string.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmFileSyncPermissions_GKField_Link_V1
    {
        [JsonProperty]
        public Guid FileSyncTopicLinkID { get; set; }

        [JsonProperty]
        public Guid OtherCompanyID { get; set; }

        [JsonProperty]
        public string OtherCompanyName {get; set;}

        [JsonProperty]
        public string OtherCompanyStatus { get; set; }

        [JsonProperty]
        public string ThisCompanyName { get; set; }

        [JsonProperty]
        public string ThisCompanyStatus { get; set; }

        [JsonProperty]
        public bool ActiveLink { get; set; }

        /// <summary>
        /// Every string starts empty and `ActiveLink` starts false. Only values present in the JSON
        /// replace them.
        /// </summary>
        public ServerSync_GetCompanyFarmFileSyncPermissions_GKField_Link_V1()
        {
            FileSyncTopicLinkID = Guid.Empty;
            OtherCompanyID = Guid.Empty;
            OtherCompanyName = "";
            OtherCompanyStatus = "";
            ThisCompanyName = "";
            ThisCompanyStatus = "";
            ActiveLink = false;
        }
    }

    /// <summary>
    /// Wrapper for the farm permissions call.
    /// </summary>
    public class GetCompanyFarmPermissionsResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyFarmPermissionsResult_V1 Result = null;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmPermissionsRequest_V1
    {
        [JsonProperty]
        public Guid FarmID { get; set; }

        public ServerSync_GetCompanyFarmPermissionsRequest_V1() { FarmID = Guid.Empty; }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmPermissionsResult_V1
    {
        [JsonProperty]
        public List<ServerSync_GetCompanyFarmPermissions_Company_V1> CompanyAffiliates { get; set; }

        [JsonProperty]
        public List<ServerSync_GetCompanyFarmPermissions_CompanyFarmPermission_V1> CompanyFarmPermissions { get; set; }

        /// <summary>
        /// Both lists are created empty, as in the file-sync result.
        /// </summary>
        public ServerSync_GetCompanyFarmPermissionsResult_V1() { CompanyAffiliates = new List<ServerSync_GetCompanyFarmPermissions_Company_V1>(); CompanyFarmPermissions = new List<ServerSync_GetCompanyFarmPermissions_CompanyFarmPermission_V1>(); }
    }

    /// <summary>
    /// Affiliate entry that implements `IComparable`, so sorting a list of these with the default
    /// comparer orders it by company name.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmPermissions_Company_V1 : IComparable<ServerSync_GetCompanyFarmPermissions_Company_V1>
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }

        [JsonProperty]
        public string CompanyName { get; set; }

        public ServerSync_GetCompanyFarmPermissions_Company_V1(Guid companyID, string companyName) { CompanyID = companyID; CompanyName = companyName; }

        int IComparable<ServerSync_GetCompanyFarmPermissions_Company_V1>.CompareTo(ServerSync_GetCompanyFarmPermissions_Company_V1 other)
        {
            // Uses `string.CompareTo`, which is culture-sensitive. It throws
            // `NullReferenceException` when this entry's `CompanyName` is null, while a null name
            // on `other` sorts before this one.
            return CompanyName.CompareTo(other.CompanyName);
        }
    }


    /// <summary>
    /// One company's permission flags on a farm. Each role is a separate bool, and
    /// `WholeFarmPermission` and `Active` sit beside the role flags.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetCompanyFarmPermissions_CompanyFarmPermission_V1
    {
        [JsonProperty]
        public Guid CompanyID { get; set; }

        [JsonProperty]
        public string CompanyName { get; set; }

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
        /// Sets each flag to false and the ID and name to empty values. A flag missing from the
        /// JSON therefore reads as not granted.
        /// </summary>
        public ServerSync_GetCompanyFarmPermissions_CompanyFarmPermission_V1()
        {
            CompanyID = Guid.Empty;
            CompanyName = "";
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
    /// Wrapper for the grower invoice call.
    /// </summary>
    public class GetCompanyGrowerNewMapsAndSamplingInvoiceResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_V1 Result = null;
    }

    /// <summary>
    /// Has no Json.NET attributes, so the default OptOut rules apply and every public property is
    /// serialised. `Season` is a free-form string that defaults to empty.
    /// </summary>
    public class ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceRequest_V1
    {
        public Guid CompanyID { get; set; } = Guid.Empty;

        public Guid GrowerID { get; set; } = Guid.Empty;

        public string Season { get; set; } = "";
    }

    public class ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_V1
    {
        /// <summary>
        /// Without OptIn, `Farms` is serialised even though it carries no `[JsonProperty]`. It
        /// starts as an empty list.
        /// </summary>
        public List<ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_V1> Farms { get; set; } = new List<ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_V1>();
    }

    /// <summary>
    /// One farm in the invoice result. Each farm holds its own list of fields, which starts empty.
    /// </summary>
    public class ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_V1
    {
        public Guid FarmID { get; set; } = Guid.Empty;

        public string FarmName { get; set; } = "";

        public List<ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_Field_V1> Fields { get; set; } = new List<ServerSync_GetCompanyGrowerNewMapsAndSamplingInvoiceResult_Farm_Field_V1>();
    }
}
