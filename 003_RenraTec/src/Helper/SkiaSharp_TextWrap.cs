/*
 * Word-wraps text to a pixel width using SkiaSharp text measurement and returns each line with its
 * measured width. Explicit newlines first split the text into paragraphs. Each paragraph is
 * wrapped on its own, so every paragraph yields at least one line.
 */
using System;
using System.Linq;
using SkiaSharp;
using System.Collections.Generic;
using System.Text;

namespace RenraTec.Helper
{
    /// <summary>
    /// Some convenience methods for SkiaSharp
    /// </summary>
    public static class SkiaSharp_Helper
    {
        /// <summary>
        /// Splits text into lines for the width based from the specified paint
        /// </summary>
        /// <param name="text">Text to split</param>
        /// <param name="paint">Paint to use for measuring text width</param>
        /// <param name="maxWidth">Maximum supported width</param>
        /// <returns>Array of <see cref="SplitLine"/> instances.</returns>
        public static SplitLine[] SplitLines(string text, SKPaint paint, float maxWidth)
        {
            // The space width is measured once. Each word is stored with one trailing space, and
            // its recorded width includes that space.
            var spaceWidth = paint.MeasureText(" ");
            var splitLines = text
                .Split('\n')
                .SelectMany(line =>
                {
                    var lines = new List<SplitLine>();
                    // Splitting on single spaces keeps empty entries, so two consecutive spaces
                    // add an empty word whose width is just one space.
                    var words = line.Split(new string[] { " " }, StringSplitOptions.None);
                    var lineBuilder = new StringBuilder();
                    var lineWidth = 0f;
                    for (var i = 0; i < words.Length; i++)
                    {
                        var word = words[i];
                        var wordWidth = paint.MeasureText(word);
                        var wordWithSpaceWidth = wordWidth + spaceWidth;
                        var wordWithSpace = word + " ";

                        // The test leaves out the new word's trailing space, while lineWidth
                        // already includes the earlier ones. Example with maxWidth 100, space 5,
                        // word widths 40, 40, 30: line width goes 45, then 90, then 90 + 30 > 100
                        // wraps, starting a new line of width 35. A word wider than maxWidth at
                        // the start first emits an empty line, then sits alone on an over-wide
                        // line.
                        if (lineWidth + wordWidth > maxWidth)
                        {
                            lines.Add(new SplitLine()
                            {
                                Value = lineBuilder.ToString(),
                                Width = lineWidth
                            });
                            lineBuilder = new StringBuilder(wordWithSpace);
                            lineWidth = wordWithSpaceWidth;
                        }
                        else
                        {
                            lineBuilder.Append(wordWithSpace);
                            lineWidth += wordWithSpaceWidth;
                        }
                    }
                    // The last line is always added. A non-empty Value therefore ends with a
                    // trailing space, and an empty paragraph gives one line holding a single
                    // space.
                    lines.Add(new SplitLine()
                    {
                        Value = lineBuilder.ToString(),
                        Width = lineWidth
                    });

                    return lines.ToArray();
                })
                .ToArray();

            return splitLines;
        }
    }

    /// <summary>
    /// Represents a split line
    /// </summary>
    public class SplitLine
    {
        /// <summary>
        /// Line text, including the trailing space after its last word.
        /// </summary>
        public string Value { get; set; }
        /// <summary>
        /// Width measured with the paint passed to SplitLines, including the trailing space.
        /// </summary>
        public float Width { get; set; }
    }
}
