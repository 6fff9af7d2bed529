/*
 * Reverses the byte order of a 32-bit int; for example, 0x01020304 becomes 0x04030201.
 */
namespace RenraTec.GIS
{
    class ShapeFileUtilityFunctions
    {
        public static int swapEndianness(int x)
        {
            // Working on a uint makes the right shifts fill with zeros, so a negative input's sign
            // bits do not spread into the result.
            var x1 = (uint)x;

            return (int)(((x1 & 0x000000ff) << 24) +
                         ((x1 & 0x0000ff00) << 8) +
                         ((x1 & 0x00ff0000) >> 8) +
                         ((x1 & 0xff000000) >> 24));
        }
    }
}
