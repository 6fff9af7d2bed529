// Stand-in for Mono.Android's Android.Graphics: bitmaps, decoding, encoding and drawing do their
// real work through SkiaSharp; drawables keep their colours.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(int r, int g, int b, int a)
        {
            R = (byte)r;
            G = (byte)g;
            B = (byte)b;
            A = (byte)a;
        }

        public byte A { get; }
        public byte R { get; }
        public byte G { get; }
        public byte B { get; }

        public static Color Green { get { return new Color(0, 255, 0, 255); } }
        public static Color White { get { return new Color(255, 255, 255, 255); } }

        public int ToArgb()
        {
            return (A << 24) | (R << 16) | (G << 8) | B;
        }

        internal SKColor ToSK()
        {
            return new SKColor(R, G, B, A);
        }
    }

    public class Point : Java.Lang.Object
    {
        public int X;
        public int Y;

        public void Set(int x, int y)
        {
            X = x;
            Y = y;
        }
    }

    public class Rect : Java.Lang.Object
    {
        public int Left;
        public int Top;
        public int Right;
        public int Bottom;

        public void Set(int left, int top, int right, int bottom)
        {
            Left = left;
            Top = top;
            Right = right;
            Bottom = bottom;
        }

        public void Inset(int dx, int dy)
        {
            Left += dx;
            Top += dy;
            Right -= dx;
            Bottom -= dy;
        }

        internal SKRect ToSK()
        {
            return new SKRect(Left, Top, Right, Bottom);
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix SK = SKMatrix.Identity;

        public bool PostRotate(float degrees)
        {
            SK = SK.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }
    }

    public class Paint : Java.Lang.Object
    {
        Style style = Style.Fill;

        public Color Color { get; set; }
        public bool AntiAlias { get; set; }
        public float StrokeWidth { get; set; }

        public void SetStyle(Style style)
        {
            this.style = style;
        }

        internal SKPaint ToSK()
        {
            return new SKPaint
            {
                Color = Color.ToSK(),
                IsAntialias = AntiAlias,
                StrokeWidth = StrokeWidth,
                Style = style == Style.Stroke ? SKPaintStyle.Stroke : style == Style.FillAndStroke ? SKPaintStyle.StrokeAndFill : SKPaintStyle.Fill,
            };
        }

        public enum Style
        {
            Fill,
            Stroke,
            FillAndStroke,
        }
    }

    public sealed class Bitmap : Java.Lang.Object
    {
        internal readonly SKBitmap SK;

        internal Bitmap(SKBitmap bitmap)
        {
            SK = bitmap;
        }

        public int Width { get { return SK.Width; } }
        public int Height { get { return SK.Height; } }

        public bool Compress(CompressFormat format, int quality, Stream stream)
        {
            using (SKData data = SK.Encode(format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, quality))
            {
                data.SaveTo(stream);
            }
            return true;
        }

        /// <summary>The part of source at x, y, width by height, through the matrix; the result is as big as the turned part.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // Android returns the source bitmap itself when it is immutable, the region is the
            // whole bitmap and the matrix is null or identity. It also throws
            // IllegalArgumentException when the region reaches outside the source. This stub
            // always allocates a new bitmap and has no bounds check, so disposing the result never
            // disposes the source.
            SKMatrix matrix = m == null ? SKMatrix.Identity : m.SK;
            SKRect bounds = matrix.MapRect(new SKRect(0, 0, width, height));
            var result = new SKBitmap((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height));
            using (var canvas = new SKCanvas(result))
            using (var paint = new SKPaint { FilterQuality = filter ? SKFilterQuality.Medium : SKFilterQuality.None })
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(ref matrix);
                canvas.DrawBitmap(source.SK, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height), paint);
            }
            return new Bitmap(result);
        }

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(src.SK.Resize(new SKImageInfo(dstWidth, dstHeight), filter ? SKFilterQuality.Medium : SKFilterQuality.None));
        }

        protected override void Dispose(bool disposing)
        {
            SK.Dispose();
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeByteArray(byte[] data, int offset, int length)
        {
            SKBitmap bitmap = SKBitmap.Decode(new ReadOnlySpan<byte>(data, offset, length));
            return bitmap == null ? null : new Bitmap(bitmap);
        }

        public static Bitmap DecodeFile(string pathName)
        {
            return DecodeFile(pathName, null);
        }

        /// <summary>With InJustDecodeBounds only the size is read; InSampleSize is taken down to a power of 2.</summary>
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            using (SKCodec codec = File.Exists(pathName) ? SKCodec.Create(pathName) : null)
            {
                if (opts != null)
                {
                    opts.OutWidth = codec == null ? -1 : codec.Info.Width;
                    opts.OutHeight = codec == null ? -1 : codec.Info.Height;
                }
                if (codec == null || (opts != null && opts.InJustDecodeBounds))
                {
                    return null;
                }
                // Android subsamples while decoding, so the full-size pixels of a large file never
                // sit in memory. Here the whole image is decoded first and then shrunk by the
                // sample.
                SKBitmap bitmap = SKBitmap.Decode(codec);
                int sample = 1;
                while (opts != null && sample * 2 <= opts.InSampleSize)
                {
                    sample *= 2;
                }
                if (sample > 1)
                {
                    SKBitmap full = bitmap;
                    bitmap = full.Resize(new SKImageInfo(Math.Max(1, full.Width / sample), Math.Max(1, full.Height / sample)), SKFilterQuality.Medium);
                    full.Dispose();
                    opts.OutWidth = bitmap.Width;
                    opts.OutHeight = bitmap.Height;
                }
                return new Bitmap(bitmap);
            }
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }
            public int InSampleSize { get; set; }
            public int OutWidth { get; set; }
            public int OutHeight { get; set; }
        }
    }

    public class Canvas : Java.Lang.Object
    {
        readonly SKCanvas canvas;

        public Canvas(Bitmap bitmap)
        {
            // Android throws IllegalStateException when a Canvas is made on an immutable bitmap,
            // such as one decoded by BitmapFactory. This stub draws on any bitmap, decoded ones
            // included.
            canvas = new SKCanvas(bitmap.SK);
        }

        public void DrawRect(Rect rect, Paint paint)
        {
            using (SKPaint p = paint.ToSK())
            {
                canvas.DrawRect(rect.ToSK(), p);
            }
        }

        public void DrawText(string text, float x, float y, Paint paint)
        {
            using (SKPaint p = paint.ToSK())
            {
                canvas.DrawText(text, x, y, p);
            }
        }

        protected override void Dispose(bool disposing)
        {
            canvas.Dispose();
        }
    }
}

namespace Android.Graphics.Drawables
{
    public abstract class Drawable : Java.Lang.Object
    {
        public int Alpha { get; set; } = 255;
    }

    public class ColorDrawable : Drawable
    {
        public ColorDrawable(Color color)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class GradientDrawable : Drawable
    {
        public GradientDrawable(Orientation orientation, int[] colors)
        {
            GradientOrientation = orientation;
            Colors = colors;
        }

        public Orientation GradientOrientation { get; }
        public int[] Colors { get; }
        public float CornerRadius { get; private set; }
        public int StrokeWidth { get; private set; }
        public Color StrokeColor { get; private set; }

        public void SetCornerRadius(float radius)
        {
            CornerRadius = radius;
        }

        public void SetStroke(int width, Color color)
        {
            StrokeWidth = width;
            StrokeColor = color;
        }

        public enum Orientation
        {
            TopBottom,
            LeftRight,
        }
    }
}
