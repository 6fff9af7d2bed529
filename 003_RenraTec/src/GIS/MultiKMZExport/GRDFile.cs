/*
 * Holds one gridded raster surface in memory: a flat list of float cell values plus its extent,
 * elevation range and color table, loaded by the grd extension methods in the constructor. Edits
 * such as inverting, shifting or padding the grid change gridPoints directly, and the statistics,
 * point fabric and preview bitmap are rebuilt by later calls like CalculateMean, CreatePointFabric
 * or RefreshImage. Cells are stored row by row with the bottom row first, which createBmp and the
 * CSV writers both rely on. WriteOutAllFiles saves the binary grid, the text .gdw sidecar and the
 * color table under one base name.
 */
using SkiaSharp;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;

namespace RenraTec.GIS.MultiKMZExport
{
    [Serializable]
    public class grdFile : RasterFileSet
    {
        public bool _IsChanged = false;
        public bool IsSelected { get; set; }
        public string SourceCol_TabFile;
        public bool dbg;
        public string AlternateFileName { get; set; } = "";
        /// <summary>
        /// Setting this to true also rebuilds the point fabric and the cached preview bitmap, so it
        /// is the usual way to push edits through. Setting it to false only clears the flag.
        /// </summary>
        public bool IsChanged
        {
            get
            {
                return _IsChanged;
            }
            set
            {
                _IsChanged = value;
                if (_IsChanged)
                {
                    CreatePointFabric();
                    grdImage = createBmp("", "", false);
                }
            }
        }
        /// <summary>
        /// Cell width from the extent, e.g. Xlo 0, Xhi 1000, Nx 500 gives 2.
        /// </summary>
        public double CalculatedXres => ((Xhi - Xlo) / Nx);
        /// <summary>
        /// Measured from Ylo to Yhi, so the value is negative whenever Yhi is above Ylo.
        /// </summary>
        public double CalculatedYres => ((Ylo - Yhi) / Ny);
        public int PixelCount => gridPoints.Count();
        public string Title { get => baseFilename; }
        public int UTM { get; set; }
        public string Folder { get; set; }
        public ThreeDPoints pointfabric { get; set; }
        public byte[] buff = new byte[10];
        public List<float> gridPoints = new List<float>();
        public long GRDStreamLength { get; set; }
        public long GRDReadPosition { get; set; }
        public long COL_TABStreamLength { get; set; }
        public long COL_TABReadPosition { get; set; }
        public string COL_TABid { get; set; }
        public float point_mean { get; set; }
        /// <summary>
        /// Uses the stored point_mean, so CalculateMean must have run since the last edit to
        /// gridPoints. Null cells are skipped, and if every cell is null the 0/0 division yields
        /// NaN.
        /// </summary>
        public float Standard_Deviation
        {
            get
            {
                double Std_Dev = 0;
                int valid_pixel_count = 0;
                foreach (float pt in gridPoints.Where(pt => Utils.PointIsNotNull(pt)))
                {
                    valid_pixel_count++;
                    Std_Dev += (Math.Pow((pt - point_mean), 2.0));
                }
                Std_Dev = Std_Dev / valid_pixel_count;
                Std_Dev = Math.Sqrt(Std_Dev);
                return (float)Std_Dev;
            }
        }

        /// <summary>
        /// The .grd, .gdw and .COL_TAB files must all exist under the folder, because readFiles
        /// opens each of them before the point fabric is built.
        /// </summary>
        public grdFile(string _SourceFolder, string _FileName, string alternateFileName) : base(_FileName)
        {
            Folder = _SourceFolder;
            AlternateFileName = alternateFileName;
            grd.readFiles(this);
            CreatePointFabric();
        }


