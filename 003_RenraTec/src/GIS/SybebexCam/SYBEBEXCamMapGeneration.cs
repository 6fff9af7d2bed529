/*
 * Groups camera images into per-day occupancy grids over a field and merges nearby days into
 * clusters. GenerateAnalysisGrids reads the base map's covered fraction and UTM corners, derives a
 * cell size from the largest image spacing, then calls GetDateClusters. That builds one grid per
 * calendar day through GetDateGrids, which first drops images flagged by
 * GetTransportModeExclusions, then walks the days newest first, skipping sparse days and attaching
 * each remaining day to a recent cluster or starting a new one. Spacings are read in feet and
 * converted to metres.
 */
using RenraTec.Helper;
using RenraTec.Images;
using RenraTec.TD;
using Newtonsoft.Json;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace RenraTec.GIS.SybebexCam
{
    public static class SYBEBEXCamMapGeneration
    {
        /// <summary>
        /// The maximum difference in <see cref="SybebexCamImageBase.LocalTimeTicks"/> for a set of images to still be counted
        /// as a set before and after an demounting of a camera assembly
        /// </summary>
        public const int MaxSecondsBetweenImageSets = 5;

        /// <summary>
        /// Fallback spacing in feet, used when an image or the whole set gives no spacing.
        /// </summary>
        public const int StandardImageSpacing = 50;
        public const int MaximumClusterDays = 5;

        public const double MinimumClusterCoverageRate = 0.0;

        /// <summary>
        /// A grid cell counts toward a day's covered area only when it holds at least this many
        /// images.
        /// </summary>
        private const int MiniumumImagesPerAnalsysisPoint = 2;
        /// <summary>
        /// Fraction of an image's spacing within which two images from different cameras, taken
        /// close in time, are both excluded from the grids.
        /// </summary>
        private const double TransportModeDistanceFactor = 0.75;
        /// <summary>
        /// Upper bound on a cluster's summed area as a fraction of the field area; extending past
        /// it starts a new cluster.
        /// </summary>
        private const double MaximumFieldCoverageInOperation = 1.2;

        public static void GenerateAnalysisGrids(List<SybebexCamImageBase> images, GeoSKBitmap baseMap,
            int maximumDaysPerCluster, double minimumClusterCoverageRate,
            out Dictionary<DateTime, List<(DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>)>> dateClusters,
            out Dictionary<DateTime, List<Guid>[,]> analysisGrids, out double analysisPointSpacing,
            out UTMPoint fieldSouthWest, out UTMPoint fieldNorthEast)
        {
            //Get field coverage rate and field extents
            GetBaseMapDetails(baseMap, out double fieldCoverageRate, out fieldSouthWest, out fieldNorthEast);

            //Get data cluster periods
            double imageSpacing = UnitConversion.ConvertUnits(GetImageSpacing(images), "feet", "m");
            // Example: a largest spacing of 50 feet is 15.24 m, giving a cell size of 22.86 m.
            analysisPointSpacing = GetTargetAnalysisPointsSpacing(imageSpacing);
            dateClusters =
                GetDateClusters(images, analysisPointSpacing, fieldSouthWest, fieldNorthEast, maximumDaysPerCluster,
                    fieldCoverageRate, minimumClusterCoverageRate);

            analysisGrids = new Dictionary<DateTime, List<Guid>[,]>();
        }

        private static void GetBaseMapDetails(GeoSKBitmap baseMap, out double fieldCoverageRate, out UTMPoint fieldSouthWest, out UTMPoint fieldNorthEast)
        {
            //Get covered percentage (area)
            int activePixels = 0; //Roi
            SKColor[] baseMapPixels = baseMap.Bitmap.Pixels;
            foreach (SKColor pixel in baseMapPixels)
                if (pixel.Alpha > 0)
                    activePixels++;
            // Fraction of base-map pixels with nonzero alpha; e.g. 2,500 visible pixels out of
            // 10,000 gives 0.25, which later scales the bounding-box area down to the field area.
            fieldCoverageRate = (double) activePixels / baseMapPixels.Count();

            //Get LatLon southwest/northeast bounds
            LatLngUTMConverter converter = new LatLngUTMConverter();
            fieldSouthWest = converter.convertLatLngToUtm(baseMap.LatitudeSouth, baseMap.LongitudeWest);
            fieldNorthEast = converter.convertLatLngToUtm(baseMap.LatitudeNorth, baseMap.LongitudeEast);
        }

        private static Dictionary<DateTime, List<(DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>)>> GetDateClusters(List<SybebexCamImageBase> images, double analysisPointSpacing, UTMPoint fieldSouthWest, UTMPoint fieldNorthEast, int maximumDaysPerCluster, double fieldCoverageRate, double minimumClusterCoverageRate)
        {
            double utmWidth = fieldNorthEast.Easting - fieldSouthWest.Easting;
            double utmHeight = fieldNorthEast.Northing - fieldSouthWest.Northing;
            // Cell counts round up so a partial last cell is kept; e.g. a 100 m wide field with
            // 22.86 m cells gives ceil(4.37) = 5 columns.
            int analysisGridWidth = (int) Math.Ceiling(utmWidth / analysisPointSpacing);
            int analysisGridHeight = (int) Math.Ceiling(utmHeight / analysisPointSpacing);

            Dictionary<DateTime, List<SybebexCamImageBase>[,]> dateGrids = GetDateGrids(images,
                analysisPointSpacing, fieldSouthWest,
                analysisGridWidth, analysisGridHeight);

            //Create Clusters
            Dictionary<DateTime, List<(DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>)>> dateClusters = new
                Dictionary<DateTime, List<(DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>)>>();

            // fieldArea is the bounding-box area scaled by the covered fraction, and a day must
            // cover at least minimumClusterCoverageRate of it to be kept.
            double fieldArea = utmWidth * utmHeight * fieldCoverageRate;
            double minimumClusterArea = fieldArea * minimumClusterCoverageRate;
            // One running total for the whole loop: reset when a cluster starts and increased when
            // a day joins one, so it reflects the most recently touched cluster.
            double clusterArea = 0;

            double imagePixelArea = analysisPointSpacing * analysisPointSpacing;

            // Days are visited newest first, so any cluster a day could join has a later anchor
            // date and already exists.
            foreach (KeyValuePair<DateTime, List<SybebexCamImageBase>[,]> dateGrid in dateGrids.OrderByDescending((x) =>
                x.Key))
            {
                GetImagesFromGrid(dateGrid.Value, analysisGridWidth, analysisGridHeight, out List<SybebexCamImageBase> dateImages,
                    out int nonEmptyAnalysisPoints);

                // Only cells with at least two images count; e.g. 20 such cells at 22.86 m spacing
                // give about 10,451 m².
                double clusterArea0 = nonEmptyAnalysisPoints * imagePixelArea;
                if (clusterArea0 < minimumClusterArea)
                    continue;

                bool nearbyDateClusterExists = false;
                DateTime nearbyClusterDate = DateTime.MinValue;

                // Looks for a cluster anchored 1 to maximumDaysPerCluster - 1 days later, farthest
                // first; with 5 it tries +4, +3, +2, +1, and with 1 or less no cluster is ever
                // joined. Only anchor dates are keys, so a day joins a cluster's start date.
                for (int i = maximumDaysPerCluster - 1; i > 0; i--)
                {
                    nearbyClusterDate = dateGrid.Key.AddDays(i);
                    if (dateClusters.ContainsKey(nearbyClusterDate))
                    {
                        nearbyDateClusterExists = true;
                        break;
                    }
                }

                // A new cluster starts when no anchor is near, or when this day would lift the
                // running area above 1.2 times the field area; e.g. 9,000 m² plus 4,000 m² on a
                // 10,000 m² field gives 1.3.
                if ((clusterArea + clusterArea0) / fieldArea > MaximumFieldCoverageInOperation || !nearbyDateClusterExists)
                {
                    dateClusters.Add(dateGrid.Key.Date, new List<(DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>)>());
                    dateClusters[dateGrid.Key.Date].Add((dateGrid.Key.Date, dateGrid.Value, dateImages));
                    clusterArea = clusterArea0;
                }
                else
                {
                    dateClusters[nearbyClusterDate].Add((dateGrid.Key, dateGrid.Value, dateImages));
                    clusterArea += clusterArea0;
                }
            }

            return dateClusters;
        }

        private static void GetImagesFromGrid(List<SybebexCamImageBase>[,] grid, int analysisGridWidth, int analysisGridHeight, out List<SybebexCamImageBase> images, out int activeAnalysisPoints)
        {
            images = new List<SybebexCamImageBase>();
            activeAnalysisPoints = 0;

            for (int analysisPointY = 0; analysisPointY < analysisGridHeight; analysisPointY++)
            {
                for (int analysisPointX = 0; analysisPointX < analysisGridWidth; analysisPointX++)
                {
                    if (grid[analysisPointX, analysisPointY] == null)
                        continue;
                    if (grid[analysisPointX, analysisPointY].Count >= MiniumumImagesPerAnalsysisPoint)
                        activeAnalysisPoints++;

                    // A cell with a single image still adds its image to the list, though it does
                    // not count as active.
                    if (grid[analysisPointX, analysisPointY].Count > 0)
                        foreach (SybebexCamImageBase image in grid[analysisPointX, analysisPointY])
                            images.Add(image);
                }
            }
        }

        private static Dictionary<DateTime, List<SybebexCamImageBase>[,]> GetDateGrids(List<SybebexCamImageBase> images,
            double analysisPointSpacing,
            UTMPoint fieldSouthWest, int analysisGridWidth, int analysisGridHeight)
        {
            HashSet<Guid> transportModeExclusions = GetTransportModeExclusions(images);
            Dictionary<DateTime, List<SybebexCamImageBase>[,]> dateGrids = new Dictionary<DateTime, List<SybebexCamImageBase>[,]>();

            foreach (SybebexCamImageBase image in images)
            {
                // Images flagged by GetTransportModeExclusions are left out of every day grid.
                if (transportModeExclusions.Contains(image.ImageID))
                    continue;

                // Grids are keyed by the calendar day of the local timestamp, and each new day
                // gets a width by height array whose cells stay null until an image lands in them.
                DateTime date = new DateTime(image.LocalTimeTicks).Date;
                if (!dateGrids.ContainsKey(date))
                    dateGrids.Add(date, new List<SybebexCamImageBase>[analysisGridWidth, analysisGridHeight]);

                // Longitude and Latitude are offset by the south-west easting and northing,
                // divided by the cell size and truncated; e.g. 50 m at 22.86 m cells gives column
                // 2. Only the upper bound is clamped, so points past the east or north edge go to
                // the last column or row.
                int gridX = (int) Math.Min((image.Longitude - fieldSouthWest.Easting) / analysisPointSpacing,
                    analysisGridWidth - 1);
                int gridY = (int) Math.Min((image.Latitude - fieldSouthWest.Northing) / analysisPointSpacing,
                    analysisGridHeight - 1);

                List<SybebexCamImageBase>[,] dateGrid = dateGrids[date];
                if (dateGrid[gridX, gridY] == null)
                    dateGrid[gridX, gridY] = new List<SybebexCamImageBase>();
                dateGrid[gridX, gridY].Add(image);
            }

            return dateGrids;
        }

        private static void OutputTestClusterImages(Dictionary<DateTime, List<(DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>)>> dateClusters, int analysisGridWidth, int analysisGridHeight)
        {
            int cluster = 0;
            foreach (KeyValuePair<DateTime, List<(DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>)>> grids in dateClusters)
            {
                foreach ((DateTime, List<SybebexCamImageBase>[,], List<SybebexCamImageBase>) dateGrid in grids.Value)
                {
                    // The bitmap is one pixel larger each way because rows are flipped to height -
                    // y, putting grid row 0 at the bottom and leaving bitmap row 0 unwritten.
                    var bitmap = new SKBitmap(new SKImageInfo(analysisGridWidth + 1, analysisGridHeight + 1));
                    for (int analysisPointY = 0; analysisPointY < analysisGridHeight; analysisPointY++)
                    {
                        for (int analysisPointX = 0; analysisPointX < analysisGridWidth; analysisPointX++)
                        {
                            if (dateGrid.Item2[analysisPointX, analysisPointY] == null)
                                continue;

                            SKColor pixel = new SKColor((byte) (dateGrid.Item2[analysisPointX, analysisPointY].Count * 4),
                                (byte) (dateGrid.Item2[analysisPointX, analysisPointY].Count * 4),
                                (byte) (dateGrid.Item2[analysisPointX, analysisPointY].Count * 4));

                            bitmap.SetPixel(analysisPointX, analysisGridHeight - analysisPointY, pixel);
                        }
                    }
                    using (FileStream myFs = File.OpenWrite(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Desktop),"Cluster-"+cluster+"-"+ FilePaths_Helper.MakeValidFileName(dateGrid.Item1.ToString()) + ".png")))
                    using (SKData data = bitmap.Encode(SKEncodedImageFormat.Png, quality: 100))
                    {
                        data.SaveTo(myFs);
                    }
                }

                cluster++;
            }
        }

        private static HashSet<Guid> GetTransportModeExclusions(List<SybebexCamImageBase> images)
        {
            // Two images count as taken together when their timestamps differ by at most this many
            // ticks.
            long epsilon = TimeSpan.FromSeconds(MaxSecondsBetweenImageSets).Ticks;

            List<SybebexCamImageBase> imagesSortedByTime = images.OrderBy((x) => x.LocalTimeTicks).Cast<SybebexCamImageBase>().ToList();
            HashSet<Guid> exclusions = new HashSet<Guid>();

            int smallChange = 0;
            for (int i = 0; i < imagesSortedByTime.Count; i++)
            {
                SybebexCamImageBase comparisonTarget = imagesSortedByTime[i];

                // A spacing of 0 falls back to the standard 50 feet; e.g. 50 feet is 15.24 m, so
                // neighbours within 11.43 m count as nearby.
                double spacing = comparisonTarget.ImageSpacing == 0
                    ? StandardImageSpacing
                    : comparisonTarget.ImageSpacing;
                spacing = UnitConversion.ConvertUnits(spacing, "feet", "m");

                for (int j = smallChange; j < imagesSortedByTime.Count; j++)
                {
                    SybebexCamImageBase nearbyImage = imagesSortedByTime[j];
                    // Pairs with the same camera name are never compared, so only images from
                    // different cameras taken together can be excluded.
                    if (ReferenceEquals(nearbyImage, comparisonTarget) ||
                        nearbyImage.SybebexCamName == comparisonTarget.SybebexCamName)
                        continue;

                    // Images more than the window behind the target advance smallChange, so later
                    // targets start their scan further along the sorted list.
                    if (comparisonTarget.LocalTimeTicks - nearbyImage.LocalTimeTicks > epsilon)
                    {
                        smallChange++;
                    }
                    else
                    {
                        if (nearbyImage.LocalTimeTicks - comparisonTarget.LocalTimeTicks > epsilon)
                            break;

                        if (AreImagesNearby(comparisonTarget, nearbyImage, spacing * TransportModeDistanceFactor))
                        {
                            exclusions.Add(comparisonTarget.SybebexCamImageID);
                            exclusions.Add(nearbyImage.SybebexCamImageID);
                        }
                    }
                }
            }

            return exclusions;
        }

        private static bool AreImagesNearby(SybebexCamImageBase image0, SybebexCamImageBase image1, double epsilon)
        {
            Vector3Double p0 = new Vector3Double(image0.Longitude, image0.Latitude, 0);
            Vector3Double p1 = new Vector3Double(image1.Longitude, image1.Latitude, 0);

            // Comparing squared distances avoids a square root; the test is strict, so a pair
            // exactly epsilon apart is not nearby.
            return p1.DistanceToSquared(p0) < epsilon * epsilon;
        }

        private static double GetTargetAnalysisPointsSpacing(double imageSpacing)
        {
            //1.5x Image spacing, at least for now
            return imageSpacing * 1.5;
        }

        private static double GetImageSpacing(List<SybebexCamImageBase> images)
        {
            // Starting from int.MinValue lets any real spacing replace it; if it is still within 1
            // of that start, as for an empty list, 50 feet is used. If every image reports 0, the
            // result is 0.
            double largestSpacingFound = int.MinValue;
            foreach (SybebexCamImageBase image in images)
                if (image.ImageSpacing > largestSpacingFound)
                    largestSpacingFound = image.ImageSpacing;

            largestSpacingFound = Math.Abs(largestSpacingFound - int.MinValue) < 1
                ? StandardImageSpacing
                : largestSpacingFound;
            return largestSpacingFound;
        }
    }
}
