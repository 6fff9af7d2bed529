/*
 * Defines the JSON request that names a set of images by ID and the AI models to apply to them,
 * each model given as a Key and DetectionType pair. The result reports only a Success flag. Both
 * request lists start empty rather than null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_ProcessImages_Request_V1
    {
        [JsonProperty]
        public List<Guid> Images { get; set; } = new List<Guid>();
		[JsonProperty]
		public List<ServerSync_SybebexCam_AIModel_Request_V1> AIModels { get; set; } = new List<ServerSync_SybebexCam_AIModel_Request_V1>();
	}
	/// <summary>
	/// Matches ServerSync_SybebexCam_AIModel_Result_V1 member for member, so a model read from that
	/// list can be copied across field by field.
	/// </summary>
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_AIModel_Request_V1
	{
		[JsonProperty]
		public string Key { get; set; } = string.Empty;
        [JsonProperty]
		public string DetectionType { get; set; } = string.Empty;
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_ProcessImages_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
    }
    public class SybebexCam_ProcessImages_Result
    {
        public bool Errors = false;
        public ServerSync_SybebexCam_ProcessImages_Result_V1 Result;
        public string ErrorMessage = "";
    }
}
