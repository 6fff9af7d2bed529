/*
 * Builds a raster image tied to a latitude/longitude box, either from a given bitmap and four
 * edges or from a KMZ. A KMZ with no multipolygons and no line strings takes its image and edges
 * straight from its ground overlay. Otherwise the bounds of all shapes are gathered, a bitmap
 * sized in UTM meters is created (with a ground overlay copied in when present), the edges are
 * set, and then polygons and line strings are painted using those edges to map coordinates to
 * pixels. Byte input is written to a temporary file and loaded through the path overload.
 */
using RenraTec.Helper;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;

namespace RenraTec.GIS
{
   public class GeoSKBitmap
   {
      public double LatitudeNorth { get; set; }
      public double LatitudeSouth { get; set; }
      public double LongitudeWest { get; set; }
      public double LongitudeEast { get; set; }
      public SKBitmap Bitmap { get; set; }

      public GeoSKBitmap(SKBitmap bitmap, double latitudeNorth, double latitudeSouth, double longitudeWest, double longitudeEast)
      {
         LatitudeNorth = latitudeNorth;
         LatitudeSouth = latitudeSouth;
         LongitudeWest = longitudeWest;
         LongitudeEast = longitudeEast;
         Bitmap = bitmap;
      }

      public GeoSKBitmap(CRKmz kmz)
      {
         // The simple path is taken only when both shape lists are empty; a single multipolygon or
         // line string sends the KMZ through bounds calculation and rendering.
         if (kmz.MultiPolygons.Count == 0 && kmz.LineStrings.Count == 0)
         {
            InitializeFromSimpleKMZ(kmz);
            return;
         }
         InitializeFromComplexKMZ(kmz);
      }

      private void InitializeFromSimpleKMZ(CRKmz kmz)
      {
         // Matches the first overlay whose exact runtime type is CRGIS_GroundOverlay, so derived
         // types are not picked up; this path expects such an overlay to exist.
         var overlay = kmz.Overlays.Where(t => t.GetType().Equals(typeof(CRGIS_GroundOverlay))).Select(t => t).FirstOrDefault() as CRGIS_GroundOverlay;
         LatitudeNorth = overlay.Latitude_North;
         LatitudeSouth = overlay.Latitude_South;
         LongitudeWest = overlay.Longitude_West;
         LongitudeEast = overlay.Longitude_East;
         Bitmap = SKBitmap.Decode(overlay.Overlay);
      }

      private void InitializeFromComplexKMZ(CRKmz kmz)
      {
         // Same exact-type lookup, but here a missing overlay is allowed and simply selects
         // CreateBitmap instead of copying overlay pixels.
         var overlay = kmz.Overlays.Where(t => t.GetType().Equals(typeof(CRGIS_GroundOverlay))).Select(t => t).FirstOrDefault() as CRGIS_GroundOverlay;
         // Calculate bounds
         var Bounds = new CRBounds();
         // CRBounds holds longitude as X and latitude as Y, which is why the edges below read MaxY
         // as north and MinX as west.
         foreach (var polygon in kmz.MultiPolygons)
         {
            Bounds.AddBounds(polygon.Bounds);
         }
         foreach (var lineString in kmz.LineStrings)
         {
            Bounds.AddBounds(lineString.Bounds);
         }
         SKBitmap bitmap;
         double pixelsPerMeterX, pixelsPerMeterY;
         if (overlay == null)
            CreateBitmap(Bounds, out bitmap, out pixelsPerMeterX, out pixelsPerMeterY); // Base the bitmap on the bounds
         else
            CreateBitmapFromExistingGroundOverlay(overlay, Bounds, out bitmap, out pixelsPerMeterX, out pixelsPerMeterY); // Overlay existing ground overlay to match new bounds

         // Edges are read after the bitmap is created so they include any overlay corners that
         // CreateBitmapFromExistingGroundOverlay added to Bounds.
         LatitudeNorth = Bounds.MaxY;
         LatitudeSouth = Bounds.MinY;
         LongitudeWest = Bounds.MinX;
         LongitudeEast = Bounds.MaxX;

         if (kmz.MultiPolygons.Count > 0)
            RenderMultPolygonsToBitmap(kmz.MultiPolygons, bitmap, LatitudeNorth, LatitudeSouth, LongitudeWest, LongitudeEast, pixelsPerMeterX, pixelsPerMeterY);

         if (kmz.LineStrings.Count > 0)
            RenderLineStringsToBitmap(kmz.LineStrings, bitmap, LatitudeNorth, LatitudeSouth, LongitudeWest, LongitudeEast, pixelsPerMeterX, pixelsPerMeterY);

         Bitmap = bitmap;
      }

