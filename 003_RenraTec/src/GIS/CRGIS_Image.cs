/*
 * Describes one georeferenced image: an id, location and storage strings, position and height, and
 * capture time as ticks. It also carries a display color, a spacing value and a callback that can
 * be set to show it. ToString returns LocationTaken.
 */
using System;
using SkiaSharp;


namespace RenraTec.GIS
{
    public class CRGIS_Image
    {
        public Guid ImageID { get; set; } = Guid.Empty;

        public String LocationTaken { get; set; } = string.Empty;
        public String BucketName { get; set; } = string.Empty;
        public String ImagePath { get; set; } = string.Empty;

        public Double Latitude { get; set; }
        public Double Longitude { get; set; }
        public float Height { get; set; }

        public Int64 LocalTimeTicks { get; set; }
        public SKColor Color { get; set; } = SKColors.White;
        public Int32 ImageSpacing { get; set; }

        public override string ToString()
        {
            return LocationTaken;
        }

        public string DateTaken
        {
            get
            {
                // Ticks are read as DateTime ticks and formatted with the current culture's
                // long-date pattern "D". Zero ticks gives 1 January 0001.
                return new DateTime(LocalTimeTicks).ToString("D");
            }
        }

		public Action<CRGIS_Image>  DisplayImage { get; set; }
    }
}
