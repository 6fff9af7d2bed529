/*
 * Carries a shapefile's shp and shx bytes and its projection text, which is empty by default.
 */
namespace RenraTec.GIS
{
    public class GetBytesResult
    {
        public byte[] shpbytes;
        public byte[] shxbytes;
        public string shapefileProjection = string.Empty;
    }
}
