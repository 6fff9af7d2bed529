/*
 * Holds a raster of GridPoint values with projected bounds, lazily computed GPS bounds and mean,
 * and two null sentinels that mark empty cells. Most operations copy Points into a 2D array
 * indexed [x, y], edit cells there, and then rebuild a new grid through
 * PutGridPointArrayBackIntoGrid, which clones this grid, keeps only the cells that are not the
 * float null sentinel, and refreshes Zlo and Zhi. When grids of different sizes meet, one is first
 * resampled onto the other's columns and rows by nearest-neighbour index scaling. The GPS-based
 * features (bounds, shapefile masking, radius search) need UTMZone set before any GPS bound is
 * read. The class also builds a depression drain-time grid, loads gridded shapefile data,
 * interpolates on triangle planes and finds solstice sunrise times.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Numerics;
using System.Reflection;
using System.Threading.Tasks;
using RenraTec.Helper;
using RenraTec.Images;
using NLog;
using System.Diagnostics.CodeAnalysis;
using TriangleNet;
using TriangleNet.Geometry;
using TriangleNet.Meshing;

using TriangleVertex = TriangleNet.Geometry.Vertex;
using CoordinateSharp;
using RenraTec.GIS.SurferGrid;

namespace RenraTec.GIS.SurferGrid
{
    //CLASS Grid
    [Serializable]
    public partial class Grid
    {
        public CR_RasterPixel[,] pixels = null;

        /// <summary>
        /// XCols and YRows are the grid's dimensions; a full grid holds exactly XCols * YRows
        /// points, and every 2D-array conversion and rebuild here indexes or checks against these
        /// counts.
        /// </summary>
        public int XCols { get; set; }
        public int YRows { get; set; }

        public double Xlo { get; set; }
        public double Xhi { get; set; }
        public double Ylo { get; set; }
        public double Yhi { get; set; }

        /// <summary>
        /// The cached GPS edges start at sentinels (MaxValue for low edges, MinValue for high
        /// edges) so each getter can tell whether the bounds have been computed yet.
        /// </summary>
        private double xLoGPS = double.MaxValue;
        private double xHiGPS = double.MinValue;

        private double yLoGPS = double.MaxValue;
        private double yHiGPS = double.MinValue;

        /// <summary>
        /// Longitude midpoint; reading it goes through the lazy XloGPS and XhiGPS getters, so
        /// UTMZone must already be set. Assigning to it has no effect.
        /// </summary>
        public double XMidGPS
        {
            get
            {
                return (XloGPS + XhiGPS) / 2.0;
            }
            set
            {
                //nothing to do here.
            }
        }
        /// <summary>
        /// Latitude midpoint with the same lazy behaviour, e.g. YloGPS 40.0 and YhiGPS 41.0 give
        /// 40.5.
        /// </summary>
        public double YMidGPS
        {
            get
            {
                return (YloGPS + YhiGPS) / 2.0;
            }
            set
            {
                //nothing to do here.
            }
        }

        public double XloGPS
        {

            get
            {
                // A zero UTMZone is the int default and means no zone was set, so the getter
                // throws instead of computing bounds in an undefined zone.
                if (UTMZone == 0) { throw new Exception("GPS Bounds being computed, but the UTM zone is not defined for this grid yet. UTM Zone and letter must be set ahead of calculating the GPS Bounds."); }
                // While the field still holds its sentinel, UpdateGPSBoundsOfGrid runs before the
                // field is returned; a value assigned through the setter replaces the sentinel and
                // is returned unchanged.
                if (xLoGPS == double.MaxValue) { UpdateGPSBoundsOfGrid(); }
                return xLoGPS;
            }
            set
            {
                xLoGPS = value;
            }
        }
        public double XhiGPS
        {
            get
            {
                if (UTMZone == 0) { throw new Exception("GPS Bounds being computed, but the UTM zone is not defined for this grid yet. UTM Zone and letter must be set ahead of calculating the GPS Bounds."); }
                // High edges use MinValue as their not-yet-computed sentinel, mirroring the low
                // edges.
                if (xHiGPS == double.MinValue) { UpdateGPSBoundsOfGrid(); }
                return xHiGPS;
            }
            set
            {
                xHiGPS = value;
            }
        }
        public double YloGPS
        {

            get
            {
                if (UTMZone == 0) { throw new Exception("GPS Bounds being computed, but the UTM zone is not defined for this grid yet. UTM Zone and letter must be set ahead of calculating the GPS Bounds."); }
                if (yLoGPS == double.MaxValue) { UpdateGPSBoundsOfGrid(); }
                return yLoGPS;
            }
            set
            {
                yLoGPS = value;
            }
        }
        public double YhiGPS
        {
            get
            {
                if (UTMZone == 0) { throw new Exception("GPS Bounds being computed, but the UTM zone is not defined for this grid yet. UTM Zone and letter must be set ahead of calculating the GPS Bounds."); }
                if (yHiGPS == double.MinValue) { UpdateGPSBoundsOfGrid(); }
                return yHiGPS;
            }
            set
            {
                yHiGPS = value;
            }
        }

        /// <summary>
        /// NaN means the mean has not been computed; GridMean fills it on first read through
        /// UpdateGridMean, and assigning NaN forces the next read to recompute.
        /// </summary>
        public double gridMean { get; set; } = double.NaN;
        public double GridMean
        {
            get
            {
                if (double.IsNaN(gridMean))
                {
                    UpdateGridMean();
                }
                return gridMean;
            }
            set
            {
                gridMean = value;
            }
        }
        public bool customPixelValuesSet { get; set; } = false;
        public double customLowerPixelValue { get; set; } = 0;
        public double customUpperPixelValue { get; set; }
        public int customLowerPixelValueXLocation { get; set; } = 0;
        public int customUpperPixelValueXLocation { get; set; } = 0;
        public int customLowerPixelValueYLocation { get; set; } = 0;
        public int customUpperPixelValueYLocation { get; set; } = 0;
        public string ColorMap { get; set; } = "rainbow";
        public double Zlo { get; set; }
        public double Zhi { get; set; }
        public string Units { get; set; } = "UNDEFINED";

        /// <summary>
        /// Spacing between cell edges: the X span divided by the column count, e.g. Xlo 0, Xhi 100,
        /// XCols 10 gives 10. XResolutionGerard divides by XCols - 1 instead.
        /// </summary>
        public double XResolution
        {
            get
            {
                return (Xhi - Xlo) / XCols;

            }
        }
        public double YResolution
        {
            get
            {
                // Ylo minus Yhi, so the result is negative whenever Yhi > Ylo, e.g. Ylo 0, Yhi 50,
                // YRows 5 gives -10; GetListOfPointsWithinARadiusOfAPoint takes Math.Abs of it.
                return (Ylo - Yhi) / YRows;
            }
        }

        public double DecimalPrecision { get; set; } = double.NaN; // number of decimals to round to

        /// <summary>
        /// A cell whose absolute value equals either sentinel counts as null in
        /// IsNullValueForThisGrid, but PutGridPointArrayBackIntoGrid leaves out only cells equal to
        /// the float sentinel, which is why operations here blank cells by writing
        /// floatNullValueForThisGrid.
        /// </summary>
        public float floatNullValueForThisGrid = 1.70141E38F;
        public double doubleNullValueForThisGrid = double.MaxValue;  // by definition this is a null value.


        #region "Color Related Functions"


        public byte[] COL_TAB_buff = new byte[10];
        public List<RGBAColor> COL_TAB_colors { get; set; } = new List<RGBAColor>();

        public List<double> KMeansMax { get; set; } = new List<double>();
        public List<double> KMeansMid { get; set; } = new List<double>();
        public List<double> KMeansMin { get; set; } = new List<double>();

        public List<double> HydrologyValueMid { get; set; } = new List<double>();
        public List<double> HydrologyValueMin { get; set; } = new List<double>();
        public List<double> HydrologyValueMax { get; set; } = new List<double>();


        private List<SortedSet<int>> labelIndex = new List<SortedSet<int>>();
        private List<List<int>> passTwoFinalIndex = new List<List<int>>();



        //items to try to match legacy grids without destroying or re-writing legacy code.
        public double getLimeGreenValue()
        {
            // Refreshes the distinct-color count before COL_TAB_distinctColors is tested, so the
            // 256 check applies to the current color table.
            this.CountDistinctGridColors();
            if (COL_TAB_distinctColors != 256)
            {
                throw new Exception("30% Lime green color point can only be determined on a rainbow grid, not anything else.");
            }
            // Zlo and Zhi are refreshed so the point lies 30% of the way up the current range,
            // e.g. Zlo 10 and Zhi 20 give 10 + 0.3 * 10 = 13.000, rounded to three decimals.
            UpdateZloAndZhi();
            double limegreenIndex = 0.3;
            return Math.Round(((Zhi - Zlo) * limegreenIndex + Zlo), 3);
        }


        #endregion

        #region "GridValues and Dims"

        public bool IsNullValueForThisGrid(double value)
        {
            // Math.Abs makes negated sentinels null too. The float sentinel is widened to double
            // for this comparison, so a value matches only if it equals that widened float
            // exactly.
            if (Math.Abs(value) == doubleNullValueForThisGrid || Math.Abs(value) == floatNullValueForThisGrid)
            {
                return true;
            }

            return false;
        }


        public bool IsGridCompletelyEmpty()
        {
            // Returns true for a grid with no points at all; the first non-null value stops the
            // scan.
            foreach (GridPoint p in this.Points)
            {
                if (!IsNullValueForThisGrid(p.Value))
                {
                    return false;
                }
            }
            return true;
        }

        public double IsGridCompletelyEmptyIfItIsNotThenWhatIsMaxValue()
        {
            // Starts at double.MinValue, so an all-null or point-free grid returns
            // double.MinValue; otherwise the largest non-null value is returned.
            double gridMaxValue = double.MinValue;

            foreach (GridPoint p in this.Points)
            {
                if (!IsNullValueForThisGrid(p.Value))
                {
                    if (p.Value > gridMaxValue)
                    {
                        gridMaxValue = p.Value;
                    }
                }
            }
            return gridMaxValue;
        }

        public void ClearAllExistingPoints()
        {
            this.Points.Clear();

        }
        #endregion
        #region "Metadata"
        public string Id { get; set; } = "DSBB";

        public string UTMZoneLetter { get; set; }
        public int UTMZone { get; set; }
        public string SubFolder { get; set; }
        public string FileName { get; set; }

        #endregion

        /// <summary>
        /// Full means the point count equals XCols * YRows, e.g. 10 columns by 5 rows needs 50
        /// points; GridTypeSparse tests the inverse, so any other count, larger or smaller, is
        /// sparse.
        /// </summary>
        public bool GridTypeFull
        {
            get
            {
                if (this.XCols * this.YRows == this.Points.Count())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        public bool GridTypeSparse
        {
            get
            {
                if (this.XCols * this.YRows != this.Points.Count())
                {
                    return true;
                }
                else
                {
                    return false;
                }
            }
        }


        /// <summary>
        /// Searched linearly by FindValueOfNorthingEasting and triangulated by
        /// CalcDelaunayTriangleMesh.
        /// </summary>
        public List<WorkingNorthingEastingLookupPoint> listOfNorthingEasting = new List<WorkingNorthingEastingLookupPoint>();

        //Public Variables to the class Grid
        public List<GridPoint> Points { get; set; }



        public int GridReadPosition { get; set; }

        //Constructors for the Grid class.
        public Grid()
        {
        }

        public float GDW_Xres { get; set; }
        public int GDW_field1 { get; set; }
        public int GDW_field2 { get; set; }
        public float GDW_Yres { get; set; }
        public double GDW_Easting { get; set; }
        public double GDW_Northing { get; set; }
        public double GDW_minDataValue { get; set; }
        public double GDW_maxDataValue { get; set; }
        public string GDW_units { get; set; }
        public int GDW_decimalPrecision { get; set; }

        public long COL_TAB_StreamLength { get; set; }
        public long COL_TAB_ReadPosition { get; set; }
        public string COL_TAB_id { get; set; }
        public int COL_TAB_distinctColors { get; set; }


        /// <summary>
        /// Node-to-node spacing, treating Xlo and Xhi as the first and last column positions: the
        /// span divided by XCols - 1, made non-negative. E.g. a span of 0.9088 over 14 columns
        /// gives 0.9088 / 13 = 0.069908, as in the sketch below.
        /// </summary>
        public double XResolutionGerard
        {
            get
            {
                //                     |-----|   0.9088/(14-1) = 0.069908=   xres
                //          . o o o o o|       1  1+xres=1.069908  (1-0.5)*xres+(0)   
                //          . o o o o o|       2  1+2*xres=1.139816  (2-0.5)*xres+(0)
                //          . o o o o o|       3  1+3*xres=1.209724  (3-0.5)*xres+(0)                
                //          . o o o o o|       4  1+4*xres=1.279632  (4-0.5)*xres+(0)                
                //0.809       o o o o o|       5  1+5*xres=1.34954   (5-0.5)*xres+(0)
                //                    o|       6                
                //                    o|       7
                //                    o|       8
                //                    o|       9
                //                    o|      10
                //                    o|      11
                //                    o|      12
                //0.0922              o|      13

                return Math.Abs((Xhi - Xlo) / (XCols - 1));
            }
        }
        /// <summary>
        /// Node-to-node spacing along Y, the span over YRows - 1, made non-negative, whereas
        /// YResolution is signed and divides by YRows.
        /// </summary>
        public double YResolutionGerard
        {
            get
            {
                //                     |-----|   0.9088/(14-1) = 0.069908=   xres
                //          . o o o o o|       1  1+xres=1.069908  (1-0.5)*xres+(0)   
                //          . o o o o o|       2  1+2*xres=1.139816  (2-0.5)*xres+(0)
                //          . o o o o o|       3  1+3*xres=1.209724  (3-0.5)*xres+(0)                  
                //0.09202     o o o o o|       4  1+4*xres=1.279632  (4-0.5)*xres+(0)                  
                //0.1619    . o o o o o|       5  1+5*xres=1.34954   (5-0.5)*xres+(0)
                return Math.Abs((Yhi - Ylo) / (YRows - 1));
            }
        }

        /// <summary>
        /// Takes one unit off the X span before dividing by XCols and takes the absolute value,
        /// e.g. Xlo 0, Xhi 101, XCols 10 gives 10.
        /// </summary>
        public double XResolutionADMS
        {
            get
            {
                //                     |-----|   0.9088/(14-1) = 0.069908=   xres
                //          . o o o o o|       1  1+xres=1.069908  (1-0.5)*xres+(0)   **
                //          . o o o o o|       2  1+2*xres=1.139816  (2-0.5)*xres+(0)  **
                //          . o o o o o|       3  1+3*xres=1.209724  (3-0.5)*xres+(0)  **              
                //          . o o o o o|       4  1+4*xres=1.279632  (4-0.5)*xres+(0)  **                
                //0.809     . o o o o o|       5  1+5*xres=1.34954   (5-0.5)*xres+(0)  **
                //                    o|       6                
                //                    o|       7
                //                    o|       8
                //                    o|       9
                //                    o|      10
                //                    o|      11
                //                    o|      12
                //0.0922              o|      13

                //                     |-----|   0.9088/(14-1) = 0.069908=   xres
                //          . o o o o o|       1  1+xres=1.069908  (1-0.5)*xres+(0)   **
                //          . o o o o o|       2  1+2*xres=1.139816  (2-0.5)*xres+(0)  **
                //          . o o o o o|       3  1+3*xres=1.209724  (3-0.5)*xres+(0)  **                  
                //0.09202     o o o o o|       4  1+4*xres=1.279632  (4-0.5)*xres+(0)  **                  
                //0.1619    . o o o o o|       5  1+5*xres=1.34954   (5-0.5)*xres+(0)  **
                //                    o|       6                
                //                    o|       7
                //                    o|       8
                //                    o|       9
                //                    o|      10
                //                    o|      11
                //                    o|      12
                //0.0922              o|      13
                return Math.Abs((Xhi - Xlo -1) / XCols);
            }
        }
        /// <summary>
        /// Y counterpart of XResolutionADMS: one unit off the Y span, divided by YRows, made
        /// non-negative, e.g. Ylo 0, Yhi 51, YRows 10 gives 5.
        /// </summary>
        public double YResolutionADMS
        {
            get
            {
                //                    |-----|     13
                //0.809       o o o o o|       12  1+xres=1.069908  (1-0.5)*xres+(0)   **
                //            o o o o o|       11  1+2*xres=1.139816  (2-0.5)*xres+(0)  **
                //            o o o o o|       10  1+3*xres=1.209724  (3-0.5)*xres+(0)  **
                //            o o o o o|       9   1+4*xres=1.279632  (4-0.5)*xres+(0)  **                  
                //0.09202     o o o o o|       8   1+5*xres=1.34954   (5-0.5)*xres+(0)  **
                //                    o|       7                
                //                    o|       6
                //                    o|       5
                //                    o|       4
                //                    o|       3
                //                    o|       2
                //                    o|       1                
                //0.0922              o|       0



                return Math.Abs((Yhi - Ylo-1) / YRows);
            }

        }


        /// <summary>
        /// Rounds a grid based on its min and max values, rather than a passed in metric.
        /// </summary>
        public int CalculateRoundingDigits(double low, double high)
        {
            // Picks decimals from the range split into five segments: more than 1 per segment
            // gives 0, more than 0.1 gives 1, else 2. E.g. 0 to 20 gives 4 and 0 digits, 0 to 2
            // gives 0.4 and 1 digit, 0 to 0.3 gives 0.06 and 2 digits. A zero or reversed range
            // falls through to 2.
            double Range = high - low;
            double segments = 5.0;//Logarithmic Base

            if ((Range / segments) > 1) { return 0; }
            if ((Range / segments) > .1) { return 1; }
            return 2;
        }

        #region "Complex Grid Checking Functions"

        /// <summary>
        /// Builds a grid of days for each depression to drain, as a chain where each stage feeds
        /// the next: RemoveGreaterThan with Rainfall__mm as threshold, conversion to a full grid,
        /// homogenizeGridValues with 1 before Hoshen-Kopelman blob labelling, writing the labelled
        /// array back as a grid, annotating blobs against elevation, then TimeToDrain__days from
        /// the infiltration and evapotranspiration rates. The order matters because the labelled
        /// pixel array from the blob step is reused by both later stages.
        /// </summary>
        public Grid GenerateTemporalDepressionsGrid(Grid MmToFlood, Grid Elevation, double Rainfall__mm, double IgnoreDepressions__days, double InfiltrationRate__mm_per_h, double ET7DayAverage__mm_per_day)
        {
            //=====================================================PART 01 grid Cleaning
            //make a clone of mm values from the hydrology model
            Grid MmToFlood_clone = MmToFlood.Clone();
            //Get only the voids, representing areas where 'of the rainfall, all of the rainfall is in inches to flood', less than Plant cutoff
            Grid depressions_mmToFlood = MmToFlood_clone.RemoveGreaterThan(MmToFlood_clone, true, Rainfall__mm, true);
            //ensure that it is full grid, after the null result of the above expression.
            depressions_mmToFlood = depressions_mmToFlood.ConvertSparseGridToFull();

            //=====================================================PART 02 BLOB Detection DONE
            //First copy the result into a completely converted grid that is a blob detection candidate, then find its blobs.
            var blobDetection = depressions_mmToFlood.homogenizeGridValues(depressions_mmToFlood, 1).CalculateBlobsForAGivenZoneUsingHoshenKopelmanAlgorithmWithCoordinatesOfIslandsLessThanXPixelsWithArray(1, 10, 1);
            // Item1 is the blob list and Item3 the per-pixel labelling array; that array goes both
            // into the rebuilt zone grid and into AnnotateBlobs and TimeToDrain__days alongside
            // the Elevation data.
            List<CRBlob> depressionBlobs = blobDetection.Item1;
            //Store off the tracking array for reanalysis.
            CR_RasterPixel[,] retainedBlob2DArray = blobDetection.Item3;
            //Generate a grid that is a copy of the original mmToFlood grid, but with the blob geometry assigned to zones to be detected at a later time.
            Grid classifiedBlobDepressionGrid = depressions_mmToFlood.Clone().ReplaceGridValuesWithThis2DArray(retainedBlob2DArray);
            //Get the details of the blobs, including averge depth, maximum depth, and how many pixels big the depression was.
            double[,] ElevationAs2DDoubleArray = Elevation.Make2DDoubleArrayFromGridParallel();
            List<BlobDetail> depressionInformation = classifiedBlobDepressionGrid.AnnotateBlobs(depressionBlobs, retainedBlob2DArray, ElevationAs2DDoubleArray);
            //=====================================================PART 03 GET depressions_timetoDrain
            Grid ret = Elevation.TimeToDrain__days(depressionInformation, retainedBlob2DArray, InfiltrationRate__mm_per_h, ET7DayAverage__mm_per_day);
            // Cells with a drain time of 0 are replaced by the float null sentinel so later
            // rebuilds treat them as empty.
            ret = ret.ReplaceValueWithAnother(0, ret.floatNullValueForThisGrid);

            // Depressions whose drain time is below IgnoreDepressions__days are dropped via
            // Grid_Manager.CloneAndRemoveLessThan, and the result is labelled in days.
            Grid toRemove = Grid_Manager.CloneAndRemoveLessThan(ret, IgnoreDepressions__days);
            toRemove.Units = "days";
            return toRemove;
        }

        /// <summary>
        /// Nearest-neighbour resampling of otherOne onto source's dimensions: each index is scaled
        /// between the two grids' last indices. E.g. source 5 columns, otherOne 9: x = 2 maps to
        /// round(2 / 4 * 8) = 4. Math.Round uses banker's rounding, so 2.5 maps to 2 and 3.5 to 4.
        /// The rebuild runs on this grid, so this must have source's XCols and YRows or it throws.
        /// </summary>
        public Grid MakeGridWithThisManyRowsAndColumnsFromThisOtherOneParallel(Grid source, Grid otherOne)
        {
            GridPoint[,] xyValuesNewGrid = source.Make2DPointArrayByCloneFromGridParallel();
            GridPoint[,] xyValuesOldGrid = otherOne.Make2DPointArrayByCloneFromGridParallel();

            // Each task owns one column x and writes only that column's cells of xyValuesNewGrid,
            // while xyValuesOldGrid is only read, so the tasks need no locking.
            Parallel.For(0, source.XCols, x =>
            {
                for (int PositionY = 0; PositionY < source.YRows; PositionY++)
                {
                    int finalPositionX = Convert.ToInt32(Math.Round(((double)x / (double)(source.XCols - 1)) * (double)(otherOne.XCols - 1), 0));
                    int finalPositionY = Convert.ToInt32(Math.Round(((double)PositionY / (double)(source.YRows - 1)) * (double)(otherOne.YRows - 1), 0));

                    xyValuesNewGrid[x, PositionY].Value = xyValuesOldGrid[finalPositionX, finalPositionY].Value;
                }
            }
            );


            return this.PutGridPointArrayBackIntoGrid(xyValuesNewGrid);

        }

        /// <summary>
        /// Sequential form of the parallel version above, with the same index mapping and the same
        /// rule that this grid must match source's dimensions.
        /// </summary>
        public Grid MakeGridWithThisManyRowsAndColumnsFromThisOtherOne(Grid source, Grid otherOne)
        {
            GridPoint[,] xyValuesNewGrid = source.Make2DPointArrayByCloneFromGridParallel();
            GridPoint[,] xyValuesOldGrid = otherOne.Make2DPointArrayByCloneFromGridParallel();


            for (int PositionX = 0; PositionX < source.XCols; PositionX++)
            {
                for (int PositionY = 0; PositionY < source.YRows; PositionY++)
                {
                    int finalPositionX = Convert.ToInt32(Math.Round(((double)PositionX / (double)(source.XCols - 1)) * (double)(otherOne.XCols - 1), 0));
                    int finalPositionY = Convert.ToInt32(Math.Round(((double)PositionY / (double)(source.YRows - 1)) * (double)(otherOne.YRows - 1), 0));

                    xyValuesNewGrid[PositionX, PositionY].Value = xyValuesOldGrid[finalPositionX, finalPositionY].Value;
                }
            }

            return this.PutGridPointArrayBackIntoGrid(xyValuesNewGrid);

        }


        /// <summary>
        /// Adds gridToAdd cell by cell after resampling it onto this grid's size if the dimensions
        /// differ. A null cell here stays null; a null cell in gridToAdd leaves this value as it
        /// is, e.g. 3 plus null stays 3, while 3 plus 4 gives 7.
        /// </summary>
        public Grid AddPixelWise(Grid gridToAdd)
        {
            GridPoint[,] xyValuesThisGrid = this.Make2DPointArrayByCloneFromGridParallel();
            GridPoint[,] xyValuesAdditiveGrid = gridToAdd.Make2DPointArrayByCloneFromGridParallel();

            if (this.XCols != gridToAdd.XCols || this.YRows != gridToAdd.YRows)
            {
                xyValuesAdditiveGrid = MakeGridWithThisManyRowsAndColumnsFromThisOtherOne(this, gridToAdd).Make2DPointArrayByCloneFromGridParallel();
            }

            for (int PositionX = 0; PositionX < this.XCols; PositionX++)
            {
                for (int PositionY = 0; PositionY < this.YRows; PositionY++)
                {
                    if (!IsNullValueForThisGrid(xyValuesThisGrid[PositionX, PositionY].Value))
                    {


                        double thisVal = xyValuesThisGrid[PositionX, PositionY].Value;
                        if (!IsNullValueForThisGrid(xyValuesAdditiveGrid[PositionX, PositionY].Value))
                        {

                            double finalValue = thisVal + xyValuesAdditiveGrid[PositionX, PositionY].Value;

                            xyValuesThisGrid[PositionX, PositionY].Value = finalValue;
                        }

                    }
                }
            }
            return this.PutGridPointArrayBackIntoGrid(xyValuesThisGrid);
        }

        /// <summary>
        /// Each cell's zone is taken from gridOfZones and indexes valuesByZoneToSubtract as zone -
        /// 1, so zones are numbered from 1 and the array needs one entry per zone. Results at or
        /// below zero become the float null sentinel and are dropped by the rebuild, e.g. 5 - 7 =
        /// -2 blanks the cell while 9 - 7 leaves 2.
        /// </summary>
        public Grid SubtractPixelWiseSomeParticularZoneValue(double[] valuesByZoneToSubtract, Grid gridOfZones)
        {
            GridPoint[,] xyValuesThisGrid = this.Make2DPointArrayByCloneFromGridParallel();
            double[,] xyValuesGridZone = gridOfZones.Make2DDoubleArrayFromGridParallel();

            if (this.XCols != gridOfZones.XCols || this.YRows != gridOfZones.YRows)
            {
                xyValuesGridZone = MakeGridWithThisManyRowsAndColumnsFromThisOtherOne(this, gridOfZones).Make2DDoubleArrayFromGridParallel();
            }

            // Loop bounds are the smaller of the two grids' original column and row counts, so
            // cells beyond gridOfZones' original size keep their values.
            int thisHighestX = this.XCols;
            if (gridOfZones.XCols < this.XCols)
            {
                thisHighestX = gridOfZones.XCols;
            }

            int thisHighestY = this.YRows;
            if (gridOfZones.YRows < this.YRows)
            {
                thisHighestY = gridOfZones.YRows;
            }

            for (int PositionX = 0; PositionX < thisHighestX; PositionX++)
            {
                for (int PositionY = 0; PositionY < thisHighestY; PositionY++)
                {
                    if (!IsNullValueForThisGrid(xyValuesThisGrid[PositionX, PositionY].Value) && !IsNullValueForThisGrid(xyValuesGridZone[PositionX, PositionY]))
                    {
                        double thisVal = xyValuesThisGrid[PositionX, PositionY].Value;
                        // The zone comes from the zone grid's cell value, not from the cell's
                        // position.
                        int zone = gridOfZones.GetZoneOfThisValueWithinTheGridAsIfItWereAZoneMap(xyValuesGridZone[PositionX, PositionY]);
                        double finalValue = thisVal - valuesByZoneToSubtract[zone - 1];

                        if (finalValue <= 0)
                        {
                            finalValue = floatNullValueForThisGrid;
                        }

                        xyValuesThisGrid[PositionX, PositionY].Value = finalValue;
                    }
                }
            }

            return this.PutGridPointArrayBackIntoGrid(xyValuesThisGrid);
        }
        #endregion


        /// <summary>
        /// Loads a boundary shapefile and a point shapefile, builds a grid from the named column
        /// within that boundary, sets the value range, and can blank every cell not near a sample
        /// point. Returns the grid with the observation time from the grid-building step.
        /// </summary>
        public static (Grid, DateTime) LoadSWATCAMGridFromPointShapefile(string filenamePointShapefile, string filenameBoundaryShapefile, string columnNameToProjectAsValueOfGrid, bool AutoRange, double lowRange, double upperRange, bool PartiallyScannedField, int PartiallyScannedFieldPixelRadius, bool UseCircularFillingRatherThanSquareFilling)
        {
            //load boundary shapefile and polygonrecord it.
            string boundaryshapefileFilename = filenameBoundaryShapefile;
            ShapeFile boundaryShapeFile = ShapeFile.Load4326ShapeFile(boundaryshapefileFilename);
            List<GridPoint> boundaryCoords = new List<GridPoint>();

            foreach (PolygonRecord record in boundaryShapeFile.Records)
            {
                // Only the first part of each boundary polygon is read, and all records' first
                // parts go into one combined list.
                for (int pointCounter = 0; pointCounter < record.Parts[0].Points.Count; pointCounter++)
                {
                    GridPoint point = new GridPoint(record.Parts[0].Points[pointCounter].X, record.Parts[0].Points[pointCounter].Y, 0);
                    boundaryCoords.Add(point);

                };
            }

            // The UTM boundary built here is passed as boundaryShapeFile.boundary to grid
            // generation below.
            boundaryShapeFile.MakeUTMBoundaryFromPredefinedPoints(boundaryCoords);



            //load the point shapefile and make the SWATCAM grids in the function call below.
            ShapeFile shpPoint = ShapeFile.LoadPointShapefile(filenamePointShapefile);

            //Makes a grid out of a dbase file with one call.
            (Grid grd, DateTime timeOfObservation) Grid_AndTime = shpPoint.GenerateSWATCAMGridFromPointShapeFile(columnNameToProjectAsValueOfGrid, boundaryShapeFile.boundary, shpPoint, boundaryShapeFile);
            Grid grd = Grid_AndTime.grd;
            DateTime timeOfObservation = Grid_AndTime.timeOfObservation;

            if (boundaryShapeFile.Records == null)
            {
                throw new Exception(
                    "Error vvPu4yrj4ewPPQsh6Yp6: You need at least one boundary record in the " +
                    "boundary shapefile for the boundary.");
            }



            if (boundaryShapeFile.Records.Count < 1)
            {
                throw new Exception(
                    "Error 8I3MWI67K3MhAeO7fwWB: You need at least one records in the " +
                    "boundary shapefile for the boundary.");
            }



            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": here.");
            //set the lo and hi as rgb values, or set them manually.
            if (AutoRange)
            {
                // With AutoRange the range comes from the data; otherwise lowRange and upperRange
                // are used as given, even if data fall outside them.
                grd.UpdateZloAndZhi();
            }
            else
            {
                grd.Zlo = lowRange;
                grd.Zhi = upperRange;
            }

            // Partial-scan masking: tempField is set to 1 in every cell near a sample point, then
            // every unmarked cell is set to the float null sentinel and dropped by the rebuild.
            if (PartiallyScannedField == true)
            {
                double[,] tempField = new double[grd.XCols, grd.YRows];
                Parallel.For(0, (grd.YRows), y =>
                {
                    for (int x = 0; x < grd.XCols; x++)
                    {
                        tempField[x, y] = 0;
                    }
                });


                // Tasks may mark the same cell, but each only writes 1, so overlapping windows
                // give the same mask in any order.
                Parallel.For(0, shpPoint.Records.Count, i =>
                {
                    PointRecord recordFromPointShapefile = (PointRecord)shpPoint.Records.ElementAt(i);

                    // Latitude (record Y) is passed before longitude (record X). Reading the GPS
                    // bounds here requires grd's UTM zone to be set, or the bound getters throw.
                    var tuple5 = grd.CalcXYUsingLatLongPoint(recordFromPointShapefile.Y, recordFromPointShapefile.X, grd.XloGPS, grd.XhiGPS, grd.YloGPS, grd.YhiGPS);
                    int pointPositionX = tuple5.Item1;
                    int pointPositionY = tuple5.Item2;


                    bool writeAValue = false;

                    // The upper limits are exclusive, so the window spans pointPosition - r to
                    // pointPosition + r - 1, e.g. r = 2 around column 10 covers columns 8 to 11.
                    for (int PositionX = pointPositionX - PartiallyScannedFieldPixelRadius; PositionX < pointPositionX + PartiallyScannedFieldPixelRadius; PositionX++)
                    {
                        for (int PositionY = pointPositionY - PartiallyScannedFieldPixelRadius; PositionY < pointPositionY + PartiallyScannedFieldPixelRadius; PositionY++)
                        {
                            if (grd.AreCoordinatesWithinBoundsOfThisGrid(PositionX, PositionY) == true)
                            {
                                //this is where you decide to show a circle rather than a square pattern of sampling is done.)
                                if (UseCircularFillingRatherThanSquareFilling == true)
                                {
                                    // Circular mode keeps only cells within Euclidean pixel
                                    // distance r, e.g. with r = 2 the offset (1, 1) at 1.41 is
                                    // kept but (-2, -2) at 2.83 is not.
                                    int distanceX = Math.Abs(PositionX - pointPositionX);
                                    int distanceY = Math.Abs(PositionY - pointPositionY);

                                    double distance = Math.Sqrt(Convert.ToDouble(distanceX * distanceX + distanceY * distanceY));

                                    if (distance <= PartiallyScannedFieldPixelRadius)
                                    {
                                        writeAValue = true;
                                    }
                                    else
                                    {
                                        writeAValue = false;
                                    }

                                }
                                else
                                {
                                    writeAValue = true;
                                }

                                if (writeAValue == true)
                                {
                                    tempField[PositionX, PositionY] = 1;
                                }
                            }
                            else
                            {
                                // Window cells outside the grid are only logged, so samples near
                                // an edge still mark their in-bounds cells.
                                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + string.Format("({0},{1}) is not within bounds of ({2},{3}).", PositionX, PositionY, grd.XCols, grd.YRows));
                            }
                        }
                    }
                });


                GridPoint[,] xyvalues2 = grd.Make2DPointArrayByReferenceFromGridParallel();

                Parallel.For(0, (grd.YRows), y =>
                {
                    for (int x = 0; x < grd.XCols; x++)
                    {
                        // Unmarked cells get the float null sentinel so
                        // PutGridPointArrayBackIntoGrid leaves them out of the rebuilt grid.
                        if (tempField[x, y] != 1)
                        {
                            xyvalues2[x, y].Value = grd.floatNullValueForThisGrid;
                        }
                    }
                });

                grd = grd.PutGridPointArrayBackIntoGrid(xyvalues2);
            }
            return (grd, timeOfObservation);
        }
        #region "Kriging Functions"

        /// <summary>
        /// Linear search with exact floating-point equality on both coordinates; the first match
        /// wins, so lookups must use the same doubles that were stored. A miss throws
        /// InvalidOperationException instead of returning a null value.
        /// </summary>
        public double FindValueOfNorthingEasting(double northing, double easting)
        {
            foreach (WorkingNorthingEastingLookupPoint lookupPoint in listOfNorthingEasting)
            {
                if (lookupPoint.easting == easting && lookupPoint.northing == northing)
                {
                    return lookupPoint.value;
                }
            }
            throw new System.InvalidOperationException("You searched for the value of northing =" +
                                                       northing.ToString() + ", easting=" + easting.ToString() +
                                                       " in the grid, but it was not found.");
        }
        /// <summary>
        /// Clones this grid for its metadata, clears the clone's points, then adds points row by
        /// row (Y outer, X inner). Only cells exactly equal to floatNullValueForThisGrid are
        /// skipped, so a full array with blanked cells comes back sparse. The array's own point
        /// objects are added, not copies, and Zlo and Zhi are recomputed for the new contents.
        /// </summary>
        public Grid PutGridPointArrayBackIntoGrid(GridPoint[,] xyValuesThisGrid)
        {


            Grid bigGrid = this.Clone();
            bigGrid.Points.Clear();

            int lengthX = xyValuesThisGrid.GetLength(0);
            int lengthY = xyValuesThisGrid.GetLength(1);

            // The array must be exactly XCols by YRows of this grid, since the loops below use
            // this grid's counts.
            if (bigGrid.XCols != lengthX || bigGrid.YRows != lengthY)
            {
                throw new System.Exception(TimeStamped.StringMessage(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Error r84zKZe2VLy359Tmf9aH. Grids can't be merged together because they're different sizes."));
            }
            for (int PositionY = 0; PositionY < this.YRows; PositionY++)
            {
                for (int PositionX = 0; PositionX < this.XCols; PositionX++)
                {

                    if (xyValuesThisGrid[PositionX, PositionY].Value != this.floatNullValueForThisGrid)
                    {
                        bigGrid.Points.Add(xyValuesThisGrid[PositionX, PositionY]);
                    }
                }
            }

            bigGrid.UpdateZloAndZhi();
            return bigGrid;

        }

        /// <summary>
        /// Triangulates the lookup points with easting as X and northing as Y, using default
        /// constraint and quality options. Only positions go into the mesh, so values have to be
        /// found again by coordinate, e.g. with FindValueOfNorthingEasting. The parameter hides the
        /// field of the same name.
        /// </summary>
        private TriangleNet.Mesh CalcDelaunayTriangleMesh(List<WorkingNorthingEastingLookupPoint> listOfNorthingEasting)
        {
            // Generate a planar subdivision


            IPolygon polygon = new Polygon();
            var myVerts = polygon.Points;

            foreach (WorkingNorthingEastingLookupPoint np in listOfNorthingEasting)
            {
                TriangleVertex vertex = new TriangleVertex();
                vertex.X = np.easting;
                vertex.Y = np.northing;
                myVerts.Add(vertex);
            }

            ConstraintOptions constraintOptions = new ConstraintOptions();
            QualityOptions qualityOptions = new QualityOptions();
            TriangleNet.Mesh theDelaunayMesh = (TriangleNet.Mesh)polygon.Triangulate(constraintOptions, qualityOptions);

            return theDelaunayMesh;
        }

        /// <summary>
        /// Writes array values onto the clone's existing points by each point's XPos and YPos.
        /// Unlike PutGridPointArrayBackIntoGrid it adds or removes no points: in a sparse grid,
        /// array cells without a point are ignored, and null sentinels in the array are stored as
        /// ordinary values. Zlo and Zhi are then refreshed.
        /// </summary>
        public Grid PutDoubleArrayBackIntoGrid(double[,] xyValuesThisGrid)
        {

            Grid bigGrid = this.Clone();

            int lengthX = xyValuesThisGrid.GetLength(0);
            int lengthY = xyValuesThisGrid.GetLength(1);

            if (bigGrid.XCols != lengthX || bigGrid.YRows != lengthY)
            {
                throw new System.Exception(TimeStamped.StringMessage(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Error 762fX6t6M5Yh847ne4KF. Grids can't be merged together because they're different sizes."));
            }

            foreach (GridPoint point in bigGrid.Points)
                point.Value = xyValuesThisGrid[point.XPos, point.YPos];

            bigGrid.UpdateZloAndZhi();
            return bigGrid;

        }
        #endregion
        //END OF GRID CALCULATOR FUNCTIONS

        #region " Interpolation Functions"
        public double GivenThreeXYZPointsDefiningAPlaneWhatIsZGivenXY(double Ax, double Ay, double Az,
                                                                         double Bx, double By, double Bz,
                                                                         double Cx, double Cy, double Cz,
                                                                         double xPosition, double yPosition)
        {


            //from http://mathworld.wolfram.com/Plane.html               

            double a = (By - Ay) * (Cz - Az) - (Cy - Ay) * (Bz - Az);
            // a, b and c are the components of the cross product AB x AC, the plane's normal, and
            // d makes the plane pass through A.
            double b = (Bz - Az) * (Cx - Ax) - (Cz - Az) * (Bx - Ax);
            double c = (Bx - Ax) * (Cy - Ay) - (Cx - Ax) * (By - Ay);
            double d = (-1) * (a * Ax + b * Ay + c * Az);

            // Solves a*x + b*y + c*z + d = 0 for z. E.g. A(0,0,0), B(1,0,1), C(0,1,2) give a = -1,
            // b = -2, c = 1, d = 0, so (0.5, 0.5) yields 1.5. If the three points are collinear in
            // x and y, c is 0 and z is infinite or NaN.
            double z = (-1) * (a * xPosition + b * yPosition + d) / (c);

            double minimum = Az;
            if (Bz < minimum) { minimum = Bz; }
            if (Cz < minimum) { minimum = Cz; }

            double maximum = Az;
            if (Bz > maximum) { maximum = Bz; }
            if (Cz > maximum) { maximum = Cz; }

            // Clamping to the three corner heights stops extrapolation beyond the triangle: in the
            // example above, (2, 2) gives 6 and is clamped to 2. A NaN z fails both tests and is
            // returned as NaN.
            if (z < minimum) { return minimum; }
            if (z > maximum) { return maximum; }
            return z;
        }








        #endregion
        /// <summary>
        /// Collects non-null points whose CoordinateSharp distance in metres from cell (X, Y) is
        /// below radius, using the cells' GPS positions. The work runs on a clone, which gets UTM
        /// zone 13 if it has none so its GPS bounds can be computed. The returned points have Value
        /// replaced by the zone number from GetZoneOfThisValueWithinTheGridAsIfItWereAZoneMap.
        /// </summary>
        public List<GridPoint> GetListOfPointsWithinARadiusOfAPoint(int X, int Y, double radius)
        {
            //if no UTM defined, make one!
            Grid thisgrid = Clone();
            if (thisgrid.UTMZone == 0)
            {
                thisgrid.SetUTM(13);
            }

            //first define the gps bounds for the grid.
            thisgrid.UpdateGPSBoundsOfGrid();

            //make a 2D array out of the gridpoints
            GridPoint[,] xyValuesThisGrid = thisgrid.Make2DPointArrayByCloneFromGridParallel();
            List<GridPoint> ret = new List<GridPoint>();

            //calculate affected area on the gridpoint.

            int radiusInColumns = Convert.ToInt32(Math.Ceiling(Math.Abs(radius / thisgrid.XResolution)));
            int radiusInRows = Convert.ToInt32(Math.Ceiling(Math.Abs(radius / thisgrid.YResolution)));

            // lowX and lowY are the exclusive upper search limits and hiX and hiY the lower ones,
            // so the window covers X - r to X + r - 1.
            int lowX = X + radiusInColumns;
            int hiX = X - radiusInColumns;
            int lowY = Y + radiusInRows;
            int hiY = Y - radiusInRows;

            GridPoint thisoneNow = xyValuesThisGrid[X, Y];

            Coordinate centerPoint = new Coordinate(xyValuesThisGrid[X, Y].YGPS, xyValuesThisGrid[X, Y].XGPS);
            for (int searchPositionX = hiX; searchPositionX < lowX; searchPositionX++)
            {
                for (int searchPositionY = hiY; searchPositionY < lowY; searchPositionY++)
                {
                    // Window cells outside the grid are skipped before the array is indexed.
                    if (isValid2DLookupReference(searchPositionX, searchPositionY))
                    {
                        Coordinate nextPoint = new Coordinate(xyValuesThisGrid[searchPositionX, searchPositionY].YGPS, xyValuesThisGrid[searchPositionX, searchPositionY].XGPS);
                        double distance = centerPoint.Get_Distance_From_Coordinate(nextPoint).Meters;
                        if ((distance < radius) && (IsNullValueForThisGrid(xyValuesThisGrid[searchPositionX, searchPositionY].Value) == false))
                        {
                            ret.Add(xyValuesThisGrid[searchPositionX, searchPositionY]);
                        }
                    }
                }
            }

            foreach (GridPoint gp in ret)
            {
                gp.Value = GetZoneOfThisValueWithinTheGridAsIfItWereAZoneMap(gp.Value);
            }

            return ret;
        }

        public DateTime CalculateEarliestPossibleSunriseForCurrentYear()
        {
            Coordinate c = new Coordinate(YMidGPS, XMidGPS);
            return DateTime.Now;
        }

        /// <summary>
        /// Looks up sunrise at the solstice in the point's hemisphere for the current year (21 June
        /// when Lat &gt; 0, otherwise 21 December, Lat = 0 included), converted to local time for
        /// Lat and Lon.
        /// </summary>
        public System.DateTime CalculateEarliestPossibleSunriseForCurrentYear(double Lat, double Lon)
        {
            int currentYear = System.DateTime.Now.Year;
            System.DateTime d1 = System.DateTime.MaxValue;
            System.DateTime d2 = System.DateTime.MaxValue;

            if (Lat > 0)
            {
                //Northern Hemisphere - June 21
                d1 = new DateTime(currentYear, 6, 21, 0, 0, 0, DateTimeKind.Utc);
                d2 = new DateTime(currentYear, 6, 22, 0, 0, 0, DateTimeKind.Utc);
            }
            else
            {
                //Southern Hemisphere - Dec 21
                d1 = new DateTime(currentYear, 12, 21, 0, 0, 0, DateTimeKind.Utc);
                d2 = new DateTime(currentYear, 12, 22, 0, 0, 0, DateTimeKind.Utc);
            }


            double bestTimeDifferenceSoFar = Double.MaxValue;
            DateTime sunrisetime_ForBestTimeDifferenceSoFar = DateTime.MaxValue;

            Coordinate c1 = new Coordinate(Lat, Lon);

            // d2 is one day after d1, so the loop runs once; across the dates it visits it keeps
            // the sunrise with the smallest offset from that day's midnight.
            while (d1 < d2)
            {
                // midnight is built without a kind and compared with the local sunrise time, so
                // deltaT is the sunrise's offset from the start of that calendar day.
                DateTime midnight = new DateTime(d1.Year, d1.Month, d1.Day, 0, 0, 0);

                //this is what sets the date for the above.
                c1.GeoDate = d1;

                // SunRise is null on days when the sun does not rise; nothing is recorded then,
                // and if no visited day has a sunrise, DateTime.MaxValue is returned.
                if (c1.CelestialInfo.SunRise != null)
                {
                    //sunrise time.
                    DateTime returnedSunTime = RenraTec.Helper.TimeZone.GetLocalTimeGivenUTCAndLatLon(Convert.ToDateTime(c1.CelestialInfo.SunRise), Lat, Lon);

                    TimeSpan deltaT = returnedSunTime - midnight;

                    if (deltaT.TotalSeconds < bestTimeDifferenceSoFar)
                    {
                        bestTimeDifferenceSoFar = deltaT.TotalSeconds;
                        sunrisetime_ForBestTimeDifferenceSoFar = returnedSunTime;
                    }
                }
                d1 = d1.AddDays(1);
            }

            return sunrisetime_ForBestTimeDifferenceSoFar;
        }
    }
}
