/*
 * Chooses a legend for a grid map and draws that legend as a bitmap. DetermineLegendType reads a
 * grid's distinct colour count, file name, units, mean and value range. It returns a new
 * GridLegend that holds a legend type, a title and either five evenly spaced numeric marks or
 * three text labels. CreateLegendUsingSkiaSharp then reads that legend's fields and decodes an
 * embedded PNG template picked by the type. It draws the title, the marks or labels, a watermark
 * and, for some types, a colour bar onto the template. The constructor starts every mark at NaN
 * and every label at null, so a legend has to be filled in by DetermineLegendType or the public
 * setters before it is drawn.
 */
namespace RenraTec.GIS.SurferGrid
{
    using SkiaSharp;
    using System;
    using System.IO;
    using System.Linq;
    using System.Reflection;

    /// <summary>
    /// Holds one legend's settings. The drawing method reads the private auto-properties directly,
    /// not the public properties that check them, so the checks in those getters never run while a
    /// legend is being rendered.
    /// </summary>
    [Serializable]
    public class GridLegend
    {
        /// <summary>
        /// Starts with no marks and no labels. legendName keeps the enum's default value and
        /// ColorMapTable stays null until a caller or DetermineLegendType assigns them.
        /// </summary>
        public GridLegend()
        {
            // While a mark is NaN, a numeric template prints it as the current culture's NaN
            // symbol, because Math.Round and ToString both pass NaN through.
            this.minValue = double.NaN;
            this.minMidValue = double.NaN;
            this.midValue = double.NaN;
            this.midUpperValue = double.NaN;
            this.upperValue = double.NaN;

            // Null labels and a null title make the matching public getters below throw until a
            // value is set.
            this.lowString = null;
            this.midString = null;
            this.upperString = null;
            this.titleOfLegend = null;
        }

        /// <summary>
        /// Selects the template and the drawing branch in CreateLegendUsingSkiaSharp. A value that
        /// no branch there lists makes that method throw.
        /// </summary>
        public GridLegendType legendName
        { get; set; }

        /// <summary>
        /// Optional palette for the colour bar. The three-marking and five-marking rainbow branches
        /// draw the bar only when this is non-null. The Desert branch ignores it and takes its
        /// colours from the grid.
        /// </summary>
        public ColorMapTable ColorMapTable
        { get; set; }

        /// <summary>
        /// DetermineLegendType sets this to true in every branch except the elevation one, which
        /// leaves it at false.
        /// </summary>
        public bool transparencyApplied { get; set; }

        /// <summary>
        /// Lowest mark. DetermineLegendType sets it to the grid's Zlo, and the numeric templates
        /// print it centred at x 128.
        /// </summary>
        private double minValue
        { get; set; }

        /// <summary>
        /// Quarter point between minValue and midValue. Only the five-marking templates print it,
        /// centred at x 222.
        /// </summary>
        private double minMidValue
        { get; set; }

        /// <summary>
        /// Middle mark, centred at x 315 on every numeric template, which is the same x as the
        /// title.
        /// </summary>
        private double midValue
        { get; set; }

        /// <summary>
        /// Quarter point between midValue and upperValue. Only the five-marking templates print it,
        /// centred at x 409.
        /// </summary>
        private double midUpperValue
        { get; set; }

        /// <summary>
        /// Highest mark. DetermineLegendType sets it to the grid's Zhi, and it prints centred at x
        /// 503.
        /// </summary>
        private double upperValue
        { get; set; }

        /// <summary>
        /// Left text label, drawn at x 128 by the text-label templates. DetermineLegendType fills
        /// it only for the fallback branch and the concave/planar/convex branch.
        /// </summary>
        private string lowString
        { get; set; }

        /// <summary>
        /// Middle text label at x 315, such as "Med" or "Planar".
        /// </summary>
        private string midString
        { get; set; }

        /// <summary>
        /// Right text label at x 503, such as "High" or "Convex".
        /// </summary>
        private string upperString
        { get; set; }

        /// <summary>
        /// Title drawn centred at (315, 112) by every template. The Desert branch is the only one
        /// that skips drawing it when it is null.
        /// </summary>
        private string titleOfLegend
        { get; set; }

        /// <summary>
        /// Public access to the lowest mark. Setting it after DetermineLegendType changes what is
        /// printed at x 128 but leaves the four other marks unchanged.
        /// </summary>
        public double MinValue
        {
            get
            {
                if (this.minValue == double.NaN)
                {
                    throw new Exception("Min Value for legend has not been set.");
                }
                else
                {
                    return this.minValue;
                }
            }
            set
            {
                this.minValue = value;
            }
        }

        /// <summary>
        /// Setting this overrides the quarter point that DetermineLegendType computed from min and
        /// mid. Nothing recomputes it if min or mid change later.
        /// </summary>
        public double MinMidValue
        {
            get
            {
                if (this.minMidValue == double.NaN)
                {
                    throw new Exception("Min Mid Value for legend has not been set.");
                }
                else
                {
                    return this.minMidValue;
                }
            }
            set
            {
                this.minMidValue = value;
            }
        }

        /// <summary>
        /// Moving the middle mark does not move minMidValue or midUpperValue. A caller who changes
        /// it must also set those two if the five marks are to stay evenly spaced.
        /// </summary>
        public double MidValue
        {
            get
            {
                if (this.midValue == double.NaN)
                {
                    throw new Exception("Mid Value for legend has not been set.");
                }
                else
                {
                    return this.midValue;
                }
            }
            set
            {
                this.midValue = value;
            }
        }

        /// <summary>
        /// Printed only by the five-marking templates. The Desert, Watershed and text-label
        /// branches never read it.
        /// </summary>
        public double MidUpperValue
        {
            get
            {
                if (this.midUpperValue == double.NaN)
                {
                    throw new Exception("Mid Upper Value for legend has not been set.");
                }
                else
                {
                    return this.midUpperValue;
                }
            }
            set
            {
                this.midUpperValue = value;
            }
        }

        /// <summary>
        /// Changing the top mark keeps midValue where it was. With Zlo 10 and Zhi 30, setting this
        /// to 50 prints 10, 15, 20, 25, 50.
        /// </summary>
        public double UpperValue
        {
            get
            {
                if (this.upperValue == double.NaN)
                {
                    throw new Exception("Upper Value for legend has not been set.");
                }
                else
                {
                    return this.upperValue;
                }
            }
            set
            {
                this.upperValue = value;
            }
        }

        /// <summary>
        /// Throws when the label is null or empty. A legend from a numeric DetermineLegendType
        /// branch leaves this null, so reading it there raises an exception.
        /// </summary>
        public string LowString
        {
            get
            {
                if (string.IsNullOrEmpty(this.lowString))
                {
                    throw new Exception("Low String for legend has not been set.");
                }
                else
                {
                    return this.lowString;
                }
            }
            set
            {
                this.lowString = value;
            }
        }

