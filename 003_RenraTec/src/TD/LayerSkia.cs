using System;
using RenraTec.GIS;
using SkiaSharp;

namespace RenraTec.TD
{
    public class LayerSkia : UrhoSkiaBase
    {
        public LayerSkia(string layerPath, uint layerOpacity, SKColor sceneBackColor) : base()
        {
            // The Layer is used only as a source of bytes and bounds here; no reference to it is
            // kept after the constructor.
            Layer layer = new Layer(layerPath, layerOpacity, sceneBackColor, Double.MinValue, Double.MaxValue, Double.MaxValue, Double.MinValue);
            // Only the texture passes createDefaultOnFailure, so TextureImage still holds a bitmap
            // when the layer has no texture bytes or decoding throws.
            TextureImage = GetBitmapFromBytes(layer.TextureImage, true);
            LegendImage = GetBitmapFromBytes(layer.LegendImage);
            CopyrightImage = GetBitmapFromBytes(layer.CopyrightImage);

            LatitudeNorth = layer.LatitudeNorth;
            LatitudeSouth = layer.LatitudeSouth;
            LongitudeWest = layer.LongitudeWest;
            LongitudeEast = layer.LongitudeEast;
            IsUTM = layer.IsUTM;
            Opacity = layer.Opacity;

            // Built after the four bound properties are assigned, so it reflects the values copied
            // from the layer.
            BoundingBox = new QuadModelBoundingBox(LatitudeNorth, LatitudeSouth, LongitudeWest, LongitudeEast);
        }

        public QuadModelBoundingBox BoundingBox { get; }
        public SKBitmap TextureImage { get; }
        public SKBitmap LegendImage { get; }
        public SKBitmap CopyrightImage { get; }

        public double TextureFileMaxLatUTM { get; }
        public double TextureFileMinLatUTM { get; }
        public double TextureFileMaxLonUTM { get; }
        public double TextureFileMinLonUTM { get; }
        public double LatitudeNorth { get; }
        public double LatitudeSouth { get; }
        public double LongitudeWest { get; }
        public double LongitudeEast { get; }
        public bool IsUTM { get; }
        public uint Opacity { get; }

        /// <summary>
        /// Returns null for null or undecodable input unless createDefaultOnFailure is set, in
        /// which case both the null-bytes branch and the exception branch return
        /// InitializeDummyImage.
        /// </summary>
        private SKBitmap GetBitmapFromBytes(byte[] textureBytes, bool createDefaultOnFailure = false)
        {
            SKBitmap resultBitmap = null;
            if (textureBytes != null)
            {
                try
                {
                    resultBitmap = SKBitmap.Decode(textureBytes);
                }
                catch (Exception exception)
                {
                    if (createDefaultOnFailure)
                    {
                        resultBitmap = InitializeDummyImage();
                    }
                    else
                    {
                        resultBitmap?.Dispose();
                        resultBitmap = null;
                    }
                }
            }
            else
            {
                if (createDefaultOnFailure)
                {
                    resultBitmap = InitializeDummyImage();
                }
            }
            return resultBitmap;
        }

        /// <summary>
        /// Produces a solid 256x256 placeholder: the canvas is cleared first, then every pixel is
        /// overwritten with WheatColor.
        /// </summary>
        public static SKBitmap InitializeDummyImage()
        {
            SKBitmap image = new SKBitmap(256, 256, false);
            using (SKCanvas canvas = new SKCanvas(image))
            {
                canvas.Clear();
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0; x < image.Width; x++)
                    {
                        image.SetPixel(x, y, WheatColor);
                    }
                }
            }
            return image;
        }

        private static readonly SKColor WheatColor = new SKColor(245, 222, 179);

        private bool isDisposed = false;

        ~LayerSkia()
        {
            Dispose(false);
        }

        protected override void Dispose(Boolean disposing)
        {
            if (isDisposed) return;

            // Bitmaps are managed wrappers, so they are disposed only when called through
            // Dispose(true); the finalizer path skips them and just marks the object disposed.
            if (disposing)
            {
                // free UHS types only here:

                if (TextureImage != null)
                {
                    TextureImage.Dispose();
                }
                if (LegendImage != null)
                {
                    LegendImage.Dispose();
                }
                if (CopyrightImage != null)
                {
                    CopyrightImage.Dispose();
                }
            }

            // no unmanged Dispose here
            isDisposed = true;
            base.Dispose(disposing);
        }
    }
}
