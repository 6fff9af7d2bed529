/*
 * Defines two versions of the weather exchange for a field. Requests describe a location and a
 * time span, and replies carry a list of observations plus station and diagnostic text. Wrappers
 * pair each reply with an error flag and message. The V2 request matches V1 member for member, and
 * the V2 reply differs only in its WeatherDataSourceAttempted default and its observation type,
 * which adds six soil moisture readings. Only the V1 reply and V1 observation opt in explicitly;
 * the rest use Json.NET's default of serializing every public member, which here yields the same
 * members.
 */
using System;
using Newtonsoft.Json;
using NLog;
using System.Collections.Generic;

namespace RenraTec.Sync {
    public class GetWeatherDetailsForFieldResult_V1
    {
        /// <summary>
        /// Result has no initializer, so it stays null until assigned, for example when only Errors
        /// and ErrorMessage are filled.
        /// </summary>
        public bool Errors;
        public ServerSync_GetWeatherDetailsForField_Result_V1 Result;
        public string ErrorMessage = "";
    }
    public class GetWeatherDetailsForFieldResult_V2 {
        public bool Errors;
        public ServerSync_GetWeatherDetailsForField_Result_V2 Result;
        public string ErrorMessage = "";
    }
    /// <summary>
    /// The time span appears three ways: as ticks, as strings and as DateTime values, each with its
    /// own default. Nothing in these classes keeps the forms in agreement.
    /// </summary>
    public class ServerSync_GetWeatherDetailsForField_Request_V1 {

        [JsonProperty()]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty()]
        public double Latitude { get; set; }

        [JsonProperty()]
        public double Longitude { get; set; }

        /// <summary>
        /// DateTime.MinValue has 0 ticks, so the unset tick and DateTime defaults describe the same
        /// instant.
        /// </summary>
        [JsonProperty()]
        public long TimeStampStartTicks { get; set; }

        [JsonProperty()]
        public long TimeStampEndTicks { get; set; }

        [JsonProperty()]
        public string Hostname { get; set; } = string.Empty;

        [JsonProperty()]
        public string StartTimeAsJSONString { get; set; } = string.Empty;

        [JsonProperty()]
        public string EndTimeAsJSONString { get; set; } = string.Empty;

        [JsonProperty()]
        public DateTime StartTime { get; set; } = DateTime.MinValue;

        [JsonProperty()]
        public DateTime EndTime { get; set; } = DateTime.MinValue;

        [JsonProperty()]
        public string PrimaryWeatherDataSource { get; set; } = string.Empty;