        /// <summary>
        /// Colors count as equal only when all four ARGB channels match. The result is the number
        /// of distinct colors minus one, so five distinct colors return 4.
        /// </summary>
        public static int howManyDiscreteColors(List<SKColor> colorGroups)
        {
            List<SKColor> skcolors = new List<SKColor>();
            for (int i = 0; i < colorGroups.Count(); i++)
            {
                bool alreadyInTheList = false;
                for (int j = 0; j < skcolors.Count; j++)
                {
                    if (skcolors[j].Alpha == colorGroups[i].Alpha)
                        if (skcolors[j].Red == colorGroups[i].Red)
                            if (skcolors[j].Green == colorGroups[i].Green)
                                if (skcolors[j].Blue == colorGroups[i].Blue)
                                {
                                    alreadyInTheList = true;
                                    break;
                                }
                }
                if (!alreadyInTheList)
                    skcolors.Add(colorGroups[i]);
            }
            return (skcolors.Count() - 1);
        }


        /// <summary>
        /// Rebuilt from the current Nx, Ny, extent and gridPoints. The result is false when
        /// ThreeDPoints reports BadGrid.
        /// </summary>
        public bool CreatePointFabric()
        {
            pointfabric = new ThreeDPoints(Nx, Ny, gridPoints, Xlo, Xhi, Ylo, Yhi);
            return !pointfabric.BadGrid;
        }

        /// <summary>
        /// The extension is stripped only when the name contains ".grd"; any other name keeps its
        /// extension.
        /// </summary>
        public string baseFilename
        {
            get
            {
                if (FileName.Contains(".grd"))
                    return (Path.GetFileNameWithoutExtension(FileName));
                return (Path.GetFileName(FileName));
            }
        }
        public string DestinationFileName
        {
            get
            {
                if (AlternateFileName != "")
                    return AlternateFileName;
                return baseFilename;
            }
        }

        /// <summary>
        /// Replaces only exact float matches of oldNull.
        /// </summary>
        public void RedefineNull(float oldNull, float newNull)
        {
            for (int i = 0; i < gridPoints.Count; i++)
            {
                if (gridPoints[i] == oldNull) gridPoints[i] = newNull;
            }

        }

        //as seen in @filename.gdw
        /*
        Xres 2000
        -508
        507
        Yres 2000
        297120.3117
        4682064.7827
        22.310466
        256.7427
        ?
        ?
        */
        public void WriteOutAllFiles(string filename)
        {
            grd.WriteOutGRD(this, filename);
            WriteOutGDW(filename);
            grd.WriteOUTCol_Tab(this, filename);
        }
        public MemoryStream grdMemoryStream { get; set; }

