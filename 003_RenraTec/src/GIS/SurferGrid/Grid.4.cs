using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Threading.Tasks;
using System.Drawing.Imaging;
using RenraTec.Helper;

namespace RenraTec.GIS.SurferGrid
{
    public partial class Grid
    {
        /// <summary>
        /// Given two grids, determine if they are identical, returning a boolean.  If FullyComparingGrids == true, we're comparing grids that are exact duplicates from different locations on in somewhere in the filesystem, so we must include the filename as a field to fully compare all grid variables.
        /// </summary>
        /// <param name="g">Grid to compare to.</param>
        /// <param name="FullyComparingGrids">If true, fully compares the grids.  If false, doesn't compare all variables.</param>
        /// <returns>Boolean that is true if same, false if different.</returns>
        public bool IsIdenticalTo(Grid g, bool FullyComparingGrids)
        {
            // Every check runs even after a difference is found. The result is only read at the
            // end.
            bool different = false;
            Math.Abs(Math.Abs(g.GDW_Xres) - Math.Abs(this.XResolutionADMS));
            Math.Abs(Math.Abs(g.GDW_Xres) - Math.Abs(this.XResolution));
            if (g.ColorMap != this.ColorMap)
            {
                different = true;
            }
            // NaN never equals NaN. This block therefore treats two NaN precisions as equal, and
            // treats exactly one NaN as a difference.
            if (!double.IsNaN(g.DecimalPrecision) || !double.IsNaN(this.DecimalPrecision))
            {
                if (g.DecimalPrecision != this.DecimalPrecision)
                {
                    different = true;
                }
                if (double.IsNaN(g.DecimalPrecision))
                {
                    different = true;
                }
                if (double.IsNaN(this.DecimalPrecision))
                {
                    different = true;
                }
            }
            // FileName only counts when FullyComparingGrids is true. Without it, the same grid
            // loaded from two folders can still compare as identical.
            if ((g.FileName != this.FileName) && FullyComparingGrids)
            {
                different = true;
            }
            if (g.GridReadPosition != this.GridReadPosition)
            {
                different = true;
            }
            if (g.Id != this.Id)
            {
                different = true;
            }
            if (g.floatNullValueForThisGrid != this.floatNullValueForThisGrid)
            {
                different = true;
            }
            if (g.SubFolder != this.SubFolder)
            {
                different = true;
            }
            if (g.Units != this.Units)
            {
                different = true;
            }
            if (g.XCols != this.XCols)
            {
                different = true;
            }
            if (g.Xhi != this.Xhi)
            {
                different = true;
            }
            if (g.Xlo != this.Xlo)
            {
                different = true;
            }
            if (g.Yhi != this.Yhi)
            {
                different = true;
            }
            if (g.Ylo != this.Ylo)
            {
                different = true;
            }
            if (g.YRows != this.YRows)
            {
                different = true;
            }
            if (g.Zhi != this.Zhi)
            {
                different = true;
            }
            if (g.Zlo != this.Zlo)
            {
                different = true;
            }

            if (g.XResolution != this.XResolution)
            {
                different = true;
            }
            if (g.YResolution != this.YResolution)
            {
                different = true;
            }
            if (g.XResolutionADMS != XResolutionADMS)
            {
                different = true;
            }
            if (g.YResolutionADMS != YResolutionADMS)
            {
                different = true;
            }
            // The upper-case GPS bounds are compared only when this grid has a UTM zone and zone
            // letter. The lower-case GPS fields below are always compared.
            if ((this.UTMZone != 0) && (UTMZoneLetter != null))
            {
                if (g.XloGPS != this.XloGPS)
                {
                    different = true;
                }
                if (g.YloGPS != this.YloGPS)
                {
                    different = true;
                }
                if (g.XhiGPS != this.XhiGPS)
                {
                    different = true;
                }
                if (g.YhiGPS != this.YhiGPS)
                {
                    different = true;
                }

            }
            if (g.xLoGPS != this.xLoGPS)
            {
                different = true;
            }
            if (g.yLoGPS != this.yLoGPS)
            {
                different = true;
            }
            if (g.xHiGPS != this.xHiGPS)
            {
                different = true;
            }
            if (g.yHiGPS != this.yHiGPS)
            {
                different = true;
            }
            if (g.customPixelValuesSet != this.customPixelValuesSet)
            {
                different = true;
            }
            if (g.customLowerPixelValue != this.customLowerPixelValue)
            {
                different = true;
            }
            if (g.customLowerPixelValueXLocation != this.customLowerPixelValueXLocation)
            {
                different = true;
            }
            if (g.customLowerPixelValueYLocation != this.customLowerPixelValueYLocation)
            {
                different = true;
            }
            if (this.Points.Count != g.Points.Count)
            {
                different = true;
            }
            for (int i = 0; i < g.Points.Count; i++)
            {
                GridPoint gp = g.Points[i];
                GridPoint gp2 = this.Points[i];
                if (gp.IsIdenticalTo(gp2) == false)
                {
                    different = true;
                }
            }
            // The GDW resolutions are floats parsed from text, so they are compared with a 0.00001
            // tolerance rather than exact equality.
            if (!(Math.Abs(g.GDW_Xres - GDW_Xres) < 0.00001))
            {
                different = true;
            }
            if (g.GDW_field1 != GDW_field1)
            {
                different = true;
            }
            if (g.GDW_field2 != GDW_field2)
            {
                different = true;
            }
            if (!(Math.Abs(g.GDW_Yres - GDW_Yres) < 0.00001))
            {
                different = true;
            }
            if (g.GDW_Easting != GDW_Easting)
            {
                different = true;
            }
            if (g.GDW_Northing != GDW_Northing)
            {
                different = true;
            }
            if (g.GDW_minDataValue != GDW_minDataValue)
            {
                different = true;
            }
            if (g.GDW_maxDataValue != GDW_maxDataValue)
            {
                different = true;
            }
            if (g.GDW_units != GDW_units)
            {
                different = true;
            }
            if (g.GDW_decimalPrecision != GDW_decimalPrecision)
            {
                different = true;
            }
            if (g.COL_TAB_StreamLength != COL_TAB_StreamLength)
            {
                different = true;
            }
            if (g.COL_TAB_ReadPosition != COL_TAB_ReadPosition)
            {
                different = true;
            }
            if (g.COL_TAB_id != COL_TAB_id)
            {
                different = true;
            }
            if (g.COL_TAB_distinctColors != COL_TAB_distinctColors)
            {
                different = true;
            }
            if (COL_TAB_buff.Length != g.COL_TAB_buff.Length)
            {
                different = true;
            }
            for (int i = 0; i < g.COL_TAB_buff.Length; i++)
            {
                if (g.COL_TAB_buff[i] != COL_TAB_buff[i])
                {
                    different = true;
                }
            }
            if (COL_TAB_colors.Count != g.COL_TAB_colors.Count)
            {
                different = true;
            }
            for (int i = 0; i < COL_TAB_colors.Count; i++)
            {
                RGBAColor c = g.COL_TAB_colors[i];
                RGBAColor c2 = COL_TAB_colors[i];
                if (c.IsIdenticalTo(c2) == false)
                {
                    different = true;
                }
            }
            if (KMeansMax.Count != g.KMeansMax.Count)
            {
                different = true;
            }
            if (KMeansMid.Count != g.KMeansMid.Count)
            {
                different = true;
            }
            if (KMeansMin.Count != g.KMeansMin.Count)
            {
                different = true;
            }
            for (int i = 0; i < KMeansMax.Count; i++)
            {
                if (g.KMeansMax[i] != KMeansMax[i])
                {
                    different = true;
                }
            }
            for (int i = 0; i < KMeansMid.Count; i++)
            {
                if (g.KMeansMid[i] != KMeansMid[i])
                {
                    different = true;
                }
            }
            for (int i = 0; i < KMeansMin.Count; i++)
            {
                if (g.KMeansMin[i] != KMeansMin[i])
                {
                    different = true;
                }
            }
            if (g.UTMZone != UTMZone)
            {
                different = true;
            }
            if (g.UTMZoneLetter != UTMZoneLetter)
            {
                different = true;
            }

            if (different == true)
            {
                return false;
            }
            else
            {
                return true;
            }
        }
            

