/*
 * One map point taken from a camera image: its position, a percentage and the image's id.
 */
using System;

namespace RenraTec.SybebexCam
{
    public class SybebexCamMapImageData
	{
		public double Lat = 0.0;
		public double Lon = 0.0;
		public double Percentage = 0.0;
		public Guid sybebexCamImageID = Guid.Empty;
	}
}
