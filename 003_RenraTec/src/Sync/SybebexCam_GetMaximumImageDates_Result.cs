/*
 * Defines the JSON shapes for an empty request and a result that gives, for each field and crop
 * name pair, a local time stored as ticks. The result list starts empty rather than null, and the
 * wrapper adds an Errors flag and message.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetMaximumImageDates_Request_V1
    {
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetMaximumImageDates_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
	    public List<ServerSync_SybebexCam_FieldCropMaximumImageDate_Result_V1> SybebexCamFieldCropMaximumImageDates { get; set; } = new List<ServerSync_SybebexCam_FieldCropMaximumImageDate_Result_V1>();
	}
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_FieldCropMaximumImageDate_Result_V1
	{
		[JsonProperty]
		public Guid FieldID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string CropName { get; set; } = string.Empty;
		/// <summary>
		/// Has no initializer, so it is 0 when absent. new DateTime(MaxLocalTimeTicks) turns the
		/// value back into a date, and 0 gives 0001-01-01.
		/// </summary>
		[JsonProperty]
		public long MaxLocalTimeTicks { get; set; }
	}
    public class SybebexCam_GetMaximumImageDates_Result
    {
		public bool Errors = false;
		public ServerSync_SybebexCam_GetMaximumImageDates_Result_V1 Result;
		public string ErrorMessage = "";
	}
}