        /// <summary>
        /// Combines list of grids into a single grid, gathering the grid of the maximum value of each pixel across all grids you supply.  So if I supply {5,6,7},{8,7,3}, I get {8,7,7} out. 
        /// </summary>
        /// <param name="lg">List of grids supplied by the user.</param>
        /// <returns>type Grid, which is the output grid representing the combined grid.</returns>
        public Grid ChooseLargestPixelValuesOfGridList(List<Grid> lg)
        {

            if (lg.Count == 0)
            {
                throw new Exception(TimeStamped.StringMessage(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + "Error 35ycZwCi9Fi553yy3i87. The list of grids is empty."));
            }

            if (lg.Count == 1)
            {
                // A single grid still returns a clone, so the caller always gets a grid it can
                // modify without touching the input.
                Grid clone = lg[0].Clone();
                return clone;
            }

            // The first grid is cloned so none of the inputs are modified. Its header (extents,
            // colour table, file name) carries into the result.
            Grid result = lg[0].Clone();

            int XC = result.XCols;
            int YRows = result.YRows;

            GridPoint[,] result2d = result.Make2DPointArrayByCloneFromGridParallel();

            for (int j = 1; j < lg.Count; j++)
            {
                Grid tmp = lg[j];
                // Only the column and row counts must match. Grids of the same size but different
                // extents are still merged cell by cell.
                if ((tmp.XCols != XC) || (tmp.YRows != YRows))
                {
                    throw new Exception(TimeStamped.StringMessage(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + "Error vHoIixq559EdUhCR7LhT. Grids can't be merged together because they're different sizes."));
                }
                GridPoint[,] tmp2d = tmp.Make2DPointArrayByCloneFromGridParallel();

                for (int x = 0; x < XC; x++)
                {
                    for (int y = 0; y < YRows; y++)
                    {
                        // Null-value cells are compared like any other number. Across {5, null, 7}
                        // the larger of the null value and the real values wins.
                        if (result2d[x, y].Value < tmp2d[x, y].Value)
                        {
                            result2d[x, y].Value = tmp2d[x, y].Value;
                        }
                    }
                }
            }
            result.PutGridPointArrayBackIntoGrid(result2d);
            return result;

        }


        /// <summary>
        /// Clones the grid into a new grid.
        /// </summary>
        /// <returns>The cloned grid.</returns>
        public Grid Clone()
        {
            Grid g = new Grid();

            g.ColorMap = this.ColorMap;
            g.DecimalPrecision = this.DecimalPrecision;
            g.FileName = this.FileName;
            g.GridReadPosition = this.GridReadPosition;
            g.Id = this.Id;
            g.floatNullValueForThisGrid = this.floatNullValueForThisGrid;
            g.SubFolder = this.SubFolder;
            g.Units = this.Units;
            g.XCols = this.XCols;
            g.Xhi = this.Xhi;
            g.Xlo = this.Xlo;
            g.Yhi = this.Yhi;
            g.Ylo = this.Ylo;
            g.YRows = this.YRows;
            g.Zhi = this.Zhi;
            g.Zlo = this.Zlo;
            g.xLoGPS = this.xLoGPS;
            g.yLoGPS = this.yLoGPS;
            g.xHiGPS = this.xHiGPS;
            g.yHiGPS = this.yHiGPS;

            g.customPixelValuesSet = this.customPixelValuesSet;
            g.customLowerPixelValue = this.customLowerPixelValue;
            g.customLowerPixelValueXLocation = this.customLowerPixelValueXLocation;
            g.customLowerPixelValueYLocation = this.customLowerPixelValueYLocation;

            g.Points = new List<GridPoint>();
            if (this.Points != null)
            {
                foreach (GridPoint gp in this.Points)
                {
                    GridPoint g2 = gp.Clone();
                    g.Points.Add(g2);
                }
            }
            g.GDW_Xres = this.GDW_Xres;
            g.GDW_field1 = this.GDW_field1;
            g.GDW_field2 = this.GDW_field2;
            g.GDW_Yres = this.GDW_Yres;
            g.GDW_Easting = this.GDW_Easting;
            g.GDW_Northing = this.GDW_Northing;
            g.GDW_minDataValue = this.GDW_minDataValue;
            g.GDW_maxDataValue = this.GDW_maxDataValue;
            g.GDW_units = this.GDW_units;
            g.GDW_decimalPrecision = this.GDW_decimalPrecision;

            g.COL_TAB_StreamLength = this.COL_TAB_StreamLength;
            g.COL_TAB_ReadPosition = this.COL_TAB_ReadPosition;
            g.COL_TAB_id = this.COL_TAB_id;
            g.COL_TAB_distinctColors = this.COL_TAB_distinctColors;
            // COL_TAB_buff is an array, so this copies the reference. The clone and the source
            // share one buffer.
            g.COL_TAB_buff = this.COL_TAB_buff;

            g.COL_TAB_colors = new List<RGBAColor>();
            if (this.COL_TAB_colors != null)
            {
                foreach (RGBAColor c in this.COL_TAB_colors)
                {
                    // Colours are rebuilt from their channels, so changing a colour on the clone
                    // leaves the source's table unchanged.
                    RGBAColor c2 = new RGBAColor(c.red, c.green, c.blue, c.alpha);
                    g.COL_TAB_colors.Add(c2);
                }
            }

            g.KMeansMax = new List<double>();
            // The KMeans lists on the source must not be null; an empty list simply produces an
            // empty copy.
            if (this.KMeansMax.Count > 0)
            {
                foreach (double d in this.KMeansMax)
                {
                    g.KMeansMax.Add(d);
                }
            }

            g.KMeansMid = new List<double>();
            if (this.KMeansMid.Count > 0)
            {
                foreach (double d in this.KMeansMid)
                {
                    g.KMeansMid.Add(d);
                }
            }

            g.KMeansMin = new List<double>();
            if (this.KMeansMin.Count > 0)
            {
                foreach (double d in this.KMeansMin)
                {
                    g.KMeansMin.Add(d);
                }
            }

            g.UTMZone = this.UTMZone;
            g.UTMZoneLetter = this.UTMZoneLetter;

            // GridMean is copied as stored and is not recomputed, so it is only as current as the
            // last UpdateGridMean on the source.
            g.GridMean = this.GridMean;


            return g;
            
        }


