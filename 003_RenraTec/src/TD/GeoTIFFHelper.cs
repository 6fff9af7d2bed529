/*
 * Reads an uncompressed TIFF with 8 bits per channel into an SKBitmap and works out the map extent
 * from its GeoTIFF scale and tie-point tags. The one method opens the file and reads the size and
 * samples per pixel. It rejects other compression or bit depths and computes the bounds. It then
 * copies each scanline pixel by pixel into a color array, which is written back to the bitmap.
 */
using System;
using System.Text;
using BitMiracle.LibTiff.Classic;
using SkiaSharp;
using Urho;

namespace RenraTec.TD
{
    public static class GeoTIFFHelper
    {
        public static (double minx, double maxx, double miny, double maxy, SKBitmap bitmap) DecodeGeoTIFF(string filePath)
        {
            using (Tiff image = Tiff.Open(filePath, "r"))
            {
                // Get image dimensions
                int width = image.GetField(TiffTag.IMAGEWIDTH)[0].ToInt();
                int height = image.GetField(TiffTag.IMAGELENGTH)[0].ToInt();

                // Get bytes per pixel
                int bytesPerPixel = image.GetField(TiffTag.SAMPLESPERPIXEL)[0].ToInt();

                // Get the bits per channel
                int bitsPerPixel = image.GetField(TiffTag.BITSPERSAMPLE)[0].ToInt();

                // Throw exceptions if the tiff is a format we don't know how to handle
                if (image.GetField(TiffTag.COMPRESSION)[0].ToInt() != 1)
                {
                    throw new Exception("Unsupported format - Tiff must be uncompressed");
                }
                if (bitsPerPixel != 8)
                {
                    throw new Exception("Unsupported format - Tiff must be 8 bits per channel");
                }

                // Get geodetic dimensions
                FieldValue[] geoPixelScaleField = image.GetField(TiffTag.GEOTIFF_MODELPIXELSCALETAG);
                FieldValue[] geoTiePointsField = image.GetField(TiffTag.GEOTIFF_MODELTIEPOINTTAG);
                // The scale tag holds doubles: the X size of a pixel is at byte offset 0 and the Y
                // size at offset 8.
                byte[] pixelScaleBytes = geoPixelScaleField[1].GetBytes();
                double unitX = BitConverter.ToDouble(pixelScaleBytes, 0);
                double unitY = BitConverter.ToDouble(pixelScaleBytes, 8);
                byte[] tiePointsBytes = geoTiePointsField[1].GetBytes();
                // A tie point is six doubles; offsets 24 and 32 are its fourth and fifth, the
                // model X and Y, which are used here as the top-left corner.
                double geoX = BitConverter.ToDouble(tiePointsBytes, 24);
                double geoY = BitConverter.ToDouble(tiePointsBytes, 32);

                double geoEndX = geoX + width * unitX;
                // Model Y falls as rows go down, so the bottom edge subtracts: a top of 50 with
                // 100 rows of 0.01 gives 49.
                double geoEndY = geoY - height * unitY;

                // Create a SKBitmap to stuff the pixels in
                SKBitmap bitmap = new SKBitmap(new SKImageInfo(width, height));
                SKColor[] pixels = bitmap.Pixels;

                // Read in the tiff, using SKColor to make it easier on ourselves
                byte[] tiffScanline = new byte[width * bytesPerPixel];
                for (int row = 0; row < height; row++)
                {
                    // A row that fails to read is skipped and keeps the bitmap's starting pixels.
                    if (image.ReadScanline(tiffScanline, row) == true)
                    {
                        // Read in the tiff pixel data into an SKBitmap
                        for(int col = 0; col < tiffScanline.Length; )
                        {
                            SKColor pixel;
                            if(bytesPerPixel == 1)
                            {
                                pixel = new SKColor(tiffScanline[col], tiffScanline[col], tiffScanline[col]);
                            } else if (bytesPerPixel == 3)
                            {
                                pixel = new SKColor(tiffScanline[col], tiffScanline[col+1], tiffScanline[col+2]);
                            } else if (bytesPerPixel == 4)
                            {
                                pixel = new SKColor(tiffScanline[col], tiffScanline[col + 1], tiffScanline[col + 2], tiffScanline[col + 3]);
                            } else
                            {
                                throw new Exception("Unsupported format: Tiff must be 1, 3 or 4 bytes per pixel");
                            }
                            // col counts bytes, so dividing by bytesPerPixel gives the pixel
                            // index: with 3 bytes, col 9 is pixel 3 of the row.
                            pixels[row* width + col/ bytesPerPixel] = pixel;
                            col += bytesPerPixel;
                        }
                    }
                }
                // The edited array is assigned back so the colors reach the bitmap.
                bitmap.Pixels = pixels;
                // Returned as min X, max X, then the bottom Y as min Y and the top Y as max Y.
                return (geoX, geoEndX, geoEndY, geoY, bitmap);
            }
        }
    }
}
