/*
 * Describes raster files and builds their colour legends. Given a path and a scene background
 * colour, RasterFileSet reads a plain-text sidecar of resolution, position and data-range values
 * for .grd and .bmp files, then builds a legend bitmap and keeps it in Legend. To do that,
 * GrdToKml.CreateLegendType fills a LegendType, which KMLFile.CreateLegendUsingSkiaSharp draws
 * from. Separately, ReadProperties decodes a binary grid header into the Nx to Zhi fields.
 */
using RenraTec.Helper;
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using Path = System.IO.Path;

namespace RenraTec.GIS.MultiKMZExport
{
    public class LegendType
    {
        public Legends legendName { get; set; }
        public bool transparencyApplied { get; set; }
        public double minValue { get; set; }
        public double minMidValue { get; set; }
        public double midValue { get; set; }
        public double midUpperValue { get; set; }
        public double upperValue { get; set; }
        public string lowString { get; set; }
        public string midString { get; set; }
        public string upperString { get; set; }
        public double value10 { get; set; }
        public double value20 { get; set; }
        public double value30 { get; set; }
        public double value40 { get; set; }
        public double value60 { get; set; }
        public double value70 { get; set; }
        public double value80 { get; set; }
        public double value90 { get; set; }
        public string titleOfLegend { get; set; }
        public ColorMapTable ColorMapTable { get; set; }

        /// <summary>
        /// Defaults to an empty string rather than null.
        /// </summary>
        public string MapSupplementaryText { get; set; } = "";
    }

    /// <summary>
    /// The Legend bitmap is marked NonSerialized, so runtime serialization leaves it out.
    /// </summary>
    [Serializable]
    public class RasterFileSet
    {
        /// <summary>
        /// Starts empty because ReadProperties appends the four header characters to it.
        /// </summary>
        public string Id { get; set; } = string.Empty;
        public string units { get; set; }
        public float Xres { get; set; }
        public int field1 { get; set; } // Borland Pascal REAL datatype is not compatible with .NET Single type. According to legacy code this is just two zeros in the in the data.
        public int field2 { get; set; }
        public float Yres { get; set; }
        public double Easting { get; set; }
        public double Northing { get; set; }
        public double minDataValue { get; set; }
        public double maxDataValue { get; set; }
        public double decimalPrecision { get; set; }
        /// <summary>
        /// Starts as an empty list, so GenerateLegend's Count check works even when no colours have
        /// been added.
        /// </summary>
        public List<SKColor> colorGroups = new List<SKColor>();
        [NonSerialized]
        public SkiaSharp.SKBitmap Legend;

        public short Nx { get; set; }
        public short Ny { get; set; }
        public double Xlo { get; set; }
        public double Xhi { get; set; }
        public double Ylo { get; set; }
        public double Yhi { get; set; }
        public double Zlo { get; set; }
        public double Zhi { get; set; }
        public string FileName { get; set; }
        /// <summary>
        /// Only records the name. No sidecar is read and Legend stays null.
        /// </summary>
        public RasterFileSet(string fileName)
        {
            this.FileName = fileName;
        }
        public RasterFileSet(string filePath, SKColor sceneBackColor)
        {
            Initialize(filePath, sceneBackColor);
        }
        /// <summary>
        /// The header is 56 bytes: four ID bytes, two Int16 counts, then six doubles. BitConverter
        /// reads them in the machine's byte order. A wrong ID throws after only four bytes have
        /// been read.
        /// </summary>
        protected void ReadProperties(System.IO.BufferedStream inputStream)
        {

            byte[] byteArray = new byte[8];
            inputStream.Read(byteArray, 0, 4);
            // Each byte is decoded on its own, so Id gains one character per byte.
            for (int i = 0; i < 4; i++)
            {
                byte[] singleByte = new byte[1];
                singleByte[0] = byteArray[i];
                this.Id += System.Text.Encoding.UTF8.GetString(singleByte).ToString();
            }
            if (this.Id != "DSBB")
            {
                throw new Exception("Not a Surfer 6 binary grid. ID = " + this.Id);
            }
            inputStream.Read(byteArray, 0, 2);
            this.Nx = BitConverter.ToInt16(byteArray, 0);
            inputStream.Read(byteArray, 0, 2);
            this.Ny = BitConverter.ToInt16(byteArray, 0);
            inputStream.Read(byteArray, 0, 8);
            this.Xlo = BitConverter.ToDouble(byteArray, 0);
            inputStream.Read(byteArray, 0, 8);
            this.Xhi = BitConverter.ToDouble(byteArray, 0);
            inputStream.Read(byteArray, 0, 8);
            this.Ylo = BitConverter.ToDouble(byteArray, 0);
            inputStream.Read(byteArray, 0, 8);
            this.Yhi = BitConverter.ToDouble(byteArray, 0);
            inputStream.Read(byteArray, 0, 8);
            this.Zlo = BitConverter.ToDouble(byteArray, 0);
            inputStream.Read(byteArray, 0, 8);
            this.Zhi = BitConverter.ToDouble(byteArray, 0);
        }

