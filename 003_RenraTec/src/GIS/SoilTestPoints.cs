/*
 * Picks soil test sampling points from a zone map image in a KMZ. Each of five zones is defined by
 * a list of ARGB colors. For each zone, the PNG overlay becomes a blob-detection raster, pixels
 * are scored by edge distance, low scores are dropped and the rest are grouped into blobs. Points
 * are drawn at random, cycling through the blobs, and kept as pixel (column, row) pairs.
 * CreateSoilTestPointsShp maps those pixels to latitude and longitude from the overlay bounds and
 * writes a point shapefile labelled with zone names.
 */
using RenraTec.Images;
using System;
using System.Diagnostics;
using System.Drawing;
using System.Linq;
using System.Collections.Generic;

namespace RenraTec.GIS
{
    public static class SoilTestPoints_Manager
    {
        #region Methods for CreateZoneShp
        /// <summary>
        /// Zone names run from "1" to "5" in this order. When a zone lists two colors, both feed
        /// the same raster and count as one zone.
        /// </summary>
        public static List<BlobDetectionConfig> BlobDetectionConfigs()
        {
            List<BlobDetectionConfig> retVal = new List<BlobDetectionConfig>();

            retVal.Add(new BlobDetectionConfig("1", new int[] { Color.FromArgb(236, 52, 0).ToArgb() }));
            retVal.Add(new BlobDetectionConfig("2", new int[] { Color.FromArgb(247, 164, 0).ToArgb(), Color.FromArgb(252, 224, 0).ToArgb() }));
            retVal.Add(new BlobDetectionConfig("3", new int[] { Color.FromArgb(255, 255, 0).ToArgb(), Color.FromArgb(176, 227, 0).ToArgb() }));
            retVal.Add(new BlobDetectionConfig("4", new int[] { Color.FromArgb(110, 199, 0).ToArgb(), Color.FromArgb(82, 184, 0).ToArgb() }));
            retVal.Add(new BlobDetectionConfig("5", new int[] { Color.FromArgb(0, 128, 0).ToArgb() }));

            return retVal;
        }

        /// <summary>
        /// Returns  PNG and List of SoilTestPointsResult.
        /// List of SoilTestPointsResult: each item represents zone. Output zones are 1, 2, 3, 4, 5.
        /// </summary>
        public static CreateSoilTestPointImageResult CreateSoilTestPointsImage(CRKmz kmz, int pointsPerZone)
        {
            CreateSoilTestPointImageResult createSoilTestPointImageResult = new CreateSoilTestPointImageResult();

            //Find the overlay for the original image-based fldspan.
            // NOTE: Breaking production pattern here, that only one Overlay for the whole .kmz export. Actually
            //       ZoneMaps are created with two Overlays. The first contains pixels that are > noData.
            //       The second one contains all pixels so that one kmz can contain both.
            var overlay = kmz.Overlays.Where(t => t.GetType().Equals(typeof(CRGIS_GroundOverlay))).Select(t => t).FirstOrDefault();

            // The overlay lookup matches the exact runtime type, so subclasses of
            // CRGIS_GroundOverlay are not picked, and only the first match is used. Without such
            // an overlay, or with a non-PNG file name, PNG and SoilTestPoints stay null.
            if (overlay != null)
            {
                CRGIS_GroundOverlay grounderOverlay = overlay as CRGIS_GroundOverlay;
                // ToLower makes the extension check case-insensitive, so ".PNG" also passes.
                if (grounderOverlay.OverlayFileName.ToLower().EndsWith(".png"))
                {
                    //Get the raster
                    CR_PNG png = new CR_PNG(grounderOverlay.OverlayFileName, grounderOverlay.Overlay);

                    createSoilTestPointImageResult.PNG = png;
                    // Diagnostics are always turned off on this path.
                    createSoilTestPointImageResult.SoilTestPoints = GetSoilTestPoints(png, pointsPerZone, false);

                }
            }

            return createSoilTestPointImageResult;
        }

