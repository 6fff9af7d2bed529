/*
 * Gives each John Deere call a fixed-shape outcome for the caller. Every class has its own Errors
 * and ErrorMessage, and most also hold the server's parsed _Result_V1 reply in Result. GetStatus
 * and GetLoginURL keep their reply values as plain fields, with no Result object. The ShpZip,
 * MapLayerImage and MapLayerKMZ classes keep only the outcome. Errors here and Success inside
 * Result are separate fields that nothing in these classes ties together, so a caller has to look
 * at both. A wrapper with Errors false can still hold a Result whose Success is false.
 */
namespace RenraTec.Sync
{
    // What CropRecordsServer hands back from each John Deere call; Result is null when the call failed.

    public class JohnDeere_GetOrganizations_Result
    {
        /// <summary>
        /// Defaults to false, so a freshly built wrapper reads as error-free until whatever fills
        /// it sets the flag; do not read it before the call has run.
        /// </summary>
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// Null unless a reply was parsed, so test it before reading Result.Success or any list
        /// inside it.
        /// </summary>
        public ServerSync_JohnDeere_GetOrganizations_Result_V1 Result = null;
    }

    public class JohnDeere_GetStatistics_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetStatistics_Result_V1 Result = null;
    }

    public class JohnDeere_GetFarms_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetFarms_Result_V1 Result = null;
    }

    public class JohnDeere_GetFields_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetFields_Result_V1 Result = null;
    }

    public class JohnDeere_GetMachines_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetMachines_Result_V1 Result = null;
    }

    public class JohnDeere_GetFieldBoundaries_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetFieldBoundaries_Result_V1 Result = null;
    }

    public class JohnDeere_GetFieldOperations_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetFieldOperations_Result_V1 Result = null;
    }

    public class JohnDeere_GetFieldOperationMeasurementTypes_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetFieldOperationMeasurementTypes_Result_V1 Result = null;
    }

    public class JohnDeere_GetMapLayerSummaries_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetMapLayerSummaries_Result_V1 Result = null;
    }

    public class JohnDeere_GetMapLayers_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_GetMapLayers_Result_V1 Result = null;
    }

    public class JohnDeere_SetJDOrgSettings_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_SetJDOrgSettings_Result_V1 Result = null;
    }

    public class JohnDeere_SetJDOrgFarmSettings_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_SetJDOrgFarmSettings_Result_V1 Result = null;
    }

    public class JohnDeere_SetJDOrgFarmFieldSettings_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_SetJDOrgFarmFieldSettings_Result_V1 Result = null;
    }

    public class JohnDeere_UploadStandardMaps_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_UploadStandardMaps_Result_V1 Result = null;
    }

    public class JohnDeere_RemoveStandardMaps_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        public ServerSync_JohnDeere_RemoveStandardMaps_Result_V1 Result = null;
    }

    public class JohnDeere_GetStatus_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// The token state is held directly rather than through a Result object. TokenExpiry stays
        /// a string, as in the reply type, and is not parsed into a date here.
        /// </summary>
        public bool ValidToken = false;
        public string TokenExpiry = "";
    }

    public class JohnDeere_GetLoginURL_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
        /// <summary>
        /// The login URL is a plain string field on the wrapper rather than part of a Result
        /// object.
        /// </summary>
        public string LoginURL = "";
    }

    /// <summary>
    /// This class and the three after it hold only Errors and ErrorMessage; none has a field for
    /// any data the call produces.
    /// </summary>
    public class JohnDeere_GetFieldBoundaryShpZip_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
    }

    public class JohnDeere_GetFieldOperationShpZip_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
    }

    public class JohnDeere_GetMapLayerImage_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
    }

    public class JohnDeere_GetMapLayerKMZ_Result
    {
        public bool Errors = false;
        public string ErrorMessage = "";
    }
}
