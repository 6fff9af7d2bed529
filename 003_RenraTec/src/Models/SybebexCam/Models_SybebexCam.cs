/*
 * Data carriers for image-processing messages. A queue request names an image, its storage bucket
 * and file key, its location, its crop and the AI models with the detection types to run. A
 * per-model result holds a mask image, percent coverage and mask file size. Properties start as
 * empty strings or an empty list, and coordinates, coverage and size are kept as text.
 */
using System.Collections.Generic;
using System.Collections.Concurrent;

namespace RenraTec.Models.SybebexCam
{
    public class SwatcamProcessImageResultMessage_AIModel
    {
        public string Model { get; set; } = "";
        public string DetectionType { get; set; } = "";
        public string MaskImage { get; set; } = "";
        public string PercentCoverage { get; set; } = "";
        public string MaskFileSize { get; set; } = "";
    }
    public class JalmeDor_ImageProcessingQueue_Message
    {
        public string MessageType { get; set; } = "";
        public string SybebexCamImageProcessingRequestID { get; set; } = "";
        public string SybebexCamImageID { get; set; } = "";
        public string BucketName { get; set; } = "";
        public string S3FileKey { get; set; } = "";
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public string Crop { get; set; } = "";
        public List<JalmeDor_ImageProcessingQueue_Message_AIModel> AIModels { get; set; } = new List<JalmeDor_ImageProcessingQueue_Message_AIModel>();
    }
    public class JalmeDor_ImageProcessingQueue_Message_AIModel
    {
        public string ModelName { get; set; } = "";
        public string DetectionType { get; set; } = "";
        /// <summary>
        /// This is the only constructor, so every model entry is built with a model name and
        /// detection type passed in.
        /// </summary>
        public JalmeDor_ImageProcessingQueue_Message_AIModel(
            string modelName, string detectionType
            )
        {
            ModelName = modelName;
            DetectionType = detectionType;
        }
    }
}