        /// <summary>
        /// Returns one result per zone, in config order. The stopwatches only time the stages;
        /// three of them are also handed to the raster constructor.
        /// </summary>
        static List<SoilTestPointsResult> GetSoilTestPoints(CR_PNG png, int pointsPerZone, bool printDiagnostics)
        {
            Stopwatch diagnosticTimerAll = new Stopwatch();
            diagnosticTimerAll.Start();
            Stopwatch diagnosticTimerCR_RasterForBlobDetection = new Stopwatch();
            Stopwatch diagnosticTimerGetNorthingAndEastingFromLatitudeAndLongitudeEllipsoidal = new Stopwatch();
            Stopwatch diagnosticTimerGetLatitudeAndLongitudeFromTwoGPSPointAndDistanceEllipsoid = new Stopwatch();
            Stopwatch diagnosticTimerCalculateNearestEdgeDistances = new Stopwatch();
            Stopwatch diagnosticTimerGetPixelsAboveThreshold = new Stopwatch();
            Stopwatch diagnosticTimerGetCRPolygonFromBlob = new Stopwatch();
            Stopwatch diagnosticTimerCalculateWidthHeightAngle = new Stopwatch();
            Stopwatch diagnosticTimerGetPixelsWithLargestRadius = new Stopwatch();

            // The same value of 3 is passed to CalculateNearestEdgeDistances and used as the
            // minimum score a pixel must reach to be kept.
            int pixelThreshold = 3;
            List<SoilTestPointsResult> retVal = new List<SoilTestPointsResult>();

            foreach (BlobDetectionConfig config in BlobDetectionConfigs())
            {
                SoilTestPointsResult result = new SoilTestPointsResult();
                result.ZoneName = config.Zone;
                // The result is added before it is filled, so a zone with no blobs still appears,
                // with an empty points list.
                retVal.Add(result);

                // The raster is rebuilt from the PNG for every zone, because each zone matches a
                // different color set.
                diagnosticTimerCR_RasterForBlobDetection.Start();
                //Build the raster from the PNG
                CR_RasterForBlobDetection raster = new CR_RasterForBlobDetection(png, config.Colors, printDiagnostics, diagnosticTimerGetNorthingAndEastingFromLatitudeAndLongitudeEllipsoidal, diagnosticTimerGetLatitudeAndLongitudeFromTwoGPSPointAndDistanceEllipsoid, diagnosticTimerGetCRPolygonFromBlob);
                diagnosticTimerCR_RasterForBlobDetection.Stop();

                diagnosticTimerCalculateNearestEdgeDistances.Start();
                //Populate the raster with blob values in meters that represent the distance
                //each pixel is from the edge in meters.
                raster.CalculateNearestEdgeDistances(pixelThreshold);
                diagnosticTimerCalculateNearestEdgeDistances.Stop();

                //Remove all pixels from the training raster that have a blob value below the threshold.
                int minimumSeededRadiusThreshold = pixelThreshold;
                Stopwatch diagnosticTimerInnerInnerTimerSegment = new Stopwatch();
                diagnosticTimerInnerInnerTimerSegment.Start();
                // Blobs are found only on the filtered raster, so pixels with a low edge-distance
                // score never become candidates.
                CR_RasterForBlobDetection rasterWithBlobValueAboveMinThreshold = raster.GetRasterAboveThreshold(minimumSeededRadiusThreshold);
                List<CRBlob> blobs = rasterWithBlobValueAboveMinThreshold.FindBlobsUsingHoshenKopelmanAlgorithm();
                diagnosticTimerInnerInnerTimerSegment.Stop();

                diagnosticTimerGetPixelsAboveThreshold.Start();
                // Candidate pixels come from the same filtered raster, and each carries the
                // blobNumber used below to group it with its blob.
                List<CR_RasterPixel> pixelsAboveThreshold = rasterWithBlobValueAboveMinThreshold.GetPixelsAboveThreshold(minimumSeededRadiusThreshold);
                diagnosticTimerGetPixelsAboveThreshold.Stop();

                Stopwatch diagnosticTimerInnerInnerTimerSegment5 = new Stopwatch();
                diagnosticTimerInnerInnerTimerSegment5.Start();

                // A zone with no blobs gets no points, whatever pointsPerZone is.
                if (blobs.Count > 0)
                {
                    // Seeding from a new GUID's hash makes each call draw different points, so
                    // results cannot be reproduced run to run.
                    Random random = new Random(Guid.NewGuid().GetHashCode());

                    int blobIterator = 0;
                    // Blobs are visited round-robin: with 3 blobs and pointsPerZone of 5, blobs 0,
                    // 1, 2, 0, 1 are sampled. Each blob gets a point only if pointsPerZone is at
                    // least the blob count, and a value of zero or less gives no points.
                    for (int count = 1; count <= pointsPerZone; count++)
                    {
                        if (blobIterator > blobs.Count - 1)
                            blobIterator = 0;

                        CRBlob blob = blobs[blobIterator];

                        // All candidate pixels are filtered again for every point drawn, so the
                        // cost grows with points times pixels.
                        List<CR_RasterPixel> blobPixels = pixelsAboveThreshold.Where(t => t.blobNumber == blob.BlobNumber).ToList();
                        // Draws are independent, so the same pixel can be picked more than once
                        // for a blob that is visited again.
                        int idx = random.Next(0, blobPixels.Count);
                        CR_RasterPixel selectedBlobPixel = blobPixels[idx];
                        // Item1 is the column, which is the x pixel, and Item2 is the row, which
                        // is the y pixel.
                        result.points.Add(new Tuple<int, int>(selectedBlobPixel.col, selectedBlobPixel.row));

                        blobIterator = blobIterator + 1;
                    }
                }
                diagnosticTimerInnerInnerTimerSegment5.Stop();
            }


            diagnosticTimerAll.Stop();
            return retVal;
        }

