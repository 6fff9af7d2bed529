/*
 * Defines the JSON shapes for fetching crop names. The request has no members and serializes as an
 * empty object. The result holds a Success flag and a list of CropName entries that starts empty
 * rather than null, and the wrapper adds an Errors flag and message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetCrops_Request_V1
    {
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetCrops_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
	    public List<ServerSync_SybebexCam_Crops_Result_V1> SybebexCamCrops { get; set; } = new List<ServerSync_SybebexCam_Crops_Result_V1>();
	}
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_Crops_Result_V1
	{
		[JsonProperty]
		public string CropName { get; set; } = string.Empty;
	}
    public class SybebexCam_GetCrops_Result
    {
		public bool Errors = false;
		public ServerSync_SybebexCam_GetCrops_Result_V1 Result;
		public string ErrorMessage = "";
	}
}
