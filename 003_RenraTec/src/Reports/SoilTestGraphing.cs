/*
 * Renders soil-test charts to PNG files in the system temp folder and returns each file's path.
 * DrawZonesLegend draws one strip with a colour swatch and label per zone. DrawNutrient strips
 * unit suffixes from the values, then draws a title, a grey scale and one group of bars per
 * nutrient set. Both methods pick colours through GetZonePaint, so a zone gets the same colour in
 * the legend and in the bars as long as both receive the same zone titles in the same order. The
 * shared paint tables are static and read-only after type initialisation.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using RenraTec.Models;
using SkiaSharp;

namespace RenraTec.Reports
{
    public class SoilTestGraphing
    {
        /// <summary>
        /// Keys are zone titles after GetZonePaint's normalisation. Each zone pair shares one
        /// colour across its plain, "b" and "subsoil" variants. Keys "0" to "9" are a fallback
        /// palette handed out in order to titles that match no key.
        /// </summary>
        static readonly Dictionary<string, SKPaint> ZonePaints = new Dictionary<string, SKPaint>()
        {
            {"zone12", CreateZonePaint(SKColors.Red)},
            {"zone12b", CreateZonePaint(SKColors.Red)},
            {"zone12subsoil", CreateZonePaint(SKColors.Red)},
            {"zone34", CreateZonePaint(new SKColor(255, 192, 0))},
            {"zone34b", CreateZonePaint(new SKColor(255, 192, 0))},
            {"zone34subsoil", CreateZonePaint(new SKColor(255, 192, 0))},
            {"zone56", CreateZonePaint(SKColors.Yellow)},
            {"zone56b", CreateZonePaint(SKColors.Yellow)},
            {"zone56subsoil", CreateZonePaint(SKColors.Yellow)},
            {"zone78", CreateZonePaint(new SKColor(146, 208, 80))},
            {"zone78b", CreateZonePaint(new SKColor(146, 208, 80))},
            {"zone78subsoil", CreateZonePaint(new SKColor(146, 208, 80))},
            {"zone910", CreateZonePaint(new SKColor(83, 129, 53))},
            {"zone910b", CreateZonePaint(new SKColor(83, 129, 53))},
            {"zone910subsoil", CreateZonePaint(new SKColor(83, 129, 53))},

            {"composite", CreateZonePaint(SKColors.SlateBlue)},
            {"treated", CreateZonePaint(SKColors.Fuchsia)},
            {"knoll", CreateZonePaint(SKColors.Aqua)},
            {"depression", CreateZonePaint(SKColors.Turquoise)},
            {"midslope", CreateZonePaint(SKColors.DodgerBlue)},
            {"midslope2", CreateZonePaint(SKColors.Firebrick)},
            {"midslope3", CreateZonePaint(SKColors.Aquamarine)},
            {"nhalf", CreateZonePaint(SKColors.DarkOliveGreen)},
            {"shalf", CreateZonePaint(SKColors.GreenYellow)},
            {"whalf", CreateZonePaint(SKColors.IndianRed)},
            {"ehalf", CreateZonePaint(SKColors.Chartreuse)},
            {"nequarter", CreateZonePaint(SKColors.Orchid)},
            {"ne14", CreateZonePaint(SKColors.Orchid)},
            {"nwquarter", CreateZonePaint(SKColors.DarkSlateGray)},
            {"nw14", CreateZonePaint(SKColors.DarkSlateGray)},
            {"sequarter", CreateZonePaint(SKColors.Lavender)},
            {"se14", CreateZonePaint(SKColors.Lavender)},
            {"swquarter", CreateZonePaint(SKColors.Honeydew)},
            {"sw14", CreateZonePaint(SKColors.Honeydew)},

            {"0", CreateZonePaint(SKColors.CornflowerBlue)},
            {"1", CreateZonePaint(SKColors.Gold)},
            {"2", CreateZonePaint(SKColors.BlanchedAlmond)},
            {"3", CreateZonePaint(SKColors.Brown)},
            {"4", CreateZonePaint(SKColors.MistyRose)},
            {"5", CreateZonePaint(SKColors.Gainsboro)},
            {"6", CreateZonePaint(SKColors.OliveDrab)},
            {"7", CreateZonePaint(SKColors.LightBlue)},
            {"8", CreateZonePaint(SKColors.LightPink)},
            {"9", CreateZonePaint(SKColors.Maroon)},
        };

        /// <summary>
        /// Two greys used in turn for the horizontal bands behind the bars.
        /// </summary>
        static readonly List<SKPaint> ScalePaints = new List<SKPaint>()
        {
            CreateZonePaint(new SKColor(224, 224, 224)),
            CreateZonePaint(new SKColor(192, 192, 192)),
        };

        private const float NutrientWidth = 300f;
        private const float BarHeight = 500f;

        private const float LegendSize = 50f;
        /// <summary>
        /// 30 px of padding.
        /// </summary>
        private const float PaddingSize = LegendSize * 0.6f;

        /// <summary>
        /// 48 px title text.
        /// </summary>
        private const float TitleHeight = LegendSize * 0.96f;
        private const float SubTitleHeight = 40f;
        /// <summary>
        /// 32 px legend label text.
        /// </summary>
        private const float LegendTitleHeight = LegendSize * 0.64f;
        private const int ScaleIntervals = 10;
        private const int NutrientScaleTextWidth = 80;

        /// <summary>
        /// Draw the Zone legend.
        /// </summary>
        /// <returns>The zones legend.</returns>
        /// <param name="zoneTitles">Zone titles.</param>
        public static string DrawZonesLegend(List<string> zoneTitles)
        {
            // A fresh GUID name per call, so repeated calls do not overwrite each other's files.
            var tempFilename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
            // Allows 250 px per title, for example 750 px for three zones, at a fixed height of 50
            // px. A swatch plus its gap uses 65 px, and each label is followed by another 60 px.
            var bitmap = new SKBitmap(new SKImageInfo(200 * zoneTitles.Count + (int)(LegendSize * zoneTitles.Count), (int)LegendSize));
            using (SKCanvas canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.White);
                //Legend
                var x = 0f;
                // The fallback palette counter starts at 0 for each legend, in the same way
                // DrawBarChart starts it for each bar group, so unmatched titles get the same
                // fallback colours in both places.
                var defaultPaint = 0;
                for (int i = 0; i < zoneTitles.Count; i++)
                {
                    DrawZoneLegend(zoneTitles[i], GetZonePaint(zoneTitles, i, ref defaultPaint), ref x, canvas);
                }
            }

            // NutrientScaleTextWidth (80) is passed as the encoder's quality argument.
            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Png, NutrientScaleTextWidth))
            using (Stream w = File.OpenWrite(tempFilename))
            {
                // save the data to a stream
                data.SaveTo(w);
            }

            return tempFilename;
        }

        /// <summary>
        /// Normalises the title by lowercasing it and removing spaces, commas, slashes and
        /// parentheses before the lookup. For example, "Zone 3/4 (B)" becomes "zone34b". A title
        /// that matches no key takes the fallback key equal to the current counter, and the counter
        /// is then advanced. Only "0" to "9" exist, so at most ten unmatched titles can be served
        /// for each counter.
        /// </summary>
        private static SKPaint GetZonePaint(List<string> zoneTitles, int zoneID, ref int defaultPaint)
        {
            var zoneTitle = zoneTitles[zoneID].ToLowerInvariant().Replace(" ", string.Empty).Replace(",", string.Empty).Replace("/", string.Empty).Replace("(", string.Empty).Replace(")", string.Empty);
            var foundPaint = ZonePaints.TryGetValue(zoneTitle, out var zonePaint);
            if (!foundPaint)
            {
                zonePaint = ZonePaints[defaultPaint.ToString()];
                defaultPaint++;
            }
            return zonePaint;
        }

        /// <summary>
        /// Draws the nutrient data into a bar chart.
        /// </summary>
        /// <returns>The nutrient graph.</returns>
        /// <param name="zoneTitles">Zone titles.</param>
        /// <param name="nutrient">Nutrient.</param>
        /// <param name="nutrientSets">Nutrient sets.</param>
        public static string DrawNutrient(List<string> zoneTitles, string nutrient, string nutrientDescription, List<NutrientSet> nutrientSets)
        {
            // This runs first because it rewrites the caller's ZoneResults in place, removing the
            // "(unit)" suffixes before any value is parsed.
            var nutrientDisplayFormatResults = SanitizeNutrientValues(nutrientSets);
            // The unit is shown in the title only when every suffixed value used the same one.
            // With mixed units, or with no units at all, the title is left unchanged.
            if (nutrientDisplayFormatResults.Count == 1)
            {
                nutrientDescription = nutrientDescription + " (" + nutrientDisplayFormatResults[0] + ")";
            }

            // Splits 300 px among the zones of the first set, with truncation: four zones give 75
            // px each, and seven give 42. At least one set is required, and every set is assumed
            // to have the same zone count.
            int barWidth = (int)(NutrientWidth / nutrientSets[0].ZoneResults.Count);
            var tempFilename = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString() + ".png");
            // 300 × 8 + 50 × 4 = 2600 px wide. The height is 100 + 500 + 50 + 30 = 680 px.
            var width = NutrientWidth * 8 + LegendSize * 4;
            var imageInfo = new SKImageInfo((int)width, (int)(100 + BarHeight + LegendSize + PaddingSize));
            var y = 0f;
            var bitmap = new SKBitmap(imageInfo);
            using (SKCanvas canvas = new SKCanvas(bitmap))
            {
                canvas.Clear(SKColors.White);
                DrawNutrientTitle(nutrientDescription, width, canvas, ref y);

                // The same maximum scales every set, so bars from different depths and years can
                // be compared directly.
                var maxValue = GetMaximumNutrientValue(nutrientSets);
                var nutrientDisplayFormat = SoilTestHelper.DetermineNutrientDisplayFormat(nutrient.ToLowerInvariant(), string.Empty);
                var nutrientScaleTop = SoilTestHelper.FormatNutrientValue(maxValue.ToString(), nutrientDisplayFormat);
                DrawScale(y, width, nutrientScaleTop, canvas);

                // Bars begin at x = 80, where the grey bands start; the scale labels are
                // right-aligned at 70.
                var x = 80f;
                foreach (var nutrientSet in nutrientSets)
                {
                    // Each group is padded by 30 px on both sides, so a group of four 75 px bars
                    // takes 360 px.
                    x += PaddingSize;
                    DrawBarChart(zoneTitles, nutrientSet, maxValue, ref x, y, canvas, barWidth);
                    x += PaddingSize;
                }

                y += LegendSize + (PaddingSize * 2) + SubTitleHeight * 2 + BarHeight;
            }

            using (var image = SKImage.FromBitmap(bitmap))
            using (var data = image.Encode(SKEncodedImageFormat.Png, NutrientScaleTextWidth))
            using (Stream w = File.OpenWrite(tempFilename))
            {
                // save the data to a stream
                data.SaveTo(w);
            }

            return tempFilename;
        }

        /// <summary>
        /// Uses the last "(" in each value, so "35 (in)" yields the unit "in" and leaves "35 "
        /// behind. Values without "(" are left unchanged. Units are collected without duplicates,
        /// in the order they are first found.
        /// </summary>
        private static List<string> SanitizeNutrientValues(List<NutrientSet> nutrientSets)
        {
            // Nutrient display format is not used by graph: 35 (in) -> 35
            var nutrientDisplayFormatResults = new List<string>();
            foreach (var nutrientSet in nutrientSets)
            {
                for (int i = 0; i < nutrientSet.ZoneResults.Count; i++)
                {
                    var result = nutrientSet.ZoneResults[i];
                    var nutrientDisplayFormatStartIndex = result.LastIndexOf("(");
                    if (nutrientDisplayFormatStartIndex >= 0)
                    {
                        var nutrientDisplayFormat = result.Substring(nutrientDisplayFormatStartIndex).Replace("(", string.Empty).Replace(")", string.Empty);
                        if (!nutrientDisplayFormatResults.Contains(nutrientDisplayFormat))
                        {
                            nutrientDisplayFormatResults.Add(nutrientDisplayFormat);
                        }
                        nutrientSet.ZoneResults[i] = result.Remove(nutrientDisplayFormatStartIndex);
                    }
                }
            }
            return nutrientDisplayFormatResults;
        }

        /// <summary>
        /// Values that do not parse as numbers are skipped, and the result starts at 0. As a
        /// result, all-negative or all-text data returns 0, and DrawBarChart then draws nothing.
        /// The trailing space left by SanitizeNutrientValues is accepted because double.TryParse
        /// allows trailing white space by default.
        /// </summary>
        private static double GetMaximumNutrientValue(List<NutrientSet> nutrientSets)
        {
            var maxValue = 0.0;
            foreach (var nutrientSet in nutrientSets)
            {
                foreach (var nutrientValue in nutrientSet.ZoneResults)
                {
                    var isNumeric = double.TryParse(nutrientValue, out var value);
                    if (isNumeric && value >= maxValue)
                    {
                        maxValue = value;
                    }
                }
            }
            return maxValue;
        }

        /// <summary>
        /// Draw the nutrient bar chart title.
        /// </summary>
        /// <returns>The soil report title.</returns>
        /// <param name="title">Title.</param>
        /// <param name="width">Width.</param>
        /// <param name="canvas">Canvas.</param>
        /// <param name="y">The y coordinate.</param>
        private static void DrawNutrientTitle(string title, float width, SKCanvas canvas, ref float y)
        {
            using (var titlePaint = new SKPaint())
            {
                titlePaint.TextSize = TitleHeight;
                titlePaint.IsAntialias = true;
                titlePaint.Color = SKColors.Black;
                titlePaint.IsStroke = false;
                titlePaint.TextAlign = SKTextAlign.Center;

                // The baseline sits one text height below y, so the text's top starts near y.
                canvas.DrawText(title, width / 2, titlePaint.TextSize + y, titlePaint);
                // Moves y below the title and its padding: from 0 to 48 + 30 = 78. Every later
                // element is placed relative to this value.
                y += titlePaint.TextSize + PaddingSize;
            }
        }

        /// <summary>
        /// Draw scale for the nutrient bar grapg.
        /// </summary>
        private static void DrawScale(float y, float width, string maxValueFormatted, SKCanvas canvas)
        {
            using (var titlePaint = new SKPaint())
            {
                titlePaint.TextSize = SubTitleHeight;
                titlePaint.IsAntialias = true;
                titlePaint.Color = SKColors.Black;
                titlePaint.IsStroke = false;
                titlePaint.TextAlign = SKTextAlign.Right;

                // The top label marks the top of the 500 px bar area, and "0" marks its base. Both
                // are shifted down half a text height to centre them roughly on those lines.
                canvas.DrawText(maxValueFormatted, 70, y + titlePaint.TextSize / 2, titlePaint);
                canvas.DrawText("0", 70, y + BarHeight + titlePaint.TextSize / 2, titlePaint);
            }

            var scaleSize = 50;
            // BarHeight / 50 gives ten 50 px bands, alternating between the two greys from y to y
            // + 500. They are drawn before the bars, so the bars paint over them.
            for (var i = 0; i < BarHeight / scaleSize; i++)
            {
                canvas.DrawRect(new SKRect(80, y + i * scaleSize, width, y + (i + 1) * scaleSize), ScalePaints[i % 2]);
            }
        }

        private static void DrawBarChart(List<string> zoneTitles, NutrientSet nutrientSet, double maxValue, ref float xOffset, float y, SKCanvas canvas, int barWidth)
        {
            // When the maximum is zero, no bars or labels are drawn and xOffset does not move. The
            // caller still adds its padding around the group.
            if (maxValue == 0)
            {
                return;
            }
            var zoneCount = 0;
            var x = xOffset;
            var defaultPaint = 0;
            foreach (var nutrientValue in nutrientSet.ZoneResults)
            {
                var height = 0;
                var isNumeric = double.TryParse(nutrientValue, out var value);
                if (isNumeric)
                {
                    // Scales the value against the shared maximum: with a maximum of 40, a value
                    // of 10 gives round(10 / 40 × 500) = 125 px. Non-numeric values keep a height
                    // of 0 but still take up a bar slot.
                    height = (int)Math.Round(value / maxValue * BarHeight);
                }

                // zoneCount indexes zoneTitles, so zoneTitles needs at least as many entries as
                // ZoneResults.
                canvas.DrawRect(new SKRect(x, y + BarHeight - height, x + barWidth, y + BarHeight), GetZonePaint(zoneTitles, zoneCount, ref defaultPaint));

                x += barWidth;
                zoneCount++;
            }
            using (var titlePaint = new SKPaint())
            {
                titlePaint.TextSize = SubTitleHeight;
                titlePaint.IsAntialias = true;
                titlePaint.Color = SKColors.Black;
                titlePaint.IsStroke = false;
                titlePaint.TextAlign = SKTextAlign.Center;
                // Centres the depth and year labels under the group. They sit 40 px and 80 px
                // below the bar base, which is still inside the 680 px image.
                var legendX = xOffset + (x - xOffset) / 2;
                canvas.DrawText(nutrientSet.SampleDepth.ToString(), legendX, y + BarHeight + titlePaint.TextSize, titlePaint);
                canvas.DrawText(nutrientSet.Year.ToString(), legendX, y + BarHeight + titlePaint.TextSize * 2, titlePaint);
            }

            // Hands the group's right edge back, so the caller's next group starts after it.
            xOffset = x;
        }

        private static void DrawZoneLegend(string title, SKPaint legendPaint, ref float x, SKCanvas canvas)
        {
            // The swatch is 50 px square, and its label starts 65 px from the swatch's left edge.
            var width = LegendSize * 1.3f;
            canvas.DrawRect(new SKRect(x, 0, x + LegendSize, LegendSize), legendPaint);
            x += width;

            using (var titlePaint = new SKPaint())
            {
                titlePaint.TextSize = LegendTitleHeight;
                titlePaint.IsAntialias = true;
                titlePaint.Color = SKColors.Black;
                titlePaint.IsStroke = false;
                titlePaint.TextAlign = SKTextAlign.Left;
                var t = title;
                // The baseline at 36 px keeps the 32 px text within the 50 px strip.
                canvas.DrawText(t, x, titlePaint.TextSize + 4, titlePaint);
                // Moves x past the label plus a 60 px gap, truncated to a whole pixel.
                x += (int)(titlePaint.MeasureText(t) + 60);
            }
        }

        private static SKPaint CreateZonePaint(SKColor color)
        {
            // Fill style with antialiasing off, so bars, bands and swatches have hard edges.
            return new SKPaint()
            {
                IsAntialias = false,
                Color = color,
                StrokeCap = SKStrokeCap.Square,
                Style = SKPaintStyle.Fill,
            };
        }
    }
}
