using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Get SybebexCams
    /// </summary>
    public class AdminSybebexCam_GetSybebexCams_Result
    {
        /// <summary>
        /// When true, read ErrorMessage. Result may then be null.
        /// </summary>
        public bool Errors;
        public ServerSync_Admin_GetSybebexCams_Result_V1 Result;
        public string ErrorMessage = "";
    }


    /// <summary>
    /// Get SybebexCams
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_GetSybebexCams_Request_V1
    {
    }

    /// <summary>
    /// Get SybebexCams
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_GetSybebexCams_Result_V1
    {
        /// <summary>
        /// False means the call failed on the server even if the transport succeeded.
        /// </summary>
        [JsonProperty]
        public bool Success { get; set; }

        /// <summary>
        /// Both lists start empty rather than null.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_Admin_GetSybebexCams_SybebexCam_Result_V1> SybebexCams { get; set; } = new List<ServerSync_Admin_GetSybebexCams_SybebexCam_Result_V1>();

        /// <summary>
        /// The company list comes with the cams so OwnedByCompanyID can be matched to CompanyID.
        /// </summary>
        [JsonProperty]
        public List<ServerSync_Admin_GetSybebexCams_Company_Result_V1> Companies { get; set; } = new List<ServerSync_Admin_GetSybebexCams_Company_Result_V1>();
    }

    /// <summary>
    /// One device entry. LastKnownDateTicks uses DateTime ticks. 0 means no position was ever
    /// recorded, so Latitude and Longitude should not be trusted then.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_GetSybebexCams_SybebexCam_Result_V1
    {
        /// <summary>
        /// The Latitude of the last location this SybebexCam was known to be
        /// </summary>
        [JsonProperty]
        public double Latitude { get; set; }

        /// <summary>
        /// The Longitude of the last location this SybebexCam was known to be
        /// </summary>
        [JsonProperty]
        public double Longitude { get; set; }

        /// <summary>
        /// The DateTimeTick for the last known position (0 = never documented)
        /// </summary>
        [JsonProperty]
        public long LastKnownDateTicks { get; set; }

        /// <summary>
        /// The Name of the SybebexCam
        /// </summary>
        [JsonProperty]
        public string SybebexCamName { get; set; } = "";

        /// <summary>
        /// The GUID of the organization that owns this SybebexCam
        /// </summary>
        [JsonProperty]
        public Guid OwnedByCompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// The Name of the organization that owns this SybebexCam
        /// </summary>
        [JsonProperty]
        public string OwnedByCompany { get; set; } = "";

        /// <summary>
        /// Any notes about this SybebexCam (only admins can see)
        /// </summary>
        [JsonProperty]
        public string Notes { get; set; } = "";

        /// <summary>
        /// A programmer readable string about what land the SybebexCam is currently documenting
        /// </summary>
        [JsonProperty]
        public string LandLocation { get; set; } = "";

        /// <summary>
        /// Country where the SybebexCam is
        /// </summary>
        [JsonProperty]
        public string Country { get; set; } = "";

        /// <summary>
        /// State where the SybebexCam is
        /// </summary>
        [JsonProperty]
        public string State { get; set; } = "";

        /// <summary>
        /// City where the SybebexCam is
        /// </summary>
        [JsonProperty]
        public string City { get; set; } = "";

        /// <summary>
        /// Any legal boundary that the SybebexCam is within *If known
        /// </summary>
        [JsonProperty]
        public string LegalFieldBoundaryWKT { get; set; } = "";
    }

    /// <summary>
    /// Pairs a company name with its CompanyID. Guid.Empty is the default when the ID is missing.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Admin_GetSybebexCams_Company_Result_V1
    {
        /// <summary>
        /// The Name of the company
        /// </summary>
        [JsonProperty]
        public string CompanyName { get; set; } = "";

        /// <summary>
        /// The Guid (CompanyID) of the company
        /// </summary>
        [JsonProperty]
        public Guid CompanyID { get; set; } = Guid.Empty;
    }


}
