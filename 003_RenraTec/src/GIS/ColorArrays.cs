/*
 * Builds each colour table once, when the class is first used, by linear interpolation between
 * evenly spaced RGB stops. Every entry is fully opaque, and the first and last entries are exactly
 * the first and last stops.
 */
namespace RenraTec.GIS
{
    /// <summary>
    /// Colour tables in the .COL_TAB layout: a 4-byte header (0, 1, 0, 0), 255 RGBA entries from
    /// the lowest value to the highest, and a closing entry (255, 255, 255, 255). Each table is a
    /// gradient through the colours its name gives.
    /// </summary>
    public static class ColorArrays
    {
        public static byte[] Rainbow = Gradient(new byte[,] { { 0, 0, 255 }, { 0, 255, 255 }, { 0, 255, 0 }, { 255, 255, 0 }, { 255, 0, 0 } });
        public static byte[] Desert = Gradient(new byte[,] { { 140, 81, 10 }, { 216, 179, 101 }, { 246, 232, 195 }, { 90, 180, 172 }, { 1, 102, 94 } });
        public static byte[] DesertWetToDry = Gradient(new byte[,] { { 1, 102, 94 }, { 90, 180, 172 }, { 246, 232, 195 }, { 216, 179, 101 }, { 140, 81, 10 } });
        public static byte[] BlackAndWhite = Gradient(new byte[,] { { 0, 0, 0 }, { 255, 255, 255 } });
        public static byte[] WhiteToBlack = Gradient(new byte[,] { { 255, 255, 255 }, { 0, 0, 0 } });
        public static byte[] RedYellowGreen = Gradient(new byte[,] { { 236, 52, 0 }, { 255, 255, 0 }, { 0, 128, 0 } });
        public static byte[] SWATCAMBrownToGreen = Gradient(new byte[,] { { 102, 51, 0 }, { 204, 153, 51 }, { 176, 227, 0 }, { 0, 128, 0 } });

        private static byte[] Gradient(byte[,] stops)
        {
            // 1028 bytes: the 4-byte header plus 256 four-byte entries, the 255 gradient colours
            // and the closing entry.
            byte[] table = new byte[1028];
            table[1] = 1;
            int segments = stops.GetLength(0) - 1;
            for (int i = 0; i < 255; i++)
            {
                // With five stops there are four segments; entry 127 lands at 127/254*4 = 2.0, so
                // s is 2, f is 0 and the colour is exactly the third stop.
                double position = i / 254.0 * segments;
                // For the last entry, position equals segments, so s is clamped to the last
                // segment with f = 1, giving the final stop instead of reading past the array.
                int s = System.Math.Min((int)position, segments - 1);
                double f = position - s;
                for (int c = 0; c < 3; c++)
                {
                    table[4 + 4 * i + c] = (byte)System.Math.Round(stops[s, c] + (stops[s + 1, c] - stops[s, c]) * f);
                }
                table[4 + 4 * i + 3] = 255;
            }
            // The closing entry fills bytes 1024 to 1027.
            for (int c = 1024; c < 1028; c++)
            {
                table[c] = 255;
            }
            return table;
        }
    }
}
