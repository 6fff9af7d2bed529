/*
 * Holds a GIS layer as Urho images and maps real-world coordinates onto its texture. Construction
 * either builds a Layer from a path or takes an existing one, and Initiaize turns its byte arrays
 * into images through GetImageFromBytes, which can fall back to a wheat placeholder and can trim
 * legend-style images to their non-transparent columns. GetPixelAtRealWorldPosition turns a
 * coordinate into texture UV through the static GetUVAtRealWorldPosition overloads, converting
 * between UTM and latitude/longitude when the coordinate and the layer use different systems, then
 * samples bilinearly. Dispose releases all four images and nulls the properties.
 */
using System;
using Urho;
using Urho.Resources;
using RenraTec.GIS;

namespace RenraTec.TD
{
    public class LayerUrho : UrhoSkiaBase
    {
        /// <summary>
        /// The same wheat tone as the Skia placeholder, expressed as 0..1 float channels for Urho.
        /// </summary>
        private static readonly Color WheatColor = new Color(245.0f / 255.0f, 222.0f / 255.0f, 179.0f / 255.0f);

        public LayerUrho(string layerPath, uint opacity, SkiaSharp.SKColor sceneBackColor) : base()
        {
            LayerPath = layerPath;
            Layer layer = new Layer(layerPath, opacity, sceneBackColor, Double.MinValue, Double.MaxValue, Double.MaxValue, Double.MinValue);
            Initiaize(layer);
        }

        public LayerUrho(Layer layer)
        {
            LayerPath = layer.LayerPath;
            // A layer with any flags set is not initialised: only LayerPath is filled in, and
            // every image property stays null.
            if (layer.Flags.Count == 0)
            {
                Initiaize(layer);
            }
        }

        private void Initiaize(Layer layer)
        {
            TextureImage = GetImageFromBytes(layer.TextureImage, false, true);
            LegendImage = GetImageFromBytes(layer.LegendImage, true, false);
            LogoImage = GetImageFromBytes(layer.LogoImage, true, false);
            CopyrightImage = GetImageFromBytes(layer.CopyrightImage, true, false);

            LatitudeNorth = layer.LatitudeNorth;
            LatitudeSouth = layer.LatitudeSouth;
            LongitudeWest = layer.LongitudeWest;
            LongitudeEast = layer.LongitudeEast;
            IsUTM = layer.IsUTM;
            Opacity = layer.Opacity;
        }

        public String LayerPath { get; set; }
        public Image TextureImage { get; set; }
        public Image LegendImage { get; set; }
        public Image LogoImage { get; set; }
        public Image CopyrightImage { get; set; }

        public Double LatitudeNorth { get; set; }
        public Double LatitudeSouth { get; set; }
        public Double LongitudeWest { get; set; }
        public Double LongitudeEast { get; set; }
        public bool IsUTM { get; set; }
        public uint Opacity { get; set; }

        /// <summary>
        /// Relies on TextureImage being non-null, so it needs a layer that went through Initiaize.
        /// </summary>
        public Color GetPixelAtRealWorldPosition(double coordinateLongitudeX, double coordinateLatitudeZ, bool isCoordinateUTM, int utmZone)
        {
            Vector2 uv = GetUVAtRealWorldPosition(coordinateLongitudeX, coordinateLatitudeZ, isCoordinateUTM, LatitudeNorth, LatitudeSouth, LongitudeWest, LongitudeEast, IsUTM, utmZone);
            return (TextureImage.GetPixelBilinear(uv.X, uv.Y));
        }
        
        /// <summary>
        /// Brings the coordinate into the rectangle's coordinate system before normalising: X is
        /// longitude or easting and Z is latitude or northing.
        /// </summary>
        public static Vector2 GetUVAtRealWorldPosition(double coordinateLongitudeX, double coordinateLontitudeZ, bool isCoordinateUTM, double rectangleNorth, double rectangleSouth, double rectangleWest, double rectangleEast, bool isRectangleUTM, int utmZone = 0)
        {
            double latitudeZ;
            double longitudeX;
            // With matching systems the inputs pass straight through; utmZone is read only when
            // converting from UTM.
            if (isCoordinateUTM == isRectangleUTM)
            {
                latitudeZ = coordinateLontitudeZ;
                longitudeX = coordinateLongitudeX;
            }
            else
            {
                LatLngUTMConverter converter = new LatLngUTMConverter();
                if (isCoordinateUTM)
                {
                    CRLatLon latLon = converter.convertUtmToLatLng(coordinateLongitudeX, coordinateLontitudeZ, utmZone, true);
                    latitudeZ = latLon.Lat;
                    longitudeX = latLon.Lon;
                }
                else
                {
                    // The converter is called with latitude first, so the Z argument goes before X
                    // here.
                    UTMPoint utmPoint = converter.convertLatLngToUtm(coordinateLontitudeZ, coordinateLongitudeX);
                    latitudeZ = utmPoint.Northing;
                    longitudeX = utmPoint.Easting;
                }
            }
            return GetUVAtRealWorldPosition(longitudeX, latitudeZ, rectangleNorth, rectangleSouth, rectangleWest, rectangleEast);
        }

        public Vector2 GetUVAtRealWorldPosition(double coordinateLongitudeX, double coordinateLatitudeZ)
        {
            return GetUVAtRealWorldPosition(coordinateLongitudeX, coordinateLatitudeZ, LatitudeNorth, LatitudeSouth, LongitudeWest, LongitudeEast);
        }

