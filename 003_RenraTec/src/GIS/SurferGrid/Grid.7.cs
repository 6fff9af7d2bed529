/*
 * Grid methods that write a small text header file and binary .col_tab colour tables, turn k-means
 * zone bounds into colours and per-pixel zone numbers, pad or buffer [x, y] value arrays around
 * null cells, mask and replace grid values, and compute blob area, volume and drain time. Arrays
 * are sized XCols by YRows, indexed [x, y], with floatNullValueForThisGrid marking empty cells.
 * Most grid-returning methods work on the result of Clone, then rebuild values through
 * ReplaceGridValuesWithThis2DArray and refresh Zlo and Zhi. Blob work runs in order: AnnotateBlobs
 * builds the BlobDetail list, maximum elevation before volume, and TimeToDrain__days reads it
 * through GetBlob. The k-means paths need KMeansMax and KMeansMin filled first.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using RenraTec.Helper;
using RenraTec.Images;

namespace RenraTec.GIS.SurferGrid {
    public partial class Grid {

        /// <summary>
        /// Writes ten text lines for g, one value per line: X resolution, two zero lines, the Y
        /// resolution, Xlo, Yhi, Zlo, Zhi, units and decimal precision. The null tests call this
        /// grid's IsNullValueForThisGrid, so g's Zlo and Zhi are judged by the calling grid's null
        /// rule, not necessarily by g's own.
        /// </summary>
        public void SaveGDW(Grid g, String filename) {

            // The StreamWriter creates or overwrites filename, and the using block releases it
            // even when a write throws.
            using (StreamWriter sw = new StreamWriter(filename)) {
                // VALMETRA Note - this is a geovisusurfer convention to flip these suckers around.
                sw.WriteLine(g.XResolutionGerard);
                sw.WriteLine("0");  // VALMETRA 0 0 always.
                sw.WriteLine("0");
                // The Y resolution goes through Math.Abs, so a negative stored Y step is still
                // written as a positive number, while the X resolution is written as stored.
                sw.WriteLine(Math.Abs(g.YResolutionGerard));
                // Xlo and Yhi follow the resolutions, giving the low-X, high-Y corner of the grid.
                sw.WriteLine(g.Xlo);
                sw.WriteLine(g.Yhi);
                // A null Zlo is replaced by the float extreme of the same sign: a negative null
                // marker becomes Single.MinValue and any other becomes Single.MaxValue, so the
                // grid's own null marker is not written.
                if (this.IsNullValueForThisGrid(g.Zlo)) {
                    if (g.Zlo < 0) {
                        sw.WriteLine(Single.MinValue);

                    } else {
                        sw.WriteLine(Single.MaxValue);
                    }
                } else if (g.Zlo >= Single.MaxValue) {
                    sw.WriteLine(Single.MaxValue);
                } else {
                    sw.WriteLine(g.Zlo.ToString());
                }
                if (IsNullValueForThisGrid(g.Zhi)) {
                    if (g.Zhi < 0) {
                        sw.WriteLine(Single.MinValue);

                    } else {
                        sw.WriteLine(Single.MaxValue);
                    }
                } else if (g.Zhi >= Single.MaxValue) {
                    sw.WriteLine(Single.MaxValue);
                } else {
                    // Zhi goes through decimal so it can be rounded to 11 places with halves away
                    // from zero, then back to double and formatted with "R" so the text parses
                    // back to the same double; e.g. 12.3456789012345 is written as 12.34567890123.
                    sw.WriteLine(Convert.ToDouble(Math.Round(Convert.ToDecimal(g.Zhi), 11, MidpointRounding.AwayFromZero)).ToString("R"));
                }
                // Only the exact string "UNDEFINED" is swapped for "Feet"; any other Units value
                // is written as it is.
                if (g.Units == "UNDEFINED") {
                    sw.WriteLine("Feet");
                } else {
                    sw.WriteLine(g.Units);
                }
                // Precision falls back in order: DecimalPrecision when it converts to a non-NaN
                // double, else GDW_decimalPrecision when that is not NaN, else "1". A usable
                // DecimalPrecision passes through Convert.ToInt16, so it is written as a whole
                // number.
                if (double.IsNaN(Convert.ToDouble(g.DecimalPrecision))) {
                    if (double.IsNaN(Convert.ToDouble(g.GDW_decimalPrecision))) {
                        sw.WriteLine("1");
                    } else {
                        // Use the GDW_Decimal_Precision, manually set from "properties"
                        sw.WriteLine(g.GDW_decimalPrecision);
                    }
                } else {
                    sw.WriteLine(Convert.ToInt16(g.DecimalPrecision).ToString());
                }
                sw.Close();
                sw.Dispose();
            }
        }
        /// <summary>
        /// Writes a binary .col_tab colour table chosen by colorType, compared case-insensitively.
        /// Named gradients are copied byte for byte from ColorArrays; "kmeans10" builds a table
        /// from the k-means zone bounds; "kmeans10AlreadyDoneDoNotOverwriteExisting" writes nothing
        /// and leaves any existing file alone; any other name throws.
        /// </summary>
        public void SaveCol_Tab(Grid grd, String filename, String colorType) {

            // The extension test ignores case, so "a.col_tab" and "a.COL_TAB" are kept as given;
            // otherwise ".COL_TAB" is appended, e.g. "zones" becomes "zones.COL_TAB".
            if (!(filename.ToLower().EndsWith(".col_tab"))) filename += ".COL_TAB";

            if (colorType.ToLower() == "rainbow") {
                byte[] ba;
                ba = ColorArrays.Rainbow;
                // FileMode.Create truncates an existing file, so the stored array fully replaces
                // any earlier table of that name.
                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(ba, 0, ba.Count());
                fs.Close();
                fs.Dispose();
            } else if (colorType.ToLower() == "desert") {
                byte[] ba;
                ba = ColorArrays.Desert;
                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(ba, 0, ba.Count());
                fs.Close();
                fs.Dispose();
            } else if (colorType.ToLower() == "desertwettodry") {
                byte[] ba;
                ba = ColorArrays.DesertWetToDry;
                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(ba, 0, ba.Count());
                fs.Close();
                fs.Dispose();
            } else if (colorType.ToLower() == "blackandwhite") {
                byte[] ba;
                ba = ColorArrays.BlackAndWhite;
                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(ba, 0, ba.Count());
                fs.Close();
                fs.Dispose();
            } else if (colorType.ToLower() == "whitetoblack") {
                byte[] ba;
                ba = ColorArrays.WhiteToBlack;
                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(ba, 0, ba.Count());
                fs.Close();
                fs.Dispose();
            } else if (colorType.ToLower() == "red - yellow - green") {
                byte[] ba;
                ba = ColorArrays.RedYellowGreen;
                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(ba, 0, ba.Count());
                fs.Close();
                fs.Dispose();
            } else if (colorType.ToLower() == "SWATCAMBrownToGreen".ToLower()) {
                byte[] ba;
                ba = ColorArrays.SWATCAMBrownToGreen;
                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(ba, 0, ba.Count());
                fs.Close();
                fs.Dispose();
            }
            // 021420: If we want kmeans, that means it is mission control classification. We need a very specific gradient to obtain this kind of classification.
            else if (colorType.ToLower() == "kmeans10") {
                // KMeansMax and KMeansMin must already hold the ten zone bounds; an empty
                // KMeansMax throws before any file is touched.
                if (this.KMeansMax.Count == 0) {
                    throw new Exception("Bounds of the grid have not been calculated. You need to run grid.DetermineZoneBounds(grid), or the VALMETRA equivalent if you want VALMETRA bounds.");
                }
                // ba comes from GetColorMapColors, where zone z's four bytes sit at offset
                // 4*(z+1), after that array's own four-byte header.
                byte[] ba = GetColorMapColors();
                // Delta splits the full k-means range into 256 steps. Example: KMeansMin[0] = 0
                // and KMeansMax[9] = 1 give Delta = 1/256, about 0.0039.
                double Delta = ((KMeansMax[9] - KMeansMin[0]) / 256); // see example below for 10 zones
                // 1028 bytes = the 4-byte header, 255 four-byte entries from the loop below and a
                // closing 4-byte entry.
                byte[] bold = new byte[1028];
                // fixed format .col_tab header:
                bold[0] = 0;
                bold[1] = 1;
                bold[2] = 0;
                bold[3] = 0;
                // iter is the write cursor; it grows by 4 per entry, stands at 1024 after the loop
                // and reaches 1027 on the last byte.
                int iter = 4; // we are on the next empty byte after 0,1,0,0 for .col_tab
                int currZone = 0; // needed to be jiggered down a bit to handle the case where someone assigns NDVI to 1.0001 on accident and I need it to be colorized
                double currZoneNDVIValue = KMeansMin[0];
                // i only counts entries; the value tested is currZoneNDVIValue, which starts at
                // KMeansMin[0] and grows by Delta per entry, so entry i stands for KMeansMin[0] +
                // (i - 1) * Delta.
                for (int i = 1; i < 256; i++) {
                    // The zone advances at most one step per entry, once the walked value passes
                    // that zone's upper bound. With the example above and KMeansMax[0] = 0.1,
                    // entries 1 to 26 (values 0 to about 0.098) get zone 0's colour and entry 27
                    // (about 0.102) moves to zone 1.
                    if (!(currZoneNDVIValue <= KMeansMax[currZone])) // if we are past that zone, move to the next zone
                    {
                        currZone++;
                    }
                    bold[iter] = ba[4 * (currZone + 1)]; // remember this is from the ColorArrays.kmeansColorsDataArrayForBoxPlot so be careful and mind the header lengths of 4
                    iter++;
                    bold[iter] = ba[4 * (currZone + 1) + 1]; // remember this is from the ColorArrays.kmeansColorsDataArrayForBoxPlot so be careful and mind the header lengths of 4
                    iter++;
                    bold[iter] = ba[4 * (currZone + 1) + 2]; // remember this is from the ColorArrays.kmeansColorsDataArrayForBoxPlot so be careful and mind the header lengths of 4
                    iter++;
                    bold[iter] = ba[4 * (currZone + 1) + 3]; // remember this is from the ColorArrays.kmeansColorsDataArrayForBoxPlot so be careful and mind the header lengths of 4
                    iter++;
                    currZoneNDVIValue = currZoneNDVIValue + Delta;
                }
                // The closing entry is four 255 bytes, the same as the last entry of
                // GetColorMapColors.
                bold[iter] = 255; // density max
                iter++;
                bold[iter] = 255; // density max
                iter++;
                bold[iter] = 255; // density max                
                iter++;
                bold[iter] = 255; // density max

                // Any existing file is deleted first; File.Delete does not throw when the file
                // itself is absent.
                File.Delete(filename);
                bool exists = System.IO.File.Exists(filename);

                var fs = new FileStream(filename, FileMode.Create);
                fs.Write(bold, 0, bold.Count());
                fs.Close();
                fs.Dispose();
            }
            // calling ITK colormap.exe consumes this man and we need it.
            else if (colorType.ToLower() == "kmeans10AlreadyDoneDoNotOverwriteExisting".ToLower()) {
            } else {
                // Unknown names throw after the extension has been added to filename but before
                // any file is created.
                throw new Exception("SAVECOL_TAB: No Matching color tab type of " + colorType.ToString());
            }
        }
        /// <summary>
        /// Returns a new 48-byte array on each call, so callers may change it freely: twelve
        /// four-byte entries, namely a header equal to the .col_tab header written by SaveCol_Tab,
        /// ten per-zone entries and a closing entry of 255s. SaveCol_Tab reads zone z at offset
        /// 4*(z+1).
        /// </summary>
        public static byte[] GetColorMapColors() {
            return new byte[48]{
                     0  , 1, 0, 0, // density min
                     236, 52, 0, 255,
                     241, 107, 0, 255,
                     247, 164, 0, 255,
                     252, 224, 0, 255,
                     255, 255, 0, 255,
                     176, 227, 0, 255,
                     110, 199, 0, 255,
                     82, 184, 0, 255,
                     35, 156, 0, 255,
                     0, 128, 0, 255,
                     255, 255, 255, 255 // density max
                    };
        }
        public void ClassifyKMeans(Grid g, String fileNameOfCOL_TAB, int k) {
        }
        /// <summary>
        /// Linear search returning the BlobSize of the first CRBlob whose BlobNumber matches;
        /// throws when none match, an empty list included.
        /// </summary>
        public int WhatIsBlobSizeForThisBlobNumber(int number, List<CRBlob> crblob) {
            for (int i = 0; i < crblob.Count; i++) {
                if (crblob[i].BlobNumber == number) {
                    return crblob[i].BlobSize;
                }
            }
            throw new Exception("Passed a number to lookup a blob, but it is not in the list of blobs.");
        }
        /// <summary>
        /// Default entry point for linking two labels, passing a recursion budget of 2.
        /// </summary>
        private void HoshenKopelmanLink(int value1, int value2) {
            HoshenKopelmanLink(value1, value2, 2); // 3 levels deep by default.
        }
        /// <summary>
        /// Records that labels value1 and value2 belong together by adding each to the other's set
        /// in labelIndex, then, while the budget lasts, passes the new partner on to the labels
        /// already in that set so they link too. Each recursive call lowers recursiveDepthRemaining
        /// by one and spreading stops at 0, so labels more hops away are not reached. Both keys
        /// must already be present in labelIndex.
        /// </summary>
        private void HoshenKopelmanLink(int value1, int value2, int recursiveDepthRemaining) {
            // Add L2 to L1's labelIndex.
            var L1_labelIndex = this.labelIndex[value1];
            var L1_ContainerBug = this.labelIndex[value1];
            // Contains guards both the add and the spreading, so linking a pair that is already
            // linked adds nothing on this side and starts no recursion from it.
            if (!L1_labelIndex.Contains(value2)) {
                L1_labelIndex.Add(value2);
                if (recursiveDepthRemaining > 0) {
                    // The set now also holds value2, which the value2 != num test skips so a label
                    // is not linked to itself.
                    foreach (int num in L1_ContainerBug.ToList()) // iterate over a copy, since the recursion adds to this set.
                    {
                        if (!(this.labelIndex[num].Contains(value2)) && value2 != num) {
                            HoshenKopelmanLink(num, value2, recursiveDepthRemaining - 1);
                        }
                    }
                }
            }
            // Add L1 to L2' labelIndex.
            var L2_labelIndex = this.labelIndex[value2];
            // The mirror step makes the link symmetric, so a later lookup from either label finds
            // the other.
            if (!L2_labelIndex.Contains(value1)) {
                L2_labelIndex.Add(value1);
                if (recursiveDepthRemaining > 0) {
                    foreach (int num in L2_labelIndex.ToList()) {
                        if (!(this.labelIndex[num].Contains(value1)) && value1 != num) {
                            HoshenKopelmanLink(num, value1, recursiveDepthRemaining - 1);
                        }
                    }
                }
            }
        }
        /// <summary>
        /// Maps each non-null cell of a k-means grid to its zone number and returns the result as
        /// an [x, y] array. It throws unless CountDistinctGridColorsAndAlsoReturnTheListOfColors
        /// reports exactly 11. Zone bounds are computed here when KMeansMax is empty, so callers
        /// need not run DetermineZoneBounds first. Each lookup goes through Grid_Manager on the
        /// grid returned by Clone.
        /// </summary>
        public double[,] CalculateZoneOfEachPixelInGrid() {

            var temp = this.CountDistinctGridColorsAndAlsoReturnTheListOfColors();
            int numberOfColors = temp.Item1;
            if (numberOfColors != 11) {
                throw new Exception("This method only makes sense to work on a KMeansed-10 grid.");
            }
            if (this.KMeansMax.Count == 0) {
                this.DetermineZoneBounds();
            }
            Grid newGrid = this.Clone();
            foreach (GridPoint g in newGrid.Points) {
                // Only cells different from floatNullValueForThisGrid are replaced, so null cells
                // keep the null value in the returned array.
                if (g.Value != newGrid.floatNullValueForThisGrid) {
                    int zoneNumber = Grid_Manager.WhatZoneIsThisPointInByUsingKNNBounds(newGrid, g.Value);
                    g.Value = zoneNumber;
                }
            }
            return newGrid.Make2DDoubleArrayFromGridParallel();
        }
        /// <summary>
        /// Surrounds valid data with a one-cell ring of homogenizedValue using
        /// PadHomogenized2DArrayByOnePixel and returns it as a grid. The result's point list is
        /// rebuilt from this grid's 2D point array in x-outer, y-inner order, each point taking the
        /// padded value at its position.
        /// </summary>
        public Grid PadHomogenizedGridByOnePixel(double homogenizedValue) {
            Grid gSmear = this.Clone();
            GridPoint[,] gArray = this.Make2DPointArrayByReferenceFromGridParallel();
            double[,] dArray = this.Make2DDoubleArrayFromGridParallel();
            dArray = this.PadHomogenized2DArrayByOnePixel(dArray, 3, homogenizedValue);
            gSmear.Points = new List<GridPoint>();
            for (int h = 0; h < gSmear.XCols; h++) {
                for (int k = 0; k < gSmear.YRows; k++) {
                    gArray[h, k].Value = dArray[h, k];
                    gSmear.Points.Add(gArray[h, k]);
                }
            }
            return gSmear;
        }
        public double[,] PadHomogenized2DArrayByOnePixel(double[,] array, int distanceForAveragingFunctionInPixels, double homogenizedValue) {
            // The output starts all null, so any cell that receives nothing below stays null in
            // the result.
            double[,] newTable = new double[this.XCols, this.YRows];
            Parallel.For(0, this.XCols, (x) => {
                for (int y = 0; y < this.YRows; y++) {
                    newTable[x, y] = floatNullValueForThisGrid; // Set the whole thing to the Null value.
                }
            });
            for (int x = 0; x < this.XCols; x++) {
                for (int y = 0; y < this.YRows; y++) {
                    // exclude the 2D corners. Only work the rectilinear neighbors.
                    if (array[x, y] != floatNullValueForThisGrid) {
                        // Neighbours are tested against newTable, the output being filled in
                        // x-then-y scan order, not against the input array.
                        if (this.DoesThisPixelHaveANeighboringNullPixel(x, y, newTable)) {
                            // Each 4-neighbour that is null in the input becomes homogenizedValue;
                            // diagonals are never touched. Example: a lone valid cell at (2, 2)
                            // turns (2, 1), (2, 3), (1, 2) and (3, 2) into homogenizedValue and
                            // keeps its own value.
                            if ((y + 1) < this.YRows && array[x, y + 1] == floatNullValueForThisGrid) {
                                {
                                    if (newTable[x, y + 1] != homogenizedValue) {
                                        newTable[x, y + 1] = homogenizedValue;
                                    }
                                }
                            }
                            if ((y - 1) >= 0 && array[x, y - 1] == floatNullValueForThisGrid) {
                                {
                                    if (newTable[x, y - 1] != homogenizedValue) {
                                        newTable[x, y - 1] = homogenizedValue;
                                    }
                                }
                            }
                            if ((x + 1) < this.XCols && array[x + 1, y] == floatNullValueForThisGrid) {
                                {
                                    if (newTable[x + 1, y] != homogenizedValue) {
                                        newTable[x + 1, y] = homogenizedValue;
                                    }
                                }
                            }
                            if ((x - 1) >= 0 && array[x - 1, y] == floatNullValueForThisGrid) {
                                {
                                    if (newTable[x - 1, y] != homogenizedValue) {
                                        newTable[x - 1, y] = homogenizedValue;
                                    }
                                }
                            }

                            // The cell itself then takes its input value unless it already holds
                            // homogenizedValue.
                            if (newTable[x, y] != homogenizedValue) {
                                newTable[x, y] = array[x, y];
                            }
                        }
                    }
                }
            }
            return newTable;
        }
        /// <summary>
        /// Works on the grid returned by Clone, setting every value exactly equal to fromValue to
        /// toValue, then refreshes Zlo and Zhi so the range reflects the swap. Exact equality means
        /// NaN never matches and nearly equal floating values are left alone.
        /// </summary>
        public Grid ReplaceValueWithAnother(double fromValue, double toValue) {
            Grid newGrid = this.Clone();
            foreach (GridPoint g in newGrid.Points) {
                if (g.Value == fromValue) {
                    g.Value = toValue;
                }
            }
            newGrid.UpdateZloAndZhi();
            return newGrid;
        }
        /// <summary>
        /// Array overload: fills a new XCols by YRows array, copying each cell and swapping exact
        /// matches, so oldArray is only read and must be at least this grid's size.
        /// </summary>
        public double[,] ReplaceValueWithAnother(double[,] oldArray, double fromValue, double toValue) {
            double[,] oldTable = new double[XCols, YRows];
            for (int x = 0; x < XCols; x++) {
                for (int y = 0; y < YRows; y++) {
                    if (oldArray[x, y] == fromValue) {
                        oldTable[x, y] = toValue;
                    } else {
                        oldTable[x, y] = oldArray[x, y];
                    }
                }
            }
            return oldTable;
        }

        /// <summary>
        /// Copies array into a new XCols by YRows table, then applies Buffer2DArrayByOnePixel
        /// numberofPixels times, each pass growing the valid region by one more cell; a count of 0
        /// or less returns the plain copy.
        /// </summary>
        public double[,] Buffer2DArrayByThisManyPixels(double[,] array, int numberofPixels) {
            double[,] newTable = new double[XCols, YRows];
            // Working on a copy sends all later writes to newTable, leaving the caller's array as
            // it was.
            Parallel.For(0, XCols, (x) => {
                for (int y = 0; y < YRows; y++) {
                    newTable[x, y] = array[x, y];
                }
            });
            for (int i = 0; i < numberofPixels; i++) {
                newTable = this.Buffer2DArrayByOnePixel(newTable);
            }
            return newTable;
        }
        /// <summary>
        /// One dilation step: each non-null input cell writes its value into itself and its
        /// surrounding cells in the copy, so null cells next to data take a neighbour's value. Only
        /// cells non-null in the input spread, so values written during this pass spread no further
        /// until the next call.
        /// </summary>
        public double[,] Buffer2DArrayByOnePixel(double[,] array) {
            double[,] newTable = new double[XCols, YRows];
            Parallel.For(0, XCols, (x) => {
                for (int y = 0; y < YRows; y++) {
                    newTable[x, y] = array[x, y];
                }
            });
            Parallel.For(0, XCols, (x) => {
                for (int y = 0; y < YRows; y++) {
                    if (array[x, y] != floatNullValueForThisGrid) {
                        var val = array[x, y];
                        newTable[x, y] = val;
                        if ((y - 1) > 0) newTable[x, y - 1] = val;
                        if ((y + 1) < YRows) newTable[x, y + 1] = val;
                        if ((x - 1) > 0) {
                            newTable[x - 1, y] = val;
                            if ((y - 1) > 0) newTable[x - 1, y - 1] = val;
                            if ((y + 1) < YRows) newTable[x - 1, y + 1] = val;
                        }
                        if ((x + 1) < XCols) {
                            newTable[x + 1, y] = val;
                            if ((y - 1) > 0) newTable[x + 1, y - 1] = val;
                            if ((y + 1) < YRows) newTable[x + 1, y + 1] = val;
                        }
                    }
                }
            });
            return newTable;
        }
        /// <summary>
        /// Fills null cells that touch valid data with a local average instead of a fixed value.
        /// Each null 4-neighbour of a valid cell that is still null in newTable gets
        /// getAverageValueNearPixel over the input array within
        /// distanceForAveragingFunctionInPixels; a cell already filled is not recomputed.
        /// </summary>
        public double[,] Pad2DArrayByOnePixel(double[,] array, int distanceForAveragingFunctionInPixels) {
            double[,] newTable = new double[XCols, YRows];
            Parallel.For(0, XCols, (x) => {
                for (int y = 0; y < YRows; y++) {
                    newTable[x, y] = floatNullValueForThisGrid; // Set the whole thing to the Null value.
                }
            });
            Parallel.For(0, XCols, (x) => {
                for (int y = 0; y < YRows; y++) {
                    // exclude the 2D corners. Only work the rectilinear neighbors.
                    if (array[x, y] != floatNullValueForThisGrid) {
                        // Only the else branch writes the valid cell's own value into newTable;
                        // the padding branch writes only its null neighbours.
                        if (this.DoesThisPixelHaveANeighboringNullPixel(x, y, newTable)) {
                            if ((y + 1) < YRows && array[x, (y + 1)] == floatNullValueForThisGrid && newTable[x, (y + 1)] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel(x, y + 1, distanceForAveragingFunctionInPixels, array);
                                // Example: radius 1 around (0, 0) clamps the window to x and y
                                // 0..1; input values 2, 4, 6 and one null give 4.
                                newTable[x, (y + 1)] = tempAvg;
                            }
                            if ((y - 1) >= 0 && array[x, (y - 1)] == floatNullValueForThisGrid && newTable[x, (y - 1)] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel(x, y - 1, distanceForAveragingFunctionInPixels, array);
                                newTable[x, (y - 1)] = tempAvg;
                            }
                            if ((x + 1) < XCols && array[(x + 1), y] == floatNullValueForThisGrid && newTable[(x + 1), y] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel((x + 1), y, distanceForAveragingFunctionInPixels, array);
                                newTable[(x + 1), y] = tempAvg;
                            }
                            if ((x - 1) >= 0 && array[x - 1, y] == floatNullValueForThisGrid && newTable[(x - 1), y] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel(x - 1, y, distanceForAveragingFunctionInPixels, array);
                                newTable[x - 1, y] = tempAvg;
                            }
                        } else {
                            newTable[x, y] = array[x, y]; // no padding
                        }
                    }

                }
            });
            return newTable;
        }
        /// <summary>
        /// Same padding as Pad2DArrayByOnePixel, except each filled cell gets the local average
        /// times scalingFactor; e.g. an average of 4 with a factor of 0.5 writes 2. Cells copied
        /// through by the else branch are not scaled.
        /// </summary>
        public double[,] Pad2DArrayByOnePixelAndScaleTheValueByAFactor(double[,] array, int distanceForAveragingFunctionInPixels, double scalingFactor) {
            double[,] newTable = new double[XCols, YRows];
            Parallel.For(0, XCols, (x) => {
                for (int y = 0; y < YRows; y++) {
                    newTable[x, y] = floatNullValueForThisGrid; // Set the whole thing to the Null value.
                }
            });
            Parallel.For(0, XCols, (x) => {
                for (int y = 0; y < YRows; y++) {
                    // exclude the 2D corners. Only work the rectilinear neighbors.
                    if (array[x, y] != floatNullValueForThisGrid) {
                        if (this.DoesThisPixelHaveANeighboringNullPixel(x, y, newTable)) {
                            if ((y + 1) < YRows && array[x, (y + 1)] == floatNullValueForThisGrid
                                && newTable[x, (y + 1)] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel(x, y + 1, distanceForAveragingFunctionInPixels, array);
                                newTable[x, (y + 1)] = tempAvg * scalingFactor;
                            }
                            if ((y - 1) >= 0 && array[x, (y - 1)] == floatNullValueForThisGrid && newTable[x, (y - 1)] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel(x, y - 1, distanceForAveragingFunctionInPixels, array);
                                newTable[x, (y - 1)] = tempAvg * scalingFactor;
                            }
                            if ((x + 1) < XCols && array[(x + 1), y] == floatNullValueForThisGrid
                                && newTable[(x + 1), y] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel((x + 1), y, distanceForAveragingFunctionInPixels, array);
                                newTable[(x + 1), y] = tempAvg * scalingFactor;
                            }
                            if ((x - 1) >= 0 && array[x - 1, y] == floatNullValueForThisGrid && newTable[(x - 1), y] == floatNullValueForThisGrid) {
                                // need to loccate where it is null; need to assign the average of the valid points to this value
                                double tempAvg = this.getAverageValueNearPixel(x - 1, y, distanceForAveragingFunctionInPixels, array);
                                newTable[x - 1, y] = tempAvg * scalingFactor;
                            }
                        } else {
                            newTable[x, y] = array[x, y]; // no padding
                        }
                    }
                }
            });
            return newTable;
        }
        /// <summary>
        /// True only when 0 &lt;= x &lt; XCols and 0 &lt;= y &lt; YRows, guarding [x, y] lookups on
        /// arrays sized to this grid.
        /// </summary>
        public bool isValid2DLookupReference(int x, int y) {
            if (x < 0) return false;
            if (y < 0) return false;
            if (x < this.XCols && y < this.YRows) return true;
            return false;
        }
        /// <summary>
        /// Static form that checks against the bounds the caller passes instead of this grid's
        /// size.
        /// </summary>
        public static bool isValid2DLookupReference(int x, int y, int boundsX, int boundsY) {
            if (x < 0) return false;
            if (y < 0) return false;
            if (x < boundsX && y < boundsY) return true;
            return false;
        }
        /// <summary>
        /// True when any of the four edge-sharing neighbours inside the grid holds the null value
        /// in lookupTable; neighbours off the grid do not count, so a corner cell has only two to
        /// test. lookupTable must be at least XCols by YRows.
        /// </summary>
        public bool DoesThisPixelHaveANeighboringNullPixel(int x, int y, double[,] lookupTable) {
            if (this.isValid2DLookupReference(x, y + 1) && lookupTable[x, y + 1] == floatNullValueForThisGrid) return true;
            if (this.isValid2DLookupReference(x, y - 1) && lookupTable[x, y - 1] == floatNullValueForThisGrid) return true;
            if (this.isValid2DLookupReference(x + 1, y) && lookupTable[x + 1, y] == floatNullValueForThisGrid) return true;
            if (this.isValid2DLookupReference(x - 1, y) && lookupTable[x - 1, y] == floatNullValueForThisGrid) return true;
            return false;
        }

        /// <summary>
        /// Mean of the non-null values in a square window of side 2*pixelRadius+1 centred on (xi,
        /// yi), clipped to the grid; the centre cell counts when non-null. Example: radius 2 at (1,
        /// 1) spans x and y 0..3. When every cell in the window is null, 0 is divided by 0 and the
        /// result is NaN.
        /// </summary>
        public double getAverageValueNearPixel(int xi, int yi, int pixelRadius, double[,] lookupTable) {
            int lowerXBound = xi - pixelRadius;
            int upperXBound = xi + pixelRadius;
            int lowerYBound = yi - pixelRadius;
            int upperYBound = yi + pixelRadius;
            if (lowerXBound < 0) lowerXBound = 0;
            if (lowerYBound < 0) lowerYBound = 0;
            if (upperXBound > this.XCols - 1) upperXBound = this.XCols - 1;
            if (upperYBound > this.YRows - 1) upperYBound = this.YRows - 1;
            double sum = 0;
            double nonNullPoints = 0;
            for (int x = lowerXBound; x <= upperXBound; x++)
                for (int y = lowerYBound; y <= upperYBound; y++) {
                    if (lookupTable[x, y] != floatNullValueForThisGrid) {
                        sum = sum + lookupTable[x, y];
                        nonNullPoints++;
                    }
                }

            return sum / nonNullPoints;
        }

        //Turns a grid into a double array
        public double[,] Make2DDoubleArrayFromGrid() {
            // Cells with no matching point stay at the default 0, not the null value, and each
            // point's XPos and YPos must lie inside XCols and YRows.
            double[,] doubleArray = new double[XCols, YRows];
            foreach (var g in this.Points) {
                doubleArray[g.XPos, g.YPos] = g.Value;
            }
            return doubleArray;
        }
        /// <summary>
        /// Returns a grid where each cell the mask marks as null takes the mask's value, while the
        /// other cells keep this grid's values. Dimensions must match exactly or it throws, naming
        /// the method in the message. Null is judged by this grid's IsNullValueForThisGrid.
        /// </summary>
        public Grid MaskGrid(Grid MaskToApply) {
            if ((MaskToApply.XCols != this.XCols) || (MaskToApply.YRows != this.YRows)) {
                throw new Exception(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Grids are not the same dimensions.");
            }
            Grid maskGrid = null;
            // A sparse mask is expanded to full so its array has a value for each cell instead of
            // 0 where points are missing.
            if (MaskToApply.GridTypeSparse) maskGrid = MaskToApply.ConvertSparseGridToFull();
            else maskGrid = MaskToApply.Clone();
            Grid newGrid = this.Clone();
            double[,] maskTable = maskGrid.Make2DDoubleArrayFromGridParallel();
            Grid newGridFull = null;
            if (newGrid.GridTypeSparse) newGridFull = newGrid;
            else newGridFull = newGrid.ConvertSparseGridToFull();
            double[,] newTable = newGridFull.Make2DDoubleArrayFromGridParallel();

            for (int X = 0; X < newGrid.XCols; X++) {
                for (int Y = 0; Y < newGrid.YRows; Y++) {
                    // The value copied in is the mask's own null marker, not this grid's
                    // floatNullValueForThisGrid.
                    if (IsNullValueForThisGrid(maskTable[X, Y])) {
                        newTable[X, Y] = maskTable[X, Y];
                    }
                }
            }
            // Modify the array that has the masks inside of it.
            newGrid = newGrid.ReplaceGridValuesWithThis2DArray(newTable);
            newGrid.UpdateZloAndZhi();
            return newGrid;
        }
        /// <summary>
        /// Returns a full grid whose points each take array[XPos, YPos]; a sparse grid is expanded
        /// first so cells without points also receive values. Each parallel iteration writes only
        /// its own point. array must cover XCols by YRows.
        /// </summary>
        public Grid ReplaceGridValuesWithThis2DArray(double[,] array) {
            Grid newest = this.Clone();
            if (newest.GridTypeSparse) newest = newest.ConvertSparseGridToFull();
            Parallel.ForEach(newest.Points, gp => {
                gp.Value = array[gp.XPos, gp.YPos];
            });
            newest.UpdateZloAndZhi(); // We knock out null values - we need to make sure our compare happens after the knockout has a chance to recalc ZHi/ZLo
            return newest;
        }
        /// <summary>
        /// Turns each pixel into its drain time in days using blob details from AnnotateBlobs and
        /// the blob labels in array2D. Pixels with blob number 0 become 0; for the others, the
        /// depth below the blob's maximum elevation is converted from the grid's Units to
        /// millimetres and divided by the loss rate, infiltration per hour plus the seven-day ET
        /// per day over 24.
        /// </summary>
        public Grid TimeToDrain__days(List<BlobDetail> bd, CR_RasterPixel[,] array2D, double InfiltrationRate__mm_per_h, double ET7DayAverage__mm_per_day) {
            Grid newGrid = this.Clone();
            double[,] heightInElevationUnits = this.Make2DDoubleArrayFromGridParallel();
            (int xMax, int yMax) = this.DimensionsOfThisArray(heightInElevationUnits);
            for (int i = 0; i < xMax; i++) {
                for (int j = 0; j < yMax; j++) {
                    if (array2D[i, j].blobNumber == 0) { // the pixel is not part of any blob.
                        heightInElevationUnits[i, j] = 0;
                    } else
                    {
                        // get the blob information for where we are in the loop.
                        var blobDet = GetBlob(bd, array2D[i, j].blobNumber);
                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": array value is " + heightInElevationUnits[i, j].ToString());
                        // The difference is in the grid's elevation units despite the __mm suffix;
                        // UnitConversion turns it into millimetres on the next line.
                        double Height__mm = blobDet.BlobMaxElevation__m - heightInElevationUnits[i, j];
                        double depthOfPondingInMilimeters = UnitConversion.ConvertUnits(Height__mm, this.Units, "mm");
                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Depth of Ponding = " + depthOfPondingInMilimeters.ToString());
                        //time_To_Drain@h=  H_mm/   INFILTRATION +  7-day avg ET)
                        double timeToDrain__h = depthOfPondingInMilimeters / (InfiltrationRate__mm_per_h + (ET7DayAverage__mm_per_day / 24.0));
                        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Time to Drain in hours is " + timeToDrain__h.ToString());
                        heightInElevationUnits[i, j] = timeToDrain__h / 24.0; // convert into days, the reporting unit.
                    }
                } // 'y' loop
            } // 'x' loop
            // The day values replace the grid's values, which also expands a sparse grid and
            // refreshes Zlo and Zhi.
            newGrid = newGrid.ReplaceGridValuesWithThis2DArray(heightInElevationUnits);
            return newGrid;
        }
        /// <summary>
        /// Returns the first BlobDetail with the given number and throws when none matches, which
        /// stops TimeToDrain__days for a blob missing from the list.
        /// </summary>
        public BlobDetail GetBlob(List<BlobDetail> bd, int blobNumber) {
            foreach (BlobDetail blob in bd) {
                if (blob.BlobNumber == blobNumber) return blob;
            }
            throw new Exception("Error 2837462. Didn't find blob.");
        }
        /// <summary>
        /// Builds one BlobDetail per CRBlob with area, maximum elevation and ponded volume. Area is
        /// |BlobSize * XResolution * YResolution|, e.g. 25 pixels of 2 by -2 units give 100.
        /// Maximum elevation starts at -1 and only rises, so a blob whose pixels all lie at or
        /// below -1 reports -1.
        /// </summary>
        public List<BlobDetail> AnnotateBlobs(List<CRBlob> blobs, CR_RasterPixel[,] array2D, double[,] elevationArray) {
            List<BlobDetail> bd = new List<BlobDetail>();
            foreach (CRBlob blob in blobs) {
                BlobDetail tempBD = new BlobDetail();
                tempBD.BlobNumber = blob.BlobNumber;
                // This is not a pixel value, so we HAVE to take the absolute value of the size in map units by taking XRes*YRes multiplied timesese by the pixel count, which is blob.blobSize
                tempBD.BlobArea__m2 = Math.Abs(blob.BlobSize * (this.XResolution * this.YResolution));
                tempBD.BlobMaxElevation__m = -1;
                bd.Add(tempBD);
            }
            // This grid's array is used only for its lengths; elevations come from elevationArray,
            // which like array2D must be at least that size.
            double[,] test = this.Make2DDoubleArrayFromGridParallel();
            (int x, int y) = this.DimensionsOfThisArray(test);
            // This gives me Maximum elevation, so I can calc height in the next step
            for (int X = 0; X < x; X++) {
                for (int Y = 0; Y < y; Y++) {
                    if (array2D[X, Y].blobNumber != 0) {
                        UpdateMaxElevationValuesForThisBlob(bd, array2D[X, Y].blobNumber, elevationArray[X, Y]);
                    }
                }
            }
            // This gives me Volume, which requires the height, so I have to do this in a second step.
            for (int X = 0; X < x; X++) {
                for (int Y = 0; Y < y; Y++) {
                    if (array2D[X, Y].blobNumber != 0) {
                        UpdateBlobVolumeForThisBlob(bd, array2D[X, Y].blobNumber, elevationArray[X, Y]);
                    }
                }
            }
            return bd;
        }
        /// <summary>
        /// Adds one pixel's share, maximum elevation minus value times the absolute cell area, to
        /// the first BlobDetail with a matching number and stops; unmatched numbers change nothing.
        /// The total builds on whatever BlobVolume__m3 already holds.
        /// </summary>
        public void UpdateBlobVolumeForThisBlob(List<BlobDetail> bd, double blobNumber, double value) {
            foreach (BlobDetail b in bd) {
                if (b.BlobNumber == blobNumber) {
                    // Here we need to do the height * size to get the volume.
                    b.BlobVolume__m3 = b.BlobVolume__m3 + ((b.BlobMaxElevation__m - value) * Math.Abs(this.XResolution * this.YResolution));
                    return;
                }
            }
        }

        /// <summary>
        /// Raises BlobMaxElevation__m of the first matching BlobDetail to value when value is
        /// larger; unmatched numbers are ignored.
        /// </summary>
        public void UpdateMaxElevationValuesForThisBlob(List<BlobDetail> bd, double blobNumber, double value) {
            foreach (BlobDetail b in bd) {
                if (b.BlobNumber == blobNumber) {
                    if (b.BlobMaxElevation__m < value) b.BlobMaxElevation__m = value;
                    return;
                }
            }
        }
        /// <summary>
        /// Returns the lengths of dimension 0 and dimension 1 in that order; with [x, y] indexing
        /// that is columns, then rows. The local names are swapped again on return, so the tuple
        /// order matches the declared (xMax, yMax).
        /// </summary>
        public (int xMax, int yMax) DimensionsOfThisArray(double[,] array) {
            int yMax = array.GetLength(0);
            int xMax = array.GetLength(1);
            return (yMax, xMax);
        }
        /// <summary>
        /// Writes each existing point's blobNumber from array into the grid returned by Clone and
        /// logs grid details before and after. Unlike the double overload, a sparse grid is not
        /// expanded, so only cells that already have points receive values.
        /// </summary>
        public Grid ReplaceGridValuesWithThis2DArray(CR_RasterPixel[,] array) {
            Grid newest = this.Clone();
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Before replacing values of this grid...");
            PrintInfoAboutGrid(newest);
            foreach (var g in newest.Points) {
                g.Value = array[g.XPos, g.YPos].blobNumber;
            }
            newest.UpdateZloAndZhi(); // We knock out null values - we need to make sure our compare happens after the knockout has a chance to recalc ZHi/ZLo
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": After replacing values of this grid...");
            PrintInfoAboutGrid(newest);

            return newest;
        }
        /// <summary>
        /// Lays paddedArray over the grid returned by Clone: a null cell always takes the array's
        /// value, and a non-null cell is replaced only when the array's value is non-null too. So
        /// any non-null array value wins and a null array value leaves the cell as it was; e.g. 5
        /// under null stays 5, null under 7 becomes 7.
        /// </summary>
        public Grid OverlayGridValuesWithThis2DArray(double[,] paddedArray) {

            Grid newest = this.Clone();
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": Before replacing values of this grid...");
            PrintInfoAboutGrid(newest);
            foreach (var g in newest.Points) {
                if (IsNullValueForThisGrid(g.Value)) {
                    g.Value = paddedArray[g.XPos, g.YPos];
                } else if (!IsNullValueForThisGrid(paddedArray[g.XPos, g.YPos])) {
                    g.Value = paddedArray[g.XPos, g.YPos];
                }
            }
            newest.UpdateZloAndZhi(); // We knock out null values - we need to make sure our compare happens after the knockout has a chance to recalc ZHi/ZLo
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + MethodBase.GetCurrentMethod().Name + ": After replacing values of this grid...");
            PrintInfoAboutGrid(newest);

            return newest;
        }

        public void DebugPrint2DDoubleArrayFromGrid() {
            double[,] d = this.Make2DDoubleArrayFromGridParallel();
            for (int x = 0; x < this.XCols; x++) {
                for (int y = 0; y < this.YRows; y++) {
                }
            }
            for (int x = 0; x < this.XCols; x++) {
                for (int y = 0; y < this.YRows; y++) {
                }
            }

            for (int x = 0; x < this.XCols; x++) {
                for (int y = 0; y < this.YRows; y++) {
                    double val = d[x, y];
                    double test = Convert.ToDouble(this.floatNullValueForThisGrid);
                }
            }
        }


        /// <summary>
        /// Writes a MATLAB script that sets X, Y and Z from the three arrays, each value preceded
        /// by a space and each list turned into a column by the trailing ', then adds a fixed
        /// folder to the path and calls plotxyz with the three vectors and the file's base name.
        /// File.CreateText overwrites any existing file.
        /// </summary>
        public static void DebugMATLABSurfacePlot(double[] xArray, double[] yArray, double[] zArray, String filename) {
            using (StreamWriter file = File.CreateText(filename)) {
                file.WriteLine("X = [ ");
                foreach (double d in xArray)
                    file.Write(" " + d.ToString());
                file.WriteLine("]';");
                file.Write("Y = [ ");
                foreach (double d in yArray)
                    file.Write(" " + d.ToString());
                file.WriteLine("]';");
                file.Write("Z = [ ");
                foreach (double d in zArray)
                    file.Write(" " + d.ToString());
                file.WriteLine("]';");
                file.WriteLine("addpath('c:\\G\\Data-Dalvoria\\MATLAB')");
                file.WriteLine("plotxyz(X,Y,Z,'" + Path.GetFileNameWithoutExtension(filename) + "');");
            }
        }
    }
}
