/*
 * Creates the SkiaSharp-backed overlay image for CRGISOverlay, passing the size and corners
 * straight through.
 */
namespace RenraTec.GIS
{
    public class CROverlayImage_Factory : ICROverlayImage_Factory
    {
        public ICROverlayImage CreateNew(int width, int height, CRLatLon northWestCorner, CRLatLon southEastCorner)
        {
            return new CROverlayImageSkiaSharp1(width, height, northWestCorner, southEastCorner);
        }
    }

}