        /// <summary>
        /// Also throws for an empty string, even though the drawing code would draw an empty label
        /// without complaint because it reads the field.
        /// </summary>
        public string MidString
        {
            get
            {
                if (string.IsNullOrEmpty(this.midString))
                {
                    throw new Exception("Mid String for legend has not been set.");
                }
                else
                {
                    return this.midString;
                }
            }
            set
            {
                this.midString = value;
            }
        }

        /// <summary>
        /// The same null-or-empty rule as the other labels applies. Only text-label legends have
        /// this set after DetermineLegendType.
        /// </summary>
        public string UpperString
        {
            get
            {
                if (string.IsNullOrEmpty(this.upperString))
                {
                    throw new Exception("Upper String for legend has not been set.");
                }
                else
                {
                    return this.upperString;
                }
            }
            set
            {
                this.upperString = value;
            }
        }

        /// <summary>
        /// Every DetermineLegendType branch sets a non-empty title, so this throws only for legends
        /// built by hand or given an empty title.
        /// </summary>
        public string TitleOfLegend
        {
            get
            {
                if (string.IsNullOrEmpty(this.titleOfLegend))
                {
                    throw new Exception("Title of Legend has not been set.");
                }
                else
                {
                    return this.titleOfLegend;
                }
            }
            set
            {
                this.titleOfLegend = value;
            }
        }

        /// <summary>
        /// Loads a typeface from a resource embedded in the executing assembly. fullFontName must
        /// be the full manifest resource name, with namespace and folder names joined by dots. When
        /// no resource has that name it returns null rather than throwing, so callers must expect a
        /// null typeface.
        /// </summary>
        public static SKTypeface GetSKTypeface(string fullFontName)
        {
            var assembly = Assembly.GetExecutingAssembly();
            System.IO.Stream stream = assembly.GetManifestResourceStream(fullFontName);
            if (stream == null)
            {
                return null;
            }
            else
            {
                return SKTypeface.FromStream(stream);
            }
        }

        /// <summary>
        /// Draws this legend. The grid is needed only by the Desert branch, which takes both its
        /// bar colours and its rounding from it.
        /// </summary>
        public SKBitmap CreateLegendUsingSkiaSharp(Grid g)
        {
            return CreateLegendUsingSkiaSharp(this, g);
        }

