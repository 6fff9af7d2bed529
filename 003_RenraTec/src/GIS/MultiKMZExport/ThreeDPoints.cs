/*
 * Holds a rectangular grid of float samples, stored as one flat row-major list of Nx*Ny values,
 * and maps between pixel indices, UTM coordinates and WGS 84 latitude/longitude. Smoothing and
 * gap-filling read the current list and return a new one, and the multi-pass methods replace
 * serialValuePoints with each result. Cells that Utils.PointIsNull reports are voids: averaging
 * skips them and filling targets them. Pixel-to-UTM helpers spread Xmin..Xmax and Ymin..Ymax
 * evenly across indices. LoadUTM or IsSuppliedUTMCorrectForThisGrid must run before GetWGSLatLong,
 * because they set UTM, North and UtmConverter.
 */
using CoordinateSharp;
using RenraTec.GIS.MultiKMZExport;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace RenraTec.GIS.MultiKMZExport
{
    [Serializable]
    public class ThreeDPoints
    {
        /// <summary>
        /// Number of columns; with Ny it sets the expected list length Nx*Ny, the divisor in GetX
        /// and GetY, and the step count in the UTM spacing.
        /// </summary>
        public int Nx { get; set; }
        public int Ny { get; set; }
        /// <summary>
        /// Easting range of the grid: column 0 maps to Xmin and column Nx-1 to Xmax in Get_X_UTM.
        /// </summary>
        public double Xmin { get; set; }
        public double Xmax { get; set; }
        /// <summary>
        /// Northing range: index 0 maps to Ymin and index Ny-1 to Ymax in Get_Y_UTM, while the
        /// corner properties treat Ymax as the upper edge.
        /// </summary>
        public double Ymin { get; set; }
        public double Ymax { get; set; }
        /// <summary>
        /// Flat sample list where stored row r occupies indices r*Nx to r*Nx+Nx-1. The constructor
        /// keeps the caller's list reference, so the Set methods also change that list.
        /// </summary>
        public List<float> serialValuePoints { get; set; }
        /// <summary>
        /// Set only in the constructor. No accessor checks it, so reading past the end of a short
        /// list throws from the List indexer.
        /// </summary>
        public bool BadGrid { get; private set; }

        /// <summary>
        /// Grid 3d points constructor.
        /// </summary>
        /// <param name="PixelWidth"></param>
        /// <param name="PixelHeight"></param>
        /// <param name="_serialValuePoints"></param>
        /// <param name="_Xmin"></param>
        /// <param name="_Xmax"></param>
        /// <param name="_Ymin"></param>
        /// <param name="_Ymax"></param>
        public ThreeDPoints(int PixelWidth, int PixelHeight, List<float> _serialValuePoints, double _Xmin, double _Xmax, double _Ymin, double _Ymax)
        {

            Nx = PixelWidth;
            Ny = PixelHeight;
            Xmax = _Xmax;
            Xmin = _Xmin;
            Ymin = _Ymin;
            Ymax = _Ymax;
            serialValuePoints = _serialValuePoints;

            // A length mismatch only flags the grid and construction still succeeds; for example,
            // Nx=4 and Ny=3 with 11 values sets BadGrid.
            if ((Nx * Ny) != (serialValuePoints.Count))
            {
                BadGrid = true;
            }
        }

        /// <summary>
        /// probably not needed since we do not have z values.
        /// </summary>
        public void Build3DModel()
        {
        }

        /// <summary>
        /// get Z value, or sample power
        /// </summary>
        /// <param name="X"></param>
        /// <param name="Y"></param>
        /// <returns></returns>
        public float GetPoint(int X, int Y)
        {
            // Y counts up from the last stored row. With Nx=4 and Ny=3, GetPoint(1,0) reads index
            // (3-1-0)*4+1 = 9, whereas GetGridPoint(1,0) reads index 1.
            int serial = (Ny - 1 - Y) * Nx + X;
            return serialValuePoints[serial];
        }

        public float GetGridPoint(int X, int Y)
        {
            // Unflipped addressing: Y is the stored row number, which is the inverse of GetX and
            // GetY.
            int serial = Y * Nx + X;
            return serialValuePoints[serial];
        }

        public void SetPoint(int X, int Y, float Z)
        {
            // Because % binds tighter than +, only X is wrapped into 0..Nx-1 and Y is not. With
            // Nx=4, X=6 writes column 2 of the same flipped row.
            int serial = (Ny - 1 - Y) * Nx + X % Nx;
            serialValuePoints[serial] = Z;
        }

        public void SetGridPoint(int X, int Y, float Z)
        {
            // Same wrapping as SetPoint, but Y is the stored row; with Nx=4, X=6 and Y=1 write
            // index 1*4+2 = 6.
            int serial = Y * Nx + X % Nx;
            serialValuePoints[serial] = Z;
        }

        public int GetX(int serialIndex)
        {
            // Column of a flat index: with Nx=4, index 9 gives column 1.
            return (serialIndex % Nx);
        }


        public int GetY(int serialIndex)
        {
            // Stored row by integer division: with Nx=4, index 9 gives row 2, which matches
            // GetGridPoint rather than GetPoint.
            return (serialIndex / Nx);
        }

        public List<float> GetSerialValuePoints()
        {
            // Walking y from Ny-1 down to 0 through the flipped GetPoint visits indices 0, 1, 2
            // and so on, so the result is a new list in storage order.
            List<float> points = new List<float>();
            int x = 0;
            int y = Ny - 1;
            while (y >= 0)
            {
                points.Add(GetPoint(x, y));
                x++;
                if (x >= Nx)
                {
                    x = 0;
                    y--;
                }
            }

            return points;
        }

        /// <summary>
        /// Levels out area within grid.
        /// </summary>
        /// <param name="PixelRadius"></param>
        /// <param name="centerWeight"></param>
        /// <returns></returns>
        public List<float> AverageArea(int PixelRadius, int centerWeight)
        {
            // serialValuePoints is only read, so each cell is averaged from unsmoothed neighbors.
            List<float> finalavg = new List<float>();

            float z = 0; float avg;
            // Starting at y = Ny-1 makes the scan follow storage order, so finalavg[i] corresponds
            // to serialValuePoints[i].
            int x = 0; int y = Ny - 1;
            while (y >= 0)
            {
                z = GetPoint(x, y);
                if (Utils.PointIsNull(z) == false)
                {
                    List<float> surround = new List<float>();

                    // Square window of side 2*PixelRadius+1, centered on the cell and including
                    // it, in the flipped coordinates used by GetPoint.
                    int x0 = x - PixelRadius; int y0 = y - PixelRadius;
                    int x1 = x + PixelRadius; int y1 = y + PixelRadius;

                    // Clamping shrinks the window at the edges: PixelRadius=2 at x=1 uses columns
                    // 0..3 instead of -1..3.
                    x0 = x0 > 0 ? x0 : 0;
                    y0 = y0 > 0 ? y0 : 0;
                    x1 = x1 < (Nx - 1) ? x1 : Nx - 1;
                    y1 = y1 < (Ny - 1) ? y1 : Ny - 1;

                    int x3 = x0;
                    int y2 = y0;
                    // Row-major walk over the clamped window that restarts at x0 after each row.
                    while (y2 <= y1)
                    {
                        surround.Add(GetPoint(x3, y2));
                        x3++;
                        if (x3 > x1)
                        {
                            x3 = x0;
                            y2++;
                        }
                    }
                    // Voids inside the window are dropped, so only valid cells, the center among
                    // them, enter the average.
                    surround = surround.Where(s => Utils.PointIsNull(s) == false).ToList();
                    avg = AveragePoint(surround, z, centerWeight);
                }
                else
                {
                    // Void cells are copied through unchanged, so averaging never fills gaps.
                    avg = z;
                }

                finalavg.Add(avg);

                x++;
                if (x >= Nx)
                {
                    x = 0;
                    y--;
                }
            }

            return finalavg;
        }

        public List<float> AverageAreaParallel(int PixelRadius, int centerWeight)
        {
            // Tasks read serialValuePoints and write into this copy, so no task sees another
            // task's averaged value and the result does not depend on scheduling.
            float[] AveragePixelArray = serialValuePoints.ToArray();

            System.Threading.Tasks.Parallel.For(0, AveragePixelArray.Count(), (pointIndex) =>
            {
                float averageP;
                float originalZ = serialValuePoints[pointIndex];
                if (Utils.PointIsNull(originalZ) == false)
                {
                    // The window is taken in stored-row coordinates through GetX, GetY and
                    // GetGridPoint, which covers the same cells as AverageArea's flipped lookup.
                    int x = GetX(pointIndex);
                    int y = GetY(pointIndex);

                    int x0 = x - PixelRadius; int y0 = y - PixelRadius;
                    int x1 = x + PixelRadius; int y1 = y + PixelRadius;

                    x0 = x0 > 0 ? x0 : 0;
                    y0 = y0 > 0 ? y0 : 0;
                    x1 = x1 < (Nx - 1) ? x1 : Nx - 1;
                    y1 = y1 < (Ny - 1) ? y1 : Ny - 1;

                    int x3 = x0;
                    int y2 = y0;
                    List<float> surround = new List<float>();
                    while (y2 <= y1)
                    {
                        surround.Add(GetGridPoint(x3, y2));
                        x3++;
                        if (x3 > x1)
                        {
                            x3 = x0;
                            y2++;
                        }
                    }
                    surround = surround.Where(s => Utils.PointIsNull(s) == false).ToList();
                    averageP = AveragePoint(surround, originalZ, centerWeight);
                }
                else
                {
                    averageP = originalZ;
                }

                try
                {
                    AveragePixelArray[pointIndex] = averageP;
                }
                catch(Exception e)
                {
                    Console.WriteLine("Exception " +  e  + " point index" + pointIndex.ToString() + " point average:" + averageP.ToString());
                }
            });

            return AveragePixelArray.ToList();
        }

        public List<float> MultiPassAverage(int PixelRadius, int centerWeight, int Passes)
        {
            // Each pass smooths the previous pass's output, so the effect compounds. Passes of 0
            // returns the current list unchanged, and later calls see the replaced list.
            for (int i = 0; i < Passes; i++)
            {
                serialValuePoints = AverageAreaParallel(PixelRadius, centerWeight);
                Console.WriteLine("Pass" + i.ToString());
            }
            return serialValuePoints;
        }

        public float AveragePoint(List<float> surround, float center, int centerWeight)
        {
            // Adds centerWeight-1 extra copies of the center to a window that already holds it
            // once. Example: 9 values summing to 45, center 9 and centerWeight 3 give
            // (45+18)/(9+2) ≈ 5.73, while centerWeight 1 gives the plain mean.
            int otherpoints = centerWeight - 1;
            float avg = (float)((surround.Sum() + (center * otherpoints)) / (surround.Count + otherpoints));
            return avg;
        }

        /// <summary>
        /// just averages
        /// </summary>
        /// <param name="surround"></param>
        /// <returns></returns>
        public float FillPoint(List<float> surround)
        {
            // An empty list gives 0/0, which is NaN in float arithmetic; FillArea checks the count
            // before calling this.
            float avg = (float)(surround.Sum()) / surround.Count;
            return avg;
        }

        public List<float> MultiPassFill(int PixelRadius, int Passes)
        {
            // Each pass fills the voids that have a valid cell within PixelRadius, using values
            // from before the pass, so a void region shrinks by up to PixelRadius cells per side
            // per pass.
            for (int i = 0; i < Passes; i++)
            {
                Build3DModel();
                serialValuePoints = FillArea(PixelRadius);
                Console.WriteLine("Pass" + i.ToString());
            }
            return serialValuePoints;
        }

        /// <summary>
        /// Fills Void area
        /// </summary>
        /// <param name="PixelRadius"></param>
        /// <returns></returns>
        public List<float> FillArea(int PixelRadius)
        {
            List<float> finalavg = new List<float>();

            float z = 0; float avg;
            int x = 0; int y = Ny - 1;
            while (y >= 0)
            {
                z = GetPoint(x, y);
                // Only void cells are recomputed; valid cells are copied as they are.
                if (Utils.PointIsNull(z) == true)
                {
                    List<float> surround = new List<float>();

                    int x0 = x - PixelRadius; int y0 = y - PixelRadius;
                    int x1 = x + PixelRadius; int y1 = y + PixelRadius;

                    x0 = x0 > 0 ? x0 : 0;
                    y0 = y0 > 0 ? y0 : 0;
                    x1 = x1 < (Nx - 1) ? x1 : Nx - 1;
                    y1 = y1 < (Ny - 1) ? y1 : Ny - 1;

                    int x3 = x0;
                    int y2 = y0;
                    while (y2 <= y1)
                    {
                        surround.Add(GetPoint(x3, y2));
                        x3++;
                        if (x3 > x1)
                        {
                            x3 = x0;
                            y2++;
                        }
                    }
                    // The float widens to double here, which selects the double overload of the
                    // void test.
                    surround = surround.Where(s => Utils.PointIsNotNull(s) == true).ToList();
                    // A void with no valid cell in its window keeps its value until a later pass
                    // fills a cell near it.
                    if (surround.Count() == 0)
                    {
                        avg = z;
                    }
                    else
                    {
                        avg = FillPoint(surround);
                    }
                }
                else
                {
                    avg = z;
                }

                finalavg.Add(avg);

                x++;
                if (x >= Nx)
                {
                    x = 0;
                    y--;
                }
            }

            return finalavg;
        }



        public double Get_Y_UTM(int Y_pixel_index)
        {
            // we are going from top to bottom

            double y_range_total = Ymax - Ymin;
            // The range is spread over Ny-1 steps so both end indices land exactly on the limits.
            // Example: Ymin=1000, Ymax=1100 and Ny=11 give 10 per step, so index 3 maps to 1030.
            double Y_per_pixel = y_range_total / (Ny - 1);

            double Y_meters = Ymin + Y_per_pixel * Y_pixel_index;
            return Y_meters;
        }

        public double Get_X_UTM(int X_pixel_index)
        {
            // we are going from left to right

            double x_range_total = Xmax - Xmin;
            // Same linear mapping for columns, with Nx-1 steps from Xmin to Xmax.
            double X_per_pixel = x_range_total / (Nx - 1);

            double X_meters = Xmin + X_per_pixel * X_pixel_index;
            return X_meters;
        }

        public int Get_Row_from_UTM(double NorthingUTM)
        {
            int row = -1;

            // Northings outside Ymin..Ymax return -1; the bounds themselves are accepted.
            if ((NorthingUTM > Ymax) || (NorthingUTM < Ymin))
            {
                return row;
            }
            else
            {
                double AdjustedNorthingUTM = NorthingUTM - Ymin;
                double y_range_total = Ymax - Ymin;
                double Y_per_pixel = y_range_total / (Ny - 1);

                // Inverse of Get_Y_UTM, rounded to the nearest index. Math.Round on decimal uses
                // banker's rounding, so at 10 per step 1034 gives 3, 1035 gives 4 and 1025 gives
                // 2.
                row = (int)Math.Round((decimal)(AdjustedNorthingUTM / Y_per_pixel), 0);
            }

            return row;
        }

        public int Get_Column_from_UTM(double EastingUTM)
        {
            int column = -1;

            // Eastings outside Xmin..Xmax return -1 instead of an index.
            if ((EastingUTM > Xmax) || (EastingUTM < Xmin))
            {
                return column;
            }
            else
            {
                double x_range_total = Xmax - Xmin;
                double X_per_pixel = x_range_total / (Nx - 1);


                // Same rounding as Get_Row_from_UTM, applied to the offset from Xmin.
                column = (int)Math.Round((decimal)((EastingUTM - Xmin) / X_per_pixel), 0);
            }

            return column;
        }

        /// <summary>
        /// Zone number read by the corner properties and set by LoadUTM and both zone-check
        /// methods.
        /// </summary>
        public int UTM { get; set; }
        public CRLatLon UpperLeftLatLong { get; set; }
        public CRLatLon UpperRightLatLong { get; set; }
        public CRLatLon LowerLeftLatLong { get; set; }
        public CRLatLon LowerRightLatLong { get; set; }
        public UTMPoint UTMConversionUL { get; set; }
        public UTMPoint UTMConversionLR { get; set; }
        public LatLngUTMConverter UtmConverter { get; set; }

        /// <summary>
        /// Each read recomputes the corner from the current bounds, UTM and North, with Ymax as the
        /// upper edge.
        /// </summary>
        public CRLatLon UpperLeftPoint { get { return UTMPoint_Manager.ToCRLatLon(new UTMPoint(Xmin, Ymax, UTM, North)); } }
        public CRLatLon UpperRightPoint { get { return UTMPoint_Manager.ToCRLatLon(new UTMPoint(Xmax, Ymax, UTM, North)); } }
        public CRLatLon LowerLeftPoint { get { return UTMPoint_Manager.ToCRLatLon(new UTMPoint(Xmin, Ymin, UTM, North)); } }
        public CRLatLon LowerRightPoint { get { return UTMPoint_Manager.ToCRLatLon(new UTMPoint(Xmax, Ymin, UTM, North)); } }

        public CRLatLon GetWGSLatLong(int X, int Y, int UTM, bool north)
        {
            // UtmConverter must already be set. Pixel indices pass through Get_X_UTM and
            // Get_Y_UTM, so Y=0 is the Ymin side.
            CRLatLon latlon = UtmConverter.convertUtmToLatLng(Get_X_UTM(X), Get_Y_UTM(Y), UTM, north);
            return new CRLatLon() { Lat = latlon.Lat, Lon = latlon.Lon };
        }

        public CRLatLon GetUTMfromWGS(double lon, double lat)
        {
            // Creates a default converter on first use. The result stores Northing in Lat and
            // Easting in Lon, so it holds UTM values in a lat/lon type.
            if (UtmConverter == null) { UtmConverter = new LatLngUTMConverter(); }
            UTMPoint terraserver = UtmConverter.convertLatLngToUtm(lat, lon);
            return new CRLatLon() { Lat = terraserver.Northing, Lon = terraserver.Easting };
        }

        public (double, double) GetUTMfromWGS(double lon, double lat, int overrideUTMZone)
        {
            if (UtmConverter == null) { UtmConverter = new LatLngUTMConverter(); }
            // Forces the given zone. The tuple is (northing, easting), the reverse of the lon, lat
            // order of the parameters.
            UTMPoint terraserver = UtmConverter.convertLatLngToUtm(lat, lon, overrideUTMZone);
            return (terraserver.Northing, terraserver.Easting);
        }

        public void LoadUTM(int utm, bool north)
        {
            // Sets the zone and hemisphere and replaces any existing converter with a WGS 84 one
            // before the corner conversions, which depend on it.
            UTM = utm;

            North = north;
            UtmConverter = new LatLngUTMConverter("WGS 84");
            UpperLeftLatLong = GetWGSLatLong(0, 0, UTM, north);
            UpperRightLatLong = GetWGSLatLong(0, (int)Nx - 1, UTM, north);
            LowerLeftLatLong = GetWGSLatLong((int)Ny - 1, 0, UTM, north);
            LowerRightLatLong = GetWGSLatLong((int)Ny - 1, (int)Nx - 1, UTM, north);
            // Converting the first corner back to UTM supplies the zone letter used for the
            // CoordinateSharp objects below.
            UTMConversionUL = UtmConverter.convertLatLngToUtm(UpperLeftLatLong.Lat, UpperLeftLatLong.Lon);

            var coordinateSharpUTMLatLonConversion = new UniversalTransverseMercator(UTMConversionUL.ZoneLetter, UTM, Get_X_UTM(0), Get_Y_UTM(0));
            CoordinateSharp.UniversalTransverseMercator.ConvertUTMtoLatLong(coordinateSharpUTMLatLonConversion);
            var coordinateSharpUTMLatLonConversion2 = new UniversalTransverseMercator(UTMConversionUL.ZoneLetter, UTM, Get_X_UTM((int)Nx - 1), Get_Y_UTM((int)Ny - 1));
            CoordinateSharp.UniversalTransverseMercator.ConvertUTMtoLatLong(coordinateSharpUTMLatLonConversion2);
        }

        public bool IsSuppliedUTMCorrectForThisGrid(int utm, bool north)
        {
            // Overwrites UTM, North and UtmConverter as a side effect, even when the method
            // returns false.
            UTM = utm;
            North = north;
            UtmConverter = new LatLngUTMConverter("WGS 84");

            var upperleft = GetWGSLatLong(0, 0, UTM, north);
            var lowerright = GetWGSLatLong((int)Nx , (int)Ny, UTM, north);

            // Converting without a zone override gives the zone each corner actually falls in.
            UTMConversionUL = UtmConverter.convertLatLngToUtm(upperleft.Lat, upperleft.Lon);
            UTMConversionLR = UtmConverter.convertLatLngToUtm(lowerright.Lat, lowerright.Lon);

            // Returns true only when both corners land in the supplied zone. A match at the
            // upper-left only is logged as a mid-field zone change, and any other mismatch is
            // logged as a wrong zone.
            if ((UTMConversionUL.ZoneNumber == UTM) && (UTMConversionLR.ZoneNumber == UTM))
            {
                return true;
            }
            else if ((UTMConversionUL.ZoneNumber == UTM) && (UTMConversionLR.ZoneNumber != UTM)) // UTM zone changed mid-field.
            {
                RenraTec.Helper.TimeStamped.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Error Io6rQrT3AxkDA4qkZU UTM Zone change mid-field.");
                return false;
            }
            RenraTec.Helper.TimeStamped.WriteLine(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": THIS APPEARS TO BE THE WRONG UTM FOR THIS GRID. UTMCONVERTED LAT LONG UTM IS " + UTMConversionUL.ZoneNumber.ToString() + ", and the UTM supplied is " + UTM.ToString());
            return false;
        }


        /// <summary>
        /// point to point translation from lat long to x y?  NOT CERTAIN THIS ACTUALLY WORKS!
        /// </summary>
        /// <param name="latR"></param>
        /// <param name="lonR"></param>
        /// <param name="theta"></param>
        /// <param name="phi"></param>
        /// <returns></returns>
        public static (double, double) unrotateALatLonPoint(double latR, double lonR, double theta, double phi)
        {
            // Math.Cos and Math.Sin take the angles directly, so latR, lonR, theta and phi are in
            // radians; the point becomes the unit vector (cx, cy, cz).
            double cx = Math.Cos(lonR) * Math.Cos(latR);
            double cy = Math.Sin(lonR) * Math.Cos(latR);
            double cz = Math.Sin(latR);

            // Rotates the vector by theta and phi, then returns asin of the z part as latitude and
            // atan2 as longitude, both in radians.
            double rx = Math.Cos(theta) * Math.Cos(phi) * cx + Math.Sin(phi) * cy + Math.Sin(theta) * Math.Cos(phi) * cz;
            double ry = -1.0 * Math.Cos(theta) * Math.Sin(phi) * cx + Math.Cos(phi) * cy - Math.Sin(theta) * Math.Sin(phi) * cz;
            double rz = Math.Asin(-1.0 * Math.Sin(theta) * cx + Math.Cos(theta) * cz);
            double rLon = Math.Atan2(ry, rx);

            return (rz, rLon);
        }

        /// <summary>
        /// move out towards circle coordinates. NOT CERTAIN THIS WORKS.
        /// </summary>
        /// <param name="originX"></param>
        /// <param name="originY"></param>
        /// <param name="pointX"></param>
        /// <param name="pointY"></param>
        /// <param name="angleInRadians"></param>
        /// <returns></returns>
        public static (double, double) rotateInRadiansAPointOnACartesianSurface(
            double originX, double originY, double pointX, double pointY, double angleInRadians)
        {
            // Counterclockwise rotation about the origin point: rotating (1,0) about (0,0) by pi/2
            // gives approximately (0,1).
            double newx = originX + Math.Cos(angleInRadians) * (pointX - originX) -
                                                                Math.Sin(angleInRadians) * (pointY - originY); ;
            double newy = originY + Math.Sin(angleInRadians) * (pointX - originX) +
                                                                Math.Cos(angleInRadians) * (pointY - originY);
            return (newx, newy);
        }

        public static (double, double) rotateInDegreesAPointOnACartesianSurface(
            double originX, double originY, double pointX, double pointY, double angleInDegrees)
        {
            // Example: 90 degrees becomes pi/2.
            double angleInRadians = angleInDegrees * Math.PI / 180.0;
            return rotateInRadiansAPointOnACartesianSurface(originX, originY, pointX, pointY, angleInRadians);
        }

        public int IKnowMySuppliedUTMIsWrongWhatShouldItBe(int utm, bool north)
        {
            // Overwrites UTM, North, UtmConverter and UpperLeftLatLong as a side effect.
            UTM = utm;
            North = north;
            UtmConverter = new LatLngUTMConverter("WGS 84");
            UpperLeftLatLong = GetWGSLatLong(0, 0, UTM, north);
            UTMConversionUL = UtmConverter.convertLatLngToUtm(UpperLeftLatLong.Lat, UpperLeftLatLong.Lon);
            // Returns the zone the upper-left corner falls in; if that equals the supplied zone,
            // the method throws instead.
            if (UTMConversionUL.ZoneNumber == UTM)
            {
                throw new Exception("IKNOWMYSUPPLIEDUTMISWRONGWHATSHOULDITBE: The UTM is actually right. This should never happen.");
            }
            return UTMConversionUL.ZoneNumber;
        }

        /// <summary>
        /// Hemisphere flag passed to the UTM conversions; it defaults to northern.
        /// </summary>
        public bool North { get; set; } = true;

    }

    /// <summary>
    /// Void-cell tests shared by the grid methods.
    /// </summary>
    public static class Utils
    {
        public static bool PointIsNull(double pt)
        {
            if ((double.IsNaN(pt) == true))
            {
                return true;
            }
            if ((((float)pt).ToString() == "1.70141E+38") ||
                (pt.ToString() == "1.701410009187828E+38") ||
                (pt.ToString() == "1.7041558417999704E+38") ||
                (pt > 1.7e38))
            {
                return true;
            }

            return false;
        }

        public static bool PointIsNull(float pt)
        {
            if ((float.IsNaN(pt) == true))
            {
                return true;
            }

            // Any value above 1.7e38 counts as a void, so the marker from NullValueFloat always
            // tests as void.
            if ((pt.ToString() == "1.70141E+38") ||
                (pt.ToString() == "1.701410009187828E+38") ||
                (pt.ToString() == "1.7041558417999704E+38") ||
                (pt > 1.7e38))
            {
                return true;
            }

            return false;
        }

        public static bool PointIsNotNull(double pt)
        {
            // Float arguments widen to double and reach the double overload.
            return !(PointIsNull(pt));
        }

        public static float NullValueFloat()
        {
            // Marker value for a void; it is above 1.7e38, so PointIsNull reports it.
            return 1.70141E+38f;
        }
    }
}
