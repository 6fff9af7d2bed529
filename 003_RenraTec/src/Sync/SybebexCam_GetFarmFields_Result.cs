/*
 * Defines the JSON shapes for looking up farm and field records, either by camera names or by
 * field IDs. The result returns one flat record per field, holding its farm, field and crop. Guid
 * members default to Guid.Empty and strings to empty text, so values missing from the JSON leave
 * those defaults rather than null.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetFarmFields_Request_V1
    {
        /// <summary>
        /// Has no initializer, so this list is null unless the caller assigns it, unlike the result
        /// list below.
        /// </summary>
        [JsonProperty]
        public List<string> SybebexCamNames { get; set; }
    }
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetFarmFieldsByField_Request_V1
    {
        /// <summary>
        /// Likewise null until assigned.
        /// </summary>
        [JsonProperty]
        public List<Guid> FieldIDs { get; set; }
    }
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_GetFarmFields_Result_V1
	{
		[JsonProperty]
		public bool Success { get; set; }
		[JsonProperty]
		public List<ServerSync_SybebexCam_FarmFields_Result_V1> SybebexCamFarmFields { get; set; } = new List<ServerSync_SybebexCam_FarmFields_Result_V1>();
	}
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_FarmFields_Result_V1
	{
		[JsonProperty]
		public Guid FarmID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string FarmName { get; set; } = string.Empty;
		[JsonProperty]
		public Guid FieldID { get; set; } = Guid.Empty;
		[JsonProperty]
		public string FieldName { get; set; } = string.Empty;
		[JsonProperty]
		public string CropName { get; set; } = string.Empty;
	}
    public class SybebexCam_GetFarmFields_Result
    {
		public bool Errors = false;
		public ServerSync_SybebexCam_GetFarmFields_Result_V1 Result;
		public string ErrorMessage = "";
	}
}