        /// <summary>
        /// With no PNG ground overlay, this returns a point shapefile with no records and a DBF
        /// with one column and no rows.
        /// </summary>
        public static ShapeFile CreateSoilTestPointsShp(CRKmz kmz, int pointsPerZone, bool printDiagnostics)
        {
            Stopwatch diagnosticTimerAll = new Stopwatch();
            diagnosticTimerAll.Start();
            //Create the main ShapeFile
            ShapeFile shapeFile = new ShapeFile();
            shapeFile.ShapeType = ShapeType.Point;

            //Create the CR_DBF
            CR_DBF cr_dbf_file = new CR_DBF();

            //Create the first column in the cr_dbf
            CR_DBF_Column cr_dbf_column = new CR_DBF_Column();
            cr_dbf_column.ColumnType = CR_DBF_ColumnType.Character;
            cr_dbf_column.FieldLength = 20;
            cr_dbf_column.DecimalCount = 0;
            // AUTO_ID is the only column, so each row holds exactly one cell.
            cr_dbf_column.ColumnNumber = 0;
            cr_dbf_column.FieldName = "AUTO_ID";
            cr_dbf_file.Columns.Add(cr_dbf_column);

            //Find the overlay for the original image-based fldspan.
            var overlay = kmz.Overlays.Where(t => t.GetType().Equals(typeof(CRGIS_GroundOverlay))).Select(t => t).FirstOrDefault();

            if (overlay != null)
            {
                CRGIS_GroundOverlay grounderOverlay = overlay as CRGIS_GroundOverlay;
                if (grounderOverlay.OverlayFileName.ToLower().EndsWith(".png"))
                {
                    //Get the raster
                    CR_PNG png = new CR_PNG(grounderOverlay.OverlayFileName, grounderOverlay.Overlay);

                    // GetSoilTestPoints runs once here, so the shapefile reflects a single random
                    // draw, separate from any image-based call.
                    foreach (SoilTestPointsResult soilTestPointsResult in GetSoilTestPoints(png, pointsPerZone, printDiagnostics))
                    {
                        string text = soilTestPointsResult.ZoneName;
                        foreach (Tuple<int, int> point in soilTestPointsResult.points)
                        {
                            int pixelx = point.Item1;
                            // Pixels map linearly onto the overlay bounds, from the west edge for
                            // longitude and down from the north edge for latitude. With West -100,
                            // East -99 and width 1000, column 250 gives -99.75. With North 41,
                            // South 40 and height 500, row 100 gives 40.8. The pixel's top-left
                            // corner is used, not its center.
                            int pixely = point.Item2;

                            //Find Longitude
                            double longitude = grounderOverlay.Longitude_West + (grounderOverlay.Longitude_East - grounderOverlay.Longitude_West) * Convert.ToDouble(pixelx) / Convert.ToDouble(png.imageWidth);

                            //Find Latitude
                            double latitude = grounderOverlay.Latitude_North - (grounderOverlay.Latitude_North - grounderOverlay.Latitude_South) * Convert.ToDouble(pixely) / Convert.ToDouble(png.imageHeight);

                            // Latitude is passed before longitude; AddRow turns them into Y and X.
                            AddRow(shapeFile, cr_dbf_file, latitude, longitude, text);
                        }
                    }
                }
            }

            //Save the CR_DBF
            shapeFile.CR_DBF = cr_dbf_file;

            diagnosticTimerAll.Stop();
            return shapeFile;
        }

        /// <summary>
        /// Appends one shapefile record and one DBF row together, so the Nth point lines up with
        /// the Nth row.
        /// </summary>
        private static void AddRow(ShapeFile shp, CR_DBF dbf, double lat, double lon, string text)
        {
            //Add point to shp.Records
            PointRecord point = new PointRecord();
            // X holds longitude and Y holds latitude, which is the order the shapefile's point
            // records use.
            point.X = lon;
            point.Y = lat;
            shp.Records.Add(point);

            //Add row to the dbf
            CR_DBF_Row row = new CR_DBF_Row();
            CR_DBF_Character_Cell cell = new CR_DBF_Character_Cell();
            // The cell holds the zone name, which fills the AUTO_ID column.
            cell.Value = text;
            row.Cells.Add(cell);
            dbf.Rows.Add(row);
        }
        #endregion
    }

    public class CreateSoilTestPointImageResult
    {
        /// <summary>
        /// Both fields stay null when CreateSoilTestPointsImage finds no PNG ground overlay.
        /// </summary>
        public CR_PNG PNG = null;
        public List<SoilTestPointsResult> SoilTestPoints = null;
    }

    public class BlobDetectionConfig
    {
        /// <summary>
        /// ARGB ints from Color.ToArgb; every color listed belongs to this one zone.
        /// </summary>
        public int[] Colors;
        public string Zone;
        public BlobDetectionConfig(string zone, int[] colors)
        {
            this.Zone = zone;
            this.Colors = colors;
        }
    }

    public class SoilTestPointsResult
    {
        public string ZoneName = "";
        /// <summary>
        /// Each pair is a pixel, with Item1 the column and Item2 the row.
        /// </summary>
        public List<Tuple<int, int>> points = new List<Tuple<int, int>>();
    }
}
