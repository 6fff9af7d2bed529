/*
 * Grid members that tie a grid's cells to UTM and GPS coordinates and draw its values as images.
 * Bounds come from the grid's own points (UpdateGPSBoundsOfGrid), from supplied GPS or
 * northing/easting extents, or from a scattered point cloud that MakeGridFromPointCloud averages
 * onto a new grid. The index helpers convert between lat/lon, northing/easting, bitmap byte
 * positions and column/row indices, and most of them flip the row index between a bottom-up and a
 * top-down count. The UTM zone must be set, through SetUTM or the GPS-bounds setter, before
 * UpdateGPSBoundsOfGrid converts any point. The bitmap builders scale each value between Zlo and
 * Zhi of a full copy of the grid, and GenerateKMLTimeSeries writes legend images beside existing
 * PNGs and returns KML that places them.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Drawing;
using System.Drawing.Imaging;
using System.Linq;

using NLog;
using CoordinateSharp;
using System.Threading.Tasks;
using RenraTec.GIS.MultiKMZExport;
using SkiaSharp;
using RenraTec.Images;
using Newtonsoft.Json.Bson;

namespace RenraTec.GIS.SurferGrid {
  public partial class Grid {

    /// <summary>
    /// Fills in lat/lon for points that lack it and sets the four GPS bounds from all points; for
    /// example, points at longitude -100.2 and -100.5 give XloGPS -100.5 and XhiGPS -100.2. With no
    /// points the bounds are left at the sentinel extremes, which makes getGPSMidpointOfGrid throw.
    /// </summary>
    public void UpdateGPSBoundsOfGrid()
    {
      // The variables named Max start at Double.MaxValue and shrink to the smallest value seen,
      // and those named Min start at Double.MinValue and grow to the largest, so they are stored
      // crosswise at the end.
      double xMaxGPS = Double.MaxValue;
      double xMinGPS = Double.MinValue;
      double yMaxGPS = Double.MaxValue;
      double yMinGPS = Double.MinValue;
      foreach (GridPoint p in this.Points)
      {
        UTMPoint up = null;
        // Only XGPS is tested for NaN; when it is missing, both XGPS and YGPS are recomputed from
        // X as easting and Y as northing, and points that already have XGPS keep their stored
        // values.
        if (Double.IsNaN(p.XGPS))
        {
          up = new UTMPoint();
          up.Northing = p.Y;
          up.Easting = p.X;
          up.ZoneNumber = this.UTMZone;
          up.ZoneLetter = this.UTMZoneLetter;
          // Throws at the first point that needs converting, so points handled before it keep the
          // lat/lon already written to them.
          if (up.ZoneNumber == 0)
            throw new Exception("I'm trying to compute a lat/lon from a point, but the UTM zone number is not defined for this grid yet. UTM Zone and letter must be set ahead of calculating the GPS Bounds.");
          CRLatLon ll = UTMPoint_Manager.ToCRLatLon(up);
          // Each of the four checks rejects a converted position outside the valid latitude range
          // of -90 to 90 or longitude range of -180 to 180, and reports the UTM inputs so the
          // failing point can be found.
          if (ll.Lat > 90)
            throw new Exception("Point has invalid latitude. Point is Northing " + up.Northing.ToString() + " Easting " + up.Easting.ToString() + " Zone Number " + up.ZoneNumber.ToString() + " Zone Letter " + up.ZoneLetter + ". Latitude = " + ll.Lat.ToString());

          if (ll.Lat < -90)
            throw new Exception("Point has invalid latitude. Point is Northing " + up.Northing.ToString() + " Easting " + up.Easting.ToString() + " Zone Number " + up.ZoneNumber.ToString() + " Zone Letter " + up.ZoneLetter + ". Latitude = " + ll.Lat.ToString());

          if (ll.Lon > 180)

            throw new Exception("Point has invalid longitude. Point is Northing " + up.Northing.ToString() + " Easting " + up.Easting.ToString() + " Zone Number " + up.ZoneNumber.ToString() + " Zone Letter " + up.ZoneLetter + ". Longitude = " + ll.Lon.ToString());

          if (ll.Lon < -180)
            throw new Exception("Point has invalid longitude. Point is Northing " + up.Northing.ToString() + " Easting " + up.Easting.ToString() + " Zone Number " + up.ZoneNumber.ToString() + " Zone Letter " + up.ZoneLetter + ". Longitude = " + ll.Lon.ToString());

          p.YGPS = ll.Lat;
          p.XGPS = ll.Lon;
        }

        // The running largest longitude and latitude end in the Min-named variables and the
        // smallest in the Max-named ones.
        if (p.XGPS > xMinGPS)
          xMinGPS = p.XGPS;
        if (p.XGPS < xMaxGPS)
          xMaxGPS = p.XGPS;

        if (p.YGPS > yMinGPS)
          yMinGPS = p.YGPS;
        if (p.YGPS < yMaxGPS)
          yMaxGPS = p.YGPS;
      }

      this.XhiGPS = xMinGPS;
      this.XloGPS = xMaxGPS;
      this.YhiGPS = yMinGPS;
      this.YloGPS = yMaxGPS;
    }
    /// <summary>
    /// Sizes the grid from GPS extents and cell sizes in meters, measuring ground distances on the
    /// ellipsoid; the northing/easting bounds come from the UTM form of two corners.
    /// </summary>
    public void SetSWATCAMGridSizeFromGPSBounds(double XMaxGPS, double XMinGPS, double YMaxGPS, double YMinGPS, double XResolution__m, double YResolution__m)
    {
      Coordinate northWestCoordinate = new Coordinate(YMinGPS, XMaxGPS);
      Coordinate northEastCoordinate = new Coordinate(YMaxGPS, XMaxGPS);
      Coordinate southWestCoordinate = new Coordinate(YMinGPS, XMinGPS);

      // Both end points of the first distance share longitude XMaxGPS and differ only in latitude
      // (YMinGPS to YMaxGPS); the second shares latitude YMinGPS and runs from XMaxGPS to XMinGPS.
      Distance distFromNorthEastSouthEast = new Distance(northWestCoordinate, northEastCoordinate, Shape.Ellipsoid);
      Distance distFromNorthEastSouthWest = new Distance(northWestCoordinate, southWestCoordinate, Shape.Ellipsoid);

      // Floor plus one counts cells including both edges: a 1000 m span at 30 m gives floor(33.3)
      // + 1 = 34. The first distance is divided by XResolution__m to give YRows, and the second by
      // YResolution__m to give XCols.
      YRows = Convert.ToInt32(Math.Floor(distFromNorthEastSouthEast.Meters / (XResolution__m)) + 1);
      XCols = Convert.ToInt32(Math.Floor(distFromNorthEastSouthWest.Meters / (YResolution__m)) + 1);
      XhiGPS = XMaxGPS;
      XloGPS = XMinGPS;
      YhiGPS = YMaxGPS;
      YloGPS = YMinGPS;

      Xlo = southWestCoordinate.UTM.Easting;
      Xhi = northEastCoordinate.UTM.Easting;
      Ylo = southWestCoordinate.UTM.Northing;
      Yhi = northEastCoordinate.UTM.Northing;

      // The UTM zone and letter are taken from the corner at YMaxGPS, XMinGPS, so the whole grid
      // uses that corner's zone.
      this.SetUTM(YMaxGPS, XMinGPS);

      DecimalPrecision = 1.0;
      Units = "percent";
      this.GDW_units = "percent";
    }
    /// <summary>
    /// Sizes the grid straight from northing/easting extents: for example, (1000 - 0) / 30 = 33.3,
    /// floored to 33, plus one gives 34 columns. The GPS bounds are not changed here.
    /// </summary>
    public void SetSWATCAMGridSizeFromNorthingEastingBounds(double XMaxNE, double XMinNE, double YMaxNE, double YMinNE, double XResolution__m, double YResolution__m)
    {
      XCols = Convert.ToInt32(Math.Floor((XMaxNE - XMinNE) / XResolution__m) + 1);
      YRows = Convert.ToInt32(Math.Floor((YMaxNE - YMinNE) / YResolution__m) + 1);
      Xlo = XMinNE;
      Xhi = XMaxNE;
      Ylo = YMinNE;
      Yhi = YMaxNE;

      DecimalPrecision = 5.0; //its always percent
      this.Units = "percent";
      this.GDW_units = "percent";
    }

    /// <summary>
    /// Indicates whether every point of this grid holds one of the classes 1, 2 or 3 (concave, planar, convex) or the null value.
    /// </summary>
    /// <returns></returns>
    public bool IsThisALandMapRConcavePlanarConvexGrid() {
      // Compares values exactly, so a value such as 2.0000001 makes the grid fail the test; a grid
      // with no points passes.
      for (int i = 0; i < this.Points.Count; i++) {
        if (this.Points[i].Value != 1.0 && Points[i].Value != 2.0 && Points[i].Value != 3.0 && Points[i].Value != this.floatNullValueForThisGrid)
          return false;
      }

      return true;
    }

    #region UTM/GPS Conversions Function Region

    /// <summary>
    /// Builds a KML document showing the given grids as a time series of ground overlays, and writes the legend and copyright images beside the first grid's PNG.
    /// </summary>
    /// <param name="titleOfKMZ"></param>
    /// <param name="myListOfGrids"></param>
    /// <param name="tempGrid"></param>
    /// <returns></returns>
    public static string GenerateKMLTimeSeries(string titleOfKMZ, List<GridTimeSeries> myListOfGrids, Grid tempGrid)
    {
      // Zero or one entry is rejected before any file is written.
      if (myListOfGrids.Count <= 1)
        throw new Exception("You need at least TWO grids to make a time series");
      String kmlValue = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\n";
      kmlValue += "<kml xmlns=\"http://earth.google.com/kml/2.2\">\n";
      kmlValue += " <Folder>\n";
      kmlValue += "   <name>" + titleOfKMZ + "</name>\n";

      //now it is imperative that you get the path of the equivalent file (if the grid is in C:\\MyGrids\\MyGrid.grd, then you need to supply "C:\\MyGrids" as the directory)
      String myGridDir = Path.GetDirectoryName(myListOfGrids[0].FullPNGPath);
      // Legend.png is written, overwriting any earlier file, in the folder of the first entry's
      // PNG, while the KML refers to it under files, so the caller must package the KML with that
      // folder as files.
      String savePath = myGridDir + "\\" + "Legend.png";
      //create and save the legend

      GridLegend l = new GridLegend();
      // The legend style is picked from tempGrid, and the legend image is encoded as PNG and
      // copied through a memory stream into a byte array for File.WriteAllBytes.
      GridLegend legend = l.DetermineLegendType(tempGrid);
      var image = SKImage.FromBitmap(legend.CreateLegendUsingSkiaSharp(tempGrid));
      using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
      using (Stream s = data.AsStream())
      using (BinaryReader br = new BinaryReader(s)) {
        MemoryStream ms_t = new MemoryStream();
        s.CopyTo(ms_t);
        using (BinaryReader me_br = new BinaryReader(ms_t)) {
          var bytes = ms_t.ToArray();
          File.WriteAllBytes(savePath, bytes);
        }
      }

      kmlValue += "<ScreenOverlay>\n";
      kmlValue += "<name>Legend</name>\n";
      kmlValue += "<Icon>\n";
      kmlValue += "<href>files\\Legend.png</href>\n";
      kmlValue += "</Icon>\n";
      kmlValue += "<overlayXY x=\"-.62\" y=\"1\" xunits=\"fraction\" yunits=\"fraction\" />\n";
      kmlValue += "<screenXY x=\"0\" y=\"1\" xunits=\"fraction\" yunits=\"fraction\" />\n";
      kmlValue += "<sizeXY x=\"0\" y=\"0\" xunits=\"pixels\" yunits=\"pixels\" />\n";
      kmlValue += "<rotation>0</rotation>\n";
      kmlValue += "</ScreenOverlay>\n";

      //create Copyright legend and save it in the folder
      KMLFile kmlFile = new KMLFile();
      SKBitmap skBmp = kmlFile.CreateCopyrightLegendUsingSkiaSharp(SKColors.WhiteSmoke);

      savePath = myGridDir + "\\" + "Copyright.png";

      image = SKImage.FromBitmap(skBmp);
      using (var data = image.Encode(SKEncodedImageFormat.Png, 100))
      using (Stream s = data.AsStream())
      using (BinaryReader br = new BinaryReader(s)) {
        MemoryStream ms_t = new MemoryStream();
        s.CopyTo(ms_t);
        using (BinaryReader me_br = new BinaryReader(ms_t)) {
          var bytes = ms_t.ToArray();
          File.WriteAllBytes(savePath, bytes);
        }
      }

      kmlValue += "<ScreenOverlay>\n";
      kmlValue += "<name>Copyright</name>\n";
      kmlValue += "<Icon>\n";
      kmlValue += "<href>files\\Copyright.png</href>\n";
      kmlValue += "</Icon>\n";
      kmlValue += "<overlayXY x = \"0.5\" y = \"1\" xunits = \"fraction\" yunits = \"fraction\" />\n";
      kmlValue += "<screenXY x = \"0.5\" y = \"1\" xunits = \"fraction\" yunits = \"fraction\" />\n";
      kmlValue += "<sizeXY x = \"0\" y = \"0\" xunits = \"pixels\" yunits = \"pixels\" />\n";
      kmlValue += "<rotation>0</rotation>\n";
      kmlValue += "</ScreenOverlay>\n";

      // Each entry becomes one ground overlay whose TimeSpan runs from DTFrom to DTTo as
      // yyyy-MM-dd, which lets a KML viewer step through the series in time.
      foreach (GridTimeSeries gts in myListOfGrids)
      {
        kmlValue += "  <GroundOverlay>\n";
        kmlValue += "    <name>Available Water - " + gts.DTFrom.ToString("dddd, dd MMMM yyyy") + " to " + gts.DTTo.ToString("dddd, dd MMMM yyyy") + "</name>\n";
        kmlValue += "    <TimeSpan>\n";
        kmlValue += "      <begin>" + gts.DTFrom.Year.ToString() + "-" + gts.DTFrom.Month.ToString("00") + "-" + gts.DTFrom.Day.ToString("00") + "</begin>\n";
        kmlValue += "      <end>" + gts.DTTo.Year.ToString() + "-" + gts.DTTo.Month.ToString("00") + "-" + gts.DTTo.Day.ToString("00") + "</end>\n";
        kmlValue += "    </TimeSpan>\n";
        kmlValue += "    <Icon>\n";
        string tempStr = Path.GetFileName(gts.FullPNGPath);
        kmlValue += "      <href>files/" + tempStr + "</href>\n";
        kmlValue += "    </Icon>\n";
        kmlValue += "    <LatLonBox>\n";
        // Every overlay uses tempGrid's GPS bounds, so all frames of the series cover the same box
        // and tempGrid's bounds must be set before this call.
        kmlValue += "      <north>" + tempGrid.YhiGPS.ToString() + "</north>\n";
        kmlValue += "      <south>" + tempGrid.YloGPS.ToString() + "</south>\n";
        kmlValue += "      <east>" + tempGrid.XhiGPS.ToString() + "</east>\n";
        kmlValue += "      <west>" + tempGrid.XloGPS.ToString() + "</west>\n";
        kmlValue += "    </LatLonBox>\n";
        kmlValue += "  </GroundOverlay>\n";
      }

      kmlValue += " </Folder>\n";
      kmlValue += "</kml>\n";

      return kmlValue;
    }
    public void SetUTM(int zone)
    {
      this.UTMZone = zone;
    }
    public void SetUTM(int zone, string zoneLetter)
    {
      this.UTMZone = zone;
      UTMZoneLetter = zoneLetter;

    }
    /// <summary>
    /// Sets the zone number and letter from the UTM form of one lat/lon position; exceptions from
    /// the converter are rethrown.
    /// </summary>
    public void SetUTM(double latitude, double longitude)
    {
      //Determines UTM Zone given a Lat and Long 
      try {
        var llc = new LatLngUTMConverter();
        UTMPoint up = llc.convertLatLngToUtm(latitude, longitude);
        this.UTMZone = up.ZoneNumber;
        UTMZoneLetter = up.ZoneLetter;
      }
      catch (Exception ex)
      {
        throw ex;
      }
    }

    #endregion
    /// <summary>
    /// Draws g2 (not this grid) with its colour table, using a full copy so that updating Zlo and
    /// Zhi leaves g2 unchanged. Each point's XPos and YPos must lie inside XCols by YRows, since
    /// they address pixels directly.
    /// </summary>
    public System.Drawing.Bitmap CreateCOL_TABBitmapFromGrid(Grid g2)
    {
      Grid temp;

      if (g2.GridTypeFull)
        temp = g2.Clone();
      else
        temp = g2.ConvertSparseGridToFull();
      temp.UpdateZloAndZhi();

      int numXpixels, numYpixels;

      numXpixels = temp.XCols;
      numYpixels = temp.YRows;


      System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(numXpixels, numYpixels);
      bmp.MakeTransparent(System.Drawing.Color.Transparent);

      foreach (GridPoint p in temp.Points)
      {
        // The grid's null value, a NaN value, or a grid whose values are all equal (Zhi equals
        // Zlo) leaves the pixel transparent.
        if (p.Value == temp.floatNullValueForThisGrid)
        {
          bmp.SetPixel(p.XPos, p.YPos, System.Drawing.Color.Transparent);
        }
        else
        {
          //translate the value to a scale of 0 to 1
          double slidingScaleValue = p.Value - temp.Zlo;
          if (temp.Zhi - temp.Zlo == 0 || Double.IsNaN(p.Value))
          {
            bmp.SetPixel(p.XPos, p.YPos, System.Drawing.Color.Transparent);
            continue;
          }
          double differenceInValue = temp.Zhi - temp.Zlo;
          double result = slidingScaleValue / differenceInValue;
          //now multiply that number by 255
          double maxPossibleColor = 255;
          // The value is scaled to 0..255 between Zlo and Zhi; for Zlo 10, Zhi 20 and value 15
          // this gives 0.5 * 255 = 127.5, which Math.Round's default rounding to even turns into
          // 128.
          double result2 = Math.Round(result * maxPossibleColor, 0);
          byte result3 = Convert.ToByte(result2);

          var colIndexNumber = Convert.ToInt16(result2);
          // The top value 255 is pulled down to 254, so the colour table is read only at indices 0
          // to 254.
          if (colIndexNumber == 255)
            colIndexNumber = 254;

          Color value = Color.FromArgb(255, Convert.ToByte(temp.COL_TAB_colors[colIndexNumber].red), Convert.ToByte(temp.COL_TAB_colors[colIndexNumber].green), Convert.ToByte(temp.COL_TAB_colors[colIndexNumber].blue));
          bmp.SetPixel(p.XPos, p.YPos, value);
        }
      }
      return bmp;
    }

    /// <summary>
    /// Draws g2 as a grey scale into a 24-bit bitmap, first filling red, green and blue arrays in
    /// parallel and then copying them into the locked pixel buffer row by row.
    /// </summary>
    public unsafe Bitmap CreateBlackAndWhiteBitmapFromGrid(Grid g2)
    {
      int numXpixels, numYpixels;

      numXpixels = g2.XCols;
      numYpixels = g2.YRows;
      Bitmap bmp = new Bitmap(numXpixels, numYpixels, System.Drawing.Imaging.PixelFormat.Format24bppRgb);
      bmp.MakeTransparent(Color.White);

      // A full copy is used so that updating Zlo and Zhi leaves g2 unchanged; the pixel size is
      // reread from the copy afterwards.
      Grid temp;

      if (g2.GridTypeFull)
        temp = g2.Clone();
      else
        temp = g2.ConvertSparseGridToFull();

      temp.UpdateZloAndZhi();

      numXpixels = temp.XCols;
      numYpixels = temp.YRows;
      byte[] red = new byte[numXpixels * numYpixels];
      byte[] green = new byte[numXpixels * numYpixels];
      byte[] blue = new byte[numXpixels * numYpixels];
      // Each point writes only its own CalcBitmapIndex slot in the three arrays, so the parallel
      // loop shares no other state.
      Parallel.ForEach(temp.Points, p =>
      {
        // Null cells become white.
        if (p.Value == temp.floatNullValueForThisGrid)
        {
          int bitmapIndex = CalcBitmapIndex(p.XPos, p.YPos, temp.XCols, temp.YRows);
          red[bitmapIndex] = 255;
          green[bitmapIndex] = 255;
          blue[bitmapIndex] = 255;
        }
        else
        {
          //translate the value to a scale of 0 to 1
          double slidingScaleValue = p.Value - temp.Zlo;
          double differenceInValue;
          double result;
          double maxPossibleColor;
          byte result3;

          // When all values are equal or the value is NaN, the cell is drawn in mid grey (128)
          // instead of dividing by a zero range.
          if (temp.Zhi - temp.Zlo == 0 || double.IsNaN(p.Value))
          {
            result3 = Convert.ToByte(128);
          }
          else
          {
            differenceInValue = temp.Zhi - temp.Zlo;
            result = slidingScaleValue / differenceInValue;
            //now multiple that number by 255
            maxPossibleColor = 255;
            result3 = Convert.ToByte(Math.Round(result * maxPossibleColor, 0));
          }

          int bitmapIndex = CalcBitmapIndex(p.XPos, p.YPos, temp.XCols, temp.YRows);
          red[bitmapIndex] = result3;
          green[bitmapIndex] = result3;
          blue[bitmapIndex] = result3;

        }
      });

      Rectangle rect = new Rectangle(0, 0, numXpixels, numYpixels);
      System.Drawing.Imaging.BitmapData data = bmp.LockBits(rect, ImageLockMode.WriteOnly, bmp.PixelFormat);

      // Each bitmap row takes Stride bytes, which can be more than three bytes per pixel; this is
      // the padding skipped after each row, for example 16 - 3 * 5 = 1 byte for a 5-pixel-wide
      // image.
      int Stride = data.Stride - 3 * numXpixels;
      byte* pointer = (byte*)(void*)data.Scan0.ToPointer();

      for (int y = 0; y < numYpixels; ++y)
      {
        for (int x = 0; x < numXpixels; ++x)
        {
          // A 24-bit pixel is stored in memory as blue, green, red, so red goes to offset 2 and
          // blue to offset 0.
          pointer[2] = red[(y * numXpixels) + x];
          pointer[1] = green[(y * numXpixels) + x];
          pointer[0] = blue[(y * numXpixels) + x];

          pointer += 3;
        }

        pointer += Stride;
      }

      bmp.UnlockBits(data);


      return bmp;
    }

    /// <summary>
    /// Both exports render this grid and save the result as a PNG at the given path.
    /// </summary>
    public void ExportBWPNG(string filename)
    {
      Bitmap bmp = this.CreateBlackAndWhiteBitmapFromGrid(this);
      bmp.Save(filename, System.Drawing.Imaging.ImageFormat.Png);
    }
    public void ExportPNG(string filename)
    {
      Bitmap bmp = this.CreateCOL_TABBitmapFromGrid(this);
      bmp.Save(filename, System.Drawing.Imaging.ImageFormat.Png);
    }

    /// <summary>
    /// Row-major index, for example column 3 of row 2 in a 10-column grid gives 2 * 10 + 3 = 23;
    /// rows is not used.
    /// </summary>
    public int CalcBitmapIndex(int xPos, int yPos, int columns, int rows)
    {
      return (yPos * columns) + xPos;
    }

    /// <summary>
    /// Builds a new grid from points whose X is longitude and Y latitude, in a lat/lon box split
    /// into cells of about pixelResolution meters. Each point's value is added to its own cell or
    /// spread over nearby cells, then every cell holds the average of what it received.
    /// </summary>
    public static Grid MakeGridFromPointCloud(List<GridPoint> points, double pixelResolution, double radiusOfPointSpread, PointSpreadType pointType)
    {
      if (points.Count < 3)
        throw new Exception("You really need at least 3 points to make up a grid.");
      if (pixelResolution <= 0)
        throw new Exception("Pixel Resolution must be positive.");

      Grid g = new Grid();
      ///////start by finding max and min extents for X and Y
      double XMaxGPS, XMinGPS, YMaxGPS, YMinGPS;
      XMaxGPS = double.MinValue;
      XMinGPS = double.MaxValue;
      YMaxGPS = double.MinValue;
      YMinGPS = double.MaxValue;

      foreach (GridPoint p in points)
      {
        if (p.X > XMaxGPS)
          XMaxGPS = p.X;
        if (p.X < XMinGPS)
          XMinGPS = p.X;
        if (p.Y > YMaxGPS)
          YMaxGPS = p.Y;
        if (p.Y < YMinGPS)
          YMinGPS = p.Y;
      }
      g.XhiGPS = XMaxGPS;
      g.XloGPS = XMinGPS;
      g.YhiGPS = YMaxGPS;
      g.YloGPS = YMinGPS;

      //////now figure out how many columns and rows our temporary grid must contain, corresponding to the pixelResolution
      Coordinate NWCoordinate = new Coordinate(YMinGPS, XMaxGPS);
      Coordinate NECoordinate = new Coordinate(YMaxGPS, XMaxGPS);
      Coordinate SWCoordinate = new Coordinate(YMinGPS, XMinGPS);
      Coordinate SECoordinate = new Coordinate(YMaxGPS, XMinGPS);
      Distance distFromNWtoNE = NWCoordinate.Get_Distance_From_Coordinate(NECoordinate);
      Distance distFromSWtoSE = SWCoordinate.Get_Distance_From_Coordinate(SECoordinate);
      Distance distFromNWToSW = NWCoordinate.Get_Distance_From_Coordinate(SWCoordinate);
      Distance distFromNEToSE = NECoordinate.Get_Distance_From_Coordinate(SECoordinate);

      var biggerDimensionXWise = Math.Max(distFromNWToSW.Meters, distFromNEToSE.Meters);
      var biggerDimensionYWise = Math.Max(distFromNWtoNE.Meters, distFromSWtoSE.Meters);

      var numPixelsInX = biggerDimensionXWise / pixelResolution;
      var numPixelsInY = biggerDimensionYWise / pixelResolution;
      int numCols = Convert.ToInt32(Math.Ceiling(numPixelsInX));
      int numRows = Convert.ToInt32(Math.Ceiling(numPixelsInY));
      double[,] accumulatedValue = new double[numCols, numRows];
      int[,] numEvaluated = new int[numCols, numRows];

      // Cell sizes in degrees, taken as equal shares of the box.
      double xResolution = (XMaxGPS - XMinGPS) / (numCols);
      double yResolution = (YMaxGPS - YMinGPS) / (numRows);

      //measure one pixel step in X and in Y from the south-west corner
      var SWMIDBottom = new Coordinate(YMinGPS, XMinGPS + xResolution);
      var SWMIDRight = new Coordinate(YMinGPS + yResolution, XMinGPS);
      Distance XPixelResolution = SWCoordinate.Get_Distance_From_Coordinate(SWMIDBottom);
      Distance YPixelResolution = SWCoordinate.Get_Distance_From_Coordinate(SWMIDRight);

      //////calculate the extrapolation of Zs over the points
      int radiusXInPixels = Convert.ToInt32(Math.Ceiling(radiusOfPointSpread / XPixelResolution.Meters));
      int radiusYInPixels = Convert.ToInt32(Math.Ceiling(radiusOfPointSpread / YPixelResolution.Meters));
      int numPointsProcessed = 0;
      foreach (GridPoint point in points)
      {
        (var x3, var y3) = CalcXYOfArrayGivenGPSPointAndExtentsAndNumPixelsInXAndY(point.X, point.Y, XMaxGPS, YMaxGPS, XMinGPS, YMinGPS, numCols, numRows);
        // Point mode, or a radius of zero or less, adds the value to the point's own cell only.
        if (radiusOfPointSpread <= 0 || pointType == PointSpreadType.Point)
        {
          accumulatedValue[x3, y3] += point.Value;
          numEvaluated[x3, y3]++;
        }
        else
        {
          if (pointType == PointSpreadType.Rectangle)
          {
            // Rectangle mode adds the value to every cell in the box of plus or minus the radius
            // in cells around the point's cell, dropping cells that fall outside the array.
            for (int i = -radiusXInPixels; i <= radiusXInPixels; i++)
            {
              for (int j = -radiusYInPixels; j <= radiusYInPixels; j++)
              {
                var x4 = i + x3;
                var y4 = j + y3;
                if (isValid2DLookupReference(x4, y4, numCols, numRows))
                {
                  accumulatedValue[x4, y4] += point.Value;
                  numEvaluated[x4, y4]++;
                }
              }
            }
          }
          else if (pointType == PointSpreadType.Circle)
          {

            // Circle mode keeps only cells whose centre offset in meters, measured with the
            // south-west cell size, is strictly less than the radius, so the point's own cell is
            // always included.
            for (int i = -radiusXInPixels; i <= radiusXInPixels; i++)
            {
              for (int j = -radiusYInPixels; j <= radiusYInPixels; j++)
              {
                var x4 = i + x3;
                var y4 = j + y3;
                if (isValid2DLookupReference(x4, y4, numCols, numRows))
                {
                  var distInXInMeters = Math.Abs(i * XPixelResolution.Meters);
                  var distInYInMeters = Math.Abs(j * YPixelResolution.Meters);
                  if (Math.Sqrt((distInXInMeters * distInXInMeters) + (distInYInMeters * distInYInMeters)) < radiusOfPointSpread)
                  {
                    accumulatedValue[x4, y4] += point.Value;
                    numEvaluated[x4, y4]++;
                  }
                }
              }
            }
          }
          else
            throw new Exception("Undefined point type supplied of " + pointType.ToString());
          numPointsProcessed++;
        }
      }

      (var middleBLGPSX, var middleBLGPSY) = CalcOriginGPSCoordinatesOfArrayGivenGPSPointAndExtentsAndNumPixelsInXAndY(XMaxGPS, YMaxGPS, XMinGPS, YMinGPS, numCols, numRows);
      var latitude = middleBLGPSX;
      var longitude = middleBLGPSY;

      //now I need to transform this back into a UTM spacing from a GPS Spacing, which will then be used to then define our grids in terms of meters.
      double GRIDxResolution = (XMaxGPS - XMinGPS) / (numCols);
      double GRIDyResolution = (YMaxGPS - YMinGPS) / (numRows);
      //convert the northing and easting using the lat and long of this coordinate
      var llc = new LatLngUTMConverter();
      var up = llc.convertLatLngToUtm(latitude, longitude);

      g.UTMZone = up.ZoneNumber;
      g.UTMZoneLetter = up.ZoneLetter;
      g.Units = "m";
      g.XCols = numCols;
      g.YRows = numRows;


      g.Points = new List<GridPoint>();

      // The outer variable y walks columns and the inner x walks rows, so points are added column
      // by column.
      for (int y = 0; y < numCols; y++)
      {
        for (int x = 0; x < numRows; x++)
        {
          double averageDataValue;
          // A cell whose sum is exactly zero becomes null, both when it received no points and
          // when its values add up to zero.
          if (accumulatedValue[y, x] == 0)
            averageDataValue = g.floatNullValueForThisGrid;
          else
            averageDataValue = accumulatedValue[y, x] / numEvaluated[y, x];

          // Row 0 here is the southernmost row, and each cell's lat/lon is converted to its own
          // northing and easting.
          var myLat = latitude + (x * GRIDyResolution);
          var myLong = longitude + (y * GRIDxResolution);

          var up2 = llc.convertLatLngToUtm(myLat, myLong);
          double northing = up2.Northing;
          double easting = up2.Easting;

          g.Points.Add(new GridPoint(easting, northing, averageDataValue, averageDataValue, y, x, pixelResolution, pixelResolution));
        }
      }

      // Bounds are recomputed from the new points, and the final call flips the column/row indices
      // vertically without moving northings and eastings.
      g.UpdateXloAndXhi();
      g.UpdateYloAndYhi();
      g.UpdateZloAndZhi();
      g.VerticallyFlipFieldJustXColsAndYRowsDoNotAlterNorthingEastingLocations();


      return g;
    }
    /// <summary>
    /// Returns the centre of the lower-left cell: minX 10, maxX 11 and 4 cells give a width of 0.25
    /// and a centre of 10.125. The first element returned is the Y-based value.
    /// </summary>
    public static (double originLong, double originLat) CalcOriginGPSCoordinatesOfArrayGivenGPSPointAndExtentsAndNumPixelsInXAndY(double maxX, double maxY, double minX, double minY, int numPixelsInX, int numPixelsInY)
    {
      double xResolution = (maxX - minX) / numPixelsInX;
      double yResolution = (maxY - minY) / numPixelsInY;

      double long1 = minX + (xResolution / 2);
      double lat1 = minY + (yResolution / 2);
      return (lat1, long1);

    }
    /// <summary>
    /// Maps a position to a cell with row 0 at minY; for minX 0, maxX 10 and 5 cells, 3.9 gives
    /// column 1 and 10 gives 5, pulled back to 4.
    /// </summary>
    public static (int x, int y) CalcXYOfArrayGivenGPSPointAndExtentsAndNumPixelsInXAndY(double gpsX, double gpsY, double maxX, double maxY, double minX, double minY, int numPixelsInX, int numPixelsInY)
    {
      double xResolution = (maxX-minX) / numPixelsInX;
      double yResolution = (maxY-minY) / numPixelsInY;
      double xValAsDouble = (gpsX-minX) / xResolution;
      double yValAsDouble = (gpsY - minY) / yResolution;
      int xVal = Convert.ToInt32(Math.Floor(xValAsDouble)); ;
      int yVal = Convert.ToInt32(Math.Floor(yValAsDouble));

      // Only the exact upper edge is clamped; positions below the minimum or above the maximum
      // still give indices outside the array.
      if (xVal == numPixelsInX)
        xVal--;
      if( yVal == numPixelsInY)
        yVal--;

      return (xVal, yVal);
    }

    public Tuple<double, double> getGPSMidpointOfGrid()
    {
      // The MaxValue/MinValue extremes mark bounds that were never set, as UpdateGPSBoundsOfGrid
      // leaves them for a grid with no points. The pair returned is (latitude, longitude) of the
      // box centre.
      if (this.XloGPS != Double.MaxValue && this.XhiGPS != Double.MinValue && this.YloGPS != Double.MaxValue && this.YhiGPS != Double.MinValue)
        return new Tuple<double, double>((this.YhiGPS + this.YloGPS) / 2.0, (this.XhiGPS + this.XloGPS) / 2.0);
      else
        throw new Exception("GPS extremities for this grid are not defined.");
    }

    /// <summary>
    /// Given the byte position of a pixel, the XCols, YRows, and the Xlo, Xhi, Ylo, and Yhi, this function will determine the Easting an Northing, the index of the ColTabValue to look for.
    /// </summary>
    /// <param name="bytePosition"></param>
    /// <param name="xCols"></param>
    /// <param name="yRows"></param>
    /// <param name="xLo"></param>
    /// <param name="xHi"></param>
    /// <param name="yLo"></param>
    /// <param name="yHi"></param>
    /// <returns></returns>
    public static (double easting, double northing, int xCol, int yRow, double xPlusOrMinus, double yPlusOrMinus) CalcXY(int bytePosition, int xCols, int yRows, double xLo, double xHi, double yLo, double yHi)
    {
      //calculate the x and y positions (Northings and Eastings)
      //NOTE! the XVal is the COLUMN of the pixel, YVal is the ROW of the pixel
      int yVal = bytePosition / xCols;
      // The byte position is read row by row from the top, then the row is flipped to count from
      // the bottom.
      int xVal = bytePosition - (xCols * yVal);
      yVal = (yRows - 1) - yVal;

      double xDiff = (xHi - xLo);
      double yDiff = (yHi - yLo);

      //but the XRes and Yres are not the same (and they wont likely be) so treat them separately, the new X and Y will be different from the pixel number, since a larger grid will have 
      //fewer data points, instead the XVal and YVal are indices into the array
      double xRes = (xDiff) / xCols;
      double yRes = (yDiff) / yRows;

      // Cell centres: with xLo 0, xHi 40, yLo 0, yHi 30, 4 columns and 3 rows, byte 1 gives column
      // 1 and flipped row 2, so easting 15 and northing 30 - 25 = 5, which is the lowest row. The
      // half cell sizes 5 and 5 are also returned.
      double x = (double)xVal * xRes + (xRes / 2);
      double y = (yVal) * yRes + (yRes / 2);

      x = x + xLo;
      y = yHi - y;

      return (x, y, xVal, yVal, (xRes/2.0), (yRes/2.0));

    }

    /// <summary>
    /// This will give you the XY of the 2D array of CR_RasterPixels
    /// </summary>
    /// <param name="latitude"></param>
    /// <param name="longitude"></param>
    /// <returns></returns>
    public (int x, int y) CalcXYUsingLatLongPoint(Double latitude, Double longitude, Double xMinGPS, Double xMaxGPS, Double yMinGPS, Double yMaxGPS)
    {
      // A box with no width or height, or a position outside it, throws before any index is
      // computed.
      if (xMaxGPS == xMinGPS)
        throw new Exception("GRID ERROR sE4ZBi5wYX6hrU5TFD: CalcXYUsingLatLongPoint: xMax and xMin are the same, there is no area to the grid.");
      if (yMaxGPS == yMinGPS)
        throw new Exception("GRID ERROR HSz4Y3MSM855ro6kMJ: CalcXYUsingLatLongPoint: yMax and yMin are the same, there is no area to the grid.");
      if (longitude > xMaxGPS)
        throw new Exception("GRID ERROR CNH6W4yUdcm75t53ma: CalcXYUsingLatLongPoint: longitude is east of max east bounds.");
      if (longitude < xMinGPS)
        throw new Exception("GRID ERROR xBCQPG83eQ8GEQ3r7A: CalcXYUsingLatLongPoint: longitude is west of min west bounds.");
      if (latitude < yMinGPS)
        throw new Exception("GRID ERROR 496Vwa9mUg9g5hDTC4: CalcXYUsingLatLongPoint: latitude is south of min south bounds.");
      if (latitude > yMaxGPS)
        throw new Exception("GRID ERROR P3z2wCM826DN7EftXf: CalcXYUsingLatLongPoint: latitude is north of max north bounds.");

      double currentLatPercentageFromBottom = (latitude - yMinGPS) / (yMaxGPS - yMinGPS);

      double currentLongPercentageFromLeft = (longitude - xMinGPS) / (xMaxGPS - xMinGPS);

      int queryXIntoFromDB = 0;
      int queryYIntoFromDB = 0;

      // The position's fraction of the box, multiplied by the cell count and floored, gives the
      // index; for 10 columns a fraction of 0.25 gives column 2.
      queryXIntoFromDB = Convert.ToInt16(Math.Floor(currentLongPercentageFromLeft * (double)this.XCols));
      queryYIntoFromDB = Convert.ToInt16(Math.Floor((currentLatPercentageFromBottom) * (double)this.YRows));

      //a point exactly on the upper bound would index one beyond the last column/row
      if (currentLongPercentageFromLeft == 1.0)
        queryXIntoFromDB = this.XCols - 1;
      if (currentLatPercentageFromBottom == 1.0)
        queryYIntoFromDB = this.YRows - 1;

      // The row is flipped so row 0 is the northern edge; with 5 rows a latitude fraction of 0.9
      // gives 4 and then row 0.
      queryYIntoFromDB = (this.YRows - queryYIntoFromDB) - 1;

      return (queryXIntoFromDB, queryYIntoFromDB);
    }

    /// <summary>
    /// Same mapping as the lat/lon version but using the grid's UTM bounds. With Xlo 0, Xhi 100 and
    /// 10 columns, easting 35 gives column 3; with Ylo 0, Yhi 50 and 5 rows, northing 12 gives 1,
    /// flipped to row 3.
    /// </summary>
    public (int x, int y) CalcXYUsingNorthingEastingPoint(Double northing, Double easting)
    {
      double xDiff = (Xhi - Xlo);
      double yDiff = (Yhi - Ylo);

      //but the XRes and Yres are not the same (and they wont likely be) so treat them separately, the new X and Y will be different from the pixel number, since a larger grid will have 
      //fewer data points, instead the XVal and YVal are indices into the array
      double xRes = (xDiff) / XCols;
      double yRes = (yDiff) / YRows;

      int xVal = (int)Math.Floor((easting - Xlo) / xRes);
      // Positions on or past the upper bound go to the last column or row; positions below the
      // lower bound are not clamped.
      if (easting >= this.Xhi)
        xVal = XCols - 1;
      int yVal = (int)Math.Floor((northing - Ylo) / yRes);
      if (northing >= this.Yhi)
        yVal = YRows - 1;
      yVal = (YRows - yVal) - 1;
      return (xVal, yVal);
    }
    /// <summary>
    /// Calls the two-argument comparison with true as its second argument.
    /// </summary>
    public bool IsIdenticalTo(Grid g) { return this.IsIdenticalTo(g, true); }
  }

}