        /// <summary>
        /// Writes ten lines in the same order as the sample .gdw listing above.
        /// </summary>
        public void WriteOutGDW(string filename)
        {
            StreamWriter sw = new StreamWriter(filename + ".gdw");
            sw.WriteLine(Xres);
            sw.WriteLine(field1);
            sw.WriteLine(field2);
            sw.WriteLine(Yres);
            sw.WriteLine(Easting);
            sw.WriteLine(Northing);
            sw.WriteLine(minDataValue);
            sw.WriteLine(maxDataValue);
            sw.WriteLine(units);
            sw.WriteLine(decimalPrecision);
            sw.Close();
            sw.Dispose();
        }
        /// <summary>
        /// Null cells are left out. Each value is divided by the count before it is added. If every
        /// cell is null, the mean is 0.
        /// </summary>
        public void CalculateMean()
        {

            double thismean = 0;
            List<float> CleanedGridPoints = (gridPoints.Where(p => Utils.PointIsNotNull(p))).ToList();
            foreach (var pt in CleanedGridPoints)
            {
                thismean = thismean + (pt / CleanedGridPoints.Count);
            }
            point_mean = (float)thismean;
        }
        /// <summary>
        /// True only when every cell is 1, 2, 3 or the null value. An empty grid also returns true.
        /// </summary>
        public bool IsThisALandMapRConcavePlanarConvexGrid()
        {
            for (int i = 0; i < gridPoints.Count; i++)
            {
                if (gridPoints[i] != 1 && gridPoints[i] != 2 && gridPoints[i] != 3 && gridPoints[i] != Utils.NullValueFloat())
                {
                    return false;
                }
            }
            return true;
        }
        private Bitmap _grdImage;
        /// <summary>
        /// Built lazily on first read, then cached until set, refreshed, or replaced by
        /// ChangeElevation or IsChanged.
        /// </summary>
        public Bitmap grdImage
        {
            get
            {
                if (_grdImage != null) return _grdImage;
                CreatePointFabric();
                _grdImage = createBmp("", "", false);
                return _grdImage;
            }
            set
            {
                _grdImage = value;
            }
        }
        public void RefreshImage()
        {
            CreatePointFabric();
            _grdImage = createBmp("", "", false);
        }
        //This is the main picture maker for a grid file.
        public Bitmap createBmp(string outfolder, string file_suffix, bool saveFile = true)
        {
            DirectBitmap bmp;
            List<Color> colorofgrid = new List<Color>() { };
            int c = 0;
            int d = 0;

            foreach (float pt in gridPoints)
            {
                c++;
                if (pt == 0)
                {
                    d++;
                    colorofgrid.Add(GetColor(pt));
                }
                else
                    colorofgrid.Add(GetColor(pt));
            }
            bmp = new DirectBitmap(this.Nx, this.Ny);
            bmp.Bitmap = SetupCanvas(bmp.Bitmap);

            int u = 0;
            int y = bmp.Height - 1;
            foreach (Color rayColor in colorofgrid)
            {
                if (u >= Nx)
                {
                    u = 0;
                    y--;
                }
                bmp.SetPixel(u, y, rayColor);
                u++;
            }
            if (saveFile)
                bmp.Bitmap.Save(outfolder + @"\" + FileName + file_suffix + ".bmp");
            return bmp.Bitmap;
        }
        //Bitmap SetupCanvas
        public Bitmap SetupCanvas(Bitmap bmp)
        {
            using (Graphics gfx = Graphics.FromImage(bmp))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(255, 5, 105, 105)))
            {
                gfx.FillRectangle(brush, 0, 0, bmp.Width, bmp.Height);
            }

            return bmp;
        }
        /// <summary>
        /// Null cells take the last color. A flat grid where Zhi equals Zlo takes the first. Any
        /// other value is scaled into indexes 0 through Count-2. For example, with 10 colors, Zlo 0
        /// and Zhi 100, a value of 50 maps to index 4 and a value of 100 maps to index 8, so the
        /// last entry is left for nulls. Values above Zhi are clamped to the top color.
        /// </summary>
        public Color GetColor(float pt)
        {
            int ColorIndexGroup;

            if (Utils.PointIsNull(pt))
                ColorIndexGroup = colorGroups.Count - 1;
            else
            {
                if (this.Zhi == this.Zlo)
                    ColorIndexGroup = 0;
                else
                {
                    double ColorCategory = (pt - Zlo) / (Zhi - Zlo);
                    if (ColorCategory > 1) ColorCategory = 1;
                    ColorIndexGroup = (int)((colorGroups.Count - 2) * ColorCategory);
                }
            }

            var c = colorGroups[ColorIndexGroup];
            return Color.FromArgb((int)c.Alpha, (int)c.Red, (int)c.Green, (int)c.Blue);
        }
        /// <summary>
        /// Mirrors each non-null value within [Zlo, Zhi], so with Zlo 10 and Zhi 50 a value of 20
        /// becomes 40. Zlo and Zhi stay unchanged.
        /// </summary>
        public void InvertElevations()
        {
            for (int i = 0; i < this.gridPoints.Count; i++)
            {
                if (Utils.PointIsNotNull(gridPoints[i]))
                {
                    gridPoints[i] = (float)(Zhi - (gridPoints[i] - Zlo));
                }
            }
            CalculateMean();
        }
        /// <summary>
        /// Moves every entry and both Z bounds down by the same amount. For example, Zlo 100, Zhi
        /// 250 and newMinimum 0 give lower_by 100, so the new range is 0 to 150.
        /// </summary>
        public void ChangeElevation(float newMinimum)
        {
            float lower_by = (float)Zlo - newMinimum;
            for (int i = 0; i < this.gridPoints.Count; i++)
            {
                gridPoints[i] = (gridPoints[i] - lower_by);
            }
            Zlo = Zlo - lower_by;
            Zhi = Zhi - lower_by;
            CalculateMean();
            _grdImage = createBmp("", "", false);
        }

