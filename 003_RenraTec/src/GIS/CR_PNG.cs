using SkiaSharp;

namespace RenraTec.Images
{
    /// <summary>
    /// A decoded PNG: its file name, bytes, size and pixels as packed ARGB ints (row by row from
    /// the top).
    /// </summary>
    public class CR_PNG
    {
        public string FileName { get; }
        public byte[] Bytes { get; }
        public int imageWidth { get; }
        public int imageHeight { get; }
        public int[] Pixels { get; }

        public CR_PNG(string fileName, byte[] bytes)
        {
            FileName = fileName;
            Bytes = bytes;
            using (SKBitmap bitmap = SKBitmap.Decode(bytes))
            {
                imageWidth = bitmap.Width;
                imageHeight = bitmap.Height;
                Pixels = new int[imageWidth * imageHeight];
                SKColor[] colors = bitmap.Pixels;
                for (int i = 0; i < colors.Length; i++)
                {
                    Pixels[i] = (int)(uint)colors[i];
                }
            }
        }

        public int GetPixel(int x, int y)
        {
            return Pixels[y * imageWidth + x];
        }
    }
}
