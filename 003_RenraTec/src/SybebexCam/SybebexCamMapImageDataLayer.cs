/*
 * Groups map points under a model and a detection type. The list starts empty rather than null, so
 * points can be added at once.
 */
using System.Collections.Generic;

namespace RenraTec.SybebexCam
{
	public class SybebexCamMapImageDataLayer
	{
		public string Model = "";
		public string DetectionType = "";
		public List<SybebexCamMapImageData> SybebexCamPoints = new List<SybebexCamMapImageData>();

        public SybebexCamMapImageDataLayer()
        {
        }
    }
}
