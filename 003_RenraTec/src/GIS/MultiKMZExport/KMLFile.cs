/*
 * Describes a geographic raster as a North/South/East/West box plus a row-major list of pixel
 * colours, and turns it into images. Pixel indices split into column and row by remainder and
 * division by XpixelsCount, and rows map to latitudes running from North at the top down to South.
 * The bounds and both pixel counts must therefore be set before any coordinate or bitmap call, and
 * KMLImageData must hold TotalPixels colours before CreateBMP. The static legend builder picks an
 * embedded PNG template by legend name, draws a title, labels or rounded values and sometimes a
 * colour bar on it, then may append up to three lines of text below.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Drawing;
using SkiaSharp;
using RenraTec.GIS;
using RenraTec.Helper;
using BitMiracle.LibTiff.Classic;
using ICSharpCode.SharpZipLib.Zip;

namespace RenraTec.GIS.MultiKMZExport
{
    /// <summary>
    /// A mutable holder whose geometry comes entirely from the public setters. The class itself
    /// does not check that East exceeds West, that North exceeds South or that the pixel counts are
    /// positive. Callers must fill these in consistently before reading any derived value,
    /// converting an index to coordinates or building a bitmap.
    /// </summary>
    public class KMLFile
    {
        /// <summary>
        /// North is the latitude returned for pixel row 0 by Get_Latitude, so the first row of
        /// KMLImageData is the northern edge of the raster.
        /// </summary>
        public double North { get; set; }
        /// <summary>
        /// East is the longitude returned for the last pixel column by Get_Longitude.
        /// CalculatedXres and CalculatedZres subtract West from it, so an East value below West
        /// yields negative results rather than an error.
        /// </summary>
        public double East { get; set; }
        /// <summary>
        /// West is the longitude of column 0; every longitude here is West plus a non-negative
        /// multiple of the column step when the column index is non-negative.
        /// </summary>
        public double West { get; set; }
        /// <summary>
        /// South is the latitude returned for the bottom row, index YpixelsCount - 1, and the base
        /// from which Get_Latitude counts upward.
        /// </summary>
        public double South { get; set; }


        /// <summary>
        /// Width per pixel divides the span by the full column count, not by count minus one as
        /// Get_Longitude does. With West 0, East 10 and 11 columns this gives 10 / 11 ≈ 0.909,
        /// while neighbouring Get_Longitude values differ by exactly 1. With XpixelsCount 0 the
        /// double division yields infinity or NaN instead of throwing.
        /// </summary>
        public double CalculatedXres { get { return (East - West) / XpixelsCount; } }
        /// <summary>
        /// Same rule for rows: North 51, South 50 and 4 rows give 0.25 per row here, whereas
        /// Get_Latitude steps by 1 / 3 between neighbouring rows. A zero row count gives infinity
        /// or NaN, not an exception.
        /// </summary>
        public double CalculatedYres { get { return (North - South) / YpixelsCount; } }
        /// <summary>
        /// Area per pixel: the box area divided by TotalPixels. For example a 10 by 1 box over 11
        /// columns and 4 rows (44 pixels) gives 10 / 44 ≈ 0.227. Because TotalPixels is an int
        /// product, any overflow there feeds straight into this value.
        /// </summary>
        public double CalculatedZres { get { return (East - West) * (North - South) / TotalPixels; } }
        /// <summary>
        /// Column count and the divisor for both GetXIndex and GetYIndex, so it must be non-zero
        /// before either is called; integer division and remainder by zero throw
        /// DivideByZeroException.
        /// </summary>
        public int XpixelsCount { get; set; }
        /// <summary>
        /// Row count. Get_Latitude divides by YpixelsCount - 1, so a single-row raster makes that
        /// divisor zero and the double arithmetic produces NaN or infinity instead of a latitude.
        /// </summary>
        public int YpixelsCount { get; set; }
        /// <summary>
        /// Recomputed on every read as an int product. Beyond int.MaxValue, for example 50000 by
        /// 50000 = 2,500,000,000, it wraps to a negative number in an unchecked context, and
        /// CreateBMP's loop would then run zero times.
        /// </summary>
        public int TotalPixels { get { return XpixelsCount * YpixelsCount; } }

        /// <summary>
        /// Pixel colours in row-major order: entry y * XpixelsCount + x is column x of row y, with
        /// row 0 the northern edge. CreateBMP reads the first TotalPixels entries, so a shorter
        /// list makes it throw once the index runs past the end; extra entries are ignored.
        /// </summary>
        public List<Color> KMLImageData { get; set; }

        /// <summary>
        /// Per-row band list, null until BuildRasterBands runs and replaced by a fresh list on
        /// every call of that method.
        /// </summary>
        private List<Band> LatitudeBand;


        /// <summary>
        /// Starts with an empty colour list while all bounds and counts stay at zero, so every
        /// coordinate and bitmap member needs the setters called first.
        /// </summary>
        public KMLFile()
        {
            // An empty list rather than null, so callers can append colours straight away without
            // allocating.
            KMLImageData = new List<Color>();
        }

        /// <summary>
        /// Combines the index split below with the two coordinate formulas. Example with 4 columns
        /// and 3 rows, index 9: column 9 % 4 = 1 and row 9 / 4 = 2, so Lat is the South bound and
        /// Lon is West plus one third of the East minus West span.
        /// </summary>
        public CRLatLon Get_Point_LatLong(int PointIndex)
        {
            // Latitude depends only on the row and longitude only on the column, so every pixel in
            // a row shares a latitude and every pixel in a column shares a longitude.
            return new CRLatLon() { Lat = Get_Latitude(GetYIndex(PointIndex)), Lon = Get_Longitude(GetXIndex(PointIndex)) };
        }

        /// <summary>
        /// Column of a row-major index via remainder. A negative index gives a zero or negative
        /// column because the C# remainder keeps the dividend's sign, e.g. -1 % 4 = -1.
        /// </summary>
        public int GetXIndex(int pointIndex)
        {
            return (pointIndex % XpixelsCount);
        }

        /// <summary>
        /// Row via integer division truncating toward zero: with 4 columns, indices 0 to 3 are row
        /// 0 and 4 to 7 are row 1. Indices at or past TotalPixels give rows beyond YpixelsCount - 1
        /// with no check here.
        /// </summary>
        public int GetYIndex(int pointIndex)
        {
            return (pointIndex / XpixelsCount);
        }

        /// <summary>
        /// Rows count downward from North because the factor YpixelsCount - 1 - index is largest
        /// for row 0. With South 50, North 51 and 3 rows: row 0 gives 51, row 1 gives 50.5, row 2
        /// gives 50, so both edge rows land exactly on the bounds and the spacing is span / (rows -
        /// 1).
        /// </summary>
        public double Get_Latitude(int Y_pixel_index)
        {
            return (South + (North - South) / (YpixelsCount - 1) * (YpixelsCount - 1 - Y_pixel_index));
        }

        /// <summary>
        /// Columns count eastward from West with both edges inclusive: West 0, East 10 and 11
        /// columns give a step of 10 / 10 = 1, column 0 gives 0 and column 10 gives 10. A single
        /// column makes the divisor zero and the result NaN for column 0.
        /// </summary>
        public double Get_Longitude(int X_pixel_index)
        {
            return (West + (East - West) / (XpixelsCount - 1) * X_pixel_index);
        }

        /// <summary>
        /// Evaluates exactly the same expression as Get_Longitude, so the two return identical
        /// values for any input.
        /// </summary>
        public double Get_LongitudeNew(int X_pixel_index)
        {
            return (West + (East - West) / (XpixelsCount - 1) * X_pixel_index);
        }

        #region CreateImage
        /// <summary>
        /// Paints KMLImageData into a new 32-bit ARGB bitmap one SetPixel call per pixel, placing
        /// entry i at (GetXIndex(i), GetYIndex(i)) so the list order becomes left-to-right rows
        /// from the top down. The caller owns the returned GDI+ bitmap and is responsible for
        /// disposing it.
        /// </summary>
        public System.Drawing.Bitmap CreateBMP(Color transparent)
        {

            Bitmap Pic0;
            // The size comes from the two pixel counts; the Bitmap constructor throws
            // ArgumentException when either is zero or negative.
            Pic0 = new Bitmap(XpixelsCount, YpixelsCount);

            // Visits indices 0 to TotalPixels - 1; with 3 columns, index 4 lands at x = 1, y = 1.
            for (int i = 0; i < TotalPixels; i++)
            {
                Color color = KMLImageData[i];
                // SetPixel keeps each colour's alpha on an ARGB bitmap, so transparent entries in
                // the list stay transparent in the image.
                Pic0.SetPixel(GetXIndex(i), GetYIndex(i), KMLImageData[i]);
            }
            return Pic0;
        }

        public SKBitmap CreateCopyrightLegendUsingSkiaSharp(SKColor textColor)
        {
            SKBitmap outputImage;

            // Baseline y of the text, 12 pixels from the top; with a text size near 11.2 the
            // glyphs sit mostly above it, so the strip must be at least that tall for the line to
            // show.
            int GraphicStartHigh = 12;

            Assembly assembly = Assembly.GetExecutingAssembly();
            // Manifest resource names are built from the default namespace plus the folder path,
            // dot-separated, so moving or renaming the PNG changes the name that must appear here.
            var resourceName = "RenraTec.Resources.KMZ.Legends.SM_CopyrightArea.png";
            // GetManifestResourceStream returns null when no resource has this name. The using
            // block disposes the stream after the method returns; the decoded bitmap keeps its own
            // pixel copy and outlives it.
            using (Stream stream = assembly.GetManifestResourceStream(resourceName))
            {
                // The decoded size fixes the size of the returned image; nothing in this method
                // resizes it.
                outputImage = SKBitmap.Decode(stream);
                #region Add Copy Right
                using (var paint = new SKPaint())
                {
                    // Anti-aliasing smooths glyph edges against the transparent background
                    // produced by the Clear call below.
                    paint.IsAntialias = true;
                    paint.Color = textColor;
                    // With centred alignment the x passed to DrawText is the horizontal midpoint
                    // of the text, not its left edge.
                    paint.TextAlign = SKTextAlign.Center;
                    paint.StrokeCap = SKStrokeCap.Round;
                    double dimFactor = 0.7168;
                    // Text size is 8 divided by 0.7168, about 11.16 units.
                    paint.TextSize = (float)(8.0 / dimFactor);
                    // Resolved by family name from installed fonts, unlike GetSKTypeface, which
                    // reads fonts embedded in the assembly.
                    paint.Typeface = SKTypeface.FromFamilyName("Arial");

                    // The canvas draws straight into the decoded bitmap's pixels, so that bitmap
                    // itself becomes the returned image.
                    using (SKCanvas canvas = new SKCanvas(outputImage))
                    {
                        // Clear with no colour argument wipes the whole canvas to transparent,
                        // discarding the decoded template image while keeping its size.
                        canvas.Clear();

                        // Centred at half the width after integer division: a 301-pixel-wide image
                        // centres at x = 150. Changing TextAlign would change what this x position
                        // means.
                        canvas.DrawText("© " + System.DateTime.Now.Year.ToString() + " Northwind Agronomy Ltd.", (float)(outputImage.Info.Width / 2), GraphicStartHigh, paint);
                    }
                }
                // Returning from inside the using block still disposes the resource stream before
                // control leaves the method.
                return outputImage;
                #endregion
            }
        }
        /// <summary>
        /// Loads a font embedded as a manifest resource by its full dotted resource name. A missing
        /// resource gives null rather than an exception, so callers may end up assigning a null
        /// typeface to a paint.
        /// </summary>
        public static SKTypeface GetSKTypeface(string fullFontName)
        {
            System.IO.Stream stream = Assembly.GetExecutingAssembly().GetManifestResourceStream(fullFontName);
            // The null check covers only the resource lookup; a resource that exists but is not a
            // readable font is left to SKTypeface.FromStream.
            if (stream == null)
                return null;
            // The typeface is built from the stream's contents; the stream is not disposed in this
            // method.
            SKTypeface typeFace = SKTypeface.FromStream(stream);
            return typeFace;
        }

        /// <summary>
        /// Picks how many decimals legend numbers get from the data range, comparing range / 5
        /// against 1 and 0.1. Range 10 gives 2 &gt; 1, so 0 decimals; range 2 gives 0.4, so 1
        /// decimal; range 0.4 gives 0.08, so 2 decimals. Both comparisons are strict, so a range of
        /// exactly 5 gives 1 decimal, and a zero or negative range gives 2.
        /// </summary>
        static int calculateRoundingDigits(double low , double high)
        {
            double range = high - low;
            // Divisor applied to the range; changing it moves both thresholds, which currently sit
            // at ranges 5 and 0.5.
            double score = 5.0;
            if( range/score > 1.0)
            {
                return 0;
            }else if (range / score > 0.1)
            {
                return 1;
            }
            else
            {
                return 2;
            }
        }
        /// <summary>
        /// Builds a legend bitmap for one legend type. A chain of comparisons on lt.legendName
        /// selects an embedded template; the chosen branch decodes it, sets up paints in textColor,
        /// draws the title at (315, 120) and its own labels, values or colour bar, and an unmatched
        /// name throws. Numbers are rounded to a digit count derived from grd.Zlo and grd.Zhi, not
        /// from the lt values. colorGroups is read only by the two GDW branches. Non-empty
        /// supplementary text then grows the image downward.
        /// </summary>
        public static SKBitmap CreateLegendUsingSkiaSharp(LegendType lt,RasterFileSet grd,List<SKColor> colorGroups, SKColor textColor)
        {
            #region

            try
            {
                // Computed once and shared by every branch. For example Zlo 12 and Zhi 18 give
                // range 6, so 0 decimals, and a value of 14.5 then prints as 14 under banker's
                // rounding.
                int roundingDigits = calculateRoundingDigits(grd.Zlo, grd.Zhi);
                 Assembly assembly = Assembly.GetExecutingAssembly();
                    var orginalJT = typeof(KMLFile).Assembly.GetManifestResourceNames();
                    // Both custom fonts come from embedded resources; if a name does not match a
                    // resource the typeface is null, and every paint assigned from it receives a
                    // null Typeface.
                    SKTypeface hemitextTypeface = GetSKTypeface("RenraTec.Resources.Font.hemi head bd it.ttf");
                    SKTypeface myriadproTypeFace = GetSKTypeface("RenraTec.Resources.Font.MyriadPro-Semibold.otf");


                    // Baseline for values and labels, below the colour bar that the bar-drawing
                    // branches paint between y 35 and 66. All x and y positions below are fixed
                    // pixels matched to the template PNGs as they are.
                    int GraphicStartHigh = 90;
                    // Baseline for the 1-to-10 zone numbers in the zone-style templates, 15 pixels
                    // above GraphicStartHigh.
                    int NumbersStartHigh = 75;

                    // Sizes used by the paints; each branch builds its own paints from these, and
                    // the size-25 paint named numbers is the one every branch uses for the title.
                    int FontSize_Medium = 25;
                    int FontSize_Small = 13;
                    int FontSize_Big = 21;
                    int FontSize_SmallSth = 12;
                    int FontSize_Legend = 13;
                    // Size for the supplementary text block appended at the end; each of its lines
                    // takes this plus 1 pixel of height.
                    int FontSize_LegendTitle = 22;

                    // Assigned in every branch, and otherwise the method throws, which satisfies
                    // definite assignment before the supplementary-text step reads it.
                    SKBitmap outputImage;
                    #region Draw Word below legend

                    // Zone template with ten slots: writes the digits 1 to 10 at NumbersStartHigh,
                    // evenly 37 pixels apart, and no data values or colour bar.
                    if (lt.legendName == Legends.SYBEBEX_MAP)
                    {
                        #region
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_Legend_SYBEBEX_ZoneWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            // Decoding gives a fresh mutable bitmap each call, so drawing on it
                            // never changes the embedded resource or other calls' results.
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            // Each paint is disposed when its using block closes, which happens
                            // only after the innermost canvas block has finished all drawing;
                            // moving a paint out of this nesting would need its own disposal.
                            using (var legend = new SKPaint())
                            {
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = hemitextTypeface;

                                using (var med = new SKPaint())
                                {
                                    med.IsAntialias = true;
                                    med.Color = textColor;
                                    med.TextAlign = SKTextAlign.Center;
                                    med.StrokeCap = SKStrokeCap.Round;
                                    med.TextSize = FontSize_Big;
                                    med.Typeface = hemitextTypeface;

                                    using (var small = new SKPaint())
                                    {
                                        small.IsAntialias = true;
                                        small.Color = textColor;
                                        small.TextAlign = SKTextAlign.Center;
                                        small.StrokeCap = SKStrokeCap.Round;
                                        small.TextSize = FontSize_SmallSth;
                                        small.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            // Disposing the canvas at the end of this block leaves
                                            // the drawn text in outputImage, which stays alive for
                                            // the steps after the branch.
                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                // The title is centred at x 315, about midway
                                                // between the bar ends at 128 and 503, with its
                                                // baseline at 120 below the labels.
                                                canvas.DrawText(lt.titleOfLegend,
                                                             315, 120, numbers);

                                                // Runs for i = 1 to 10 inclusive, one label per zone
                                                // slot.
                                                for (int i = 1; i < 11; i++)
                                                {
                                                    // x = 141 + (i - 1) * 37 + 16 gives 157 for zone 1
                                                    // and 490 for zone 10, the same positions the
                                                    // SWATCAM branch writes one by one.
                                                    canvas.DrawText(i.ToString(),
                                                       141 + (i - 1) * 37 + 16, NumbersStartHigh, legend);
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }

                    else if ((lt.legendName == Legends.SWATCAM10Zones))
                    {
                        #region
                        // Same ten slots as the SYBEBEX branch, but labelled with the fixed
                        // non-uniform series 1, 3, 5, 10, 15, 20, 30, 50, 70, 100 instead of zone
                        // numbers.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_Legend_SWATCAM_ZoneWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = hemitextTypeface;

                                using (var med = new SKPaint())
                                {
                                    med.IsAntialias = true;
                                    med.Color = textColor;
                                    med.TextAlign = SKTextAlign.Center;
                                    med.StrokeCap = SKStrokeCap.Round;
                                    med.TextSize = FontSize_Big;
                                    med.Typeface = hemitextTypeface;

                                    using (var small = new SKPaint())
                                    {
                                        small.IsAntialias = true;
                                        small.Color = textColor;
                                        small.TextAlign = SKTextAlign.Center;
                                        small.StrokeCap = SKStrokeCap.Round;
                                        small.TextSize = FontSize_SmallSth;
                                        small.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                // Drawn without a null check on the title, like the
                                                // SYBEBEX branch.
                                                canvas.DrawText(lt.titleOfLegend,
                                                                315, 120, numbers);

                                                // x positions step by 37 from 157 to 490, i.e. 157 +
                                                // 37 * k for slot k = 0 to 9, and all labels share
                                                // the NumbersStartHigh baseline.
                                                canvas.DrawText("1",
                                                157, NumbersStartHigh, legend);
                                                canvas.DrawText("3",
                                                194, NumbersStartHigh, legend);
                                                canvas.DrawText("5",
                                                231, NumbersStartHigh, legend);
                                                canvas.DrawText("10",
                                                268, NumbersStartHigh, legend);
                                                canvas.DrawText("15",
                                                305, NumbersStartHigh, legend);
                                                canvas.DrawText("20",
                                                342, NumbersStartHigh, legend);
                                                canvas.DrawText("30",
                                                379, NumbersStartHigh, legend);
                                                canvas.DrawText("50",
                                                416, NumbersStartHigh, legend);
                                                canvas.DrawText("70",
                                                453, NumbersStartHigh, legend);

                                                // Centred alignment spreads the three-digit label
                                                // about equally around x 490, so it extends further
                                                // left and right than the single-digit ones.
                                                canvas.DrawText("100",
                                                490, NumbersStartHigh, legend);
                                            }

                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }

                    else if (lt.legendName == Legends.Electrical_Conductivity || lt.legendName == Legends.ThreeMarkingsWhiteBorder)
                    {
                        #region
                        // Shared by two legend names: three optional text labels at the bar's left
                        // end, centre and right end, plus an optional colour bar taken from
                        // lt.ColorMapTable. Each label is skipped when its string is null.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateRainbow-3MarkingsWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            // Decoded once per call, so the colour bar and labels drawn below
                            // never accumulate across calls.
                            outputImage = SKBitmap.Decode(stream);

                            #region Add the legend text onto the graphic

                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var med = new SKPaint())
                                {
                                    med.IsAntialias = true;
                                    med.Color = textColor;
                                    med.TextAlign = SKTextAlign.Center;
                                    med.StrokeCap = SKStrokeCap.Round;
                                    med.TextSize = FontSize_Big;
                                    med.Typeface = hemitextTypeface;

                                    using (var small = new SKPaint())
                                    {
                                        small.IsAntialias = true;
                                        small.Color = textColor;
                                        small.TextAlign = SKTextAlign.Center;
                                        small.StrokeCap = SKStrokeCap.Round;
                                        small.TextSize = FontSize_SmallSth;
                                        small.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {

                                                // Every text element in this branch is guarded by
                                                // its own null check, so any mix of missing strings
                                                // still produces an image.
                                                if (lt.titleOfLegend != null)
                                                {
                                                    canvas.DrawText(lt.titleOfLegend,
                                                             315, 120, numbers);
                                                }
                                                if (lt.lowString != null)
                                                {
                                                    // Low label centred on x 128, the left end of the
                                                    // bar; mid at 315 and upper at 503 give three
                                                    // anchors about 187 pixels apart.
                                                    canvas.DrawText(lt.lowString,
                                                         128, GraphicStartHigh, med);
                                                }
                                                if (lt.midString != null)
                                                {
                                                    canvas.DrawText(lt.midString,
                                                     315, GraphicStartHigh, med);
                                                }
                                                if (lt.upperString != null)
                                                {
                                                    canvas.DrawText(lt.upperString,
                                                      503, GraphicStartHigh, med);
                                                }

                                                // Colour bar: one vertical line per pixel column
                                                // from x 129 to 502 inclusive, 374 columns, each
                                                // coloured by mapping its position across the table.
                                                if (lt.ColorMapTable != null)
                                                {
                                                    // Need to draw the colors on the return line
                                                    // by finding start and end of the lines that appear between 128,GraphicStartHigh and 503,GraphicStartHigh
                                                    int originalLineTop = 35;
                                                    // Fixed to the template's bar area; every column's
                                                    // line runs from y 66 up to y 35.
                                                    int originalLineLowerY = 66;
                                                    int originalLineStartX = 129;
                                                    int originalLineEndX = 502;
                                                    // Inclusive upper bound, so column 502 is drawn and
                                                    // receives the table's last colour.
                                                    for (int i = originalLineStartX; i <= originalLineEndX; i++)
                                                    {
                                                        // Index = floor((x - 129) / 373 * (count - 1)). With
                                                        // 10 colours, x 129 to 170 map to 0 and x 171 to 1,
                                                        // while index 9 is reached only at x 502, where the
                                                        // ratio is exactly 1. With a single colour every
                                                        // column uses index 0.
                                                        int originalLineIndex = Convert.ToInt32(Math.Floor(((double)i - (double)originalLineStartX) / ((double)originalLineEndX - (double)originalLineStartX) * (lt.ColorMapTable.Colors.Count - 1)));
                                                        SKPoint p1 = new SKPoint();
                                                        SKPoint p2 = new SKPoint();
                                                        // Both points share the column's x, so each stroke
                                                        // is vertical.
                                                        p1.X = i;
                                                        p1.Y = originalLineLowerY;
                                                        p2.X = i;
                                                        p2.Y = originalLineTop;

                                                        // The paint for each column comes from
                                                        // ColorMapTable; for a table with at least one
                                                        // colour the index always stays within 0 to count -
                                                        // 1.
                                                        SKPaint paintLine = lt.ColorMapTable.GetSKPaintAtPosition(originalLineIndex);
                                                        // A default stroke width of zero draws a one-pixel
                                                        // hairline, so adjacent columns sit side by side as
                                                        // a continuous band.
                                                        canvas.DrawLine(p1, p2, paintLine);
                                                    }
                                                }
                                            }
                                        }
                                    }

                                }

                            }
                            #endregion
                        }


                        #endregion
                    }

                    else if (lt.legendName == Legends.FlowAccumulation || lt.legendName == Legends.Slope || lt.legendName == Legends.Aspect ||
                         lt.legendName == Legends.FiveMarkingsBlackAndWhite)
                    {
                        #region new templates
                        // Greyscale five-tick template shared by four names: draws the title when
                        // non-null and five rounded numbers at the bar's quarter points, with no
                        // colour bar.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateBlackAndWhite-5Markings.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Legend;
                                    small.Typeface = hemitextTypeface;

                                    using (var sm = new SKPaint())
                                    {
                                        sm.IsAntialias = true;
                                        sm.Color = textColor;
                                        sm.TextAlign = SKTextAlign.Center;
                                        sm.StrokeCap = SKStrokeCap.Round;
                                        sm.TextSize = FontSize_SmallSth;
                                        sm.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            // All five values are drawn unconditionally, so each
                                            // of them must be set on lt for this branch.
                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                if (lt.titleOfLegend != null)
                                                {
                                                    canvas.DrawText(lt.titleOfLegend,
                                                            315, 120, numbers);
                                                }

                                                // Values use banker's rounding to roundingDigits
                                                // places: with 1 digit, 2.25 becomes 2.2 and 2.75
                                                // becomes 2.8. ToString follows the current culture,
                                                // so the decimal separator may be a comma.
                                                canvas.DrawText(Math.Round(lt.minValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                     128, GraphicStartHigh, small);
                                                // 128 + (61 + 33) * 1 = 222, about the midpoint of
                                                // 128 and 315; 409 likewise sits about midway
                                                // between 315 and 503, so the five labels split the
                                                // 375-pixel bar into quarters.
                                                canvas.DrawText(Math.Round(lt.minMidValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + (61 + 33) * 1, GraphicStartHigh, small);
                                                // The middle value sits at 315, the same x as the
                                                // title, so both are centred on one vertical line.
                                                canvas.DrawText(Math.Round(lt.midValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          315, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midUpperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          409, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.upperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         503, GraphicStartHigh, small);
                                            }
                                        }
                                    }
                                }

                            }
                            #endregion
                        } //end of using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        #endregion
                    }
                    else if (lt.legendName == Legends.Elevation || lt.legendName == Legends.Hills || lt.legendName == Legends.Depressions || lt.legendName == Legends.TopographicalFeatures
                                 || lt.legendName == Legends.FiveMarkingsRainbow)
                    {
                        #region new templates
                        // Rainbow five-tick template used by five names: draws the title, the five
                        // rounded values at 128, 222, 315, 409 and 503, then overlays the colour
                        // bar from lt.ColorMapTable when one is present.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateRainbow-5Markings.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Legend;
                                    small.Typeface = hemitextTypeface;

                                    using (var sm = new SKPaint())
                                    {
                                        sm.IsAntialias = true;
                                        sm.Color = textColor;
                                        sm.TextAlign = SKTextAlign.Center;
                                        sm.StrokeCap = SKStrokeCap.Round;
                                        sm.TextSize = FontSize_SmallSth;
                                        sm.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                canvas.DrawText(lt.titleOfLegend,
                                                            315, 120, numbers);

                                                // Rounded the same way as the greyscale branch, with
                                                // the shared roundingDigits, so both templates show
                                                // identical numbers for identical input.
                                                canvas.DrawText(Math.Round(lt.minValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                     128, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.minMidValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + (61 + 33) * 1, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          315, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midUpperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          409, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.upperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         503, GraphicStartHigh, small);
                                                // The bar is drawn after the numbers but they do not
                                                // overlap: the numbers sit on baseline 90 while the
                                                // bar spans y 35 to 66.
                                                if (lt.ColorMapTable != null)
                                                {
                                                    // Need to draw the colors on the return line
                                                    // by finding start and end of the lines that appear between 128,GraphicStartHigh and 503,GraphicStartHigh
                                                    int originalLineTop = 35;
                                                    int originalLineLowerY = 66;
                                                    int originalLineStartX = 129;
                                                    int originalLineEndX = 502;
                                                    for (int i = originalLineStartX; i <= originalLineEndX; i++)
                                                    {
                                                        // Same column-to-index mapping as the three-marking
                                                        // bar; with 5 colours, x 129 to 222 use index 0, x
                                                        // 223 starts index 1, and index 4 appears only at x
                                                        // 502.
                                                        int originalLineIndex = Convert.ToInt32(Math.Floor(((double)i - (double)originalLineStartX) / ((double)originalLineEndX - (double)originalLineStartX) * (lt.ColorMapTable.Colors.Count - 1)));
                                                        SKPoint p1 = new SKPoint();
                                                        SKPoint p2 = new SKPoint();
                                                        p1.X = i;
                                                        p1.Y = originalLineLowerY;
                                                        p2.X = i;
                                                        p2.Y = originalLineTop;

                                                        // A new paint is fetched for every column, 374 calls
                                                        // per bar, so the table is consulted once per
                                                        // column, not once per colour.
                                                        SKPaint paintLine = lt.ColorMapTable.GetSKPaintAtPosition(originalLineIndex);
                                                        canvas.DrawLine(p1, p2, paintLine);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            #endregion
                        } //end of using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        #endregion
                    }
                    else if (lt.legendName == Legends.ElevenMarkingsRainbow)
                    {
                        #region new templates
                        // Eleven-tick rainbow template: minValue, value10 to value40, midValue,
                        // value60 to value90 and upperValue along one baseline, followed by the
                        // optional ColorMapTable bar.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateRainbow-11Markings-Perfect.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Legend;
                                    small.Typeface = hemitextTypeface;

                                    using (var sm = new SKPaint())
                                    {
                                        sm.IsAntialias = true;
                                        sm.Color = textColor;
                                        sm.TextAlign = SKTextAlign.Center;
                                        sm.StrokeCap = SKStrokeCap.Round;
                                        sm.TextSize = FontSize_SmallSth;
                                        sm.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                canvas.DrawText(lt.titleOfLegend,
                                                            315, 120, numbers);

                                                canvas.DrawText(Math.Round(lt.minValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                     128, GraphicStartHigh, small);
                                                // Offsets are 375 * k / 10 rounded to whole pixels:
                                                // k = 1 gives 37.5, written as 38; k = 3 gives
                                                // 112.5, written as 113; k = 5 gives 187.5, written
                                                // as 188, so the middle label lands at 316 rather
                                                // than the 315 used elsewhere.
                                                canvas.DrawText(Math.Round(lt.value10, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                     128 + 38, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.value20, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + 75, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.value30, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + 113, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.value40, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + 150, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + 188, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.value60, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          128 + 225, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.value70, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          128 + 263, GraphicStartHigh, small);

                                                canvas.DrawText(Math.Round(lt.value80, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + 300, GraphicStartHigh, small);

                                                canvas.DrawText(Math.Round(lt.value90, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + 338, GraphicStartHigh, small);

                                                // The last label returns to the fixed right anchor
                                                // 503, which equals 128 + 375.
                                                canvas.DrawText(Math.Round(lt.upperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         503, GraphicStartHigh, small);


                                                // Same bar geometry as the five-tick branches, so
                                                // only the colours, not the positions, differ
                                                // between templates.
                                                if (lt.ColorMapTable != null)
                                                {
                                                    // Need to draw the colors on the return line
                                                    // by finding start and end of the lines that appear between 128,GraphicStartHigh and 503,GraphicStartHigh
                                                    int originalLineTop = 35;
                                                    int originalLineLowerY = 66;
                                                    int originalLineStartX = 129;
                                                    int originalLineEndX = 502;
                                                    for (int i = originalLineStartX; i <= originalLineEndX; i++)
                                                    {
                                                        // With 11 colours the step between indices is 373 /
                                                        // 10 = 37.3 columns, close to the 37.5-pixel spacing
                                                        // of the labels above.
                                                        int originalLineIndex = Convert.ToInt32(Math.Floor(((double)i - (double)originalLineStartX) / ((double)originalLineEndX - (double)originalLineStartX) * (lt.ColorMapTable.Colors.Count - 1)));
                                                        SKPoint p1 = new SKPoint();
                                                        SKPoint p2 = new SKPoint();
                                                        p1.X = i;
                                                        p1.Y = originalLineLowerY;
                                                        p2.X = i;
                                                        p2.Y = originalLineTop;

                                                        SKPaint paintLine = lt.ColorMapTable.GetSKPaintAtPosition(originalLineIndex);
                                                        canvas.DrawLine(p1, p2, paintLine);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }

                            }
                            #endregion
                        } //end of using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        #endregion
                    }
                    else if (lt.legendName == Legends.Watershed)
                    {
                        #region new templates
                        // Watershed template: title when non-null and three rounded values at 128,
                        // 315 and 503, drawn with the size-21 paint named small; no colour bar.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateRainbow-3MarkingsWatershedWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Big;
                                    small.Typeface = hemitextTypeface;

                                    using (var sm = new SKPaint())
                                    {
                                        sm.IsAntialias = true;
                                        sm.Color = textColor;
                                        sm.TextAlign = SKTextAlign.Center;
                                        sm.StrokeCap = SKStrokeCap.Round;
                                        sm.TextSize = FontSize_SmallSth;
                                        sm.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                if (lt.titleOfLegend != null)
                                                {
                                                    canvas.DrawText(lt.titleOfLegend,
                                                            315, 120, numbers);
                                                }
                                                // All three values share baseline 90, so they line
                                                // up with the five-tick branches' numbers.
                                                canvas.DrawText(Math.Round(lt.minValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                     128, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          315, GraphicStartHigh, small);

                                                canvas.DrawText(Math.Round(lt.upperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         503, GraphicStartHigh, small);
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        } //end of using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        #endregion
                    }

                    else if (lt.legendName == Legends.LandMapR)
                    {
                        #region
                        // Uses the same three-marking template as the Electrical_Conductivity
                        // branch but without a colour bar; the low and upper labels are aligned
                        // inward rather than centred.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateRainbow-3MarkingsWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var med = new SKPaint())
                                {
                                    med.IsAntialias = true;
                                    med.Color = textColor;
                                    med.TextAlign = SKTextAlign.Center;
                                    med.StrokeCap = SKStrokeCap.Round;
                                    med.TextSize = FontSize_Big;
                                    med.Typeface = hemitextTypeface;

                                    using (var smallLeft = new SKPaint())
                                    {
                                        smallLeft.IsAntialias = true;
                                        smallLeft.Color = textColor;
                                        // Left alignment makes x the text's left edge, so text
                                        // placed at 128 extends rightward from the bar's start.
                                        smallLeft.TextAlign = SKTextAlign.Left;
                                        smallLeft.StrokeCap = SKStrokeCap.Round;
                                        smallLeft.TextSize = FontSize_Big;
                                        smallLeft.Typeface = hemitextTypeface;

                                        using (var smallRight = new SKPaint())
                                        {
                                            smallRight.IsAntialias = true;
                                            smallRight.Color = textColor;
                                            smallRight.TextAlign = SKTextAlign.Right;
                                            // Right alignment makes x the text's right edge, so
                                            // text placed at 503 ends at the bar's end.
                                            smallRight.StrokeCap = SKStrokeCap.Round;
                                            smallRight.TextSize = FontSize_Big;
                                            smallRight.Typeface = hemitextTypeface;

                                            using (var sm = new SKPaint())
                                            {
                                                sm.IsAntialias = true;
                                                sm.Color = textColor;
                                                sm.TextAlign = SKTextAlign.Center;
                                                sm.StrokeCap = SKStrokeCap.Round;
                                                sm.TextSize = FontSize_SmallSth;
                                                sm.Typeface = hemitextTypeface;

                                                using (var numbers = new SKPaint())
                                                {
                                                    numbers.IsAntialias = true;
                                                    numbers.Color = textColor;
                                                    numbers.TextAlign = SKTextAlign.Center;
                                                    numbers.StrokeCap = SKStrokeCap.Round;
                                                    numbers.TextSize = FontSize_Medium;
                                                    numbers.Typeface = hemitextTypeface;

                                                    using (SKCanvas canvas = new SKCanvas(outputImage))
                                                    {
                                                        if (lt.titleOfLegend != null)
                                                        {
                                                            canvas.DrawText(lt.titleOfLegend,
                                                                     315, 120, numbers);
                                                        }
                                                        if (lt.lowString != null)
                                                        {
                                                            // Each of the three strings is optional; a null
                                                            // string simply leaves its position empty.
                                                            canvas.DrawText(lt.lowString,
                                                                 128, GraphicStartHigh, smallLeft);
                                                        }
                                                        if (lt.midString != null)
                                                        {
                                                            canvas.DrawText(lt.midString,
                                                                 315, GraphicStartHigh, med);
                                                        }
                                                        if (lt.upperString != null)
                                                        {
                                                            canvas.DrawText(lt.upperString,
                                                                 503, GraphicStartHigh, smallRight);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }

                    else if (lt.legendName == Legends.BayMap3Markings)
                    {
                        // Zone template with the zone numbers 1 to 10 as in the SYBEBEX branch,
                        // plus two fixed captions near the top, one starting at x 128 and one
                        // ending at x 503.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_Legend_NDVI_ZoneWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic

                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = hemitextTypeface;

                                using (var med = new SKPaint())
                                {
                                    med.IsAntialias = true;
                                    med.Color = textColor;
                                    med.TextAlign = SKTextAlign.Center;
                                    med.StrokeCap = SKStrokeCap.Round;
                                    med.TextSize = FontSize_Big;
                                    // This paint uses the installed Arial family by name, unlike
                                    // its neighbours, which use the embedded typeface.
                                    med.Typeface = SKTypeface.FromFamilyName("Arial");

                                    using (var small = new SKPaint())
                                    {
                                        small.IsAntialias = true;
                                        small.Color = textColor;
                                        small.TextAlign = SKTextAlign.Left;
                                        small.StrokeCap = SKStrokeCap.Round;
                                        small.TextSize = FontSize_Big;
                                        small.Typeface = hemitextTypeface;

                                        using (var smallr = new SKPaint())
                                        {
                                            smallr.IsAntialias = true;
                                            smallr.Color = textColor;
                                            smallr.TextAlign = SKTextAlign.Right;
                                            smallr.StrokeCap = SKStrokeCap.Round;
                                            smallr.TextSize = FontSize_Big;
                                            smallr.Typeface = hemitextTypeface;

                                            using (var sm = new SKPaint())
                                            {
                                                sm.IsAntialias = true;
                                                sm.Color = textColor;
                                                sm.TextAlign = SKTextAlign.Center;
                                                sm.StrokeCap = SKStrokeCap.Round;
                                                sm.TextSize = FontSize_SmallSth;
                                                sm.Typeface = hemitextTypeface;

                                                using (var numbers = new SKPaint())
                                                {
                                                    numbers.IsAntialias = true;
                                                    numbers.Color = textColor;
                                                    numbers.TextAlign = SKTextAlign.Center;
                                                    numbers.StrokeCap = SKStrokeCap.Round;
                                                    numbers.TextSize = FontSize_Medium;
                                                    numbers.Typeface = hemitextTypeface;

                                                    using (SKCanvas canvas = new SKCanvas(outputImage))
                                                    {
                                                        if (lt.titleOfLegend != null)
                                                        {
                                                            canvas.DrawText(lt.titleOfLegend,
                                                                     315, 120, numbers);
                                                        }

                                                        // Same formula and positions as the SYBEBEX branch,
                                                        // 157 to 490 in steps of 37.
                                                        for (int i = 1; i < 11; i++)
                                                        {
                                                            canvas.DrawText(i.ToString(),
                                                               141 + (i - 1) * 37 + 16, NumbersStartHigh, legend);
                                                        }
                                                        // Baseline 20 is far above the 75 and 90 baselines
                                                        // used for numbers, so the captions sit near the top
                                                        // of the image.
                                                        short SignTextH = 20;
                                                        // Left-aligned paint: the caption starts at x 128
                                                        // and runs right.
                                                        canvas.DrawText("High Biomass",
                                                          128, SignTextH, small);
                                                        // Right-aligned paint: the caption ends at x 503 and
                                                        // runs left from there.
                                                        canvas.DrawText("Low Biomass",
                                                         503, SignTextH, smallr);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                    }

                    else if (lt.legendName == Legends.BayMap3MarkingsContinuous)
                    {
                        #region
                        // Three rounded values at 128, 315 and 503 on the BayMap three-marking
                        // template; the LowMedHigh branch uses the same template but writes
                        // strings instead.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateBayMap-3MarkingsWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Big;
                                    small.Typeface = hemitextTypeface;

                                    using (var smallr = new SKPaint())
                                    {
                                        smallr.IsAntialias = true;
                                        smallr.Color = textColor;
                                        smallr.TextAlign = SKTextAlign.Left;
                                        smallr.StrokeCap = SKStrokeCap.Round;
                                        smallr.TextSize = FontSize_Big;
                                        smallr.Typeface = SKTypeface.FromFamilyName("Arial");

                                        using (var smallrr = new SKPaint())
                                        {
                                            smallrr.IsAntialias = true;
                                            smallrr.Color = textColor;
                                            smallrr.TextAlign = SKTextAlign.Right;
                                            smallrr.StrokeCap = SKStrokeCap.Round;
                                            smallrr.TextSize = FontSize_Big;
                                            smallrr.Typeface = SKTypeface.FromFamilyName("Arial");

                                            using (var sm = new SKPaint())
                                            {
                                                sm.IsAntialias = true;
                                                sm.Color = textColor;
                                                sm.TextAlign = SKTextAlign.Center;
                                                sm.StrokeCap = SKStrokeCap.Round;
                                                sm.TextSize = FontSize_SmallSth;
                                                sm.Typeface = hemitextTypeface;

                                                using (var numbers = new SKPaint())
                                                {
                                                    numbers.IsAntialias = true;
                                                    numbers.Color = textColor;
                                                    numbers.TextAlign = SKTextAlign.Center;
                                                    numbers.StrokeCap = SKStrokeCap.Round;
                                                    numbers.TextSize = FontSize_Medium;
                                                    numbers.Typeface = hemitextTypeface;

                                                    using (SKCanvas canvas = new SKCanvas(outputImage))
                                                    {

                                                        // Title guarded by a null check; the three values
                                                        // below are always drawn.
                                                        if (lt.titleOfLegend != null)
                                                        {
                                                            canvas.DrawText(lt.titleOfLegend,
                                                                     315, 120, numbers);
                                                        }
                                                        // Drawn with the centred size-21 paint named small,
                                                        // so each value is centred on its anchor.
                                                        canvas.DrawText(Math.Round(lt.minValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                            128, GraphicStartHigh, small);
                                                        canvas.DrawText(Math.Round(lt.midValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                                 315, GraphicStartHigh, small);
                                                        canvas.DrawText(Math.Round(lt.upperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                             503, GraphicStartHigh, small);
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }

                    else if (lt.legendName == Legends.BayMap3MarkingsLowMedHigh)
                    {
                        #region
                        // Same template as the continuous BayMap branch but writes lt.lowString,
                        // midString and upperString in the size-21 paint at the three anchors
                        // instead of numbers.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateBayMap-3MarkingsWhiteBorder.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Big;
                                    small.Typeface = hemitextTypeface;

                                    using (var med = new SKPaint())
                                    {
                                        med.IsAntialias = true;
                                        med.Color = textColor;
                                        med.TextAlign = SKTextAlign.Center;
                                        med.StrokeCap = SKStrokeCap.Round;
                                        med.TextSize = FontSize_SmallSth;
                                        med.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                if (lt.titleOfLegend != null)
                                                {
                                                    canvas.DrawText(lt.titleOfLegend,
                                                     315, 120, numbers);
                                                }
                                                // The strings are drawn as given, with no rounding
                                                // or formatting, so they appear exactly as set on
                                                // lt.
                                                canvas.DrawText(lt.lowString,
                                                128, GraphicStartHigh, small);
                                                canvas.DrawText(lt.midString,
                                                 315, GraphicStartHigh, small);

                                                canvas.DrawText(lt.upperString,
                                                 503, GraphicStartHigh, small);


                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }

                    else if (lt.legendName == Legends.OMWhiteToBlack5MarkingsWhiteBorderLowMedHigh)
                    {
                        #region
                        // White-to-black five-marking template labelled with three strings only,
                        // at 128, 315 and 503; nothing is drawn at 222 or 409.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateWhiteToBlack-5Markings.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Big;
                                    small.Typeface = hemitextTypeface;

                                    using (var med = new SKPaint())
                                    {
                                        med.IsAntialias = true;
                                        med.Color = textColor;
                                        med.TextAlign = SKTextAlign.Center;
                                        med.StrokeCap = SKStrokeCap.Round;
                                        med.TextSize = FontSize_SmallSth;
                                        med.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                if (lt.titleOfLegend != null)
                                                {
                                                    canvas.DrawText(lt.titleOfLegend,
                                                     315, 120, numbers);
                                                }

                                                // Same three anchors and paint as the LowMedHigh
                                                // BayMap branch, so the two differ only in their
                                                // template image.
                                                canvas.DrawText(lt.lowString,
                                                128, GraphicStartHigh, small);
                                                canvas.DrawText(lt.midString,
                                                 315, GraphicStartHigh, small);

                                                canvas.DrawText(lt.upperString,
                                                 503, GraphicStartHigh, small);
                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        }
                        #endregion
                    }

                    else if (lt.legendName == Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWFiveAnnotations)
                    {
                        #region
                        // Rainbow five-tick template whose colour bar comes from the colorGroups
                        // argument rather than lt.ColorMapTable, followed by the same five rounded
                        // values as the other five-tick branches.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateRainbow-5Markings.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");

                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Big;
                                    small.Typeface = hemitextTypeface;

                                    using (var sm = new SKPaint())
                                    {
                                        sm.IsAntialias = true;
                                        sm.Color = textColor;
                                        sm.TextAlign = SKTextAlign.Center;
                                        sm.StrokeCap = SKStrokeCap.Round;
                                        sm.TextSize = FontSize_SmallSth;
                                        sm.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {
                                                // Here the title is drawn before the bar, but they
                                                // do not overlap: the title baseline is at 120,
                                                // below the bar's lowest y of 66.
                                                if (lt.titleOfLegend != null)
                                                {
                                                    canvas.DrawText(lt.titleOfLegend,
                                                     315, 120, numbers);
                                                }
                                                #region Draw top line rainbow colors
                                                // Need to draw the colors on the return line
                                                // by finding start and end of the lines that appear between 128,GraphicStartHigh and 503,GraphicStartHigh
                                                int originalLineTop = 35;
                                                // Same fixed bar area as the ColorMapTable branches:
                                                // columns 129 to 502, from y 66 up to y 35.
                                                int originalLineLowerY = 66;
                                                int originalLineStartX = 129;
                                                int originalLineEndX = 502;
                                                for (int i = originalLineStartX; i <= originalLineEndX; i++)
                                                {
                                                    // Same mapping as the ColorMapTable bars, but
                                                    // colorGroups must hold at least one colour: when it
                                                    // is empty, count - 1 is -1 and ElementAt throws
                                                    // ArgumentOutOfRangeException on the first column.
                                                    // With 5 colours, x 129 to 222 use index 0 and x 223
                                                    // starts index 1.
                                                    int originalLineIndex = Convert.ToInt32(Math.Floor(((double)i - (double)originalLineStartX) / ((double)originalLineEndX - (double)originalLineStartX) * (colorGroups.Count - 1)));
                                                    SKPoint p1 = new SKPoint();
                                                    SKPoint p2 = new SKPoint();
                                                    p1.X = i;
                                                    p1.Y = originalLineLowerY;
                                                    p2.X = i;
                                                    p2.Y = originalLineTop;

                                                    // A new paint per column, 374 in total, each given
                                                    // only a colour; every other setting stays at
                                                    // SKPaint defaults, including no anti-aliasing.
                                                    SKPaint paintLine = new SKPaint();
                                                    // Builds an SKColor from the element's own Red,
                                                    // Green, Blue and Alpha bytes, so the line has the
                                                    // same colour, alpha included, as the list entry.
                                                    SKColor skcLine = new SKColor(Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Red),
                                                        Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Green),
                                                        Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Blue),
                                                        Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Alpha));
                                                    paintLine.Color = skcLine;

                                                    // Each column is painted in a separate DrawLine
                                                    // call, so the bar is as many strokes as there are
                                                    // columns.
                                                    canvas.DrawLine(p1, p2, paintLine);
                                                }
                                                #endregion
                                                // Values are drawn after the bar, on baseline 90
                                                // below it, with the centred size-21 paint.
                                                canvas.DrawText(Math.Round(lt.minValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                     128, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.minMidValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         128 + (61 + 33) * 1, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          315, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midUpperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          409, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.upperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         503, GraphicStartHigh, small);

                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        } //end of using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        #endregion
                    }

                    else if (lt.legendName == Legends.FiveMarkingsRainbowManuallyPaintColorSchemeFromGDWThreeAnnotations)
                    {
                        #region
                        // Same as the five-annotation GDW branch, colour bar from colorGroups
                        // included, but labels only the minimum, middle and upper values at 128,
                        // 315 and 503.
                        var resourceName = "RenraTec.Resources.KMZ.Legends.SM_BaseTemplateRainbow-5Markings.png";
                        using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        {
                            outputImage = SKBitmap.Decode(stream);
                            #region Add the legend text onto the graphic
                            using (var legend = new SKPaint())
                            {
                                legend.IsAntialias = true;
                                legend.Color = textColor;
                                legend.TextAlign = SKTextAlign.Center;
                                legend.StrokeCap = SKStrokeCap.Round;
                                legend.TextSize = FontSize_Small;
                                legend.Typeface = SKTypeface.FromFamilyName("Arial");


                                using (var small = new SKPaint())
                                {
                                    small.IsAntialias = true;
                                    small.Color = textColor;
                                    small.TextAlign = SKTextAlign.Center;
                                    small.StrokeCap = SKStrokeCap.Round;
                                    small.TextSize = FontSize_Big;
                                    small.Typeface = hemitextTypeface;

                                    using (var sm = new SKPaint())
                                    {
                                        sm.IsAntialias = true;
                                        sm.Color = textColor;
                                        sm.TextAlign = SKTextAlign.Center;
                                        sm.StrokeCap = SKStrokeCap.Round;
                                        sm.TextSize = FontSize_SmallSth;
                                        sm.Typeface = hemitextTypeface;

                                        using (var numbers = new SKPaint())
                                        {
                                            numbers.IsAntialias = true;
                                            numbers.Color = textColor;
                                            numbers.TextAlign = SKTextAlign.Center;
                                            numbers.StrokeCap = SKStrokeCap.Round;
                                            numbers.TextSize = FontSize_Medium;
                                            numbers.Typeface = hemitextTypeface;

                                            using (SKCanvas canvas = new SKCanvas(outputImage))
                                            {

                                                if (lt.titleOfLegend != null)
                                                {
                                                    canvas.DrawText(lt.titleOfLegend,
                                                     315, 120, numbers);
                                                }
                                                #region Draw top line rainbow colors
                                                // Need to draw the colors on the return line
                                                // by finding start and end of the lines that appear between 128,GraphicStartHigh and 503,GraphicStartHigh
                                                int originalLineTop = 35;
                                                int originalLineLowerY = 66;
                                                int originalLineStartX = 129;
                                                int originalLineEndX = 502;
                                                for (int i = originalLineStartX; i <= originalLineEndX; i++)
                                                {
                                                    // With exactly 2 colours the ratio times 1 stays
                                                    // below 1 until x 502, so the second colour covers
                                                    // only the last column; with 3 colours the switch to
                                                    // index 1 comes at x 316.
                                                    int originalLineIndex = Convert.ToInt32(Math.Floor(((double)i - (double)originalLineStartX) / ((double)originalLineEndX - (double)originalLineStartX) * (colorGroups.Count - 1)));
                                                    SKPoint p1 = new SKPoint();
                                                    SKPoint p2 = new SKPoint();
                                                    p1.X = i;
                                                    p1.Y = originalLineLowerY;
                                                    p2.X = i;
                                                    p2.Y = originalLineTop;

                                                    SKPaint paintLine = new SKPaint();
                                                    SKColor skcLine = new SKColor(Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Red),
                                                        Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Green),
                                                        Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Blue),
                                                        Convert.ToByte(colorGroups.ElementAt(originalLineIndex).Alpha));
                                                    paintLine.Color = skcLine;

                                                    canvas.DrawLine(p1, p2, paintLine);
                                                }
                                                #endregion

                                                // Only three of the lt values are read here;
                                                // minMidValue and midUpperValue play no part in this
                                                // branch.
                                                canvas.DrawText(Math.Round(lt.minValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                     128, GraphicStartHigh, small);
                                                canvas.DrawText(Math.Round(lt.midValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                          315, GraphicStartHigh, small);

                                                canvas.DrawText(Math.Round(lt.upperValue, roundingDigits, MidpointRounding.ToEven).ToString(),
                                                         503, GraphicStartHigh, small);

                                            }
                                        }
                                    }
                                }
                            }
                            #endregion
                        } //end of using (Stream stream = assembly.GetManifestResourceStream(resourceName))
                        #endregion
                    }
                    else
                    {
                        // Every legend name not matched by a branch ends here with a general
                        // Exception that includes the name, before any supplementary text is
                        // considered.
                        throw new Exception("Undefined legend type. This legend needs to be classified. The legend name is " + lt.legendName.ToString() );
                    }

                    #endregion
                
                // The comparison is against the empty string only, so a null MapSupplementaryText
                // still enters this block and is passed to SplitLines.
                if (lt.MapSupplementaryText != "")
                    {
                    #region Place Legends the start and end section of the image
                    using (SKPaint sPaint = new SKPaint())
                    {

                        sPaint.IsAntialias = true;
                        // The block's colour is fixed dark orange and does not follow textColor.
                        sPaint.Color = SKColors.DarkOrange;
                        sPaint.TextAlign = SKTextAlign.Center;
                        sPaint.StrokeCap = SKStrokeCap.Round;
                        sPaint.TextSize = FontSize_LegendTitle;
                        // Resolved from installed fonts by family name rather than from the
                        // embedded typefaces used in the legend branches.
                        sPaint.Typeface = SKTypeface.FromFamilyName("Arial");

                        // SplitLines receives this paint and a width two pixels narrower than the
                        // image; each returned element's Value is the text drawn for that line.
                        var lines = SkiaSharp_Helper.SplitLines(lt.MapSupplementaryText, sPaint, outputImage.Width - 2);
                        // At most three lines are written; any further lines from SplitLines are
                        // dropped and add no height.
                        int linesCount = lines.Length < 3 ? lines.Length : 3; // Added this code to control the number of lines written onto the map legend
                        // Extra height = 15 + lines * (22 + 1): 1 line gives 38 pixels, 3 lines
                        // give 84, and zero lines still add 15.
                        int bitMapLen = Convert.ToInt16(15 + (Convert.ToSingle(linesCount) * (sPaint.TextSize + 1)));

                        // The new bitmap keeps the template's width and adds the computed height;
                        // passing false for isOpaque keeps an alpha channel, so transparency in
                        // the template carries over.
                        SKBitmap bitmap = new SKBitmap(outputImage.Width, outputImage.Height + bitMapLen, false);
                        using (SKCanvas canvas = new SKCanvas(bitmap))
                        {
                            // The finished legend is copied unscaled to the top-left corner, and
                            // the text goes into the strip below it.
                            canvas.DrawBitmap(outputImage, new SKPoint(0.0f, 0.0f), null);

                            // The first baseline is 15 below the old bottom: on a 130-pixel image
                            // with three lines the baselines fall at 145, 168 and 191 within a
                            // 214-pixel result.
                            float vPos = (Convert.ToSingle(outputImage.Height) + 15);
                            for (int k = 0; k < linesCount; k++)
                            {
                                var thisLine = lines[k];
                                // Each line is centred on half the image width because sPaint uses
                                // centred alignment.
                                float textX = Convert.ToSingle(outputImage.Width) / 2;
                                canvas.DrawText(thisLine.Value,
                                     new SKPoint(textX, vPos), sPaint);
                                // A line pitch of TextSize + 1, i.e. 23 pixels, matches the
                                // per-line height added to bitMapLen.
                                vPos += (sPaint.TextSize + 1);
                            }
                        }

                        // The enlarged bitmap replaces the template image as the result this
                        // method returns.
                        outputImage = bitmap;
                    }
                    #endregion

                }
                // The caller owns the returned SKBitmap: either the decoded template with the
                // drawing applied, or the enlarged copy with the text strip.
                return outputImage;
            }
            catch (Exception ex)
            {
                throw ex;
            }
            #endregion
        }

        #region CreateLegedGraphics
        /// <summary>
        /// Draws a fixed domain string on baseline 120, the same baseline the legend titles use,
        /// with x 59 acting as left edge, centre or right edge depending on domainFont's alignment.
        /// The caller supplies and keeps ownership of both the canvas and the paint.
        /// </summary>
        public static void OverlayDomainText(SKCanvas canvas, SKPaint domainFont)
        {
            canvas.DrawText("fieldzones.example", 59, 120, domainFont);
        }
        #endregion

        #endregion

        /// <summary>
        /// Creates a fresh LatitudeBand list, then for each pixel row builds a Band carrying the
        /// row index, the column count, the row's latitude and the West and East bounds. Row 0 gets
        /// North and the last row South, so the bounds and both counts must be set before calling.
        /// </summary>
        public void BuildRasterBands()
        {
            // Any list from an earlier call is discarded each time this runs.
            LatitudeBand = new List<Band>();
            // Runs YpixelsCount times; a zero or negative count skips the loop entirely.
            for (int i=0;i< YpixelsCount; i++)
            {
                Band KMLImageDataBand = new Band();
                // The band index equals the row index, which is also the row in the row-major
                // KMLImageData.
                KMLImageDataBand.BandIndex = i;
                // Each band spans one full row, so its pixel count equals the column count.
                KMLImageDataBand.PixelCount = XpixelsCount;
                // Same row-to-latitude rule as the pixels: with 3 rows between 50 and 51, bands 0,
                // 1 and 2 get latitudes 51, 50.5 and 50.
                KMLImageDataBand.Latitude = Get_Latitude(i);
                // Every band carries the full east–west extent, since each row covers all columns.
                KMLImageDataBand.West = West;
                KMLImageDataBand.East = East;
            }
        }
    }
}
