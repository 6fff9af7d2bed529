/*
 * Value type for one raster cell: an on flag, row and column, box size and blob number.
 */
namespace RenraTec.Images
{
    public struct CR_RasterPixel
    {
        public bool On;
        public short boxsize;
        public int row;
        public int col;
        public int blobNumber;
    }
}
