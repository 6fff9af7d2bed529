/*
 * Carries the fields of one image-processing result message, with text properties defaulting to
 * empty strings. AIModels starts as an empty list, so callers can add entries without a null
 * check.
 */
using System.Collections.Generic;

namespace RenraTec.Models.SybebexCam
{
    public class SwatcamProcessImageResultMessage
    {
        public string MessageType { get; set; } = "";
        public string SybebexCamImageProcessingRequestID { get; set; } = "";
        public string SybebexCamImageID { get; set; } = "";

        public string BucketName { get; set; } = "";
        public string S3FileKey { get; set; } = "";
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public string Crop { get; set; } = "";

        public List<SwatcamProcessImageResultMessage_AIModel> AIModels { get; set; } = new List<SwatcamProcessImageResultMessage_AIModel>();

    }
}
