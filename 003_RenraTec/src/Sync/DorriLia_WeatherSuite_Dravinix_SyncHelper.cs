using System;
using Newtonsoft.Json;
using System.Net.Http;
using System.Net.Http.Headers;



namespace RenraTec.Sync
{
    /// <summary>
    /// Differs from V2 only by StationNotes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V1
    {
        //user session
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;

        /// <summary>
        /// Guid.Empty means no field was chosen.
        /// </summary>
        [JsonProperty] public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty] public string Message { get; set; } = "";

        [JsonProperty] public string StationNotes { get; set; } = "";

        /// <summary>
        /// Empty for normal use.
        /// </summary>
        [JsonProperty] public string TokenIdentifyingADeveloperComputer { get; set; } = ""; //used only for testing by WelteTo software developers


        //new pars, passed embedded in passed PotentialSensor
        [JsonProperty] public string StationID { get; set; } = string.Empty; //defaults to same as devicename when claiming a new Stationby api, always equal to ModelName__text
        [JsonProperty] public string StationKey { get; set; } = string.Empty;
        /// <summary>
        /// "UNKNOWN" is sent if the caller never sets a name.
        /// </summary>
        [JsonProperty] public string StationName { get; set; } = "UNKNOWN"; //device.DeviceName from InMeteo..

        /// <summary>
        /// double.MinValue means unset. Check all three position values before treating the
        /// position as real.
        /// </summary>
        [JsonProperty] public double Latitude { get; set; } = double.MinValue;
        [JsonProperty] public double Longitude { get; set; } = double.MinValue;
        /// <summary>
        /// The unit is feet.
        /// </summary>
        [JsonProperty] public double Elevation__feet { get; set; } = double.MinValue;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V1
    {
        [JsonProperty] public bool Success { get; set; }
        /// <summary>
        /// Guid.Empty when the server did not identify a field.
        /// </summary>
        [JsonProperty] public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty] public string ErrorMessage { get; set; } = "";
        [JsonProperty] public string Message { get; set; } = "";        
        
    }

    /// <summary>
    /// The V1 request without StationNotes.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Request_V2
    {
        //user session
        [JsonProperty] public Guid CompanyID { get; set; } = Guid.Empty;

        [JsonProperty] public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty] public string Message { get; set; } = "";

        [JsonProperty] public string TokenIdentifyingADeveloperComputer { get; set; } = ""; //used only for testing by WelteTo software developers


        //new pars, passed embedded in passed PotentialSensor
        [JsonProperty] public string StationID { get; set; } = string.Empty; //defaults to same as devicename when claiming a new Stationby api, always equal to ModelName__text
        [JsonProperty] public string StationKey { get; set; } = string.Empty;
        [JsonProperty] public string StationName { get; set; } = "UNKNOWN"; //device.DeviceName from InMeteo..

        /// <summary>
        /// double.MinValue means unset.
        /// </summary>
        [JsonProperty] public double Latitude { get; set; } = double.MinValue;
        [JsonProperty] public double Longitude { get; set; } = double.MinValue;
        [JsonProperty] public double Elevation__feet { get; set; } = double.MinValue;
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_Dravinix_UploadWeatherStationConfigurationDetails_Result_V2
    {
        [JsonProperty] public bool Success { get; set; }
        [JsonProperty] public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty] public string ErrorMessage { get; set; } = "";
        [JsonProperty] public string Message { get; set; } = "";
        
    }

}
