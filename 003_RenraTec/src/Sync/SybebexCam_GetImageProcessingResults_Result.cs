/*
 * Describes one processed camera image as JSON, tying its location and storage details to the
 * processing output. That output is carried unparsed, as a string, in ResultJson. The wrapper
 * pairs an Errors flag and message with a Result property.
 */
using Newtonsoft.Json;
using System;

namespace RenraTec.Sync
{
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_ImageProcessingResults_Result_V1
    {
        [JsonProperty]
		public double Latitude { get; set; }
		[JsonProperty]
		public double Longitude { get; set; }
		[JsonProperty]
		public int ImageSpacing { get; set; }
		[JsonProperty]
		public Guid SybebexCamImageID { get; set; } = Guid.Empty;
		[JsonProperty]
		public int FileSize { get; set; }
		[JsonProperty]
		public Guid FarmID { get; set; } = Guid.Empty;
		[JsonProperty]
		public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty]
		public string BucketName { get; set; } = "";
        [JsonProperty]
		public string ImagePath { get; set; } = "";
        [JsonProperty]
		public string SybebexZone { get; set; } = "";
        [JsonProperty]
		public string Crop { get; set; } = "";
        /// <summary>
        /// Ticks count 100-nanosecond steps since 0001-01-01, so one second is 10,000,000 ticks.
        /// The initializer runs at construction, so a deserialized object whose JSON lacks this
        /// field keeps the UTC time at which it was created.
        /// </summary>
        [JsonProperty]
		public long SystemTimeTicks { get; set; } = DateTime.UtcNow.Ticks;
        /// <summary>
        /// Same rule in local time, so at creation the two values differ by about the machine's UTC
        /// offset; one hour is 36,000,000,000 ticks.
        /// </summary>
        [JsonProperty]
		public long LocalTimeTicks { get; set; } = DateTime.Now.Ticks;
        [JsonProperty]
		public string ResultJson { get; set; } = "";
        
    }
	public class SybebexCam_GetImageProcessingResults_Result
	{
		public bool Errors =  false;
		public ServerSync_SybebexCam_GetImageProcessingResults_Result_V1 Result { get; set; }
		public string ErrorMessage = "";
	}
}
