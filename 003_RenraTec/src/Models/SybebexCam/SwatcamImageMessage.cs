/*
 * Holds the fields of one image message as settable properties, with every text property
 * defaulting to an empty string so a new instance has no null text. Numeric-looking values such as
 * coordinates, file size and image dimensions are kept as text.
 */
namespace RenraTec.Models.SybebexCam
{
    public class SwatcamImageMessage
    {
        public bool HighResolution {get; set;}
        public string MessageType {get; set;} = "";
        public string UniqueID { get; set; } = "";
        public string BucketName { get; set; } = "";
        public string S3FileKey { get; set; } = "";
        public string Latitude { get; set; } = "";
        public string Longitude { get; set; } = "";
        public string ExtraJson { get; set; } = ""; 
        public string FileSizeKB { get; set; } = ""; 
        public string LocalDateTime { get; set; } = ""; 
        public string ImageSpacingFt { get; set; } = ""; 
        public string ImageWidth { get; set; } = ""; 
        public string ImageLength { get; set; } = ""; 
        public SwatcamImageMessage()
        {
        }
    }
}
