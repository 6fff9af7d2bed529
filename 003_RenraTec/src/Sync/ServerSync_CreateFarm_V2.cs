/*
 * Defines the request to create a farm by name, location, time zone and country, and the server
 * reply with the new farm's ID and outcome flags. CreateFarmResult wraps that reply with its own
 * error flag and message, and its Result stays null until assigned.
 */
using System;
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CreateFarmResult
    {
        public bool Errors;
        public ServerSync_CreateFarmResult_V1 Result;
        public string ErrorMessage = "";
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmRequest_V2
    {
        [JsonProperty]
        public string FarmName { get; set; }
        [JsonProperty]
        public string Location { get; set; }
        [JsonProperty]
        public string TimeZone { get; set; }
        /// <summary>
        /// Required.Default lets Country be absent or null in the JSON without an error, as for the
        /// other members; when it is absent it keeps the empty string set by the constructor.
        /// </summary>
        [JsonProperty(Required = Required.Default)]
        public string Country { get; set; }

        public ServerSync_CreateFarmRequest_V2()
        {
            FarmName = "";
            Location = "";
            TimeZone = "";
            Country = "";
        }
    }

    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_CreateFarmResult_V1
    {
        [JsonProperty]
        public string FarmName { get; set; }
        [JsonProperty]
        public Guid FarmID { get; set; }
        [JsonProperty]
        public bool Success { get; set; }
        /// <summary>
        /// This Errors flag belongs to the reply itself and is separate from the wrapper's Errors
        /// field.
        /// </summary>
        [JsonProperty]
        public bool Errors { get; set; }
        [JsonProperty]
        public bool FarmAlreadyExists { get; set; }
        [JsonProperty]
        public bool AccessDenied { get; set; }
        [JsonProperty]
        public string ErrorMessage { get; set; }

        public ServerSync_CreateFarmResult_V1()
        {
            FarmName = "";
            FarmID = Guid.Empty;
            Success = false;
            Errors = false;
            ErrorMessage = "";
            FarmAlreadyExists = false;
            AccessDenied = false;
        }
    }
}