        /// <summary>
        /// Returns a new bitmap decoded from an embedded PNG, with lt's title, marks or labels, a
        /// watermark and sometimes a colour bar drawn over it. Each branch decodes its own copy of
        /// the template, so each returned bitmap is separate and belongs to the caller. The drawing
        /// reads lt's private fields directly, so lt can be any legend, not only this one.
        /// </summary>
        public SKBitmap CreateLegendUsingSkiaSharp(GridLegend lt, Grid grd)
        {
            try
            {
                // The template PNGs and the watermark font are manifest resources of this same
                // assembly.
                var assembly = Assembly.GetExecutingAssembly();

                // Loaded once per call and given to the watermark paint in every branch.
                SKTypeface CRFont = GetSKTypeface("RenraTec.Resources.Font.hemi head bd it.ttf");

                // Shared layout: yOffset is the baseline of the marks and labels, titleYLocation
                // is the baseline of the numbered zone labels, and the sizes are SkiaSharp text
                // sizes in pixels.
                int yOffset = 85;
                int titleYLocation = 75;
                int titleFontSize = 17;
                int baseLabelFontSize = 13;
                int labelFontSize = 14;
                int watermarkFontSize = 12;
                // Despite its name, labelX is used only as a text size, 13. The five-marking
                // templates use it so their marks, about 94 pixels apart, are one size smaller
                // than the 14 used where labels sit 187 pixels apart.
                int labelX = 13;

                string path = "";
                SKBitmap img = null;
                // The SYBEBEX legend draws the fixed zone numbers 1 to 10 and no values from the grid
                // range.
                if (lt.legendName == GridLegendType.SYBEBEX_MAP)
                {
                    // This template already contains its colours, so only text is drawn on it.
                    path = "RenraTec.Resources.KMZ.Legends.CR_Legend_SYBEBEX_Zone.png";
                    using (System.IO.Stream stream = assembly.GetManifestResourceStream(path))
                    {
                        // The decoded bitmap is the surface the canvas below draws on, so every
                        // DrawText call changes the image that is returned.
                        img = SKBitmap.Decode(stream);

                        using (SKPaint paint = new SKPaint()) // create paint object
                        {
                            paint.Color = SKColors.WhiteSmoke;
                            paint.TextAlign = SKTextAlign.Center;
                            paint.StrokeCap = SKStrokeCap.Round;
                            paint.TextSize = baseLabelFontSize;
                            paint.Typeface = SKTypeface.FromFamilyName("Arial");

                            using (SKPaint paintBaseFont = new SKPaint()
                            { // create paint object
                                IsAntialias = true, //smoothness
                                Color = SKColors.WhiteSmoke, // normal fill is white.
                                TextAlign = SKTextAlign.Center,
                                StrokeCap = SKStrokeCap.Round, //makes text look nicer
                                TextSize = labelFontSize, // constant font size.
                                Typeface = SKTypeface.FromFamilyName("Arial")
                            })
                            using (SKPaint labelPaint = new SKPaint()
                            { // create paint object
                                IsAntialias = true, //smoothness
                                Color = SKColors.WhiteSmoke, // normal fill is white.
                                TextAlign = SKTextAlign.Center,
                                StrokeCap = SKStrokeCap.Round, //makes text look nicer
                                TextSize = watermarkFontSize, // constant font size.
                                Typeface = CRFont
                            })
                            using (SKPaint titlePaint = new SKPaint()
                            { // create paint object
                                IsAntialias = true, //smoothness
                                Color = SKColors.WhiteSmoke, // normal fill is white.
                                TextAlign = SKTextAlign.Center,
                                StrokeCap = SKStrokeCap.Round, //makes text look nicer
                                TextSize = titleFontSize, // constant font size.
                                Typeface = SKTypeface.FromFamilyName("Arial")

                            })
                            using (SKCanvas canvas = new SKCanvas(img))
                            {
                                // With centre alignment the title spreads evenly on both sides of
                                // x 315, so a longer title grows in both directions rather than
                                // only to the right.
                                canvas.DrawText(lt.titleOfLegend, 315, 112, titlePaint);
                                // Draws ten labels, 1 to 10, 37 pixels apart: x = 141 + (i - 1) *
                                // 37 + 16. So 1 sits at x 157 and 10 at x 490, all on baseline 75
                                // above the template's boxes.
                                for (int i = 1; i < 11; i++)
                                {
                                    // Concatenating with an empty string turns the loop counter
                                    // into its digits.
                                    canvas.DrawText(i + "", (141 + ((i - 1) * 37)) + 16, titleYLocation, paint);
                                }
                                // Every template places the watermark at the same spot, (59, 112),
                                // on the title's baseline and left of it.
                                canvas.DrawText("WelteTo.com", 59, 112, labelPaint);
                            }
                        }

                    }
                    // The SYBEBEX template has no colour bar drawn over it. Its colours are part of
                    // the image.
                    return img;
                }
                else if (lt.legendName == GridLegendType.Electrical_Conductivity
                  || lt.legendName == GridLegendType.ThreeMarkingsWhiteBorder)
                {
                    // The fallback conductivity legend and the generic three-marking type share
                    // this template, and they print text labels rather than numbers.
                    path = "RenraTec.Resources.KMZ.Legends.CR_BaseTemplateRainbow-3MarkingsWhiteBorder.png";
                    using (System.IO.Stream stream = assembly.GetManifestResourceStream(path))
                    {
                        // Each call decodes a fresh bitmap, so drawing on it never changes the
                        // embedded resource or a bitmap returned earlier.
                        img = SKBitmap.Decode(stream);
                        using (SKPaint paintBaseFont = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = labelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint paint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = baseLabelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint labelPaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = watermarkFontSize, // constant font size.
                            Typeface = CRFont
                        })
                        using (SKPaint titlePaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = titleFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKCanvas canvas = new SKCanvas(img))
                        {
                            // The title goes first and the watermark last, but none of the text
                            // overlaps, so the order of the DrawText calls does not change the
                            // picture.
                            canvas.DrawText(lt.titleOfLegend, 315, 112, titlePaint);
                            // Labels sit at x 128, 315 and 503, the left end, centre and right end
                            // of the bar area. For the fallback legend these are "Low", "Med" and
                            // "High".
                            canvas.DrawText(lt.lowString, 128, yOffset, paintBaseFont);
                            canvas.DrawText(lt.midString, 315, yOffset, paintBaseFont);
                            canvas.DrawText(lt.upperString, 503, yOffset, paintBaseFont);

                            // DetermineLegendType never attaches a colour table on the
                            // conductivity branch, so this bar appears only when a caller sets
                            // ColorMapTable.
                            if (lt.ColorMapTable != null)
                            {
                                // The bar covers x 129 to 502 inclusive, 374 one-pixel columns,
                                // each a vertical line from y 66 up to y 35.
                                int yStart = 35;
                                int xStart = 66;
                                int min = 129;
                                int max = 502;
                                // width is 373, the distance from the first column to the last, so
                                // the last column scales to exactly the last colour.
                                int width = max - min;

                                for (int i = min; i <= max; ++i)
                                {
                                    // Scales column i to a colour index and floors it. With 256
                                    // colours, i = 129 gives 0, i = 315 gives floor(186 / 373 *
                                    // 255) = floor(127.2) = 127, and i = 502 gives 255. With a
                                    // single colour the factor is zero and every column uses index
                                    // 0.
                                    int index = System.Convert.ToInt32(Math.Floor((double)(((double)(i - min) / (double)(width)) * (double)(lt.ColorMapTable.Colors.Count - 1))));

                                    // point is the lower end at y 66 and y is the upper end at y
                                    // 35. xStart and yStart both hold vertical positions here.
                                    SKPoint point = new SKPoint();
                                    SKPoint y = new SKPoint();
                                    point.X = (float)i;
                                    point.Y = xStart;
                                    y.X = (float)i;
                                    y.Y = yStart;

                                    // The table supplies a ready-made paint for the index. Columns
                                    // drawn side by side, one pixel apart, form a continuous
                                    // gradient.
                                    SKPaint SKPaint = lt.ColorMapTable.GetSKPaintAtPosition(index);
                                    canvas.DrawLine(point, y, SKPaint);
                                }
                            }
                            canvas.DrawText("WelteTo.com", 59, 112, labelPaint);
                        }
                    }

                    // The bitmap is returned after the using blocks have disposed the canvas and
                    // paints, while the bitmap itself stays alive.
                    return img;
                }
                else if (lt.legendName == GridLegendType.FlowAccumulation
                        || lt.legendName == GridLegendType.Slope
                        || lt.legendName == GridLegendType.Aspect
                        || lt.legendName == GridLegendType.FiveMarkingsBlackAndWhite)
                {
                    // Flow accumulation, slope, aspect and the generic black-and-white type share
                    // this template. They print five rounded marks and never draw a colour bar,
                    // even when ColorMapTable is set.
                    path = "RenraTec.Resources.KMZ.Legends.CR_BaseTemplateBlackAndWhite-5Markings.png";
                    using (System.IO.Stream stream = assembly.GetManifestResourceStream(path))
                    {
                        img = SKBitmap.Decode(stream);
                        // Numbers here use the smaller size 13, held in labelX.
                        using (SKPaint paintBaseFont = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = labelX, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint paint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = baseLabelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint labelPaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = watermarkFontSize, // constant font size.
                            Typeface = CRFont
                        })
                        using (SKPaint titlePaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = titleFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKCanvas canvas = new SKCanvas(img))
                        {
                            // The title is the only text drawn above the template's scale. The
                            // marks follow along the shared yOffset baseline.
                            canvas.DrawText(lt.titleOfLegend, 315, 112, titlePaint);
                            // Marks are rounded to one decimal with banker's rounding and
                            // formatted in the current culture. With Zlo 0 and Zhi 1 the five
                            // marks 0, 0.25, 0.5, 0.75, 1 print as 0, 0.2, 0.5, 0.8, 1.
                            canvas.DrawText(Math.Round(lt.minValue, 1, MidpointRounding.ToEven).ToString(), 128, yOffset, paintBaseFont);
                            // Placed at x 222, halfway between the left mark at 128 and the centre
                            // at 315.
                            canvas.DrawText(Math.Round(lt.minMidValue, 1, MidpointRounding.ToEven).ToString(), 222, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.midValue, 1, MidpointRounding.ToEven).ToString(), 315, yOffset, paintBaseFont);
                            // Placed at x 409, roughly halfway between the centre at 315 and the
                            // right mark at 503.
                            canvas.DrawText(Math.Round(lt.midUpperValue, 1, MidpointRounding.ToEven).ToString(), 409, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.upperValue, 1, MidpointRounding.ToEven).ToString(), 503, yOffset, paintBaseFont);
                            canvas.DrawText("WelteTo.com", 59, 112, labelPaint);
                        }
                    }

