// Stand-in for NGraphics: loading images, drawing them on an image canvas and saving PNGs, done
// through SkiaSharp. As in NGraphics, sizes are in points and an image or canvas of scale s holds
// size x s pixels.
using System;
using SkiaSharp;

namespace NGraphics
{
    public struct Size
    {
        public Size(double width, double height)
        {
            Width = width;
            Height = height;
        }

        public double Width { get; set; }
        public double Height { get; set; }
    }

    public interface IImage
    {
        Size Size { get; }
        double Scale { get; }
        void SaveAsPng(string path);
    }

    public interface ICanvas
    {
        void DrawImage(IImage image, double x, double y, double width, double height, double alpha = 1.0);
    }

    public interface IImageCanvas : ICanvas
    {
        Size Size { get; }
        IImage GetImage();
    }

    public interface IPlatform
    {
        IImage LoadImage(string path);
        IImageCanvas CreateImageCanvas(Size size, double scale = 1.0, bool transparency = true);
    }

    public static class CanvasExtensions
    {
        public static void DrawImage(this ICanvas canvas, IImage image)
        {
            canvas.DrawImage(image, 0, 0, image.Size.Width, image.Size.Height);
        }
    }

    public static class Platforms
    {
        public static IPlatform Current { get; } = new SkiaPlatform();
    }

    sealed class SkiaPlatform : IPlatform
    {
        public IImage LoadImage(string path)
        {
            return new SkiaImage(SKBitmap.Decode(path), 1.0);
        }

        public IImageCanvas CreateImageCanvas(Size size, double scale = 1.0, bool transparency = true)
        {
            return new SkiaImageCanvas(size, scale, transparency);
        }
    }

    sealed class SkiaImage : IImage
    {
        public SkiaImage(SKBitmap bitmap, double scale)
        {
            Bitmap = bitmap;
            Scale = scale;
        }

        public SKBitmap Bitmap { get; }
        public double Scale { get; }

        public Size Size
        {
            get { return new Size(Bitmap.Width / Scale, Bitmap.Height / Scale); }
        }

        public void SaveAsPng(string path)
        {
            using (SKData data = Bitmap.Encode(SKEncodedImageFormat.Png, 100))
            using (var stream = System.IO.File.Create(path))
            {
                data.SaveTo(stream);
            }
        }
    }

    sealed class SkiaImageCanvas : IImageCanvas
    {
        readonly SKBitmap bitmap;
        readonly SKCanvas canvas;
        readonly double scale;

        public SkiaImageCanvas(Size size, double scale, bool transparency)
        {
            Size = size;
            this.scale = scale;
            bitmap = new SKBitmap((int)Math.Ceiling(size.Width * scale), (int)Math.Ceiling(size.Height * scale), !transparency);
            canvas = new SKCanvas(bitmap);
            canvas.Clear(transparency ? SKColors.Transparent : SKColors.White);
            canvas.Scale((float)scale);
        }

        public Size Size { get; }

        public void DrawImage(IImage image, double x, double y, double width, double height, double alpha = 1.0)
        {
            using (var paint = new SKPaint { FilterQuality = SKFilterQuality.Medium, Color = SKColors.White.WithAlpha((byte)(alpha * 255)) })
            {
                canvas.DrawBitmap(((SkiaImage)image).Bitmap, new SKRect((float)x, (float)y, (float)(x + width), (float)(y + height)), paint);
            }
        }

        public IImage GetImage()
        {
            canvas.Flush();
            return new SkiaImage(bitmap.Copy(), scale);
        }
    }
}