        /// <summary>
        /// For "maps/site.grd" this loads "maps/site.gdw", and for "maps/site.bmp" it loads
        /// "maps/site.bpw". Any other extension skips the sidecar, so colorGroups stays empty and
        /// the legend comes out null unless the name is a SYBEBEX map.
        /// </summary>
        private void Initialize(string filePath, SKColor sceneBackColor)
        {
            this.FileName = filePath;
            string ext = Path.GetExtension(filePath);
            if ((ext == ".grd") || (ext == ".bmp"))
            {
                string @extension = Path.GetExtension(filePath).ToLowerInvariant() == ".grd" ? ".gdw" : ".bpw";
                LoadExtendedAttributesFile(Path.GetDirectoryName(filePath), Path.GetFileNameWithoutExtension(filePath), @extension);
            }
            CreateLegend(sceneBackColor);
        }

        protected void CreateLegend(SKColor sceneBackColor)
        {
            Legend = GenerateLegend(this, sceneBackColor);
        }

        /// <summary>
        /// Returns null when there are no colour groups and the name is not a SYBEBEX map.
        /// Otherwise it builds the settings, draws the legend and tints it for the background
        /// colour.
        /// </summary>
        public static SKBitmap GenerateLegend(RasterFileSet rasterFile, SKColor sceneBackColor)
        {
            SKBitmap legend = null;

            string FileTitle = string.Empty;
            string MapSupplementaryText = string.Empty;
            string MapName = Path.GetFileName(rasterFile.FileName);
            string MapNameWithoutExtension = Path.GetFileNameWithoutExtension(rasterFile.FileName);
            string MapUnits = string.Empty;
            string ColorFormat = "Default by filename";
            string ColorMapFilename = string.Empty;
            // Counted before the SYBEBEX override below. A SYBEBEX map name always forces 10 colours,
            // even when there are no colour groups.
            int numberOfColors = grdFile.howManyDiscreteColors(rasterFile.colorGroups);
            bool doNotAlterColors = false;
            // When there are no colour groups and the name is not a SYBEBEX map, the method returns
            // null, so callers must allow a null Legend.
            if ((rasterFile.colorGroups.Count > 0) || (SYBEBEX.IsSybebexMapName(rasterFile.FileName)))
            {
                if (SYBEBEX.IsSybebexMapName(rasterFile.FileName))
                {
                    numberOfColors = 10;
                }
                LegendType ls = GrdToKml.CreateLegendType(rasterFile, FileTitle, MapSupplementaryText, MapName, MapNameWithoutExtension, MapUnits, ColorFormat, ColorMapFilename, numberOfColors, doNotAlterColors);
                // A black background gets WhiteSmoke text, and any other background gets black
                // text.
                SKColor legendFontColor = sceneBackColor == SKColors.Black ? SKColors.WhiteSmoke : SKColors.Black;
                legend = KMLFile.CreateLegendUsingSkiaSharp(ls, rasterFile, rasterFile.colorGroups, legendFontColor);
                // Only exact opaque white pixels change, and they keep their alpha. On a white
                // background, pure white pixels become black, while anti-aliased grey pixels stay
                // as they were.
                if (sceneBackColor != SKColors.Black)
                {
                    for (int x = 0; x < legend.Width; x++)
                    {
                        for (int y = 0; y < legend.Height; y++)
                        {
                            SKColor pixelColor = legend.GetPixel(x, y);
                            if (pixelColor == SKColors.White)
                            {
                                legend.SetPixel(x, y, new SKColor(legendFontColor.Red, legendFontColor.Green, legendFontColor.Blue, pixelColor.Alpha));
                            }
                        }
                    }
                }
            }

            return legend;
        }

        public void LoadExtendedAttributesFile(string folder, string baseFilename, string @extension = ".gdw")
        {
            var allLines = System.IO.File.ReadAllLines(Path.Combine(folder, baseFilename + @extension));
            Xres = float.Parse(allLines[0]);
            field1 = int.Parse(allLines[1]);
            field2 = int.Parse(allLines[2]);
            Yres = float.Parse(allLines[3]);
            Easting = double.Parse(allLines[4]);
            Northing = double.Parse(allLines[5]);
            try
            {
                minDataValue = double.Parse(allLines[6]);
                try
                {
                    maxDataValue = double.Parse(allLines[7]);
                }
                catch (OverflowException e)
                {
                    if (e.Message.Contains("Value was either too large or too small for a Double"))
                    {
                        maxDataValue = double.MaxValue; // If it is too big we can just set it to max as it won't be any larger than that.
                    }
                    else
                    {
                        // The rethrow is caught by the outer catch, so it only skips units and
                        // decimalPrecision.
                        throw;
                    }
                }
                units = allLines[8];
                // Parsed with int.Parse, so "2" works but "2.0" throws and is swallowed, after
                // units has already been set.
                decimalPrecision = int.Parse(allLines[9]);
            }
            catch (Exception)
            {

            }

        }

    }
}
