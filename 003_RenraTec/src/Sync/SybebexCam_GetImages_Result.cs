/*
 * Defines the filter sent when listing camera images and two possible answers: the full image
 * records, or just a count. The filter's defaults open the widest window the types allow, so a
 * caller sets only the fields it wants to narrow. Each image record links its position, timing,
 * size and storage location to a farm, field and crop, with extra data kept as a JSON string.
 * Separate wrappers pair each answer with an Errors flag and message.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System;

namespace RenraTec.Sync
{
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_GetImages_RequestFilter_V1
	{
		/// <summary>
		/// This constant has no [JsonProperty], so under opt-in serialization it is never part of
		/// the filter's JSON.
		/// </summary>
		public const string UnfilteredID = "532403a5-a42e-464d-b497-550c37f81318";

		/// <summary>
		/// Together with ResultCount this bounds a slice of the results. The defaults of 0 and
		/// long.MaxValue place no practical limit on it.
		/// </summary>
		[JsonProperty]
		public long ResultStartIndex { get; set; } = 0;
		[JsonProperty]
		public long ResultCount { get; set; } = long.MaxValue;
		[JsonProperty]
        public bool IsAdministratorMode { get; set; } = false;
        /// <summary>
        /// DateTime.MinValue through DateTime.MaxValue covers every representable date, so the
        /// default range leaves nothing out by date.
        /// </summary>
        [JsonProperty]
		public DateTime StartDate { get; set; } = DateTime.MinValue;
		[JsonProperty]
		public DateTime EndDate { get; set; } = DateTime.MaxValue;
		[JsonProperty]
		public Guid FarmID { get; set; } = Guid.Empty;
		/// <summary>
		/// Starts as an empty list rather than null, so callers can add IDs without creating the
		/// list first.
		/// </summary>
		[JsonProperty]
		public List<Guid> FieldIDs { get; set; } = new List<Guid>();
		[JsonProperty]
		public string SybebexCamName { get; set; } = string.Empty;
		[JsonProperty]
		public string CropGroup { get; set; } = string.Empty;
        [JsonProperty]
		public string Crop { get; set; } = string.Empty;
        [JsonProperty]
		public string SybebexZone { get; set; } = string.Empty;
	}
	[JsonObject(MemberSerialization.OptIn)]
	public class ServerSync_SybebexCam_GetImages_Result_V1
	{
		[JsonProperty]
		public bool Success { get; set; }
		[JsonProperty]
		public List<ServerSync_SybebexCam_Image_Result_V1> SybebexCamImages { get; set; } = new List<ServerSync_SybebexCam_Image_Result_V1>();
	}
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_GetImagesCount_Result_V1
    {
        [JsonProperty]
        public bool Success { get; set; }
        [JsonProperty]
	    public long SybebexCamImagesCount { get; set; }
	}
    [JsonObject(MemberSerialization.OptIn)]
    public class ServerSync_SybebexCam_Image_Result_V1
    {
        [JsonProperty]
        public double Latitude { get; set; }
        [JsonProperty]
        public double Longitude { get; set; }
        [JsonProperty]
        public bool HighResolution { get; set; }
        [JsonProperty]
        public string SystemTimeRaw { get; set; } = "";
        /// <summary>
        /// Defaults to the UTC time at construction. LocalTimeTicks has no initializer, so it stays
        /// 0 when the JSON omits it.
        /// </summary>
        [JsonProperty]
        public long SystemTimeTicks { get; set; } = DateTime.UtcNow.Ticks;
        [JsonProperty]
        public long LocalTimeTicks { get; set; }
        [JsonProperty]
        public int ImageSpacing { get; set; }
        [JsonProperty]
        public Guid SybebexCamImageID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string ImagePath { get; set; } = "";
        [JsonProperty]
        public int FileSize { get; set; }
        [JsonProperty]
        public int ImageWidth { get; set; }
        [JsonProperty]
        public int ImageHeight { get; set; }
        [JsonProperty]
        public string SybebexCamName { get; set; } = "";
        [JsonProperty]
        public Guid FarmID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid FieldID { get; set; } = Guid.Empty;
        [JsonProperty]
        public Guid CropPlantingID { get; set; } = Guid.Empty;
        [JsonProperty]
        public string SybebexZone { get; set; } = "";
        [JsonProperty]
        public string Crop { get; set; } = "";
        [JsonProperty]
        public string CropGroup { get; set; } = "";
        [JsonProperty]
        public string BucketName { get; set; } = "";
        [JsonProperty]
        public string ExtraJSON { get; set; } = "";

    }
    /// <summary>
    /// Neither wrapper initializes Result, so each stays null until assigned.
    /// </summary>
    public class SybebexCam_GetImagesCount_Result
    {
		public bool Errors = false;
		public ServerSync_SybebexCam_GetImagesCount_Result_V1 Result;
		public string ErrorMessage = "";
	}
	public class SybebexCam_GetImages_Result
	{
		public bool Errors = false;
		public ServerSync_SybebexCam_GetImages_Result_V1 Result;
		public string ErrorMessage = "";
	}
}
