using System;
using System.IO;
using RenraTec.Reports;
using SkiaSharp;

namespace RenraTec.Helper
{
    public static class Bitmap_Helper
    {
        /// <summary>
        /// Writes the image at sourcePath as a JPEG at destinationFilePath and returns that path.
        /// Normal scales it to fit within maxSize, keeping its shape; CenterZoomAndFill scales it to
        /// cover maxSize and crops the overflow evenly from both sides.
        /// </summary>
        public static string CopyToTemporaryFileResized2_SkiaSharp(string sourcePath, string destinationFilePath, CRSizeLong maxSize, CRImageResizeMode resizeMode)
        {
            using (SKBitmap source = SKBitmap.Decode(sourcePath))
            {
                float scaleX = (float)maxSize.Width / source.Width;
                float scaleY = (float)maxSize.Height / source.Height;
                float scale = resizeMode == CRImageResizeMode.CenterZoomAndFill ? Math.Max(scaleX, scaleY) : Math.Min(scaleX, scaleY);
                int width = resizeMode == CRImageResizeMode.CenterZoomAndFill ? (int)maxSize.Width : (int)Math.Round(source.Width * scale);
                int height = resizeMode == CRImageResizeMode.CenterZoomAndFill ? (int)maxSize.Height : (int)Math.Round(source.Height * scale);
                using (SKBitmap resized = new SKBitmap(width, height))
                using (SKCanvas canvas = new SKCanvas(resized))
                using (SKPaint paint = new SKPaint() { FilterQuality = SKFilterQuality.High })
                {
                    float drawWidth = source.Width * scale;
                    float drawHeight = source.Height * scale;
                    canvas.Clear(SKColors.White);
                    canvas.DrawBitmap(source, SKRect.Create((width - drawWidth) / 2, (height - drawHeight) / 2, drawWidth, drawHeight), paint);
                    using (FileStream stream = File.Create(destinationFilePath))
                    {
                        SKImage.FromBitmap(resized).Encode(SKEncodedImageFormat.Jpeg, 90).SaveTo(stream);
                    }
                }
            }
            return destinationFilePath;
        }
    }
}
