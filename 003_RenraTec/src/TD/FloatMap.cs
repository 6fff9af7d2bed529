/*
 * Wraps a width-by-height grid of floats stored row by row, with NaN marking cells that hold no
 * data. It converts units in place, and builds new maps by block downsampling or by averaging each
 * valued cell over a rounded neighbourhood. It also renders the values as a grayscale SkiaSharp
 * bitmap or PNG, or exports the valued cells as points of a surfer grid placed at a given origin
 * and cell size. Dispose drops the value array, so no other method that reads cells may run
 * afterwards.
 */
using RenraTec.GIS.SurferGrid;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;

namespace RenraTec.TD
{
    public class FloatMap : IDisposable
    {
        private bool isDisposed;
        /// <summary>
        /// Cell (x, y) lives at index y * width + x throughout.
        /// </summary>
        private float[] mapValues;
        private readonly int width;
        private readonly int height;

        public FloatMap(int width, int height)
        {
            this.width = width;
            this.height = height;
            // Zero-filled, not NaN, so every cell starts as a valued 0.
            mapValues = new float[width * height];
        }

        public FloatMap(int width, int height, float[] mapValues)
        {
            this.width = width;
            this.height = height;
            // Keeps the caller's array itself, so later changes through either side are seen by
            // both; its length should be width * height.
            this.mapValues = mapValues;
        }

        public FloatMap(int width, int height, byte[] mapValues) : this(width, height)
        {
            // Copies raw bytes into the float array, four bytes per cell in the machine's byte
            // order; a byte array longer than 4 * width * height makes BlockCopy throw.
            Buffer.BlockCopy(mapValues, 0, this.mapValues, 0, mapValues.Length);
        }

        public float[] GetMapValues()
        {
            // The live array, not a copy.
            return mapValues;
        }

        public void ConvertUnits(string fromUnit, string toUnit)
        {
            // Equal unit names mean no work; otherwise each valued cell is converted in place and
            // NaN cells stay NaN.
            if (fromUnit != toUnit)
            {
                for (var i = 0; i < mapValues.Length; i++)
                {
                    if (!float.IsNaN(mapValues[i]))
                    {
                        mapValues[i] = (float)Helper.UnitConversion.ConvertUnits(mapValues[i], fromUnit, toUnit);
                    }
                }
            }
        }

        public enum DownSampleMode
        {
            Point,
            Sum
        }

        /// <summary>
        /// Downsamples the current map while preserving the aspect.
        /// </summary>
        /// <param name="downsampleFactor">The downsample factor.</param>
        /// <param name="downsampleMode">The downsample mode.</param>
        public FloatMap DownSample(int downsampleFactor, DownSampleMode downsampleMode)
        {
            // Ceiling keeps partial edge blocks: width 10 with factor 4 gives 3 columns, the last
            // covering only columns 8 and 9.
            var downsampledWidth = (int)Math.Ceiling((float)width / downsampleFactor);
            var downsampledHeight = (int)Math.Ceiling((float)height / downsampleFactor);
            var downsampledMapValues = new float[downsampledWidth * downsampledHeight];

            for (var i = 0; i < downsampledMapValues.Length; i++)
            {
                // Blocks with no valued cell keep NaN.
                downsampledMapValues[i] = float.NaN;
            }

            for (var x = 0; x < width; x += downsampleFactor)
            {
                for (var y = 0; y < height; y += downsampleFactor)
                {
                    var value = 0f;
                    var numPixels = 0;
                    // Sum adds every valued cell of the block, giving a total rather than a mean;
                    // Point keeps the first valued cell, scanning column x top to bottom, then
                    // column x + 1, and so on.
                    for (var i = 0; i < downsampleFactor; i++)
                    {
                        var currentX = x + i;
                        for (var j = 0; j < downsampleFactor; j++)
                        {
                            var currentY = y + j;
                            // Drops cells past the right or bottom edge in partial blocks.
                            if (currentX < width && currentY < height)
                            {
                                var currentPixel = mapValues[currentY * width + currentX];
                                if (!float.IsNaN(currentPixel))
                                {
                                    value += currentPixel;
                                    numPixels++;
                                    if (downsampleMode == DownSampleMode.Point)
                                    {
                                        break;
                                    }
                                }
                            }
                        }

                        if (downsampleMode == DownSampleMode.Point && numPixels > 0)
                        {
                            break;
                        }
                    }

                    if (numPixels > 0)
                    {
                        var destX = x / downsampleFactor;
                        var destY = y / downsampleFactor;
                        downsampledMapValues[destY * downsampledWidth + destX] = value;
                    }
                }
            }

            return new FloatMap(downsampledWidth, downsampledHeight, downsampledMapValues);
        }