        public float Current_Zmin()
        {
            return (gridPoints.Where(pt => Utils.PointIsNotNull(pt)).ToList()).Max();

        }
        public float Current_Zmax()
        {
            return (gridPoints.Where(pt => Utils.PointIsNotNull(pt)).ToList()).Min();

        }
        public float Average_points(List<float> pts)
        {
            int ct = 0;
            double total = 0;
            for (int i = 0; i < pts.Count; i++)
            {
                ct++;
                total += (pts[i]);
            }
            return (float)(total / pts.Count);
        }
        public float Current_ZAvg()
        {
            List<float> justpoints = (gridPoints.Where(pt => Utils.PointIsNotNull(pt))).ToList();
            return Average_points(justpoints);
        }
        /// <summary>
        /// When every cell is null, all five statistics are set to the null value; otherwise they
        /// come from the non-null cells.
        /// </summary>
        public void update_grd_statistics()
        {
            List<float> justpoints = (gridPoints.Where(pt => Utils.PointIsNotNull(pt))).ToList();
            if (justpoints.Count == 0)
            {
                this.Zhi = Utils.NullValueFloat();
                this.Zlo = Utils.NullValueFloat();
                this.point_mean = Utils.NullValueFloat();
                this.maxDataValue = Utils.NullValueFloat();
                this.minDataValue = Utils.NullValueFloat();
            }
            else
            {
                this.Zhi = justpoints.Max();
                this.Zlo = justpoints.Min();
                this.point_mean = Current_ZAvg();
                this.maxDataValue = justpoints.Max();
                this.minDataValue = justpoints.Min();
            }


        }
        public void update_grd_resolution()
        {
            Yres = (float)(CalculatedYres);
            Xres = (float)(CalculatedXres);
        }

        /// <summary>
        /// Inserts a null at the end of each row, walking from the back so lower indexes stay
        /// valid. For example, with Nx 3 and 6 cells, nulls go in at index 6 and then index 3. Nx
        /// grows afterward, but the point fabric keeps the old size until CreatePointFabric is
        /// called.
        /// </summary>
        public void AddColumn()
        {
            for (int i = this.gridPoints.Count(); i > 0; i = i - Nx)
            {
                gridPoints.Insert(i, Utils.NullValueFloat());
            }
            this.Nx++;
        }

        /// <summary>
        /// Appends Nx nulls. Because rows are stored bottom first, the new row becomes the top row
        /// of the image.
        /// </summary>
        public void AddRow()
        {
            this.Ny++;
            for (int i = 0; i < this.Nx; i++)
            {
                gridPoints.Add(Utils.NullValueFloat());
            }
        }
        public float Mid_Point { get => (float)((Zhi + Zlo) / 2); }
        /// <summary>
        /// Picks cells by the column index that pointfabric assigns to each list position, so the
        /// fabric must match the current Nx and Ny.
        /// </summary>
        public List<float> GetColumn(int column)
        {
            List<float> returnthis = new List<float>();
            for (int i = 0; i < this.gridPoints.Count(); i++)
            {
                if (pointfabric.GetX(i) == column)
                    returnthis.Add(gridPoints[i]);
            }
            return returnthis;
        }
        public List<float> GetRow(int row)
        {
            List<float> returnthis = new List<float>();
            for (int i = 0; i < this.gridPoints.Count(); i++)
            {
                if (pointfabric.GetY(i) == row)
                    returnthis.Add(gridPoints[i]);
            }
            return returnthis;
        }
    }
}
