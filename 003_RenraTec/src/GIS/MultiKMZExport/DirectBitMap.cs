/*
 * Keeps a 32-bit image in a managed int array that a System.Drawing Bitmap uses as its own pixel
 * memory, so pixels are read and written by plain array index. The array stays pinned for as long
 * as the bitmap exists. Dispose releases the bitmap first and then unpins the array, and any later
 * call does nothing.
 */
using System;
using System.IO.Compression;
using System.Drawing;
using System.Drawing.Imaging;
using System.Runtime.InteropServices;

namespace RenraTec.GIS.MultiKMZExport
{
    public partial class DirectBitmap : IDisposable
    {
        public int[] Bits { get; private set; }
        public Bitmap Bitmap { get; set; }
        public bool Disposed { get; private set; }
        public int Height { get; private set; }
        public int Width { get; private set; }

        protected GCHandle BitsHandle { get; private set; }

        public DirectBitmap(int width, int height)
        {
            Width = width;
            Height = height;
            Bits = new Int32[width * height];
            BitsHandle = GCHandle.Alloc(Bits, GCHandleType.Pinned);
            // The stride is width * 4 because each pixel is one 4-byte int, and the bitmap draws
            // on the pinned array at its address.
            Bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppPArgb, BitsHandle.AddrOfPinnedObject());
        }

        public void SetPixel(int x, int y, System.Drawing.Color colour)
        {
            // Row-major layout: with Width 100, pixel (3, 2) is at index 203.
            int index = x + (y * Width);
            int col = colour.ToArgb();

            Bits[index] = col;
        }

        public System.Drawing.Color GetPixel(int x, int y)
        {
            int index = x + (y * Width);
            int col = Bits[index];
            System.Drawing.Color result = System.Drawing.Color.FromArgb(col);

            return result;
        }

        public void Dispose()
        {
            if (Disposed) return;
            Disposed = true;
            Bitmap.Dispose();
            BitsHandle.Free();
        }
    }
}