      private static void CreateBitmap(CRBounds bounds, out SKBitmap bitmap, out double pixelsPerMeterX, out double pixelsPerMeterY)
      {
         var LatLngUTMConverter = new LatLngUTMConverter();

         // Decide how many pixels per meter should be rendered, can be a high value for fine graining and a low for coarse
         pixelsPerMeterX = 1;
         // With one pixel per meter, a box spanning 250.4 m of easting and 100 m of northing gives
         // a 251 by 100 bitmap after Math.Ceiling.
         pixelsPerMeterY = 1;

         // Calculate bitmap size in pixels
         UTMPoint nw = LatLngUTMConverter.convertLatLngToUtm(bounds.MinY, bounds.MinX);
         UTMPoint se = LatLngUTMConverter.convertLatLngToUtm(bounds.MaxY, bounds.MaxX);
         // nw is built from the minimum latitude and longitude and se from the maximum, so se
         // minus nw gives positive easting and northing spans for the width and height.
         bitmap = new SKBitmap(new SKImageInfo((int)Math.Ceiling((se.Easting - nw.Easting) * pixelsPerMeterX), (int)Math.Ceiling((se.Northing - nw.Northing) * pixelsPerMeterY)));
      }

      private static void CreateBitmapFromExistingGroundOverlay(CRGIS_GroundOverlay groundOverlay, CRBounds bounds, out SKBitmap bitmap, out double pixelsPerMeterX, out double pixelsPerMeterY)
      {
         var LatLngUTMConverter = new LatLngUTMConverter();

         // Convert groundoverlay bounds to UTM
         bounds.AddPoint(new CRPoint(groundOverlay.Longitude_West, groundOverlay.Latitude_South));
         // The overlay corners are added so the new bitmap covers both the shapes and the existing
         // overlay.
         bounds.AddPoint(new CRPoint(groundOverlay.Longitude_East, groundOverlay.Latitude_North));
         var overlay = SKBitmap.Decode(groundOverlay.Overlay);
         UTMPoint overlayNw = LatLngUTMConverter.convertLatLngToUtm(groundOverlay.Latitude_South, groundOverlay.Longitude_West);
         UTMPoint overlaySe = LatLngUTMConverter.convertLatLngToUtm(groundOverlay.Latitude_North, groundOverlay.Longitude_East);

         // Decide how many pixels per meter should be rendered, can be a high value for fine graining and a low for coarse
         pixelsPerMeterX = overlay.Width / (overlaySe.Easting - overlayNw.Easting);
         pixelsPerMeterY = overlay.Height / (overlaySe.Northing - overlayNw.Northing);
         // Calculate bitmap size in pixels
         UTMPoint nw = LatLngUTMConverter.convertLatLngToUtm(bounds.MinY, bounds.MinX);
         UTMPoint se = LatLngUTMConverter.convertLatLngToUtm(bounds.MaxY, bounds.MaxX);
         bitmap = new SKBitmap(new SKImageInfo((int)Math.Ceiling((se.Easting - nw.Easting) * pixelsPerMeterX), (int)Math.Ceiling((se.Northing - nw.Northing) * pixelsPerMeterY)));

         // Calculate offset of overlay pixels
         int startX = (int)Math.Round((overlayNw.Easting - nw.Easting) * pixelsPerMeterX);
         int targetY = (int)Math.Round((se.Northing - overlaySe.Northing) * pixelsPerMeterY);
         for (int y = 0; y < overlay.Height; y++)
         {
            int targetX = startX;
            for (int x = 0; x < overlay.Width; x++)
            {
               // Overlay pixels landing outside the target are skipped; pixels are copied one by
               // one without resampling, since both images share the same pixels per meter.
               if (targetX >= 0 && targetY >= 0 && targetX < bitmap.Width && targetY < bitmap.Height)
                  bitmap.SetPixel(targetX, targetY, overlay.GetPixel(x, y));
               targetX++;
            }
            targetY++;
         }
      }