        [JsonProperty()]
        public string TokenIdentifyingADeveloperComputer { get; set; } = string.Empty;

    }
    /// <summary>
    /// Same members and defaults as the V1 request, kept as a separate type.
    /// </summary>
    public class ServerSync_GetWeatherDetailsForField_Request_V2 {

        [JsonProperty()]
        public Guid FieldID { get; set; } = Guid.Empty;

        [JsonProperty()]
        public double Latitude { get; set; }

        [JsonProperty()]
        public double Longitude { get; set; }

        [JsonProperty()]
        public long TimeStampStartTicks { get; set; }

        [JsonProperty()]
        public long TimeStampEndTicks { get; set; }

        [JsonProperty()]
        public string Hostname { get; set; } = string.Empty;

        [JsonProperty()]
        public string StartTimeAsJSONString { get; set; } = string.Empty;

        [JsonProperty()]
        public string EndTimeAsJSONString { get; set; } = string.Empty;

        [JsonProperty()]
        public DateTime StartTime { get; set; } = DateTime.MinValue;

        [JsonProperty()]
        public DateTime EndTime { get; set; } = DateTime.MinValue;

        [JsonProperty()]
        public string PrimaryWeatherDataSource { get; set; } = string.Empty;

        [JsonProperty()]
        public string TokenIdentifyingADeveloperComputer { get; set; } = string.Empty;

    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_GetWeatherDetailsForField_Result_V1 {

        [JsonProperty()]
        public bool Success { get; set; }

        /// <summary>
        /// Starts empty, so a reply with no observations still enumerates.
        /// </summary>
        [JsonProperty()]
        public List<ServerSync_WeatherDetail_V1> WeatherDetails { get; set; } = new List<ServerSync_WeatherDetail_V1>();

        [JsonProperty()]
        public string Message { get; set; } = string.Empty;

        [JsonProperty()]
        public long StartTicks { get; set; }

        [JsonProperty()]
        public long EndTicks { get; set; }

        /// <summary>
        /// Only V1 defaults this to "UNDEFINED"; V2 starts empty, so a test for one version's
        /// default will not match the other.
        /// </summary>
        [JsonProperty()]
        public string WeatherDataSourceAttempted { get; set; } = "UNDEFINED";

        /// <summary>
        /// Both default to false, so a reply that omits these flags reads the same as one stating
        /// the data was not all zeros.
        /// </summary>
        [JsonProperty()]
        public bool RHIsAllZeros { get; set; }

        [JsonProperty()]
        public bool WindSpeedIsAllZeros { get; set; }

        [JsonProperty()]
        public string SolarRadiationDataType { get; set; } = string.Empty;

        /// <summary>
        /// Station ids and names start empty, so "" means no station was reported.
        /// </summary>
        [JsonProperty]
        public string ChosenStationID { get; set; } = string.Empty;
        [JsonProperty]
        public string ChosenSolarStationID { get; set; } = string.Empty;
        [JsonProperty]
        public string ChosenStationName { get; set; } = string.Empty;
        [JsonProperty]
        public string ChosenSolarStationName { get; set; } = string.Empty;

        [JsonProperty]
        public string SQLStationID { get; set; } = string.Empty;

        [JsonProperty]
        public string SQLWeatherData { get; set; } = string.Empty;

        /// <summary>
        /// Starts at -1, so a reply that never set it stays distinct from one reporting a count of
        /// zero.
        /// </summary>
        [JsonProperty]
        public int SQLWeatherDataCount { get; set; } = -1;
            
        [JsonProperty]
        public string ChosenRHStationIDSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string ChosenWindStationIDSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string LastGetRHSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string LastGetWindSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string ChosenRHStationID { get; set; } = string.Empty;

        [JsonProperty]
        public string ChosenWindStationID { get; set; } = string.Empty;

    }

    /// <summary>
    /// Unlike V1, this class has no opt-in attribute, so a public member added here without
    /// JsonProperty is still serialized, while the same addition in V1 would not be.
    /// </summary>
    public class ServerSync_GetWeatherDetailsForField_Result_V2 {

        [JsonProperty()]
        public bool Success { get; set; }

        [JsonProperty()]
        public List<ServerSync_WeatherDetail_V2> WeatherDetails { get; set; } = new List<ServerSync_WeatherDetail_V2>();

        [JsonProperty()]
        public string Message { get; set; } = string.Empty;

        [JsonProperty()]
        public long StartTicks { get; set; }

        [JsonProperty()]
        public long EndTicks { get; set; }

        [JsonProperty()]
        public string WeatherDataSourceAttempted { get; set; } = string.Empty;

        [JsonProperty()]
        public bool RHIsAllZeros { get; set; }

        [JsonProperty()]
        public bool WindSpeedIsAllZeros { get; set; }

        [JsonProperty()]
        public string SolarRadiationDataType { get; set; } = string.Empty;

        [JsonProperty]
        public string ChosenStationID { get; set; } = string.Empty;
        [JsonProperty]
        public string ChosenSolarStationID { get; set; } = string.Empty;
        [JsonProperty]
        public string ChosenStationName { get; set; } = string.Empty;
        [JsonProperty]
        public string ChosenSolarStationName { get; set; } = string.Empty;

        [JsonProperty]
        public string SQLStationID { get; set; } = string.Empty;

        [JsonProperty]
        public string SQLWeatherData { get; set; } = string.Empty;

        [JsonProperty]
        public int SQLWeatherDataCount { get; set; } = -1;
            
        [JsonProperty]
        public string ChosenRHStationIDSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string ChosenWindStationIDSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string LastGetRHSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string LastGetWindSQL { get; set; } = string.Empty;

        [JsonProperty]
        public string ChosenRHStationID { get; set; } = string.Empty;

        [JsonProperty]
        public string ChosenWindStationID { get; set; } = string.Empty;

    }


    /// <summary>
    /// Each reading defaults to NaN, so a missing value is not mistaken for zero. NaN compares
    /// unequal to everything, itself included, so test with float.IsNaN rather than ==.
    /// </summary>
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_WeatherDetail_V1 {
        [JsonProperty()]
        public DateTime ObservationDT { get; set; } = DateTime.MinValue;

        [JsonProperty()]
        public float HighTemp__degC { get; set; } = float.NaN;

        [JsonProperty()]
        public float Temp__degC { get; set; } = float.NaN;

        [JsonProperty()]
        public float LowTemp__degC { get; set; } = float.NaN;

        [JsonProperty()]
        public float Precipitation__mm { get; set; } = float.NaN;

        [JsonProperty()]
        public float Wind__km_per_h { get; set; } = float.NaN;

        [JsonProperty()]
        public float Humidity__percentage { get; set; } = float.NaN;

        [JsonProperty()]
        public float SolarRadiation__w_per_m2 { get; set; } = float.NaN;

    }

    /// <summary>
    /// Adds six soil moisture values to the V1 readings, held as double rather than float. Without
    /// opt-in, any public member added here is serialized automatically.
    /// </summary>
    public class ServerSync_WeatherDetail_V2 {
        [JsonProperty()]
        public DateTime ObservationDT { get; set; } = DateTime.MinValue;

        [JsonProperty()]
        public float HighTemp__degC { get; set; } = float.NaN;

        [JsonProperty()]
        public float Temp__degC { get; set; } = float.NaN;

        [JsonProperty()]
        public float LowTemp__degC { get; set; } = float.NaN;

        [JsonProperty()]
        public float Precipitation__mm { get; set; } = float.NaN;

        [JsonProperty()]
        public float Wind__km_per_h { get; set; } = float.NaN;

        [JsonProperty()]
        public float Humidity__percentage { get; set; } = float.NaN;

        [JsonProperty()]
        public float SolarRadiation__w_per_m2 { get; set; } = float.NaN;

        /// <summary>
        /// Soil moisture defaults to double.NaN, so check with double.IsNaN; any sum or average
        /// that includes an unset value yields NaN.
        /// </summary>
        [JsonProperty()]
        public double SoilMoisture01__percentage { get; set; } = double.NaN;

        [JsonProperty()]
        public double SoilMoisture02__percentage { get; set; } = double.NaN;

        [JsonProperty()]
        public double SoilMoisture03__percentage { get; set; } = double.NaN;

        [JsonProperty()]
        public double SoilMoisture04__percentage { get; set; } = double.NaN;

        [JsonProperty()]
        public double SoilMoisture05__percentage { get; set; } = double.NaN;

        [JsonProperty()]
        public double SoilMoisture06__percentage { get; set; } = double.NaN;
    }
}