        public FloatMap RadialSmooth(int smoothingLevel = 3, float nullValue = float.NaN)
        {
            // Levels below 1 act as 1, whose pattern is the cell alone, so the result copies the
            // map.
            smoothingLevel = Math.Max(smoothingLevel, 1);
            GetSmoothingPattern(smoothingLevel, out var range, out int[] patternStart, out int[] patternEnd);
            var smoothedMapValues = new float[mapValues.Length];

            for (var i = 0; i < smoothedMapValues.Length; i++)
            {
                // Cells that are NaN or nullValue in the input stay nullValue; no empty cell gains
                // a value from its neighbours.
                smoothedMapValues[i] = nullValue;
            }

            for (var y = 0; y < height; y++)
            {
                for (var x = 0; x < width; x++)
                {
                    var value = mapValues[y * width + x];
                    // When nullValue is NaN the second test always passes, so only NaN is
                    // excluded.
                    if (!float.IsNaN(value) && value != nullValue)
                    {
                        var sum = 0f;
                        var numElements = 0;
                        for (var i = -range; i <= range; i++)
                        {
                            var currentY = y + i;
                            if (currentY >= 0 && currentY < height)
                            {
                                var currentPatternIndex = i + range;
                                // Row offset i picks a horizontal span from the pattern;
                                // neighbours off the map or without a value count toward neither
                                // sum nor count, so edge cells average fewer values.
                                for (var j = patternStart[currentPatternIndex]; j <= patternEnd[currentPatternIndex]; j++)
                                {
                                    var currentX = x + j;
                                    if (currentX >= 0 && currentX < width)
                                    {
                                        value = mapValues[currentY * width + currentX];
                                        if (!float.IsNaN(value) && value != nullValue)
                                        {
                                            sum += value;
                                            numElements++;
                                        }
                                    }
                                }
                            }
                        }

                        if (numElements > 0)
                        {
                            smoothedMapValues[y * width + x] = sum / numElements;
                        }
                    }
                }
            }

            return new FloatMap(width, height, smoothedMapValues);
        }

        /// <summary>
        /// Builds, for each row offset from -range to range, the column span to average. Level 3
        /// gives range 2 and spans ±1, ±2, ±2, ±2, ±1, a rounded 5 by 5 shape; level 2 gives three
        /// rows of ±1, a 3 by 3 square.
        /// </summary>
        static void GetSmoothingPattern(int smoothingLevel, out int range, out int[] patternStart, out int[] patternEnd)
        {
            range = smoothingLevel - 1;
            patternStart = new int[smoothingLevel * 2 - 1];
            patternEnd = new int[smoothingLevel * 2 - 1];
            for (var i = 0; i < smoothingLevel; i++)
            {
                if (i < smoothingLevel - 1)
                {
                    // Row i from the top and its mirror from the bottom both span ±(i + 1).
                    patternStart[i] = -i - 1;
                    patternEnd[i] = i + 1;
                    patternStart[(range * 2) - i] = -i - 1;
                    patternEnd[(range * 2) - i] = i + 1;
                }
                else
                {
                    // The middle row spans ±range.
                    patternStart[i] = -i;
                    patternEnd[i] = i;
                }
            }
        }

        /// <summary>
        /// Gray level is proportional to the largest valued cell: with maximum 8, a cell of 4 gives
        /// (4 / 8) * 255 = 127.5, cast down to 127; NaN cells are fully transparent.
        /// </summary>
        public SKBitmap CreateSKBitmap()
        {
            var bitmap = new SKBitmap(new SKImageInfo(width, height));
            var pixels = bitmap.Pixels;
            var maxMapValue = float.MinValue;
            foreach (var mapValue in mapValues)
            {
                if (!float.IsNaN(mapValue) && mapValue > maxMapValue)
                {
                    maxMapValue = mapValue;
                }
            }

            for (var x = 0; x < width; x++)
            {
                for (var y = 0; y < height; y++)
                {
                    var mapValue = mapValues[y * width + x];
                    SKColor pixelColor;
                    if (float.IsNaN(mapValue))
                    {
                        pixelColor = new SKColor(0, 0, 0, 0);
                    }
                    else
                    {
                        var intensity = (byte)((mapValue / maxMapValue) * 255);
                        pixelColor = new SKColor(intensity, intensity, intensity);
                    }

                    pixels[(y * width) + x] = pixelColor;
                }
            }

            // In SkiaSharp, Pixels returns a copy, so the edited array must be written back.
            bitmap.Pixels = pixels;
            return bitmap;
        }

        public Grid CreateGrid(double fieldSouthing, double fieldWesting, double metersPerPixel)
        {
            // Extent is the given south-west origin plus map size in metres: 200 columns at 0.5 m
            // per pixel give Xhi = fieldWesting + 100.
            var grid = new Grid
            {
                Ylo = fieldSouthing,
                Yhi = fieldSouthing + (height * metersPerPixel),
                Xlo = fieldWesting,
                Xhi = fieldWesting + (width * metersPerPixel),
                XCols = width,
                YRows = height,
                Points = new List<GridPoint>()
            };

            for (var y = 0; y < grid.YRows; y++)
            {
                for (var x = 0; x < grid.XCols; x++)
                {
                    var pointValue = mapValues[y * width + x];

                    if (!float.IsNaN(pointValue))
                    {
                        // Only valued cells become points, placed by column and row index rather
                        // than metres.
                        var gridPoint = new GridPoint(x, y, pointValue) { XPos = x, YPos = y };
                        grid.Points.Add(gridPoint);
                    }
                }
            }

            grid.UpdateZloAndZhi();
            return grid;
        }

        public void SaveAsPng(string path)
        {
            using (var image = SKImage.FromBitmap(CreateSKBitmap()))
            using (var data = image.Encode(SKEncodedImageFormat.Png, 80))
            using (FileStream stream = File.OpenWrite(path))
            {
                data.SaveTo(stream);
            }
        }

        public bool IsMapEmpty()
        {
            // True when every cell is NaN or 0, including a map with no cells; the scan stops at
            // the first other value.
            var isMapEmpty = true;
            foreach (var mapValue in mapValues)
            {
                if (!float.IsNaN(mapValue) && mapValue != 0)
                {
                    isMapEmpty = false;
                    break;
                }
            }

            return isMapEmpty;
        }

        #region IDisposable

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// A second call returns early; afterwards any method reading cells meets a null array and
        /// throws.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (isDisposed)
            {
                return;
            }

            mapValues = null;

            isDisposed = true;
        }
        #endregion
    }
}