      public override bool Equals(object obj)
      {
         // Edges are compared as exact doubles and bitmaps through the default comparer for
         // SKBitmap.
         return obj is GeoSKBitmap bitmap &&
                LatitudeNorth == bitmap.LatitudeNorth &&
                LatitudeSouth == bitmap.LatitudeSouth &&
                LongitudeWest == bitmap.LongitudeWest &&
                LongitudeEast == bitmap.LongitudeEast &&
                EqualityComparer<SKBitmap>.Default.Equals(Bitmap, bitmap.Bitmap);
      }

      public override int GetHashCode()
      {
         // Mixes the same five values that Equals compares, so instances that are equal produce
         // the same hash.
         var hashCode = 615827102;
         hashCode = hashCode * -1521134295 + LatitudeNorth.GetHashCode();
         hashCode = hashCode * -1521134295 + LatitudeSouth.GetHashCode();
         hashCode = hashCode * -1521134295 + LongitudeWest.GetHashCode();
         hashCode = hashCode * -1521134295 + LongitudeEast.GetHashCode();
         hashCode = hashCode * -1521134295 + EqualityComparer<SKBitmap>.Default.GetHashCode(Bitmap);
         return hashCode;
      }

      public static GeoSKBitmap CreateFromKMZ(string path)
      {
         return new GeoSKBitmap(new CRKmz(path));
      }

      public static GeoSKBitmap CreateFromKMZ(byte[] fileBytes)
      {
         // The bytes go to a randomly named file inside a temporary folder that the using block
         // disposes once the path overload has returned its result.
         using (var temp = new DisposableTempFilesFolder())
         {
            string tempPath = System.IO.Path.Combine(temp.FolderPath, System.IO.Path.GetRandomFileName());
            System.IO.File.WriteAllBytes(tempPath, fileBytes);
            return CreateFromKMZ(tempPath);
         }
      }

      public static void RenderMultPolygonsToBitmap(List<CRMultiPolygon> multiPolygons, SKBitmap bitmap, double latitudeNorth, double latitudeSouth, double longitudeWest, double longitudeEast, double pixelsPerMeterX, double pixelsPerMeterY)
      {
         // Draw multipolygons
         using (SKCanvas canvas = new SKCanvas(bitmap))
         {
            canvas.Clear(SKColors.Transparent); // Background transparent
            // The canvas is stretched horizontally by the ratio of the two scales, and the same
            // ratio is passed to CreatePath; with 2 px/m in X and 1 in Y the factor is 2.
            double xScale = pixelsPerMeterX / pixelsPerMeterY;
            canvas.Scale((float)xScale, 1);

            foreach (CRMultiPolygon polygon in multiPolygons)
            {
               CRMultiPolygon.DrawPolygon(polygon.CreatePath(new CRPoint(xScale, 1), latitudeNorth, latitudeSouth, longitudeWest, longitudeEast, bitmap.Width, bitmap.Height), canvas, (SKColor)polygon.FillColor, (SKColor)polygon.StrokeColor, 1, true);
            }
         };
      }

      public static void RenderLineStringsToBitmap(List<CRLineString> lineStrings, SKBitmap bitmap, double latitudeNorth, double latitudeSouth, double longitudeWest, double longitudeEast, double pixelsPerMeterX, double pixelsPerMeterY)
      {
         // Draw line strings
         using (SKCanvas canvas = new SKCanvas(bitmap))
         {
            canvas.Clear(SKColors.Transparent); // Background transparent
            double xScale = pixelsPerMeterX / pixelsPerMeterY;
            // Line width is capped at twice the smaller pixels-per-meter value: at 1 px/m any
            // stroke wider than 2 pixels becomes 2, and a line with no StrokeWidth uses that cap.
            float defaultLineWidth = (float)Math.Min(pixelsPerMeterX, pixelsPerMeterY) * 2;

            foreach (CRLineString lineString in lineStrings)
            {
               float actualLineWidth = Math.Min(lineString.StrokeWidth ?? defaultLineWidth, defaultLineWidth);
               // Unlike the polygon pass, the canvas is not scaled here; the scale ratio is handed
               // to both CreatePath and DrawLineString instead.
               CRLineString.DrawLineString(lineString.CreatePath(new CRPoint(xScale, 1), latitudeNorth, latitudeSouth, longitudeWest, longitudeEast, bitmap.Width, bitmap.Height), canvas, new CRPoint(xScale, 1), (SKColor)lineString.StrokeColor, actualLineWidth, true);
            }
         };
      }
   }
}
