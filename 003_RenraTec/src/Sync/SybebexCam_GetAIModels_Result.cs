/*
 * Defines the JSON shapes for asking which AI models fit a crop group and crop, and for the answer
 * that lists each model as a Key and DetectionType pair. Under opt-in serialization only members
 * marked [JsonProperty] are written or read. The plain wrapper pairs an Errors flag and message
 * with the typed result.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetAIModels_Request_V1
    {
        [JsonProperty]
        public string CropGroup { get; set; } = string.Empty;
        [JsonProperty]
        public string Crop { get; set; } = string.Empty;
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetAIModels_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        /// <summary>
        /// Starts as an empty list rather than null, so a result with no models still serializes as
        /// an empty array.
        /// </summary>
        [JsonProperty]
	    public List<ServerSync_SybebexCam_AIModel_Result_V1> SybebexCamAIModels { get; set; } = new List<ServerSync_SybebexCam_AIModel_Result_V1>();
	}
	/// <summary>
	/// Key and DetectionType are the same pair sent back in ServerSync_SybebexCam_AIModel_Request_V1
	/// when processing images.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_AIModel_Result_V1
	{
		[JsonProperty]
		public string Key { get; set; } = string.Empty;
		[JsonProperty]
		public string DetectionType { get; set; } = string.Empty;
	}
    public class SybebexCam_GetAIModels_Result
    {
		public bool Errors = false;
		/// <summary>
		/// Has no initializer, so it stays null until assigned.
		/// </summary>
		public ServerSync_SybebexCam_GetAIModels_Result_V1 Result;
		public string ErrorMessage = "";
	}
}
