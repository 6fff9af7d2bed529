/*
 * Loads a binary surfer grid from disk together with its colour table, stored beside it under the
 * COL_TAB extension, and turns the values into coloured bitmaps. The constructor reads header
 * properties through the base class, derives cell size, reads the float cells into a FloatMap,
 * then loads the colours and forces the last one transparent. Values are flipped vertically when
 * copied into an x-first array, and each is mapped to a colour band by its place between Zlo and
 * Zhi.
 */
using RenraTec.GIS.MultiKMZExport;
using SkiaSharp;
using System.IO;

namespace RenraTec.TD
{
    public class GridLite : RasterFileSet
    {
        /// <summary>
        /// Cells holding this value count as no data when colouring and smoothing.
        /// </summary>
        public const float NullValue = 1.70141E+38f;

        public GridLite(string filePath, SKColor sceneBackColor) : base(filePath, sceneBackColor)
        {
            CropRecordsCoreTrace.UrhoTrace("GridLite Constructor filePath=" + filePath);
            using (FileStream fileInputStream = new FileStream(filePath, FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var inputStream = new BufferedStream(fileInputStream))
                {
                    //First, read the properties from the .grd file
                    ReadProperties(inputStream);

                    // Cell size per axis is the extent divided by the cell count.
                    XResolution = (Xhi - Xlo) / Nx;
                    YResolution = (Yhi - Ylo) / Ny;

                    // Read from the same stream, so ReadProperties must leave it at the first cell
                    // value.
                    Map = ReadMap(inputStream);
                }
            }

            using (FileStream fileInputStream = new FileStream(Path.ChangeExtension(filePath, "COL_TAB"), FileMode.Open, FileAccess.Read, FileShare.ReadWrite))
            {
                using (var inputStream = new BufferedStream(fileInputStream))
                {
                    colorGroups = grd.GetCOL_TABAttributes(inputStream);
                }

                colorGroups[colorGroups.Count - 1] = new SKColor(1, 1, 1, 0); //The absence of a value should be completely transparent
            }

            if (!Helper.SYBEBEX.IsSybebexMapName(FileName)) //None of the sybebex stuff should show up in the legend
            {
                CreateLegend(sceneBackColor);
            }
        }

        public FloatMap Map { get; }

        public double XResolution { get; set; }

        public double YResolution { get; set; }

        private FloatMap ReadMap(BufferedStream inputStream)
        {
            // Four bytes per cell, taken as raw floats by FloatMap.
            var buffer = new byte[4 * Nx * Ny];
            inputStream.Read(buffer, 0, buffer.Length);

            return new FloatMap((int)this.Nx, (int)Ny, buffer);
        }

        internal float[,] CreateGridArray(int smoothingLevel = 0)
        {
            float[] mapValues;

            // Level 0 uses the stored values directly; other levels smooth first, skipping
            // NullValue cells.
            if (smoothingLevel == 0)
            {
                mapValues = Map.GetMapValues();
            }
            else
            {
                mapValues = Map.RadialSmooth(smoothingLevel, GridLite.NullValue).GetMapValues();
            }

            var gridArray = new float[(int)Nx, (int)Ny];

            for (var x = 0; x < Nx; x++)
            {
                for (var y = 0; y < Ny; y++)
                {
                    // Result row y reads stored row Ny - y - 1: with Ny 100, y 0 takes row 99,
                    // flipping the map vertically.
                    gridArray[x, y] = mapValues[(((int)Ny - y) - 1) * (int) Nx + x];
                }
            }

            return gridArray;
        }

        public SKBitmap CreateSKBitmap()
        {
            float[,] gridValues = CreateGridArray(0);
            SKBitmap bitmap = new SKBitmap(new SKImageInfo((int)Nx, (int)Ny));
            SKColor[] pixels = bitmap.Pixels;

            for (var y = 0; y < Ny; y++)
            {
                for (var x = 0; x < Nx; x++)
                {
                    pixels[(y * bitmap.Width) + x] = GetColor(gridValues[x, y]);
                }
            }

            bitmap.Pixels = pixels;
            return bitmap;
        }

        private SKColor GetColor(float point)
        {
            int colorIndex;
            if (float.IsNaN(point) || point == GridLite.NullValue)
            {
                colorIndex = colorGroups.Count - 1; //last color is transparent
            }
            else if (Zhi == Zlo) //Constant, normally a result of filling in the empty edges of the grid
            {
                colorIndex = 0;
            }
            else
            {
                // Place within Zlo..Zhi picks one of the first Count - 1 colours: with 10 colours
                // and d 0.5 the index is (8 * 0.5) = 4; d 1 gives 8, the last opaque one.
                double d = (point - Zlo) / (Zhi - Zlo);
                if (d > 1)
                {
                    d = 1; //hack to fix problem if Zhi < Zlo
                }

                colorIndex = (int)((colorGroups.Count - 2) * d);
            }

            return colorGroups[colorIndex];
        }
    }
}