                    return img;
                }
                else if (lt.legendName == GridLegendType.Elevation
                        || lt.legendName == GridLegendType.Hills
                        || lt.legendName == GridLegendType.Depressions
                        || lt.legendName == GridLegendType.TopographicalFeatures
                        || lt.legendName == GridLegendType.FiveMarkingsRainbow)
                {
                    // Elevation, hills, depressions, topo features and the generic rainbow type
                    // all use this template, with five marks and an optional bar.
                    path = "RenraTec.Resources.KMZ.Legends.CR_BaseTemplateRainbow-5Markings.png";
                    using (System.IO.Stream stream = assembly.GetManifestResourceStream(path))
                    {
                        img = SKBitmap.Decode(stream);
                        using (SKPaint paintBaseFont = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = labelX, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint paint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = baseLabelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint labelPaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = watermarkFontSize, // constant font size.
                            Typeface = CRFont
                        })
                        using (SKPaint titlePaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = titleFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKCanvas canvas = new SKCanvas(img))
                        {
                            canvas.DrawText(lt.titleOfLegend, 315, 112, titlePaint);
                            // Rounding to one decimal can make neighbouring marks print alike.
                            // With Zlo 10 and Zhi 10.1, the marks 10, 10.025, 10.05, 10.075, 10.1
                            // print as 10, 10, 10, 10.1, 10.1.
                            canvas.DrawText(Math.Round(lt.minValue, 1, MidpointRounding.ToEven).ToString(), 128, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.minMidValue, 1, MidpointRounding.ToEven).ToString(), 222, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.midValue, 1, MidpointRounding.ToEven).ToString(), 315, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.midUpperValue, 1, MidpointRounding.ToEven).ToString(), 409, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.upperValue, 1, MidpointRounding.ToEven).ToString(), 503, yOffset, paintBaseFont);

                            // Of all the DetermineLegendType branches, only the available-water
                            // one attaches a table. Other legends on this template show a bar only
                            // if a caller sets one.
                            if (lt.ColorMapTable != null)
                            {
                                int yStart = 35;
                                int xStart = 66;
                                int min = 129;
                                int max = 502;
                                int width = max - min;

                                for (int i = min; i <= max; ++i)
                                {
                                    // The same column-to-index scaling as the three-marking bar.
                                    // The first column takes colour 0 and the last takes
                                    // Colors.Count - 1.
                                    int index = System.Convert.ToInt32(Math.Floor((double)(((double)(i - min) / (double)(width)) * (double)(lt.ColorMapTable.Colors.Count - 1))));

                                    SKPoint point = new SKPoint();
                                    SKPoint y = new SKPoint();
                                    point.X = (float)i;
                                    point.Y = xStart;
                                    y.X = (float)i;
                                    y.Y = yStart;

                                    SKPaint SKPaint = lt.ColorMapTable.GetSKPaintAtPosition(index);
                                    canvas.DrawLine(point, y, SKPaint);
                                }
                            }
                            // The watermark is drawn after the bar. The two do not overlap,
                            // because the bar ends at y 66 and the watermark sits on baseline 112.
                            canvas.DrawText("WelteTo.com", 59, 112, labelPaint);
                        }
                    }
                    return img;
                }
                else if (lt.legendName == GridLegendType.Desert)
                {
                    // Uses the five-marking rainbow template but prints only three marks, at x
                    // 128, 315 and 503. Its bar always comes from the grid's own colour table.
                    path = "RenraTec.Resources.KMZ.Legends.CR_BaseTemplateRainbow-5Markings.png";
                    using (System.IO.Stream stream = assembly.GetManifestResourceStream(path))
                    {
                        img = SKBitmap.Decode(stream);
                        using (SKPaint paintBaseFont = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = labelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint paint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = baseLabelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint labelPaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = watermarkFontSize, // constant font size.
                            Typeface = CRFont
                        })
                        using (SKPaint titlePaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = titleFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKCanvas canvas = new SKCanvas(img))
                        {
                            // This is the only branch that checks for a null title before drawing
                            // it.
                            if (lt.titleOfLegend != null)
                            {
                                canvas.DrawText(lt.titleOfLegend, 315, 112, titlePaint);
                            }

                            //collor guide
                            int yStart = 35;
                            // Same geometry as the other bars: columns 129 to 502, each drawn from
                            // y 66 up to y 35.
                            int xStart = 66;
                            int min = 129;
                            int max = 502;
                            int width = max - min;

                            for (int i = min; i <= max; ++i)
                            {

                                // Scales over the grid's COL_TAB_colors instead of ColorMapTable,
                                // so the bar is drawn whether or not a ColorMapTable is attached.
                                int index = Convert.ToInt32(Math.Floor(((double)(i - min) / (double)(width)) * (double)(grd.COL_TAB_colors.Count - 1)));
                                SKPoint point = new SKPoint();
                                SKPoint y = new SKPoint();
                                point.X = (float)i;
                                point.Y = xStart;
                                y.X = (float)i;
                                y.Y = yStart;

                                // Each column gets its own paint, built from that column's colour
                                // entry.
                                SKPaint sKPaint = new SKPaint();
                                // Each channel passes through Convert.ToByte. For numeric channel
                                // values outside 0 to 255 that call throws OverflowException
                                // instead of wrapping around.
                                SKColor c = new SKColor((byte)(System.Convert.ToByte(grd.COL_TAB_colors.ElementAt(index).red)), (byte)Convert.ToByte(grd.COL_TAB_colors.ElementAt(index).green), (byte)Convert.ToByte(grd.COL_TAB_colors.ElementAt(index).blue), (byte)(Convert.ToByte(grd.COL_TAB_colors.ElementAt(index).alpha)));
                                sKPaint.Color = c;
                                canvas.DrawLine(point, y, sKPaint);
                            }
                            // The number of decimals comes from the grid's Zlo and Zhi through
                            // CalculateRoundingDigits rather than being fixed at one, so the marks
                            // follow the scale of the data.
                            int digits = grd.CalculateRoundingDigits(grd.Zlo, grd.Zhi);
                            // The marks are still taken from the legend's fields, so they match
                            // the grid only if the legend was built from the same grid.
                            canvas.DrawText(Math.Round(lt.minValue, digits, MidpointRounding.ToEven).ToString(), 128, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.midValue, digits, MidpointRounding.ToEven).ToString(), 315, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.upperValue, digits, MidpointRounding.ToEven).ToString(), 503, yOffset, paintBaseFont);

                            canvas.DrawText("WelteTo.com", 59, 112, labelPaint);
                        }
                    }

                    return img;
                }
                else if (lt.legendName == GridLegendType.Watershed)
                {
                    // Watershed legends have their own three-marking template. Five marks are
                    // computed for them, but only three are printed.
                    path = "RenraTec.Resources.KMZ.Legends.CR_BaseTemplateRainbow-3MarkingsWatershedWhiteBorder.png";
                    using (System.IO.Stream stream = assembly.GetManifestResourceStream(path))
                    {
                        img = SKBitmap.Decode(stream);
                        using (SKPaint paintBaseFont = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = labelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint paint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = baseLabelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint labelPaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = watermarkFontSize, // constant font size.
                            Typeface = CRFont
                        })
                        using (SKPaint titlePaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = titleFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKCanvas canvas = new SKCanvas(img))
                        {
                            canvas.DrawText(lt.titleOfLegend, 315, 112, titlePaint);
                            // Rounded to whole numbers with banker's rounding, so 2.5 prints as 2
                            // and 3.5 as 4.
                            canvas.DrawText(Math.Round(lt.minValue, 0, MidpointRounding.ToEven).ToString(), 128, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.midValue, 0, MidpointRounding.ToEven).ToString(), 315, yOffset, paintBaseFont);
                            canvas.DrawText(Math.Round(lt.upperValue, 0, MidpointRounding.ToEven).ToString(), 503, yOffset, paintBaseFont);
                            canvas.DrawText("WelteTo.com", 59, 112, labelPaint);
                        }
                    }

                    return img;
                }
                else if (lt.legendName == GridLegendType.LandMapR)
                {
                    // Same template as the conductivity legend, with the concave/planar/convex
                    // labels in place of Low/Med/High.
                    path = "RenraTec.Resources.KMZ.Legends.CR_BaseTemplateRainbow-3MarkingsWhiteBorder.png";
                    using (System.IO.Stream stream = assembly.GetManifestResourceStream(path))
                    {
                        img = SKBitmap.Decode(stream);
                        using (SKPaint paintBaseFont = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = labelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint paint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = baseLabelFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKPaint labelPaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = watermarkFontSize, // constant font size.
                            Typeface = CRFont
                        })
                        using (SKPaint titlePaint = new SKPaint()
                        { // create paint object
                            IsAntialias = true, //smoothness
                            Color = SKColors.WhiteSmoke, // normal fill is white.
                            TextAlign = SKTextAlign.Center,
                            StrokeCap = SKStrokeCap.Round, //makes text look nicer
                            TextSize = titleFontSize, // constant font size.
                            Typeface = SKTypeface.FromFamilyName("Arial")
                        })
                        using (SKCanvas canvas = new SKCanvas(img))
                        {
                            canvas.DrawText(lt.titleOfLegend, 315, 112, titlePaint);
                            // DetermineLegendType sets these labels to Concave, Planar and Convex
                            // for this type, from left to right.
                            canvas.DrawText(lt.lowString, 128, yOffset, paintBaseFont);
                            canvas.DrawText(lt.midString, 315, yOffset, paintBaseFont);
                            canvas.DrawText(lt.upperString, 503, yOffset, paintBaseFont);
                            canvas.DrawText("WelteTo.com", 59, 112, labelPaint);
                        }
                    }

                    return img;
                }
                else
                {
                    // Reached for any legendName that none of the branches above lists.
                    throw new Exception("Undefined legend type. This legend needs to be classified.");
                }
            }
            catch (Exception exc)
            {
                throw exc;
            }
        }

        /// <summary>
        /// Returns the units text for titles. It uses the grid's Units trimmed, unless Units is
        /// exactly "UNDEFINED", compared case-sensitively. In that case it uses GDW_units trimmed,
        /// or "UNDEFINED" again when GDW_units is blank. For example, Units "UNDEFINED" with
        /// GDW_units " ft " gives "ft", and Units " m " gives "m".
        /// </summary>
        public string chooseUnitsToUse(Grid g)
        {
            if (g.Units == "UNDEFINED")
            {
                if (string.IsNullOrWhiteSpace(g.GDW_units))
                {
                    return "UNDEFINED";
                }
                else
                {
                    return g.GDW_units.Trim();
                }
            }
            else
            {
                return g.Units.Trim();
            }
        }

        /// <summary>
        /// Returns true only when Units and GDW_units are both null, empty or whitespace. Units
        /// "UNDEFINED" counts as present, so a grid with that and no GDW_units gets a title ending
        /// in " (UNDEFINED)".
        /// </summary>
        public bool ShouldINOTUseUnitsWithThisLegend(Grid grd)
        {
            if (string.IsNullOrWhiteSpace(grd.Units) && string.IsNullOrWhiteSpace(grd.GDW_units))
            {
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// Classifies grd and returns a new GridLegend without changing the instance it is called
        /// on. Tests run in order and the first match wins: colour count, lowercased name
        /// substrings and prefixes, the concave/planar/convex test, the water names, the mean, and
        /// finally the conductivity fallback. Most numeric branches set five evenly spaced marks
        /// from Zlo and Zhi, and add the units in brackets to the title unless the grid has none.
        /// </summary>
        public GridLegend DetermineLegendType(Grid grd)
        {
            // Built fresh, so fields a branch does not set keep the constructor's NaN and null
            // values.
            GridLegend lt = new GridLegend();

            // The colour-count test runs before any file name test, so a grid with exactly 11
            // distinct colours gets the SYBEBEX legend whatever its name is.
            if (grd.CountDistinctGridColors() == 11)
            {
                // The SYBEBEX legend prints fixed zone numbers, so no marks are computed and the
                // grid's range is never read.
                lt.legendName = GridLegendType.SYBEBEX_MAP;
                lt.transparencyApplied = true;
                lt.titleOfLegend = "SYBEBEX Zones";
            }
            else if (grd.FileName.ToLower().Contains("hills"))
            {
                // A substring test, so any name containing "hills", such as "north_hills.grd",
                // takes this branch before every prefix test below.
                lt.legendName = GridLegendType.Hills;
                // Adds the units in brackets unless the grid has none. With Units "m" the title is
                // "Hills (m)".
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Hills";
                }
                else
                {
                    lt.titleOfLegend = "Hills" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                // Five evenly spaced marks from the grid's range. With Zlo 10 and Zhi 30, mid is
                // 20, minMid is 15 and midUpper is 25. The quarter points are averaged from min,
                // mid and upper after those are set, so this order must stay.
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("aspect"))
            {
                // Aspect draws on the black-and-white five-marking template, so no colour bar is
                // shown. With Zlo 0 and Zhi 360 the marks are 0, 90, 180, 270, 360.
                lt.legendName = GridLegendType.Aspect;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Aspect";
                }
                else
                {
                    lt.titleOfLegend = "Aspect" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                // There is no ordering check. If Zhi were below Zlo, the marks would simply run
                // downward from left to right.
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if ((grd.FileName.ToLower().Contains("Available".ToLower()) && grd.FileName.ToLower().Contains("Water".ToLower()))
            || grd.FileName.ToLower().Contains("AW_".ToLower())
            || grd.FileName.ToLower().Contains("Available_Water-cm_cm-".ToLower()))
            {
                // The name matches when it contains both "available" and "water", or contains
                // "aw_" anywhere, so "raw_x.grd" lands here too. This is the only branch that
                // attaches a colour table, the "desert" one, so its legend shows a bar.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                lt.ColorMapTable = new ColorMapTable("desert");
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Available Water";
                }
                else
                {
                    lt.titleOfLegend = "Available Water" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Field_Capacity-%Vol-".ToLower()))
            {
                // Prefix test after lowercasing both sides, so "field_capacity-%vol-a.grd" matches
                // as well as the mixed-case form. The % in the prefix is a literal character.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Field Capacity";
                }
                else
                {
                    lt.titleOfLegend = "Field Capacity" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                // When Zlo equals Zhi, all five marks equal that value. With both at 12, the
                // legend prints 12 five times.
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Matric_Bulk_Density-g_cm3-".ToLower()))
            {
                // The prefix must begin the name. "x_Matric_Bulk_Density-g_cm3-.grd" does not
                // match here and continues to the later tests.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Matric Bulk Density";
                }
                else
                {
                    lt.titleOfLegend = "Matric Bulk Density" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("InfiltrationPaper-mm_hr-".ToLower()))
            {
                // "InfiltrationPaper-mm_hr-" and the later "Infiltration-mm_hr-" do not overlap,
                // because neither prefix starts the other, and both give the title "Infiltration".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Infiltration";
                }
                else
                {
                    lt.titleOfLegend = "Infiltration" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Infiltration-mm_hr-".ToLower()))
            {
                // The hyphenated form matches here. Names using "InfiltrationPaper_" or
                // "InfiltrationProgram_" are matched by separate prefixes further down.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Infiltration";
                }
                else
                {
                    lt.titleOfLegend = "Infiltration" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Saturation-%Vol-".ToLower()))
            {
                // With units "%" the title becomes "Saturation (%)". The marks print to one
                // decimal on the five-marking rainbow template.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Saturation";
                }
                else
                {
                    lt.titleOfLegend = "Saturation" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Texture_Class-nounits-".ToLower()))
            {
                // This title is shared with the later "TC_" prefix. Marks run from Zlo to Zhi as
                // in the other branches.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Texture Class";
                }
                else
                {
                    lt.titleOfLegend = "Texture Class" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Wilting Point-%Vol-".ToLower()))
            {
                // The prefix contains a space, "wilting point-%vol-" once lowercased. An
                // underscore spelling instead falls through to the "Wilting Point_" prefix, which
                // gives a different title.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Wilting Point";
                }
                else
                {
                    lt.titleOfLegend = "Wilting Point" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Available_Water_Holding_Capacity-in_ft-".ToLower()))
            {
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Available Water Holding Capacity";
                }
                else
                {
                    lt.titleOfLegend = "Available Water Holding Capacity" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Available_Water_Holding_Capacity-mm_30cm-".ToLower()))
            {
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Available Water Holding Capacity";
                }
                else
                {
                    lt.titleOfLegend = "Available Water Holding Capacity" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("0-0-60_".ToLower()))
            {
                // This prefix is matched literally, digits and hyphens included, and the title
                // repeats it unchanged.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "0-0-60";
                }
                else
                {
                    lt.titleOfLegend = "0-0-60" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                // With Zlo 0 and Zhi 80, the marks are 0, 20, 40, 60, 80.
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("NTot (0-24)_".ToLower()))
            {
                // The parentheses and space in the prefix are compared literally, since StartsWith
                // does no pattern matching.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "n Nitrogen";
                }
                else
                {
                    lt.titleOfLegend = "n Nitrogen" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("11-52-0_".ToLower()))
            {
                // Matched as a literal prefix, and the title repeats it. With GDW_units "kg/ha"
                // and Units "UNDEFINED", the title is "11-52-0 (kg/ha)".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "11-52-0";
                }
                else
                {
                    lt.titleOfLegend = "11-52-0" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("18-46-0_".ToLower()))
            {
                // A literal prefix with the same shape as the one above. Only a name beginning
                // with these characters and the underscore matches.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "18-46-0";
                }
                else
                {
                    lt.titleOfLegend = "18-46-0" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("46-0-0".ToLower()))
            {
                // This prefix has no trailing underscore, so any name starting with those six
                // characters matches, whatever follows them.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "46-0-0";
                }
                else
                {
                    lt.titleOfLegend = "46-0-0" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Acres_".ToLower()))
            {
                // With Zlo 40 and Zhi 60, the marks are 40, 45, 50, 55, 60.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Acres Yield Goal";
                }
                else
                {
                    lt.titleOfLegend = "Acres Yield Goal" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Altitude_".ToLower()))
            {
                // This title is shared with the numeric prefix below, so both kinds of name
                // produce the same legend.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Altitude";
                }
                else
                {
                    lt.titleOfLegend = "Altitude" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("237.578_".ToLower()))
            {
                // Matched as a literal string, with the dot compared as a plain character. The
                // title is the same as for the "Altitude_" prefix.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Altitude";
                }
                else
                {
                    lt.titleOfLegend = "Altitude" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("AW_".ToLower()))
            {
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Available Water";
                }
                else
                {
                    lt.titleOfLegend = "Available Water" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("AWHCIN_".ToLower()))
            {
                // Titled the same as "AWHCMM_" below. The two prefixes are told apart only by
                // their letters after "AWHC".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Available Water Holding Capacity";
                }
                else
                {
                    lt.titleOfLegend = "Available Water Holding Capacity" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("AWHCMM_".ToLower()))
            {
                // The marks come from the grid's range only. The unit hinted at by the prefix is
                // not used unless Units or GDW_units supplies it.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Available Water Holding Capacity";
                }
                else
                {
                    lt.titleOfLegend = "Available Water Holding Capacity" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("CEC_".ToLower()))
            {
                // A short prefix, so any name beginning "cec_" in any case lands here.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "CEC";
                }
                else
                {
                    lt.titleOfLegend = "CEC" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Curve_".ToLower()))
            {
                // With Zlo 250.4 and Zhi 252.4, the marks 250.4, 250.9, 251.4, 251.9, 252.4 print
                // unchanged at one decimal.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Curve Elevation";
                }
                else
                {
                    lt.titleOfLegend = "Curve Elevation" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Depth_".ToLower()))
            {
                // "Depth_" is tested before the "depressions" substring test, but the two cannot
                // collide because "depressions" does not start with "depth_".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Depth";
                }
                else
                {
                    lt.titleOfLegend = "Depth" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("EC_Ratio_".ToLower()))
            {
                // The prefix needs the underscore after "Ratio". The generic conductivity legend
                // is reached only when no test at all matches.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "EC Ratio";
                }
                else
                {
                    lt.titleOfLegend = "EC Ratio" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Elevation_".ToLower()))
            {
                // A name starting "Elevation_" stops here with the title "Elevation". It never
                // reaches the later "elevation" substring test, which titles its legend "Field
                // Elevation".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Elevation";
                }
                else
                {
                    lt.titleOfLegend = "Elevation" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("FC_".ToLower()))
            {
                // Shares its title with the long "Field_Capacity-%Vol-" prefix, so both naming
                // styles give the same legend text.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Field Capacity";
                }
                else
                {
                    lt.titleOfLegend = "Field Capacity" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("InfiltrationPaper_".ToLower()))
            {
                // Matched with an underscore. This is a separate prefix from the hyphenated
                // "InfiltrationPaper-mm_hr-" tested earlier.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Infiltration";
                }
                else
                {
                    lt.titleOfLegend = "Infiltration" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("InfiltrationProgram_".ToLower()))
            {
                // One of three prefixes above that all produce the title "Infiltration".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Infiltration";
                }
                else
                {
                    lt.titleOfLegend = "Infiltration" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("IR_".ToLower()))
            {
                // A two-letter prefix with an underscore. "ir_a.grd" matches, but "irr.grd" does
                // not.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "IR";
                }
                else
                {
                    lt.titleOfLegend = "IR" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Lidar Import_".ToLower()))
            {
                // Caught here by prefix before the later "lidar" substring test, so these names
                // get this title instead of "Field Elevation".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Lidar Elevation";
                }
                else
                {
                    lt.titleOfLegend = "Lidar Elevation" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("MBD_".ToLower()))
            {
                // Titled the same as the long "Matric_Bulk_Density-g_cm3-" prefix.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Matric Bulk Density";
                }
                else
                {
                    lt.titleOfLegend = "Matric Bulk Density" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("GKT_IDX_".ToLower()))
            {
                // The prefix and title are used exactly as written. With no units on the grid, the
                // title is the bare word.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Mod";
                }
                else
                {
                    lt.titleOfLegend = "Mod" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("N(N1-N2)_".ToLower()))
            {
                // Parentheses and the hyphen are matched literally. With Units "ppm" the title is
                // "Nitrogen 0-24 (ppm)".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Nitrogen 0-24";
                }
                else
                {
                    lt.titleOfLegend = "Nitrogen 0-24" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("N fert lb_".ToLower()))
            {
                // A prefix with a space, "n fert lb_" once lowercased. The numeric marks follow
                // the grid's range.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "N2 Rec lbs";
                }
                else
                {
                    lt.titleOfLegend = "N2 Rec lbs" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("PO_".ToLower()))
            {
                // With Zlo 4 and Zhi 20, the marks are 4, 8, 12, 16, 20.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Olsen Phosphorus";
                }
                else
                {
                    lt.titleOfLegend = "Olsen Phosphorus" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("OM_".ToLower()))
            {
                // With Zlo 1.5 and Zhi 4.5, the marks are 1.5, 2.25, 3, 3.75, 4.5, which print as
                // 1.5, 2.2, 3, 3.8, 4.5 under banker's rounding to one decimal.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Organic Matter";
                }
                else
                {
                    lt.titleOfLegend = "Organic Matter" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("OM_Ratio_".ToLower()))
            {
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "OM Ratio";
                }
                else
                {
                    lt.titleOfLegend = "OM Ratio" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("P1_".ToLower()))
            {
                // Only names beginning with "p1_" match. "Soil_P1_pp_" names have their own prefix
                // below.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "P1";
                }
                else
                {
                    lt.titleOfLegend = "P1" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("pH_".ToLower()))
            {
                // Because both sides are lowercased, "PH_" and "ph_" match as well. With Zlo 5.5
                // and Zhi 7.5, the marks are 5.5, 6, 6.5, 7, 7.5.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "pH";
                }
                else
                {
                    lt.titleOfLegend = "pH" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("K ppm_".ToLower()))
            {
                // A prefix containing a space. With GDW_units used because Units is "UNDEFINED",
                // the title is "Potassium (" + GDW_units trimmed + ")".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Potassium";
                }
                else
                {
                    lt.titleOfLegend = "Potassium" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Red_".ToLower()))
            {
                // Matches any name beginning "red_", whatever the case.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Red";
                }
                else
                {
                    lt.titleOfLegend = "Red" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Sample Nbr_".ToLower()))
            {
                // The marks come straight from Zlo and Zhi. With Zlo 1 and Zhi 9, the marks are 1,
                // 3, 5, 7, 9.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Sample Number";
                }
                else
                {
                    lt.titleOfLegend = "Sample Number" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("SATN_".ToLower()))
            {
                // "SATN_" and "Saturation-%Vol-" are separate prefixes with different titles.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Saturation by Vol";
                }
                else
                {
                    lt.titleOfLegend = "Saturation by Vol" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("S fert lb_".ToLower()))
            {
                // The title is used as written, with no spaces added.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "SFertLbRec";
                }
                else
                {
                    lt.titleOfLegend = "SFertLbRec" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Red_".ToLower()))
            {
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Red";
                }
                else
                {
                    lt.titleOfLegend = "Red" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Slope_".ToLower()))
            {
                // A name starting "Slope_" stops here with the rainbow five-marking type. It never
                // reaches the later "slope" substring test, which selects the black-and-white
                // Slope template.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Slope";
                }
                else
                {
                    lt.titleOfLegend = "Slope" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Soil _pH_1_".ToLower()))
            {
                // The prefix has a space before the underscore, "soil _ph_1_" once lowercased, so
                // "Soil_pH_1_" without the space does not match.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Soil pH_1";
                }
                else
                {
                    lt.titleOfLegend = "Soil pH_1" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Soil_Nitr__".ToLower()))
            {
                // The prefix ends in a double underscore, and both underscores must be present.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Soil Nitrogen";
                }
                else
                {
                    lt.titleOfLegend = "Soil Nitrogen" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Soil_P1_pp_".ToLower()))
            {
                // Shares the "P1" text with the shorter "P1_" prefix, but the two do not overlap
                // because "soil_p1_pp_" does not start with "p1_".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Soil P1_pp";
                }
                else
                {
                    lt.titleOfLegend = "Soil P1_pp" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Salt 1_".ToLower()))
            {
                // "Salt 1_" and "Salt 2_" are different prefixes, and their titles differ only in
                // the depth range.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Soluble Salts 0-6";
                }
                else
                {
                    lt.titleOfLegend = "Soluble Salts 0-6" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Salt 2_".ToLower()))
            {
                // With Zlo -2 and Zhi 6, the marks are -2, 0, 2, 4, 6. Negative ranges go through
                // the same averaging.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Soluble Salts 6-24";
                }
                else
                {
                    lt.titleOfLegend = "Soluble Salts 6-24" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("S1 lb_".ToLower()))
            {
                // The two sulfur prefixes differ only by the digit, and each gets its own depth
                // range in the title.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Sulfur 0-6";
                }
                else
                {
                    lt.titleOfLegend = "Sulfur 0-6" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("S2 lb_".ToLower()))
            {
                // Mirrors the branch above for the second digit.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Sulfur 6-24";
                }
                else
                {
                    lt.titleOfLegend = "Sulfur 6-24" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Temp_".ToLower()))
            {
                // With Units "C" the title is "Temp (C)". The marks run from Zlo to Zhi.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Temp";
                }
                else
                {
                    lt.titleOfLegend = "Temp" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("TC_".ToLower()))
            {
                // Titled the same as the "Texture_Class-nounits-" prefix.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Texture Class";
                }
                else
                {
                    lt.titleOfLegend = "Texture Class" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Deep_".ToLower()))
            {
                // "Deep_" and "Norm Deep_" are separate prefixes. A name like "Norm Deep_1.grd"
                // does not start with "deep_", so it skips this branch.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Veris Deep";
                }
                else
                {
                    lt.titleOfLegend = "Veris Deep" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Norm Deep_".ToLower()))
            {
                // The prefix includes a space, "norm deep_" once lowercased.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Veris Norm Deep";
                }
                else
                {
                    lt.titleOfLegend = "Veris Norm Deep" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Norm Surf_".ToLower()))
            {
                // The surface counterpart of the prefix above, also with a space.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Veris Norm Surface";
                }
                else
                {
                    lt.titleOfLegend = "Veris Norm Surface" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Shallow_".ToLower()))
            {
                // "Shallow_" and "Surface_" below produce the same title.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Veris Surface";
                }
                else
                {
                    lt.titleOfLegend = "Veris Surface" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Surface_".ToLower()))
            {
                // Gives the same title as "Shallow_", so the two naming styles cannot be told
                // apart on the legend.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Veris Surface";
                }
                else
                {
                    lt.titleOfLegend = "Veris Surface" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Wilting Point_".ToLower()))
            {
                // The underscore spelling of the wilting point name, titled differently from the
                // "Wilting Point-%Vol-" prefix tested earlier.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Wilting Point by Volume";
                }
                else
                {
                    lt.titleOfLegend = "Wilting Point by Volume" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Y1d1_".ToLower()))
            {
                // The title keeps the prefix letters as written and adds "Yield Goal".
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Y1d1 Yield Goal";
                }
                else
                {
                    lt.titleOfLegend = "Y1d1 Yield Goal" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Yield Goal_".ToLower()))
            {
                // The prefix contains a space. "yield_goal_x.grd" does not match it.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Yield Goal";
                }
                else
                {
                    lt.titleOfLegend = "Yield Goal" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().StartsWith("Zn ppm_".ToLower()))
            {
                // Matched as "zn ppm_" after lowercasing. This is the last prefix test, and the
                // substring tests follow.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Zinc";
                }
                else
                {
                    lt.titleOfLegend = "Zinc" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("Harvesting_HarvestMoisture.grd".ToLower()))
            {
                // A substring test that includes the ".grd" extension, so the name must contain
                // the whole "harvesting_harvestmoisture.grd" sequence, anywhere in it.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Harvest Moisture";
                }
                else
                {
                    lt.titleOfLegend = "Harvest Moisture" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("Fertilizing_ApplicationRateVolumeActual.grd".ToLower()))
            {
                // Matches anywhere in the name, extension included. For example,
                // "field7_Fertilizing_ApplicationRateVolumeActual.grd" lands here.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Fert Appld VRA";
                }
                else
                {
                    lt.titleOfLegend = "Fert Appld VRA" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("Spraying_ApplicationRateVolumeActual.grd".ToLower()))
            {
                // The spraying name is the same as the fertilizing one apart from the first word,
                // and each gets its own title.
                lt.legendName = GridLegendType.FiveMarkingsRainbow;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Applied Spray VRA";
                }
                else
                {
                    lt.titleOfLegend = "Applied Spray VRA" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("watersheds"))
            {
                // Any name containing "watersheds" takes the Watershed template. That template
                // prints only the min, mid and upper marks, rounded to whole numbers, so with Zlo
                // 1 and Zhi 8 it prints 1, 4 and 8.
                lt.legendName = GridLegendType.Watershed;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Watersheds";
                }
                else
                {
                    lt.titleOfLegend = "Watersheds" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("slope"))
            {
                // Reached only by names that contain "slope" but do not start with "slope_". These
                // get the black-and-white template with five marks and no bar.
                lt.legendName = GridLegendType.Slope;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Slope";
                }
                else
                {
                    lt.titleOfLegend = "Slope" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("flowaccumulation"))
            {
                // Flow accumulation also uses the black-and-white template. With Zlo 0 and Zhi
                // 5000, the marks are 0, 1250, 2500, 3750, 5000.
                lt.legendName = GridLegendType.FlowAccumulation;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Flow Accumulation";
                }
                else
                {
                    lt.titleOfLegend = "Flow Accumulation" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("topofeatures"))
            {
                // The substring must appear as one word, "topofeatures". It selects the rainbow
                // five-marking template without a colour table.
                lt.legendName = GridLegendType.TopographicalFeatures;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Topo Features";
                }
                else
                {
                    lt.titleOfLegend = "Topo Features" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("depressions"))
            {
                // Checked after "topofeatures", so a name containing both substrings is titled
                // "Topo Features".
                lt.legendName = GridLegendType.Depressions;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Depressions";
                }
                else
                {
                    lt.titleOfLegend = "Depressions" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("lmf") || grd.IsThisALandMapRConcavePlanarConvexGrid())
            {
                // Taken when the name contains "lmf" or the grid itself passes the
                // concave/planar/convex check. No marks are set, so the legend shows only the
                // three text labels on the three-marking template.
                lt.legendName = GridLegendType.LandMapR;
                lt.transparencyApplied = true;
                lt.lowString = "Concave";
                lt.midString = "Planar";
                lt.upperString = "Convex";
                lt.titleOfLegend = "LandMapR Topography Modelling";
            }
            else if (grd.FileName.ToLower().Contains("water_holding_capacity"))
            {
                // The water-named branches here use fixed titles that already contain a unit, with
                // no units check. They draw the grid's own colours with rounding worked out from
                // the data.
                lt.legendName = GridLegendType.Desert;
                lt.titleOfLegend = "Water Holding Capacity (mm)";
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("avail_water_total"))
            {
                // Tested before "avail_water" because that shorter text also appears in
                // "avail_water_total". Swapping the two tests would give total-water grids the
                // wrong title.
                lt.legendName = GridLegendType.Desert;
                lt.titleOfLegend = "Available Water Total (mm)";
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("avail_water"))
            {
                // Matches every remaining name containing "avail_water". The marks feed the Desert
                // template, which prints min, mid and upper.
                lt.legendName = GridLegendType.Desert;
                lt.titleOfLegend = "Available Water (mm)";
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if (grd.FileName.ToLower().Contains("water_content"))
            {
                // The last name-based test. A name with none of the substrings above then goes to
                // the mean check.
                lt.legendName = GridLegendType.Desert;
                lt.titleOfLegend = "Water Content (%)";
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
                lt.transparencyApplied = true;
            }
            else if ((grd.GridMean >= 100) || grd.FileName.ToLower().Contains("lidar") || grd.FileName.ToLower().Contains("elevation"))
            {
                // Taken when the grid's mean is at least 100, whatever the name, or when the name
                // contains "lidar" or "elevation". For example, a grid named "survey.grd" with
                // mean 350.4 is given this legend. This branch leaves transparencyApplied false.
                lt.legendName = GridLegendType.Elevation;
                if (this.ShouldINOTUseUnitsWithThisLegend(grd))
                {
                    lt.titleOfLegend = "Field Elevation";
                }
                else
                {
                    lt.titleOfLegend = "Field Elevation" + " (" + this.chooseUnitsToUse(grd) + ")";
                }
                // Marks are computed the same way as in the other numeric branches. With Zlo 240
                // and Zhi 260, they are 240, 245, 250, 255, 260.
                lt.minValue = grd.Zlo;
                lt.midValue = (grd.Zlo + grd.Zhi) / 2.0;
                lt.upperValue = grd.Zhi;
                lt.minMidValue = (lt.midValue + lt.minValue) / 2.0;
                lt.midUpperValue = (lt.upperValue + lt.midValue) / 2.0;
            }
            else
            {
                // The fallback for every grid that no test above matches. It has text labels, no
                // marks and no colour table, so its legend shows Low, Med and High with no bar.
                lt.legendName = GridLegendType.Electrical_Conductivity;
                lt.transparencyApplied = true;
                lt.lowString = "Low";
                lt.midString = "Med";
                lt.upperString = "High";
                lt.titleOfLegend = "Electrical Conductivity";
            }

            // Exactly one branch has run, so the returned legend always has a legendName and a
            // non-empty title.
            return lt;
        }
    }
}
