using System;
using SkiaSharp;

namespace RenraTec.Helper
{
    public static class Bitmap_Helper
    {
        /// <summary>
        /// Writes the image at sourcePath as a JPEG at destinationPath, no larger than maxSize.
        /// Normal scales it to fit inside maxSize; CenterZoomAndFill scales it to fill maxSize and
        /// crops the overflow evenly from both sides. Returns destinationPath.
        /// </summary>
        public static string CopyToTemporaryFileResized2_SkiaSharp(string sourcePath, string destinationPath, RenraTec.Reports.CRSizeLong maxSize, CRImageResizeMode resizeMode)
        {
            using (SKBitmap source = SKBitmap.Decode(sourcePath))
            {
                double scaleX = (double)maxSize.Width / source.Width;
                double scaleY = (double)maxSize.Height / source.Height;
                SKRect sourceRect = new SKRect(0, 0, source.Width, source.Height);
                int width, height;
                if (resizeMode == CRImageResizeMode.CenterZoomAndFill)
                {
                    double scale = Math.Max(scaleX, scaleY);
                    width = (int)maxSize.Width;
                    height = (int)maxSize.Height;
                    float cropWidth = (float)(width / scale), cropHeight = (float)(height / scale);
                    float left = (source.Width - cropWidth) / 2, top = (source.Height - cropHeight) / 2;
                    sourceRect = new SKRect(left, top, left + cropWidth, top + cropHeight);
                }
                else
                {
                    double scale = Math.Min(scaleX, scaleY);
                    width = Math.Max(1, (int)Math.Round(source.Width * scale));
                    height = Math.Max(1, (int)Math.Round(source.Height * scale));
                }

                using (SKSurface surface = SKSurface.Create(new SKImageInfo(width, height)))
                using (SKPaint paint = new SKPaint { FilterQuality = SKFilterQuality.High })
                {
                    surface.Canvas.Clear(SKColors.White);
                    surface.Canvas.DrawBitmap(source, sourceRect, new SKRect(0, 0, width, height), paint);
                    using (SKImage image = surface.Snapshot())
                    using (SKData data = image.Encode(SKEncodedImageFormat.Jpeg, 90))
                    {
                        System.IO.File.WriteAllBytes(destinationPath, data.ToArray());
                    }
                }
            }
            return destinationPath;
        }
    }
}