        /// <summary>
        /// Gives u from west to east and v from north to south, so v is 0 at the north edge.
        /// Example: rectangle N=10, S=0, W=20, E=40 and point lon 25, lat 7.5 give u = 5/20 = 0.25
        /// and v = 1 - 7.5/10 = 0.25. Points outside the rectangle give values below 0 or above 1,
        /// and a rectangle with equal north and south (or east and west) divides by zero.
        /// </summary>
        public static Vector2 GetUVAtRealWorldPosition(double coordinateLongitudeX, double coordinateLatitudeZ, double rectangleNorth, double rectangleSouth, double rectangleWest, double rectangleEast)
        {
            double dLatitude = (rectangleNorth - rectangleSouth);
            double dLongitude = (rectangleEast - rectangleWest);

            return new Vector2()
            {
                X = (float)((coordinateLongitudeX - rectangleWest) / dLongitude),
                Y = 1.0f - (float)((coordinateLatitudeZ - rectangleSouth) / dLatitude),
            };
        }

        /// <summary>
        /// Returns null for null bytes, or for bytes Urho fails to load, unless
        /// createDefaultOnFailure is set, in which case the placeholder is returned. Trimming runs
        /// on whatever image results, including the placeholder.
        /// </summary>
        private Urho.Resources.Image GetImageFromBytes(byte[] textureBytes, bool trim, bool createDefaultOnFailure)
        {
            Urho.Resources.Image resultImage = null;
            if (textureBytes != null)
            {
                resultImage = new Urho.Resources.Image();
                // On a failed load the new image is either replaced by the placeholder or disposed
                // and dropped, so no half-loaded image is returned.
                if (!resultImage.Load(new MemoryBuffer(textureBytes)))
                {
                    if (createDefaultOnFailure)
                    {
                        resultImage = InitializeDummyImage();
                    }
                    else
                    {
                        resultImage.Dispose();
                        resultImage = null;
                    }
                }
            }
            else
            {
                if (createDefaultOnFailure)
                {
                    resultImage = InitializeDummyImage();
                }
            }
            if (resultImage != null && trim)
            {
                resultImage = TrimImageToHorizontalExtents(resultImage, 4);
            }
            return resultImage;
        }

        /// <summary>
        /// Builds a new image whose width covers only the columns holding a pixel with non-zero
        /// alpha, widened by padding; height is unchanged.
        /// </summary>
        private Urho.Resources.Image TrimImageToHorizontalExtents(Urho.Resources.Image image, int padding = 4)
        {
            int width = image.Width;
            int height = image.Height;

            // xMin starts at the width and xMax at 0, so any non-transparent pixel pulls them
            // inward.
            int xMin = width;
            int xMax = 0;
            // Find the edges of the image
            for (int y = 0; y < height; y++)
            {
                for (int x = 0; x < width; x++)
                {
                    Urho.Color pixel = image.GetPixel(x, y);
                    if (pixel.A != 0)
                    {
                        if (x > xMax) xMax = x;
                        if (x < xMin) xMin = x;
                    }
                }
            }

            // The padding is clamped at both image edges. Example: width 100, opaque columns
            // 10..80, padding 4 gives xMin0 = 6, xMax0 = 84 and a result 79 pixels wide.
            int xMin0 = xMin < padding ? 0 : xMin - padding;
            int xMax0 = xMax + padding > width ? width - 1 : xMax + padding;

            // The result is cleared to transparent before copying, so any pixel not written stays
            // transparent.
            Urho.Resources.Image resultImage = new Urho.Resources.Image();
            resultImage.SetSize((xMax0 - xMin0) + 1, height, 4);
            resultImage.Clear(Color.Transparent);

            for (int y = 0; y < height; y++)
            {
                for (int x = xMin0; x <= xMax0; x++)
                {
                    Urho.Color pixel = image.GetPixel(x, y);
                    resultImage.SetPixel((x - xMin0) + padding, y, pixel);
                }
            }
            return (resultImage);
        }

        /// <summary>
        /// A 256x256 image with four components in which every pixel is set to WheatColor.
        /// </summary>
        public static Urho.Resources.Image InitializeDummyImage()
        {
            Urho.Resources.Image image = new Urho.Resources.Image();
            image.SetSize(256, 256, 4);
            for (int y = 0; y < image.Height; y++)
            {
                for (int x = 0; x < image.Width; x++)
                {
                    image.SetPixel(x, y, WheatColor);
                }
            }
            return image;
        }

#region IDisposable Support
    private bool isDisposed = false;

    ~LayerUrho()
    {
        Dispose(false);
    }

    /// <summary>
    /// Exceptions from disposing the images are swallowed so the remaining steps still run; the
    /// properties are nulled on both the disposing and finalizer paths.
    /// </summary>
    protected override void Dispose(Boolean disposing)
    {
        if (isDisposed) return;

        if (disposing)
        {
            // free UHS types only here:
            try
            {
                    if (TextureImage != null)
                    {
                        TextureImage.Dispose();
                    }
                    if (LegendImage != null)
                    {
                        LegendImage.Dispose();
                    }
                    if (LogoImage != null)
                    {
                        LogoImage.Dispose();
                    }
                    if (CopyrightImage != null)
                    {
                        CopyrightImage.Dispose();
                    }
            }
            catch
            {

            }
        }

        TextureImage = null;
        LegendImage = null;
        LogoImage = null;
        CopyrightImage = null;

        // no unmanged Dispose here
        isDisposed = true;
        base.Dispose(disposing);
    }
#endregion

    }
}