        /// <summary>
        /// Converts the grid in this object into a Base64 image.
        /// </summary>
        /// <returns>A string that represents the Base64 grid image that was created.</returns>
        public string GridToBase64PNG()
        {
            // The bitmap is built from the colour table through CreateCOL_TABBitmapFromGrid, then
            // its encoded bytes are returned as Base64 text.
            System.Drawing.Bitmap b = CreateCOL_TABBitmapFromGrid(this);
            MemoryStream m = new MemoryStream();
            b.Save(m, ImageFormat.Bmp);
            return Convert.ToBase64String(m.ToArray());
        }

        /// <summary>
        /// Computes KMeans grid statistics per zone (for debugging purposes): grid name, zone number, average and pixel count.  Nothing is output.
        /// </summary>
        public void printKMeansGridStats()
        {
            if (KMeansMax.Count == 0)
            {
                // Zone bounds are computed on demand when none exist yet, so this can throw if the
                // colour table does not hold exactly 10 changes.
                this.DetermineZoneBounds();
            }
            double[,] tmp0 = this.CalculateZoneOfEachPixelInGrid();
            double[,] tmp = this.Make2DDoubleArrayFromGridParallel();
            string gridname = Path.GetFileName(Path.GetFullPath(this.FileName).TrimEnd(Path.DirectorySeparatorChar));
            int zoneNumber;
            for (zoneNumber = 1; zoneNumber <= 10; zoneNumber++)
            {
                double average = 0;
                int pixelCount = 0;
                for (int x = 0; x < this.XCols; x++)
                {
                    for (int y = 0; y < this.YRows; y++)
                    {
                        if (tmp0[x, y] == zoneNumber)
                        {
                            average = average + tmp[x, y];
                            pixelCount++;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Finds minimal value of a zone based on the rules of k means.
        /// </summary>
        /// <param name="g">Grid supplied by the user whose pixels we will calculate the minimal value for.</param>
        /// <param name="zone">Zone supplied by the user to use to find the minimal value.</param>
        /// <returns>Minimal value of the zone, type double.</returns>
        public double MinValueForZone(Grid g, int zone)
        {
            if (KMeansMin.Count == 0)
            {
                this.DetermineZoneBounds();
            }
            // Zones are 1-based, so zone 1 reads index 0. Valid zones are 1 to the list length.
            return g.KMeansMin[zone - 1];
        }

        /// <summary>
        /// Compute the maximum value of a zone based on the rules of k means.
        /// </summary>
        /// <param name="g">Grid supplied by the user whose pixels we will calculate the maximal value for.</param>
        /// <param name="zone">Zone supplied by the user to use to find the maximizal value.</param>
        /// <returns>Maximum value of the zone, type double.</returns>
        public double MaxValueForZone(Grid g, int zone)
        {
            if (KMeansMax.Count == 0)
            {
                this.DetermineZoneBounds();
            }
            // Zones are 1-based, so zone 1 reads index 0.
            return g.KMeansMax[zone - 1];
        }


        /// <summary>
        /// Computes the mean of the grid.
        /// </summary>
        /// <returns>The mean of the grid.</returns>
        public double UpdateGridMean()
        {
            int count = 0;
            double sum = 0;
            foreach (GridPoint p in this.Points)
            {
                if (p.Value != this.floatNullValueForThisGrid)
                {
                    count++;
                    sum = sum + p.Value;
                }
            }
            // Null-value cells are left out of both sum and count. If every cell is null, the
            // result is 0/0, which is NaN in double arithmetic.
            double average = sum / count;
            this.GridMean = average;
            return average;
        }


        /// <summary>
        /// Counts the number of distinct colors in a grid.
        /// </summary>
        /// <returns>The number of distinct colors in the grid object.</returns>
        public int CountDistinctGridColors()
        {
            // An empty colour table throws ArgumentOutOfRangeException. A table whose entries are
            // all one colour returns 1.
            RGBAColor rgbaCurrentColor = new RGBAColor();
            rgbaCurrentColor.red = this.COL_TAB_colors[0].red;
            rgbaCurrentColor.green = this.COL_TAB_colors[0].green;
            rgbaCurrentColor.blue = this.COL_TAB_colors[0].blue;
            rgbaCurrentColor.alpha = this.COL_TAB_colors[0].alpha;
            int distinctColors = 1;
            // This counts runs of equal consecutive colours. The loop starts at 0, but entry 0
            // always matches the starting colour, so it adds nothing.
            for (int i = 0; i < this.COL_TAB_colors.Count; i++)
            {
                if ((this.COL_TAB_colors[i].red != rgbaCurrentColor.red) || (this.COL_TAB_colors[i].green != rgbaCurrentColor.green) || (this.COL_TAB_colors[i].blue != rgbaCurrentColor.blue) || (this.COL_TAB_colors[i].alpha != rgbaCurrentColor.alpha))
                {
                    rgbaCurrentColor.red = this.COL_TAB_colors[i].red;
                    rgbaCurrentColor.green = this.COL_TAB_colors[i].green;
                    rgbaCurrentColor.blue = this.COL_TAB_colors[i].blue;
                    rgbaCurrentColor.alpha = this.COL_TAB_colors[i].alpha;
                    distinctColors++;
                }
            }
            this.COL_TAB_distinctColors = distinctColors;
            return distinctColors;
        }

        /// <summary>
        /// Counts the number of distinct colors in a grid, and also returns the list of colors.
        /// </summary>
        /// <returns>The number of distinct colors in the grid object, the list of the colors, and the corresponding even indexes into COL_TAB_colors for each list item.</returns>
        public (int, List<RGBAColor>, List<int>) CountDistinctGridColorsAndAlsoReturnTheListOfColors()
        {
            List<RGBAColor> listofcolors = new List<RGBAColor>();
            List<int> evenindexesofcolors = new List<int>();
            RGBAColor rgbaCurrentColor = new RGBAColor();
            rgbaCurrentColor.red = this.COL_TAB_colors[0].red;
            rgbaCurrentColor.green = this.COL_TAB_colors[0].green;
            rgbaCurrentColor.blue = this.COL_TAB_colors[0].blue;
            rgbaCurrentColor.alpha = this.COL_TAB_colors[0].alpha;
            int distinctColors = 1;
            listofcolors.Add(rgbaCurrentColor);
            // The first colour is always listed with index 0. Each later entry records the table
            // index where a new run begins.
            evenindexesofcolors.Add(0);
            for (int i = 0; i < this.COL_TAB_colors.Count; i++)
            {
                if ((this.COL_TAB_colors[i].red != rgbaCurrentColor.red) || (this.COL_TAB_colors[i].green != rgbaCurrentColor.green) || (this.COL_TAB_colors[i].blue != rgbaCurrentColor.blue) || (this.COL_TAB_colors[i].alpha != rgbaCurrentColor.alpha))
                {
                    rgbaCurrentColor.red = this.COL_TAB_colors[i].red;
                    rgbaCurrentColor.green = this.COL_TAB_colors[i].green;
                    rgbaCurrentColor.blue = this.COL_TAB_colors[i].blue;
                    rgbaCurrentColor.alpha = this.COL_TAB_colors[i].alpha;
                    distinctColors++;
                    listofcolors.Add(rgbaCurrentColor);
                    evenindexesofcolors.Add(i);
                }
            }
            this.COL_TAB_distinctColors = distinctColors;
            return (distinctColors, listofcolors, evenindexesofcolors);
        }

        /// <summary>
        /// Counts the number of distinct colors in a grid.  Methods differs from above in a way is doesn't alter any grid values, just takes a grid as input and returns a number.
        /// </summary>
        /// <param name="g">A grid-typed variable to get the COL_TAB colors from.</param>
        /// <returns>The number of distinct colors in the grid object.</returns>
        public int CountDistinctGridColors(Grid g)
        {
            RGBAColor rgbaCurrentColor = new RGBAColor();
            rgbaCurrentColor.red = g.COL_TAB_colors[0].red;
            rgbaCurrentColor.green = g.COL_TAB_colors[0].green;
            rgbaCurrentColor.blue = g.COL_TAB_colors[0].blue;
            rgbaCurrentColor.alpha = g.COL_TAB_colors[0].alpha;
            int distinctColors = 1;
            for (int i = 0; i < g.COL_TAB_colors.Count; i++)
            {
                if ((g.COL_TAB_colors[i].red != rgbaCurrentColor.red) || (g.COL_TAB_colors[i].green != rgbaCurrentColor.green) || (g.COL_TAB_colors[i].blue != rgbaCurrentColor.blue) || (g.COL_TAB_colors[i].alpha != rgbaCurrentColor.alpha))
                {
                    rgbaCurrentColor.red = g.COL_TAB_colors[i].red;
                    rgbaCurrentColor.green = g.COL_TAB_colors[i].green;
                    rgbaCurrentColor.blue = g.COL_TAB_colors[i].blue;
                    rgbaCurrentColor.alpha = g.COL_TAB_colors[i].alpha;
                    distinctColors++;
                }
            }
            // The count is written back onto the supplied grid, not onto this one.
            g.COL_TAB_distinctColors = distinctColors;
            return distinctColors;
        }

        /// <summary>
        /// Determines the legacy ADMS zone bounds by shifting the zone bounds with fixed per-zone factors.
        /// </summary>
        public void DetermineApproximateADMSZoneBounds()
        {
            // The bounds are always recomputed from the colour table first. A second call
            // therefore starts from fresh bounds instead of shifting the already-shifted ones
            // again.
            this.DetermineZoneBounds();
            // The full value range is split into 256 steps. Zlo = 0 and Zhi = 256 give a step of
            // 1, so zone 2's lower bound drops by 0.929 after rounding to three decimals.
            double sizeOfEachPixel = (this.KMeansMax[9] - this.KMeansMin[0]) / 256;

            double z10 = 0.928825073;
            double z9 = 0.869538367;
            double z8 = 0.818156554;
            double z7 = 0.766774741;
            double z6 = 0.715392929;
            double z5 = 0.652153775;
            double z4 = 0.57705728;
            double z3 = 0.505913231;
            double z2 = 0.391292265;
            // Min[k] and Max[k-1] are shifted by the same factor, which keeps adjacent zones
            // touching after the shift. Min[0] and Max[9] are left unshifted, so the outer ends of
            // the range stay where they were.
            this.KMeansMin[1] = Math.Round(this.KMeansMin[1] - (sizeOfEachPixel * z10), 3);
            this.KMeansMin[2] = Math.Round(this.KMeansMin[2] - (sizeOfEachPixel * z9), 3);
            this.KMeansMin[3] = Math.Round(this.KMeansMin[3] - (sizeOfEachPixel * z8), 3);
            this.KMeansMin[4] = Math.Round(this.KMeansMin[4] - (sizeOfEachPixel * z7), 3);
            this.KMeansMin[5] = Math.Round(this.KMeansMin[5] - (sizeOfEachPixel * z6), 3);
            this.KMeansMin[6] = Math.Round(this.KMeansMin[6] - (sizeOfEachPixel * z5), 3);
            this.KMeansMin[7] = Math.Round(this.KMeansMin[7] - (sizeOfEachPixel * z4), 3);
            this.KMeansMin[8] = Math.Round(this.KMeansMin[8] - (sizeOfEachPixel * z3), 3);
            this.KMeansMin[9] = Math.Round(this.KMeansMin[9] - (sizeOfEachPixel * z2), 3);
            this.KMeansMax[0] = Math.Round(this.KMeansMax[0] - (sizeOfEachPixel * z10), 3);
            this.KMeansMax[1] = Math.Round(this.KMeansMax[1] - (sizeOfEachPixel * z9), 3);
            this.KMeansMax[2] = Math.Round(this.KMeansMax[2] - (sizeOfEachPixel * z8), 3);
            this.KMeansMax[3] = Math.Round(this.KMeansMax[3] - (sizeOfEachPixel * z7), 3);
            this.KMeansMax[4] = Math.Round(this.KMeansMax[4] - (sizeOfEachPixel * z6), 3);
            this.KMeansMax[5] = Math.Round(this.KMeansMax[5] - (sizeOfEachPixel * z5), 3);
            this.KMeansMax[6] = Math.Round(this.KMeansMax[6] - (sizeOfEachPixel * z4), 3);
            this.KMeansMax[7] = Math.Round(this.KMeansMax[7] - (sizeOfEachPixel * z3), 3);
            this.KMeansMax[8] = Math.Round(this.KMeansMax[8] - (sizeOfEachPixel * z2), 3);
            for (int zone = 0; zone <= 10; zone++)
            {
                this.KMeansMid[zone] = ((this.KMeansMax[zone] - this.KMeansMin[zone]) / 2) + this.KMeansMin[zone];
            }
        }


        /// <summary>
        /// Determines the zone 'buckets' for a grid.  'Buckets' are the ranges of values that are assigned to each zone.
        /// </summary>
        public void DetermineZoneBounds()
        {
            // An empty COL_TAB_colors list throws ArgumentOutOfRangeException here, before any
            // bounds are reset.
            RGBAColor rgbaCurrentColor = new RGBAColor();
            rgbaCurrentColor.red = this.COL_TAB_colors[0].red;
            rgbaCurrentColor.green = this.COL_TAB_colors[0].green;
            rgbaCurrentColor.blue = this.COL_TAB_colors[0].blue;
            rgbaCurrentColor.alpha = this.COL_TAB_colors[0].alpha;
            int distinctColors = 1;
            this.KMeansMax = new List<double>();
            this.KMeansMin = new List<double>();
            // KMeansMin starts at Zlo and KMeansMax ends at Zhi, so the two lists always stay the
            // same length. That equal length is what the mid-point loop below relies on.
            this.KMeansMin.Add(this.Zlo);
            for (int i = 0; i < this.COL_TAB_colors.Count; i++)
            {
                if ((this.COL_TAB_colors[i].red != rgbaCurrentColor.red) || (this.COL_TAB_colors[i].green != rgbaCurrentColor.green) || (this.COL_TAB_colors[i].blue != rgbaCurrentColor.blue) || (this.COL_TAB_colors[i].alpha != rgbaCurrentColor.alpha))
                {
                    rgbaCurrentColor.red = this.COL_TAB_colors[i].red;
                    rgbaCurrentColor.green = this.COL_TAB_colors[i].green;
                    rgbaCurrentColor.blue = this.COL_TAB_colors[i].blue;
                    rgbaCurrentColor.alpha = this.COL_TAB_colors[i].alpha;
                    distinctColors++;
                    // Each colour change at table index i becomes a zone boundary, scaled linearly
                    // from 0..255 onto Zlo..Zhi. With Zlo = 0 and Zhi = 510, a change at index 128
                    // gives a boundary of 256. Each boundary closes one zone (Max) and opens the
                    // next (Min), so adjacent zones share the value.
                    double val = ((this.Zhi - this.Zlo) / 255.0) * i + this.Zlo;
                    this.KMeansMax.Add(val);
                    this.KMeansMin.Add(val);
                }
            }
            this.KMeansMax.Add(this.Zhi);
            // A change is counted only between consecutive table entries, so a colour that
            // reappears later counts again. Exactly 10 changes are required. They give 11 entries
            // in each of KMeansMin, KMeansMax and KMeansMid.
            if (distinctColors != 11)
            {
                throw new Exception("GRID ERROR: " + @"It doesn't look like the grid you supplied is a zone map grid (doesn't have 10 zones, it has " + distinctColors + " zones). Can you check the grid? This algorithm must have a 10-zone grid supplied.");
            }
            this.KMeansMid = new List<double>();
            for (int i = 0; i < this.KMeansMax.Count; i++)
            {
                // Each mid-point is the plain average of its zone's bounds, e.g. Min 256 and Max
                // 300 give 278.
                this.KMeansMid.Add((this.KMeansMax[i] + this.KMeansMin[i]) / 2.0);
            }
        }

        /// <summary>
        /// Multiplies every pixel in this grid by a value supplied by the user.
        /// </summary>
        /// <param name="valueToMultiplyBy">The value the user wants to multiply every grid pixel by.</param>
        public void MultiplyValuesOfGrid(double valueToMultiplyBy)
        {
            foreach (GridPoint p in this.Points)
            {
                // Null-value cells are skipped so the null marker keeps its meaning. Zlo and Zhi
                // are then refreshed from the scaled values.
                if (p.Value != this.floatNullValueForThisGrid)
                {
                    p.Value = p.Value * valueToMultiplyBy;
                }
            }
            this.UpdateZloAndZhi();
        }

        /// <summary>
        /// Divides every pixel in this grid by a value supplied by the user.
        /// </summary>
        /// <param name="valueToDivideBy">The value the user wants to divide every grid pixel by.</param>
        public void DivideValuesOfGrid(double valueToDivideBy)
        {
            // Dividing by zero gives an infinite factor in double arithmetic. Every non-null cell
            // then becomes infinite, or NaN if it was 0, rather than throwing.
            MultiplyValuesOfGrid(1 / valueToDivideBy);
        }

        /// <summary>
        /// Makes the median of this grid the value the user wants.  This method shifts all of the values by the median value of the grid.
        /// </summary>
        /// <param name="valueIWantForMedian">The value the user wants for the median.</param>
        public void MakeMedianOfGridThisValue(double valueIWantForMedian)
        {
            double median = Grid_Manager.MedianOfGrid(this);
            // The shift is a single offset taken from the median before any cell changes. Median
            // 12 with a target of 10 moves every non-null cell by -2.
            double difference = valueIWantForMedian - median;
            foreach (GridPoint p in this.Points)
            {
                if (p.Value != this.floatNullValueForThisGrid)
                {
                    p.Value = p.Value + difference;
                }
            }
            this.UpdateZloAndZhi();
        }

        /// <summary>
        /// Makes the median of this grid the value the user wants in a parallel way.  This method shifts all of the values by the median value of the grid.
        /// </summary>
        /// <param name="valueIWantForMedian">The value the user wants for the median.</param>
        public void MakeMedianOfGridThisValuePARALLEL(double valueIWantForMedian)
        {
            double gridMedian = Grid_Manager.MedianOfGrid(this);
            double difference = valueIWantForMedian - gridMedian;
            // Each point is touched by exactly one iteration. UpdateZloAndZhi runs only after
            // ForEach returns, so it sees every shifted value.
            Parallel.ForEach(this.Points, p => {
                if (p.Value != this.floatNullValueForThisGrid)
                {
                    p.Value = p.Value + difference;
                }
            });
            this.UpdateZloAndZhi();
        }

        /// <summary>
        /// Mirrors the distribution on the far side of the midpoint.  So if you a grid the lowest value in the distribution is 0 and the highest is 100, this will mirror all the values about 50, making the lowest value 100 and highest 0.
        /// </summary>
        /// <param name="g">The grid object to mirror the distribution of.</param>
        /// <param name="enabled">Indicates if the user wants to perform this action.</param>
        /// <returns>The input grid object with the distribution of the values about the midpoint mirrored.</returns>
        public Grid mirrorDistributionAboutMidpoint(Grid g, bool enabled)
        {
            // The static-style overloads always work on a clone and return it. With enabled false,
            // the caller gets an unchanged copy.
            Grid output = g.Clone();
            if (enabled == true)
            {
                foreach (GridPoint p in output.Points)
                {
                    if (p.Value != output.floatNullValueForThisGrid)
                    {
                        // The mirror is v' = Zlo + Zhi - v, so on a 0..100 grid 30 becomes 70. Zlo
                        // and Zhi must be current before calling, and they are refreshed
                        // afterwards.
                        p.Value = output.Zlo + (output.Zhi - p.Value);
                    }
                }
                output.UpdateZloAndZhi();
            }
            return output;
        }

        /// <summary>
        /// Reranges a grid to have a specific range either side of the midpoint of the grid.  So if the grid has a minimum of 10 and a maximum of 50, and the query says a range either side of 20, the minimum will be changed to 20 and the maximum will be changed to 80.
        /// </summary>
        /// <param name="g">The grid to will have its range changed if enabled = "true".</param>
        /// <param name="enabled">Indicated whether the user wants this action to be performed on the grid.</param>
        /// <param name="singleSidedRangeValue">This value dictates what the size of the range should be either side of the grid midpoint.</param>
        /// <returns>A new grid object, with a range as the user desired.</returns>
        public Grid RerangeGridToHaveThisRangeEitherSideOfMidpointOfGrid(Grid g, bool enabled, double singleSidedRangeValue)
        {
            Grid output = g.Clone();
            if (enabled == true)
            {
                double median = Grid_Manager.MedianOfGrid(output);

                // Of the two half-spans around the median, the larger one scales the factor.
                // Median 20, Zlo 10 and Zhi 50 give spans 10 and 30, so 30 is used.
                double differenceBetweenZloAndMedian = median - output.Zlo;
                double differenceBetweenZhiAndMedian = output.Zhi - median;

                double largestDifferenceBetweenEitherSideOfMedian;
                if (differenceBetweenZloAndMedian > differenceBetweenZhiAndMedian)
                {
                    largestDifferenceBetweenEitherSideOfMedian = differenceBetweenZloAndMedian;
                }
                else
                {
                    largestDifferenceBetweenEitherSideOfMedian = differenceBetweenZhiAndMedian;
                }

                // The factor is the requested value times that half-span. With 2 and 30 it is 60,
                // so a cell of 50 becomes (50 - 20) * 60 + 20 = 1820 and a cell of 10 becomes
                // -580.
                double valueToMultiplyByToEqualSingleSidedRangeValue = singleSidedRangeValue * largestDifferenceBetweenEitherSideOfMedian;
                foreach (GridPoint p in output.Points)
                {
                    if (p.Value != output.floatNullValueForThisGrid)
                    {
                        if (p.Value > median)
                        {
                            p.Value = ((p.Value - median) * valueToMultiplyByToEqualSingleSidedRangeValue) + median;
                        }
                        else
                        {
                            p.Value = median - ((median - p.Value) * valueToMultiplyByToEqualSingleSidedRangeValue);
                        }
                    }
                }
                output.UpdateZloAndZhi();
            }

            return output;
        }

        /// <summary>
        /// Makes the median of this grid the value the user wants.  This method shifts all of the values by the median value of the grid.
        /// </summary>
        /// <param name="g">The grid to be modified.</param>
        /// <param name="enabled">Indicated whether the user wants this action to be performed on the grid.</param>
        /// <param name="valueIWantForMedian">The value the user wants for the median.</param>
        /// <returns>Grid object with new median.</returns>
        public Grid MakeMedianOfGridThisValue(Grid g, bool enabled, double valueIWantForMedian)
        {
            Grid output = g.Clone();
            if (enabled == true)
            {
                double median = Grid_Manager.MedianOfGrid(output);
                double difference = valueIWantForMedian - median;
                foreach (GridPoint p in output.Points)
                {
                    if (p.Value != output.floatNullValueForThisGrid)
                    {
                        p.Value = p.Value + difference;
                    }
                }
                output.UpdateZloAndZhi();
            }
            return output;
        }

        /// <summary>
        /// Adds an amount to every pixel of this grid.
        /// </summary>
        /// <param name="g">The grid to be modified.</param>
        /// <param name="enabled">Indicated whether the user wants this action to be performed on the grid.</param>
        /// <param name="valueToAdd">The value to add.</param>
        /// <returns>Grid object with new values.</returns>
        public Grid AddValueToGrid(Grid g, bool enabled, double valueToAdd)
        {
            Grid output = g.Clone();
            if (enabled == true)
            {
                foreach (GridPoint p in output.Points)
                {
                    if (p.Value != output.floatNullValueForThisGrid)
                    {
                        p.Value = p.Value + valueToAdd;
                    }
                }
                output.UpdateZloAndZhi();
            }
            return output;
        }

        /// <summary>
        /// Adds an amount to every pixel of this grid.
        /// </summary>
        /// <param name="valueToAdd">The amount to add.</param>
        public void AddValueToGrid(double valueToAdd)
        {
            foreach (GridPoint p in this.Points)
            {
                if (p.Value != this.floatNullValueForThisGrid)
                {
                    p.Value = p.Value + valueToAdd;
                }
            }
            this.UpdateZloAndZhi();
        }

        /// <summary>
        /// Subtracts an amount from every pixel of this grid.
        /// </summary>
        /// <param name="g">The grid to be modified.</param>
        /// <param name="enabled">Indicated whether the user wants this action to be performed on the grid.</param>
        /// <param name="valueToAdd">The amount to subtract.</param>
        /// <returns>Grid object with new values.</returns>
        public Grid SubtractValueFromGrid(Grid g, bool enabled, double valueToAdd)
        {
            // Subtraction is addition of the negated amount, so null cells are skipped and Zlo and
            // Zhi are refreshed the same way.
            return this.AddValueToGrid(g, enabled, valueToAdd * -1);
        }

        /// <summary>
        /// Subtracts an amount from every pixel of this grid.
        /// </summary>
        /// <param name="valueToSubtract">The amount to subtract.</param>
        public void SubtractValueFromGrid(double valueToSubtract)
        {
            this.AddValueToGrid(valueToSubtract * -1);
        }


        /// <summary>
        /// Reranges the grid values.  I.e., multiply every grid point in this grid with a value.
        /// </summary>
        /// <param name="g">The grid to be modified.</param>
        /// <param name="enabled">Indicates if the user wants the grid modified or not.</param>
        /// <param name="valueToMultiplyBy">Value to multiply every pixel of the grid by.</param>
        /// <returns>Grid object with new values.</returns>
        public Grid MultiplyValuesOfGrid(Grid g, bool enabled, double valueToMultiplyBy)
        {
            Grid output = g.Clone();
            if (enabled == true)
            {
                foreach (GridPoint p in output.Points)
                {
                    if (p.Value != output.floatNullValueForThisGrid)
                    {
                        p.Value = p.Value * valueToMultiplyBy;
                    }
                }
                output.UpdateZloAndZhi();
            }
            return output;
        }

        /// <summary>
        /// Reranges the grid values.  I.e., divide every grid point in this grid by a value.
        /// </summary>
        /// <param name="g">The grid to be modified.</param>
        /// <param name="enabled">Indicates if the user wants the grid modified or not.</param>
        /// <param name="valueToDivideBy">Value to divide every pixel of the grid by.</param>
        /// <returns>Grid object with new values.</returns>
        public Grid DivideValuesOfGrid(Grid g, bool enabled, double valueToDivideBy)
        {
            return this.MultiplyValuesOfGrid(g, enabled, 1 / valueToDivideBy);
        }

        /// <summary>
        /// Converts a SPAW model output texture into a corresponding number.
        /// </summary>
        /// <param name="texture">Texture type output by SPAW model that the user wants converted to a number.</param>
        /// <returns>Number corresponding to the input resulting output texture type.</returns>
        public static double ConvertTextureTypeToNumber(string texture)
        {
            // Matching is exact and case-sensitive, so "silt" or "Silt " is rejected. A null
            // texture also reaches the throw, because it equals none of the names.
            if (texture == "Silt")
            {
                return 1;
            }
            else if (texture == "Silty Clay")
            {
                return 2;
            }
            else if (texture == "Silty Loam")
            {
                return 3;
            }
            else if (texture == "Silty Clay Loam")
            {
                return 4;
            }
            else if (texture == "Sandy Loam")
            {
                return 5;
            }
            else if (texture == "Loam")
            {
                return 6;
            }
            else if (texture == "Clay Loam")
            {
                return 7;
            }
            else if (texture == "Clay")
            {
                return 8;
            }
            else if (texture == "Sandy Clay Loam")
            {
                return 9;
            }
            else if (texture == "Loamy Sand")
            {
                return 10;
            }
            else if (texture == "Sand")
            {
                return 11;
            }
            else if (texture == "Sandy Clay")
            {
                return 12;
            }
            else
            {
                // The twelve names map to 1 to 12. Any other text stops processing here instead of
                // returning a default number.
                throw new Exception("GRID ERROR: Incorrect TypeOfHydrologyGrid. This error should never happen. The SPAW model should only be making 12 types of texture, and this program should be handling all of them, but for some reason it doesn't detect this type: " + texture);
            }
        }

        /// <summary>
        /// Load COL_TAB file into grid object.
        /// </summary>
        /// <param name="g">Grid object to store values in.</param>
        /// <param name="gridFileName">Grid to be loaded.</param>
        public static void LoadGridCOL_TAB(Grid g, string gridFileName)
        {
            string fileToOpen = gridFileName;
            // The replacement is case-sensitive and applies to every ".grd" in the path. If the
            // name has no ".grd", the path is unchanged and the grid file itself would be read as
            // the colour table.
            fileToOpen = fileToOpen.Replace(".grd", ".COL_TAB");
            if (File.Exists(fileToOpen) == true)
            {
                using (FileStream stream = new FileStream(fileToOpen, FileMode.Open, FileAccess.Read))
                {
                    // Every COL_TAB field is reset before reading, so loading twice into the same
                    // grid doesn't append colours to the old list.
                    g.COL_TAB_StreamLength = stream.Length;
                    g.COL_TAB_ReadPosition = 0;
                    g.COL_TAB_id = "";
                    g.COL_TAB_distinctColors = 0;
                    g.COL_TAB_colors = new List<RGBAColor>();
                    // The first 4 bytes are a header copied into COL_TAB_buff, which must already
                    // hold at least 4 bytes. They are not parsed as a colour.
                    stream.Read(g.COL_TAB_buff, 0, 4);
                    bool moreToRead = true;
                    // COL_TAB_ReadPosition counts colour bytes read after the 4-byte header. A
                    // 1028-byte file stops once the position reaches 1024, giving 256 colours.
                    // Trailing bytes that can't form a whole 4-byte colour are never read.
                    while (((g.COL_TAB_ReadPosition + 4) < g.COL_TAB_StreamLength) & moreToRead)
                    {
                        int r, gr, b, alpha;
                        r = stream.ReadByte();
                        gr = stream.ReadByte();
                        b = stream.ReadByte();
                        alpha = stream.ReadByte();
                        // ReadByte returns -1 at end of stream. Any short read ends the loop
                        // without adding a partial colour.
                        if ((r == -1) || (gr == -1) || (b == -1) || (alpha == -1))
                        {
                            moreToRead = false;
                        }
                        else
                        {
                            g.COL_TAB_ReadPosition = g.COL_TAB_ReadPosition + 4;
                            g.COL_TAB_colors.Add(new RGBAColor(r,gr,b,alpha));
                        }
                    }
                }
            }
            else
            {
                throw new System.Exception("Error Zt53D3HQd7JdQ6rX6Dny: The file " + fileToOpen + " does not exist, can't load.");
            }
        }


        /// <summary>
        /// Load GDW file into grid object.
        /// </summary>
        /// <param name="g">Grid object to store values in.</param>
        /// <param name="gridFileName">Grid to be loaded.</param>
        public static void LoadGridGDW(Grid g, string gridFileName)
        {
            // The .gdw name is built from the grid name minus its extension, so it doesn't depend
            // on the extension being ".grd". This differs from the COL_TAB loader.
            string fileToOpen = Path.Combine(Path.GetDirectoryName(gridFileName), Path.GetFileNameWithoutExtension(gridFileName)) + ".gdw";
            if (File.Exists(fileToOpen) == true)
            {
                // The file is read by line position: exactly ten lines in this order are expected.
                // Fewer lines throw IndexOutOfRangeException, and an unparsable value in the int
                // or float fields throws FormatException.
                string[] strings = File.ReadAllLines(fileToOpen);
                g.GDW_Xres = float.Parse(strings[0], CultureInfo.InvariantCulture);
                g.GDW_field1 = int.Parse(strings[1], CultureInfo.InvariantCulture);
                g.GDW_field2 = int.Parse(strings[2], CultureInfo.InvariantCulture);
                g.GDW_Yres = float.Parse(strings[3], CultureInfo.InvariantCulture);
                g.GDW_Easting = double.Parse(strings[4], CultureInfo.InvariantCulture);
                g.GDW_Northing = double.Parse(strings[5], CultureInfo.InvariantCulture);
                double d;
                if (double.TryParse(strings[6], NumberStyles.Any, CultureInfo.InvariantCulture, out d) == true)
                {
                    g.GDW_minDataValue = d;
                }
                else
                {
                    // An unreadable minimum falls back to double.MaxValue and an unreadable
                    // maximum to double.MinValue. That way any real value compared against them
                    // replaces them.
                    g.GDW_minDataValue = double.MaxValue;
                }
                double d2;
                if (double.TryParse(strings[7], NumberStyles.Any, CultureInfo.InvariantCulture, out d2) == true)
                {
                    g.GDW_maxDataValue = d2;
                }
                else
                {
                    g.GDW_maxDataValue = double.MinValue;
                }
                g.GDW_units = strings[8];
                // Units gets a normalised form, "feet below" becoming "feet". GDW_units keeps the
                // raw text, so comparisons on the two fields can differ.
                g.Units = g.GDW_units;
                if (g.Units == "feet below")
                {
                    g.Units = "feet";
                }
                g.GDW_decimalPrecision = int.Parse(strings[9], CultureInfo.InvariantCulture);

            }
            else
            {
                throw new System.Exception("Error 7AOSedW94DhTsEuJ5CE5: The file " + fileToOpen + " does not exist, can't load.");
            }
        }

        /// <summary>
        /// A basepath (as used in Spatial.js) is a path in the registered filestructure below an acceptable MobileApp, PointData, MapsData, ZoneOutput basepath.  This function returns that basepath, else throws an exception.
        /// </summary>
        /// <param name="filePath">Filepath to search for basepath in.</param>
        /// <returns>The basepath identified.  If basepath not found, it throws an exception.</returns>
        public static string BasePath(string filePath)
        {
            // The static overload wraps the path in a throwaway Grid so both overloads share one
            // lookup. Nothing else on that Grid is set or read.
            Grid g = new Grid { FileName = filePath };

            return g.BasePath();
        }

        /// <summary>
        /// A basepath (as used in Spatial.js) is a path in the registered filestructure below an acceptable MobileApp, PointData, MapsData, ZoneOutput basepath.  This function returns that basepath, else throws an exception.
        /// </summary>
        /// <returns>The basepath identified.  If basepath not found, it throws an exception.</returns>
        public string BasePath()
        {
            // Only the empty string is rejected here. A null FileName gets past this test and
            // fails at ToLower with a NullReferenceException.
            if (this.FileName != "")
            {
                string path = this.FileName;

                // Keywords are tried in this fixed order and the first hit wins. A path holding
                // both "images" and "moddata" resolves on Images. The keyword test ignores case,
                // but each pattern below needs the exact casing and backslash separators. The lazy
                // group returns the prefix before the first such folder, so
                // C:\Farm\MapsData\f1\a.grd gives C:\Farm.
                if (path.ToLower().Contains("mobileapp"))
                {
                    return SimpleRegex.firstGroupMatchJustLikeInPerl(path, @"(.*?)\\MobileApp\\.*");
                }
                else if (path.ToLower().Contains("pointdata"))
                {
                    return SimpleRegex.firstGroupMatchJustLikeInPerl(path, @"(.*?)\\PointData\\.*");
                }
                else if (path.ToLower().Contains("mapsdata"))
                {
                    return SimpleRegex.firstGroupMatchJustLikeInPerl(path, @"(.*?)\\MapsData\\.*");
                }
                else if (path.ToLower().Contains("zonemaps"))
                {
                    return SimpleRegex.firstGroupMatchJustLikeInPerl(path, @"(.*?)\\ZoneMaps\\.*");
                }
                else if (path.ToLower().Contains("images"))
                {
                    return SimpleRegex.firstGroupMatchJustLikeInPerl(path, @"(.*?)\\Images\\.*");
                }
                else if (path.ToLower().Contains("moddata"))
                {
                    return SimpleRegex.firstGroupMatchJustLikeInPerl(path, @"(.*?)\\ModData\\.*");
                }
                else if (path.ToLower().Contains("zoneoutputarchives"))
                {
                    return SimpleRegex.firstGroupMatchJustLikeInPerl(path, @"(.*?)\\ZoneOutputArchives\\.*");
                }
                else
                {
                    // A path under none of the listed folders is logged with the method name
                    // before the throw, so it still shows up in the log when the caller swallows
                    // the exception.
                    string msg = "Couldn't derive the Line Shapefile boundary file from grid path " + this.FileName + ".";
                    RenraTec.Helper.TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": " + msg);
                    throw new Exception(msg);
                }

            }
            else
            {
                throw new System.Exception("Error sE75qd9u4di4inZ8fdar: Grid filename (" + this.FileName + ") doesn't exist.");
            }
        }

    }
}
