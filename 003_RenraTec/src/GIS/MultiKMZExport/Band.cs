/*
 * Holds one row of pixel colours at a given latitude between West and East, and works out the
 * longitude of any pixel in that row.
 */
using System.Collections.Generic;
using System.IO.Compression;

namespace RenraTec.GIS.MultiKMZExport
{
    public class Band
    {
        public int BandIndex { get; set; }
        public int PixelCount { get; set; }
        public double Latitude { get; set; }
        public double West { get; set; }
        public double East { get; set; }
        public List<System.Drawing.Color> pixels { get; set; }

        public double GetPixelLongitude(int pixelIndex)
        {
            // Spreads the pixels evenly so pixel 0 sits on West and pixel PixelCount - 1 sits on
            // East; with West 10, East 20 and PixelCount 11, pixel 5 gives 15.
            return West + ((East - West) / (PixelCount - 1) * (pixelIndex));
        }
    }
}
