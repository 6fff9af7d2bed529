/*
 * Reads shapefile geometry and its .dbf attribute table, turns numeric readings stored in the
 * table into interpolated grids in UTM metres, and writes shapefiles back out. Loading fills the
 * header fields and Records from the .shp bytes and fills the table from the sibling .dbf. Grid
 * generation converts chosen columns into listOfNorthingEasting, derives or reuses boundary,
 * builds a Delaunay mesh and interpolates each cell on its triangle, so the point list must exist
 * before a boundary or mesh is made from it. Writing goes through GetBytes for plain records or
 * GetPolygonTypeOfShapefileBytes, which asks PostGIS which rings are holes.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using CoordinateSharp;
using RenraTec.GIS.SurferGrid;
using RenraTec.Helper;
using RenraTec.Models;
using RenraTec.Sync;
using TriangleNet.Geometry;
using TriangleNet.Meshing;
using TriangleNet.Topology;

namespace RenraTec.GIS;

/// <summary>
/// Holds one shapefile's header values, records and attribute table together with working state for
/// gridding. Grid generation rewrites the shared point list and mesh, and sometimes the boundary,
/// on every call, so two calls on one instance at the same time would overwrite each other's state.
/// </summary>
public class ShapeFile {
    /// <summary>
    /// IsGridExtractionPossible and GenerateNorthingEastingPointsOnce set this to "EM38", "VERIS"
    /// or "TSM", and it picks which fixed column layout the point conversion uses. When the table's
    /// type matches none of these, it keeps its previous value.
    /// </summary>
    private string CalculatedGridType = "";

    /// <summary>
    /// Holds the header's file length in 16-bit words, the unit the shapefile standard uses;
    /// SetBytes multiplies it by 2 to find the byte position where the records end.
    /// </summary>
    private int _FileLength;
    private int _Version;
    private ShapeType _ShapeType;
    /// <summary>
    /// The four GPS bound fields hold the header bounding box as read, in whatever coordinate
    /// system the file uses; both writers reset these bounds and recompute them from the geometry
    /// they write.
    /// </summary>
    private double _XminGPS;
    private double _YminGPS;
    private double _XmaxGPS;
    private double _YmaxGPS;
    private double _Zmin;
    private double _Zmax;
    private double _Mmin;
    private double _Mmax;

    /// <summary>
    /// Fixed DBF column positions for each instrument type: latitude, longitude, then the shallow
    /// and deep readings. Veris data has longitude before latitude, and TSM skips column 2. SWATCAM
    /// has only position columns here; its value column is found by name.
    /// </summary>
    private readonly int EM38LatitudeCol = 0;
    private readonly int EM38LongitudeCol = 1;
    private readonly int EM38ShallowCol = 2;
    private readonly int EM38DeepCol = 3;
    private readonly int TSMLatitudeCol = 0;
    private readonly int TSMLongitudeCol = 1;
    private readonly int TSMShallowCol = 3;
    private readonly int TSMDeepCol = 4;
    private readonly int VerisLatitudeCol = 1;
    private readonly int VerisLongitudeCol = 0;
    private readonly int VerisShallowCol = 2;
    private readonly int VerisDeepCol = 3;
    private readonly int SWATCAMLatitudeCol = 1;
    private readonly int SWATCAMLongitudeCol = 2;
    /// <summary>
    /// LoadShapeFile sets these from the caller's zone text, and
    /// GenerateNorthingEastingPointsOnceFromGPS sets them from the first point. The conversions in
    /// this class call LatLngUTMConverter without reading them.
    /// </summary>
    public int UTMZone = 0;
    public string UTMZoneLetter = "";
    /// <summary>
    /// A closed ring of boundary points. Its units depend on the method that built it:
    /// easting/northing from CalculateAlphaShapeBoundaryOfCurrentShape and
    /// MakeUTMBoundaryFromPredefinedPoints, raw X/Y or GPS degrees from the other builders. The
    /// grid generators test cell centres given in easting/northing against it, so for gridding it
    /// must be in UTM metres.
    /// </summary>
    public IList<ConvexHullSimplePoint> boundary;
    /// <summary>
    /// Delaunay mesh of the current point list. Each grid generation call rebuilds it, and
    /// FindTriangleThatContains reads it, so that method throws NullReferenceException if no grid
    /// has been generated yet.
    /// </summary>
    public TriangleNet.Mesh mesh;
    /// <summary>
    /// When this list is non-empty, GetPolygonTypeOfShapefileBytes writes these rings as the parts
    /// of one polygon record and replaces the list with a copy sorted by area. When it is empty,
    /// that method writes boundary instead.
    /// </summary>
    public IList<GeoLibrary.Model.Polygon> polygons = new List<GeoLibrary.Model.Polygon>();
    /// <summary>
    /// Parsed records in file order. SetBytes and MoveBoundaryPointsIntoDBF add to this list and
    /// never clear it.
    /// </summary>
    private List<ShapeFileRecord> _Records = new();
    /// <summary>
    /// Working points, each with latitude, longitude, easting, northing and a value, with no two
    /// sharing the exact same easting and northing. Both GenerateNorthingEastingPoints methods
    /// rebuild it from scratch.
    /// </summary>
    public List<WorkingNorthingEastingLookupPoint> listOfNorthingEasting = new();

    #region GK2 Methods

    /// <summary>
    /// Only SetGKVAF replaces this, and only when given non-empty text.
    /// </summary>
    private CR_GKT_VAF _CR_GKT_VAF = new();

    #endregion GK2 Methods

    #region DBF Methods

    /// <summary>
    /// The attribute table. It starts empty, SetDBF fills it, MoveBoundaryPointsIntoDBF replaces
    /// it, and both save methods write it out as the .dbf.
    /// </summary>
    private CR_DBF _CR_DBF = new();

    #endregion DBF Methods

    public int FileLength {
        get { return _FileLength; }
        set { _FileLength = value; }
    }

    /// <summary>
    /// Delegates to the table. The temperature compensation calls this and then writes into the new
    /// column by name through EditValue.
    /// </summary>
    public void AppendColumn(CR_DBF_Column col) {
        _CR_DBF.AppendColumn(col);
    }

    /// <summary>
    /// Counts table rows, not shape records; nothing here keeps the two counts equal.
    /// </summary>
    public int RowCount() {
        return _CR_DBF.Rows.Count;
    }

    public double GetValue(string colName, int rowNumber) {
        var colNumber = -1;

        for (var i = 0; i < _CR_DBF.Columns.Count; i++)
            if (_CR_DBF.Columns.ElementAt(i).FieldName == colName) {
                colNumber = i;
                break;
            }

        if (colNumber != -1)
            return Convert.ToDouble(((CR_DBF_Number_Cell)_CR_DBF.Rows.ElementAt(rowNumber).Cells.ElementAt(colNumber)).Value);
        throw new Exception("Couldn't find a column that has the name " + colName + " in this dataset.");
    }

    /// <summary>
    /// Uses the same exact-name column search as GetValue, but here rows are counted from 1:
    /// rowNumber 1 reads the first row. Number and character cells both come back as their stored
    /// text, and any other cell type throws.
    /// </summary>
    public string GetStringValue(string colName, int rowNumber) {
        var colNumber = -1;

        for (var i = 0; i < _CR_DBF.Columns.Count; i++)
            if (_CR_DBF.Columns.ElementAt(i).FieldName == colName) {
                colNumber = i;
                break;
            }

        if (colNumber != -1) {
            var cell = _CR_DBF.Rows.ElementAt(rowNumber - 1).Cells.ElementAt(colNumber);
            if (cell is CR_DBF_Number_Cell number) return number.Value.ToString();
            if (cell is CR_DBF_Character_Cell chars) return chars.Value.ToString();
            throw new Exception("Unknown shape element format");
        }

        throw new Exception("Couldn't find a column that has the name " + colName + " in this dataset.");
    }

    /// <summary>
    /// Exact, case-sensitive name match that returns false when nothing matches instead of
    /// throwing, so it is the check to run before GetValue or EditValue.
    /// </summary>
    public bool DoesColumnExist(string colName) {
        var colNumber = -1;

        for (var i = 0; i < _CR_DBF.Columns.Count; i++)
            if (_CR_DBF.Columns.ElementAt(i).FieldName == colName) {
                colNumber = i;
                break;
            }

        if (colNumber != -1)
            return true;
        return false;
    }

    /// <summary>
    /// Same answer as DoesColumnExist, except that it first throws a descriptive exception when the
    /// table or its column list is null.
    /// </summary>
    public bool DoesDBFColumnExist(string columnName) {
        if (_CR_DBF == null) throw new Exception("The DBF has not been loaded for this shapefile, so I cannot find the column in the DBF with the name " + columnName);

        if (_CR_DBF.Columns == null) throw new Exception("The DBF columns has not been loaded for this shapefile, so I cannot find the column in the DBF with the name " + columnName);

        for (var i = 0; i < _CR_DBF.Columns.Count; i++)
            if (_CR_DBF.Columns[i].FieldName == columnName)
                return true;
        return false;
    }

    /// <summary>
    /// Stores newValue as text in row rowNumber, counted from 0, of the named column; that cell
    /// must already be a number cell. The method either returns true or throws, and never returns
    /// false.
    /// </summary>
    public bool EditValue(string colName, int rowNumber, double newValue) {
        var colNumber = -1;

        for (var i = 0; i < _CR_DBF.Columns.Count; i++)
            if (_CR_DBF.Columns.ElementAt(i).FieldName == colName) {
                colNumber = i;
                break;
            }

        if (colNumber != -1) {
            ((CR_DBF_Number_Cell)_CR_DBF.Rows.ElementAt(rowNumber).Cells.ElementAt(colNumber)).Value = newValue.ToString();
            return true;
        }

        throw new Exception("Couldn't find a column that has the name " + colName + " in this dataset.");
    }

    /// <summary>
    /// Returns the zero-based index of the first column with this exact name. It throws when the
    /// table is missing or when no column matches.
    /// </summary>
    public int FindColumnNumber(string columnName) {
        if (_CR_DBF == null) throw new Exception("The DBF has not been loaded for this shapefile, so I cannot find the column in the DBF with the name " + columnName);

        if (_CR_DBF.Columns == null) throw new Exception("The DBF columns has not been loaded for this shapefile, so I cannot find the column in the DBF with the name " + columnName);

        for (var i = 0; i < _CR_DBF.Columns.Count; i++)
            if (_CR_DBF.Columns[i].FieldName == columnName)
                return i;

        throw new Exception("The column name " + columnName + " was not found in this shapefile.");
    }

    /// <summary>
    /// Collects the named column's value from every row, casting each cell to a number cell and
    /// parsing it, then passes the array to BasicMath.GetMedian. A missing column throws, and a
    /// single non-number cell throws InvalidCastException.
    /// </summary>
    public double median(string colName) {
        var colNumber = -1;

        for (var i = 0; i < _CR_DBF.Columns.Count; i++)
            if (_CR_DBF.Columns.ElementAt(i).FieldName == colName) {
                colNumber = i;
                break;
            }

        if (colNumber != -1) {
            var valuesArray = new double[_CR_DBF.Rows.Count];
            for (var i = 0; i < _CR_DBF.Rows.Count; i++) {
                var cell = (CR_DBF_Number_Cell)_CR_DBF.Rows.ElementAt(i).Cells.ElementAt(colNumber);
                valuesArray[i] = Convert.ToDouble(cell.Value);
            }

            return BasicMath.GetMedian(valuesArray);
        }

        throw new Exception("Couldn't find a column that has the name " + colName + " in this dataset.");
    }

    #region Calculation Procedures

    /// <summary>
    /// The type label, such as "EM38", "TSM", "VERIS" or "SWATCAM", comes from
    /// CR_DBF.TypeOfShapeFile on every read; assigning to this property does nothing.
    /// </summary>
    public string TypeOfShapeFile {
        get => _CR_DBF.TypeOfShapeFile();
        set { }
    }

    /// <summary>
    /// Scans listOfNorthingEasting for the latitude and longitude extremes, with longitude as x and
    /// latitude as y. It needs at least two points, and it throws when the box has zero width or
    /// zero height, since a grid over it would have no area. On success it also stores the box in
    /// the GPS bound properties, which the EC grid generator converts to UTM corners.
    /// </summary>
    public (double xMin, double xMax, double yMin, double yMax) GenerateXYMaxMinBasedOffGPSPoints() {
        if (listOfNorthingEasting.Count < 2) throw new Exception("Cannot compute the bounding box by points, no points are supplied.");

        // Starting each bound at the opposite extreme lets the first point set all four bounds.
        var actualXMin = double.MaxValue;
        var actualYMin = double.MaxValue;
        var actualXMax = double.MinValue;
        var actualYMax = double.MinValue;

        foreach (var s in listOfNorthingEasting) {
            // GPS based bounds
            if (s.latitude > actualYMax) actualYMax = s.latitude;

            if (s.latitude < actualYMin) actualYMin = s.latitude;

            if (s.longitude > actualXMax) actualXMax = s.longitude;

            if (s.longitude < actualXMin) actualXMin = s.longitude;
        }

        if (actualXMax == actualXMin) throw new Exception("xMax and xMin are the same, there is no area to the grid.");

        if (actualYMax == actualYMin) throw new Exception("yMax and yMin are the same, there is no area to the grid.");

        XmaxGPS = actualXMax;
        YmaxGPS = actualYMax;
        XminGPS = actualXMin;
        YminGPS = actualYMin;

        return (actualXMin, actualXMax, actualYMin, actualYMax);
    }

    /// <summary>
    /// Runs the same scan over projected coordinates, but the x range comes from northing and the y
    /// range from easting. It neither checks for a flat box nor stores anything on the instance.
    /// </summary>
    public (double xMin, double xMax, double yMin, double yMax) GenerateXYMaxMinBasedOffNorthingEastingPoints() {
        if (listOfNorthingEasting.Count < 2) throw new Exception("Cannot compute the bounding box by points, not enough points are supplied.");

        var actualXMin = double.MaxValue;
        var actualYMin = double.MaxValue;
        var actualXMax = double.MinValue;
        var actualYMax = double.MinValue;

        foreach (var s in listOfNorthingEasting) {
            if (s.northing > actualXMax) actualXMax = s.northing;

            if (s.northing < actualXMin) actualXMin = s.northing;

            if (s.easting > actualYMax) actualYMax = s.easting;

            if (s.easting < actualYMin) actualYMin = s.easting;
        }

        return (actualXMin, actualXMax, actualYMin, actualYMax);
    }

    /// <summary>
    /// Reads the .shp at the given path, optionally records a UTM zone, then loads the .dbf beside
    /// it. The zone text must start with a two-digit number followed by a letter, e.g. "13U" gives
    /// zone 13 and letter "U"; a null or empty zone skips this step. File errors from
    /// File.ReadAllBytes propagate to the caller, but a missing .dbf is not an error.
    /// </summary>
    public static ShapeFile LoadShapeFile(string shapeFile, string UTMZone) {
        byte[] bytes;
        bytes = File.ReadAllBytes(shapeFile);

        var sf = new ShapeFile();
        sf.SetBytes(ref bytes);

        if (!string.IsNullOrEmpty(UTMZone)) {
            sf.SetVerisUTMZone(Convert.ToInt32(UTMZone.Substring(0, 2)));
            if (UTMZone.Length < 3)
                throw new Exception("WELSAREX ERROR: LoadShapeFile: Zone Letter was not supplied. You need to supply a zone letter with the zone to convert this to GPS Lat/Long. e.g. 13U");

            if (char.IsLetter(UTMZone[2]))
                sf.SetVerisUTMZoneLetter(Convert.ToString(UTMZone[2]));
            else
                throw new Exception("WELSAREX ERROR: LoadShapeFile: Zone Letter was not supplied. You need to supply a zone letter with the zone to convert this to GPS Lat/Long. e.g. 13U");
        }

        // load the DBF file for this shapefile
        var Dbyte = Path.Combine(Path.GetDirectoryName(shapeFile), Path.GetFileNameWithoutExtension(shapeFile) + ".dbf");

        // The table is looked for in the same folder with the same base name, so field.shp pairs
        // with field.dbf. Without that file the table stays empty and every column lookup fails.
        if (File.Exists(Dbyte)) {
            var dBytes = File.ReadAllBytes(Dbyte);
            sf.SetDBF(ref dBytes);
        }

        return sf;
    }

    /// <summary>
    /// Loads a .shp and its sibling .dbf without setting a zone, so UTMZone stays 0 and
    /// UTMZoneLetter stays empty.
    /// </summary>
    public static ShapeFile Load4326ShapeFile(string shapeFile) {
        byte[] bytes;
        bytes = File.ReadAllBytes(shapeFile);

        var sf = new ShapeFile();
        sf.SetBytes(ref bytes);

        // load the DBF file for this shapefile
        var Dbyte = Path.Combine(Path.GetDirectoryName(shapeFile), Path.GetFileNameWithoutExtension(shapeFile) + ".dbf");

        if (File.Exists(Dbyte)) {
            var dBytes = File.ReadAllBytes(Dbyte);
            sf.SetDBF(ref dBytes);
        }

        return sf;
    }

    public void SetVerisUTMZone(int UTMZone) {
        this.UTMZone = UTMZone;
    }

    public void SetVerisUTMZoneLetter(string UTMZoneLetter) {
        this.UTMZoneLetter = UTMZoneLetter;
    }

    /// <summary>
    /// Follows the same steps as Load4326ShapeFile: parse the .shp records, then load the sibling
    /// .dbf if it exists.
    /// </summary>
    public static ShapeFile LoadPointShapefile(string shpFilePath) {
        byte[] bytes;
        bytes = File.ReadAllBytes(shpFilePath);

        var sf = new ShapeFile();
        sf.SetBytes(ref bytes);

        // load the DBF file for this shapefile
        var Dbyte = Path.Combine(Path.GetDirectoryName(shpFilePath), Path.GetFileNameWithoutExtension(shpFilePath) + ".dbf");

        if (File.Exists(Dbyte)) {
            var dBytes = File.ReadAllBytes(Dbyte);
            sf.SetDBF(ref dBytes);
        }

        return sf;
    }

    /// <summary>
    /// Shoelace sum over one part's points, treating X and Y as planar. For a ring whose last point
    /// repeats the first, the opening term is zero. Example: the square (0,0),(0,1),(1,1),(1,0)
    /// gives 0, then (0-0)(1+0)=0, (1-0)(1+1)=2 and (1-1)(0+1)=0, so the sum is 2 and the area is
    /// 1, positive because that order is clockwise.
    /// </summary>
    private double CalcAreaOfPolygonAssuming2DPlanarXYSurface(PolygonPart p) {
        // 1/2 * [(x1-xn) * (y1 + yn) + (x2-x1)*(y2+y1) + (x3-x2)*(y3+y2) + ... (xn-xn-1)*(yn+yn-1)]

        var numVertices = p.NumPoints;

        var value = (p.Points[numVertices - 1].X - p.Points[0].X) * (p.Points[numVertices - 1].Y + p.Points[0].Y);

        for (var i = 1; i < numVertices; i++) value += (p.Points[i].X - p.Points[i - 1].X) * (p.Points[i].Y + p.Points[i - 1].Y);

        // the sum above is double the area, positive for a clockwise ring and negative for an anti-clockwise one.
        return value / 2;
    }

    /// <summary>
    /// Same sum over the first line string of a GeoLibrary polygon, with longitude as x and
    /// latitude as y; any other line strings are not read. The result is in square degrees, and the
    /// writer uses only its sign to choose the order in which a ring's points are written.
    /// </summary>
    private double CalcAreaOfPolygonAssuming2DPlanarXYSurface(GeoLibrary.Model.Polygon p) {
        // 1/2 * [(x1-xn) * (y1 + yn) + (x2-x1)*(y2+y1) + (x3-x2)*(y3+y2) + ... (xn-xn-1)*(yn+yn-1)]

        var numVertices = p.LineStrings.ElementAt(0).Count;

        var value = (p.LineStrings.ElementAt(0).Coordinates.ElementAt(numVertices - 1).Longitude -
                     p.LineStrings.ElementAt(0).Coordinates.ElementAt(0).Longitude)
                    * (p.LineStrings.ElementAt(0).Coordinates.ElementAt(numVertices - 1).Latitude + p.LineStrings.ElementAt(0).Coordinates.ElementAt(0).Latitude);

        for (var i = 1; i < numVertices; i++)
            value += (p.LineStrings.ElementAt(0).Coordinates.ElementAt(i).Longitude - p.LineStrings.ElementAt(0).Coordinates.ElementAt(i - 1).Longitude) *
                     (p.LineStrings.ElementAt(0).Coordinates.ElementAt(i).Latitude + p.LineStrings.ElementAt(0).Coordinates.ElementAt(i - 1).Latitude);

        // the sum above is double the area, positive for a clockwise ring and negative for an anti-clockwise one.
        return value / 2;
    }

    private double CalcAreaOfPolygonGPSBasisVia2DSurface(PolygonPart p) {
        // lets convert all of these points to UTM
        new PolygonPart();

        var numPoints = p.NumPoints;
        for (var i = 0; i < numPoints; i++) {
            var pp = new PolygonPartPoint();
            var utmc = new LatLngUTMConverter();

            var utm = utmc.convertLatLngToUtm(p.Points.ElementAt(i).Y, p.Points.ElementAt(i).X);

            pp.X = utm.Easting;
            pp.Y = utm.Northing;

            p.Points.Add(pp);
        }

        return CalcAreaOfPolygonAssuming2DPlanarXYSurface(p);
    }

    /// <summary>
    /// Computes area on a sphere, in square metres. Each vertex is turned into polar coordinates
    /// about the point at 0° latitude, 0° longitude: cl is the haversine central angle from that
    /// point, and ll is the azimuth toward the vertex. Each step adds a band area, (1 - cos of the
    /// mean angle) times the change in azimuth, so the running total is the solid angle the ring
    /// encloses.
    /// </summary>
    private double CalcAreaOfPolygonGPSOrRadialBasis(PolygonPart p) {
        // get the list of lats and lons

        var latl = new List<double>();
        var lonl = new List<double>();

        var numPoints = p.NumPoints;
        for (var i = 0; i < numPoints; i++) {
            latl.Add(p.Points.ElementAt(i).Y);
            lonl.Add(p.Points.ElementAt(i).X);
        }

        // next, calculate the area
        double area = 0;
        double latcp = 0, loncp = 0; // last caluculation points for area calc
        double cl, ll; // coordinate locations and last locations
        double lnlnsum = 0, lnlatsum = 0; // front difference  of longitude and latitude
        for (var i = 0; i < latl.Count; i++) {
            cl = 2 * Math.Atan2(Math.Sqrt(Math.Pow(Math.Sin(latl.ElementAt(i) * Math.PI / 180 / 2), 2) + Math.Cos(latl.ElementAt(i) * Math.PI / 180) * Math.Pow(Math.Sin(lonl.ElementAt(i) * Math.PI / 180 / 2), 2)),
                Math.Sqrt(1 - Math.Pow(Math.Sin(latl.ElementAt(i) * Math.PI / 180 / 2), 2) - Math.Cos(latl.ElementAt(i) * Math.PI / 180) * Math.Pow(Math.Sin(lonl.ElementAt(i) * Math.PI / 180 / 2), 2)));

            // Latitudes at or beyond ±90° get a fixed azimuth, 0 at the north pole and π at the
            // south, in place of the formula.
            if (latl.ElementAt(i) >= 90) {
                ll = 0;
            } else if (latl.ElementAt(i) <= -90) {
                ll = Math.PI;
            } else {
                ll = Math.Atan2(Math.Cos(latl.ElementAt(i) * Math.PI / 180) * Math.Sin(lonl.ElementAt(i) * Math.PI / 180), Math.Sin(latl.ElementAt(i) * Math.PI / 180)) % (2 * Math.PI);
            }

            // The first vertex's distance and azimuth are kept in lnlnsum and lnlatsum so that the
            // closing term after the loop can join the last vertex back to the first.
            if (i == 0) {
                lnlnsum = cl;
                lnlatsum = ll;
            }

            // The change in azimuth is wrapped into -π to π before use, so a step across the ±π
            // seam counts the short way round. Example: a change of 1.5π gives |d|/π = 1.5 and
            // ceil(0.25) = 1, so 1.5 - 2 = -0.5 and the step uses -0.5π.
            if (i > 0 && i < latl.Count) area += (1 - Math.Cos(latcp + (cl - latcp) / 2)) * Math.PI * (Math.Abs(ll - loncp) / Math.PI - 2 * Math.Ceiling((Math.Abs(ll - loncp) / Math.PI - 1) / 2)) * Math.Sign(ll - loncp);

            latcp = cl;
            loncp = ll;
        }

        // This closing term joins the last vertex to the first. In the return, |area| / 4π is the
        // share of the sphere the ring encloses. Taking the smaller of that share and its
        // complement means the result never exceeds half the earth's surface; e.g. |area| = π
        // gives 0.25, about 1.275e14 m².
        area += (1 - Math.Cos(latcp + (lnlnsum - latcp) / 2)) * (lnlatsum - loncp);
        // surface area of the earth in square metres times the enclosed fraction of the sphere.
        return 5.10072e14 * Math.Min(Math.Abs(area) / 4 / Math.PI, 1 - Math.Abs(area) / 4 / Math.PI);
    }

    /// <summary>
    /// Returns acres for a file whose only record is a polygon. Each part's spherical area is
    /// converted from m² to acres and then given the sign of the planar shoelace sum, so clockwise
    /// parts add and anticlockwise parts subtract, and outer rings minus holes give the net area.
    /// Any record count other than one throws; a single record that is not a polygon makes the cast
    /// yield null, and reading its Parts throws.
    /// </summary>
    public double CalcGPSAcres() {
        if (_Records.Count == 1) {
            var numRecords = _Records[0].Size;

            var SFRec = _Records[0] as PolygonRecord;

            var finalArea = 0.0;

            PolygonPart p;
            var numParts = SFRec.Parts.Count;

            for (var i = 0; i < numParts; i++) {
                // get the part count
                p = SFRec.Parts[i];
                var area = CalcAreaOfPolygonGPSOrRadialBasis(p);
                area = RenraTec.Helper.UnitConversion.ConvertUnits(area, "m^2", "acres");
                var areaMultiplier = CalcAreaOfPolygonAssuming2DPlanarXYSurface(p);
                // Only the sign of the planar sum is kept; a part with exactly zero planar area
                // counts as -1.
                if (areaMultiplier > 0) areaMultiplier = 1;
                else areaMultiplier = -1;
                area = area * areaMultiplier;
                finalArea += area;
            }

            return finalArea;
        }

        throw new Exception("The shape file you supplied isn't right, it must be a single polygon. Probably what's happened is you have multiple polygons/rings. You need to merge them and then use that polygon. We have to have it this way to calculate the GPS area correctly.");
    }

    /// <summary>
    /// Reports whether the table's type is one of the three EC layouts that
    /// GenerateNorthingEastingPointsOnce reads by fixed column positions, and records that type in
    /// CalculatedGridType as a side effect. SWATCAM files return false here even though they can be
    /// gridded by column name. Assigning to the property does nothing.
    /// </summary>
    public bool IsGridExtractionPossible {
        get {
            if (TypeOfShapeFile == "EM38") {
                CalculatedGridType = "EM38";
                return true;
            }

            if (TypeOfShapeFile == "VERIS") {
                CalculatedGridType = "VERIS";
                return true;
            }

            if (TypeOfShapeFile == "TSM") {
                CalculatedGridType = "TSM";
                return true;
            }

            return false;
        }
        set { }
    }

    /// <summary>
    /// Scans linearly for any edge other than thisVector that has the point at either end, and the
    /// first match wins. No match means the border edges do not form a closed ring, so it throws.
    /// </summary>
    private int FindNextVectorThatContainsThisPoint(AlphaShape a, int thisVector, AlphaShapePointF point) {
        var count = a.BorderEdges.Count();
        for (var i = 0; i < count; i++)
            if (i != thisVector) {
                if (a.BorderEdges[i].A == point) return i;

                if (a.BorderEdges[i].B == point) return i;
            }

        throw new Exception("Shape file is not closed.");
    }



    #endregion Calculation Procedures

    #region Specific Instances Of this Object Type Creation (interpolation)

    /// <summary>
    /// Builds a UTM grid of 2-metre cells from the shallow or deep reading. The point list is
    /// rebuilt from the table, and a boundary is derived with alpha 30 only if none is set. Each
    /// cell inside the boundary is interpolated on the Delaunay triangle that holds it; cells
    /// outside get the grid's null value. The mesh field is replaced on every call.
    /// </summary>
    public Grid GenerateShallowOrDeepGridFromECShapeFile(string type) {
        GenerateNorthingEastingPointsOnce(type);
        UTMPoint utmminPoint, utmmaxPoint;
        // A boundary that already exists, from an earlier call or set by a caller, is reused as it
        // is, so it must already be in easting/northing.
        if (boundary == null) {
            const float alpha = 30f;

            CalculateAlphaShapeBoundaryOfCurrentShape(alpha);
        }

        var grid = new Grid();

        var conv = new LatLngUTMConverter();
        // The grid extent comes from whatever the GPS bound properties hold: the .shp header after
        // loading, or the point extremes once GenerateXYMaxMinBasedOffGPSPoints has run.
        utmminPoint = conv.convertLatLngToUtm(YminGPS, XminGPS);
        utmmaxPoint = conv.convertLatLngToUtm(YmaxGPS, XmaxGPS);

        grid.Xlo = utmminPoint.Easting;
        grid.Xhi = utmmaxPoint.Easting;
        grid.Ylo = utmminPoint.Northing;
        grid.Yhi = utmmaxPoint.Northing;
        // Cells are 2 m square, so a 501 m span gives Math.Round(250.5) = 250 columns under .NET's
        // default round-half-to-even. Convert.ToInt16 throws OverflowException above 32767 cells,
        // a span of about 65.5 km.
        grid.XCols = Convert.ToInt16(Math.Round((grid.Xhi - grid.Xlo) / 2.0));
        grid.YRows = Convert.ToInt16(Math.Round((grid.Yhi - grid.Ylo) / 2.0));

        grid.Units = "meters";

        // Every cell first gets a placeholder point, so the interpolation pass below only has to
        // set Value. Each value of y belongs to exactly one parallel iteration, so no two
        // iterations write the same cell.
        var rawpts = new GridPoint[grid.XCols, grid.YRows];
        Parallel.For(0, grid.YRows, y => {
            for (var x = 0; x < grid.XCols; x++) {
                GridPoint unsetPoint = new GridPoint(x, y, 1, 1, x, y, 1, 1);
                rawpts[x, y] = unsetPoint;
            }
        }
        );

        mesh = CalcDelaunayTriangleMesh(listOfNorthingEasting);
        Parallel.For(0, grid.YRows, y => {
            for (var x = 0; x < grid.XCols; x++) {
                // The flat index x * YRows + y goes to Grid.CalcXY, which returns the cell's
                // easting, northing, column and row; the final copy into grid.Points walks the
                // cells in the same column-major order.
                var ij = Grid.CalcXY(x * grid.YRows + y,
                    grid.XCols,
                    grid.YRows,
                    grid.Xlo,
                    grid.Xhi,
                    grid.Ylo,
                    grid.Yhi);

                var xPos = ij.easting;

                var yPos = ij.northing;

                var actualColumn = ij.xCol;
                var actualRow = ij.yRow;

                // The cell centre, in easting/northing, is tested against the boundary with the
                // winding-angle check.
                var pointsWithinTriangle = IsPointInsideBoundary(xPos, yPos);

                if (pointsWithinTriangle) {
                    var tri = FindTriangleThatContains(xPos, yPos);

                    var interpX1 = tri.p1x;
                    var interpY1 = tri.p1y;
                    // Triangle corners come back as (easting, northing), and each corner is
                    // matched exactly against listOfNorthingEasting to get its reading. An
                    // unmatched corner throws InvalidOperationException, which Parallel.For passes
                    // on wrapped in an AggregateException.
                    var interpZ1 = FindValueOfNorthingEasting(interpY1, interpX1);

                    var interpX2 = tri.p2x;
                    var interpY2 = tri.p2y;
                    var interpZ2 = FindValueOfNorthingEasting(interpY2, interpX2);

                    var interpX3 = tri.p3x;
                    var interpY3 = tri.p3y;
                    var interpZ3 = FindValueOfNorthingEasting(interpY3, interpX3);
                    // The cell value is the height, at the cell centre, of the plane through the
                    // three corner readings, clamped to the range of those readings.
                    var interpolateValue = GivenThreeXYZPointsDefiningAPlaneWhatIsZGivenXY(interpX1,
                        interpY1,
                        interpZ1,
                        interpX2,
                        interpY2,
                        interpZ2,
                        interpX3,
                        interpY3,
                        interpZ3,
                        xPos,
                        yPos);

                    rawpts[actualColumn, actualRow].Value = interpolateValue;

                } else {
                    rawpts[actualColumn, actualRow].Value =
                        grid.floatNullValueForThisGrid;
                }
            }
        }
        );

        grid.Points = new List<GridPoint>();

        // Copies the cells column by column, matching the index order passed to Grid.CalcXY.
        for (var x = 0; x < grid.XCols; x++)
        for (var y = 0; y < grid.YRows; y++)
            grid.Points.Add(rawpts[x, y]);

        grid.UpdateZloAndZhi();

        return grid;
    }

    /// <summary>
    /// SWATCAM variant of the grid builder. Point values come from the numeric table column named
    /// DBFColumnName, the caller's boundary replaces any stored one, and the grid extent comes from
    /// boundaryShapefile's GPS bounds rather than this file's. shpPoint supplies the table that is
    /// checked for a Date column. Cell interpolation matches
    /// GenerateShallowOrDeepGridFromECShapeFile, and the result pairs the grid with a date.
    /// </summary>
    public (Grid, DateTime ) GenerateSWATCAMGridFromPointShapeFile(string DBFColumnName, IList<ConvexHullSimplePoint> suppliedBoundary,  ShapeFile shpPoint, ShapeFile boundaryShapefile) {
        GenerateNorthingEastingPointsOnce(DBFColumnName);
        boundary = suppliedBoundary;

        var dateFromShapeFileRecord = DateTime.MinValue;
        var dateOnShapefileWithoutTime = 0;
        var foundTheColumnWithDateInIt = false;
       

        // If several columns are named exactly "Date", the last one is kept; with none, the method
        // throws before any grid work.
        for (var i = 0; i < shpPoint.CR_DBF.Columns.Count; i++) {
            if (shpPoint.CR_DBF.Columns[i].FieldName == "Date") {
                dateOnShapefileWithoutTime = i;
                foundTheColumnWithDateInIt = true;
            }
        }

        if (!foundTheColumnWithDateInIt) {
            throw new Exception("Error 5MbNs2od9cs2zbOXoRb6 - didn't find a column that is suitable to derive the date time from.");
        }

        if (shpPoint != null && shpPoint.CR_DBF != null && shpPoint.CR_DBF.Rows != null && shpPoint.CR_DBF.Rows.Count > 0)
        {
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": break.");
            var datedOnRecord = shpPoint.CR_DBF.Rows[0].Cells[dateOnShapefileWithoutTime].ToString();
            var year = Convert.ToInt32(SimpleRegex.firstGroupMatchJustLikeInPerl(datedOnRecord, @"([0-9][0-9][0-9][0-9])\-.*"));
            var month = Convert.ToInt32(SimpleRegex.firstGroupMatchJustLikeInPerl(datedOnRecord, @".*?\-([0-9][0-9])\-.*"));
            var day = Convert.ToInt32(SimpleRegex.firstGroupMatchJustLikeInPerl(datedOnRecord, @".*\-([0-9][0-9])T.*"));
        }
    
        if (dateFromShapeFileRecord == DateTime.MinValue)
            dateFromShapeFileRecord = DateTime.Now;


        var grid = new Grid();
        //GPS to UTM conversions:
        grid.SetSWATCAMGridSizeFromGPSBounds(boundaryShapefile.XmaxGPS, boundaryShapefile.XminGPS, boundaryShapefile.YmaxGPS, boundaryShapefile.YminGPS, 2, 2);

        grid.ColorMap = "SWATCAMBrownToGreen";

        // Same placeholder fill and per-cell plane interpolation as the EC grid, over the extent
        // the boundary shapefile gives.
        var rawpts = new GridPoint[grid.XCols, grid.YRows];
        Parallel.For(0, grid.YRows, y => {
            for (var x = 0; x < grid.XCols; x++) {
                var unsetPoint = new GridPoint(x, y, 1, 1, x, y, 1, 1);
                rawpts[x, y] = unsetPoint;
            }
        }
        );

        mesh = CalcDelaunayTriangleMesh(listOfNorthingEasting);
        Parallel.For(0, grid.YRows, y => {
            for (var x = 0; x < grid.XCols; x++) {
                var ij = Grid.CalcXY(x * grid.YRows + y,
                    grid.XCols,
                    grid.YRows,
                    grid.Xlo,
                    grid.Xhi,
                    grid.Ylo,
                    grid.Yhi);

                var xPos = ij.easting;
                var yPos = ij.northing;

                var actualColumn = ij.xCol;
                var actualRow = ij.yRow;

                // The supplied boundary must be in easting/northing for this test, because the
                // cell centres are.
                var pointsWithinTriangle = IsPointInsideBoundary(xPos, yPos);

                if (pointsWithinTriangle) {
                    var tri = FindTriangleThatContains(xPos, yPos);

                    var interpX1 = tri.p1x;
                    var interpY1 = tri.p1y;
                    var interpZ1 = FindValueOfNorthingEasting(interpY1, interpX1);

                    var interpX2 = tri.p2x;
                    var interpY2 = tri.p2y;
                    var interpZ2 = FindValueOfNorthingEasting(interpY2, interpX2);

                    var interpX3 = tri.p3x;
                    var interpY3 = tri.p3y;
                    var interpZ3 = FindValueOfNorthingEasting(interpY3, interpX3);
                    var interpolateValue = GivenThreeXYZPointsDefiningAPlaneWhatIsZGivenXY(interpX1,
                        interpY1,
                        interpZ1,
                        interpX2,
                        interpY2,
                        interpZ2,
                        interpX3,
                        interpY3,
                        interpZ3,
                        xPos,
                        yPos);

                    rawpts[actualColumn, actualRow].Value = interpolateValue;
                } else {
                    rawpts[actualColumn, actualRow].Value =
                        grid.floatNullValueForThisGrid;
                }
            }
        }
        );

        grid.Points = new List<GridPoint>();

        for (var x = 0; x < grid.XCols; x++)
        for (var y = 0; y < grid.YRows; y++)
            grid.Points.Add(rawpts[x, y]);

        grid.UpdateZloAndZhi();

        var returnedTuple = (grid, dateFromShapeFileRecord); 

        return returnedTuple;
    }


    /// <summary>
    /// Rebuilds the attribute table from the boundary. It creates a new table with numeric Latitude
    /// and Longitude columns (20 wide, 8 decimals) and adds one row per boundary point, y as
    /// latitude and x as longitude. It also appends a point record per boundary point to Records. A
    /// null or empty boundary throws before anything changes, and afterwards the header shape type
    /// is set to Polygon.
    /// </summary>
    public void MoveBoundaryPointsIntoDBF() {
        if (boundary == null) throw new Exception("The boundary is not defined.");

        if (boundary.Count() == 0) throw new Exception("There are no points to copy over from the boundary into the DBF");

        _CR_DBF = new CR_DBF();
        {
            var newCRDBFcol = new CR_DBF_Column();
            newCRDBFcol.ColumnType = CR_DBF_ColumnType.Number;
            newCRDBFcol.FieldLength = 20;
            newCRDBFcol.DecimalCount = 8;
            newCRDBFcol.ColumnNumber = 1;
            newCRDBFcol.FieldName = "Latitude";
            _CR_DBF.Columns.Add(newCRDBFcol);
            var newCRDBFcol2 = new CR_DBF_Column();
            newCRDBFcol2.ColumnType = CR_DBF_ColumnType.Number;
            newCRDBFcol2.FieldLength = 20;
            newCRDBFcol2.DecimalCount = 8;
            newCRDBFcol2.ColumnNumber = 2;
            newCRDBFcol2.FieldName = "Longitude";
            _CR_DBF.Columns.Add(newCRDBFcol2);
        }

        foreach (var hp in boundary) {
            var newPoint = new PointRecord();
            newPoint.X = hp.x;
            newPoint.Y = hp.y;
            var newCRDBFrow = new CR_DBF_Row();

            {
                // Cells are added in column order, Latitude first, so each row lines up with the
                // two columns defined above.
                var newRec = new CR_DBF_Number_Cell {Value = hp.y.ToString()};
                newCRDBFrow.Cells.Add(newRec);
            }
            {
                var newRec = new CR_DBF_Number_Cell {Value = hp.x.ToString()};
                newCRDBFrow.Cells.Add(newRec);
            }

            _CR_DBF.Rows.Add(newCRDBFrow);

            Records.Add(newPoint);
        }

        ShapeType = ShapeType.Polygon;
    }

    /// <summary>
    /// Builds boundary from the grid points' GPS coordinates with an alpha shape, then walks its
    /// border edges into one ordered ring. Starting from edge 0, each step records the point
    /// reached, finds another edge that touches the far end, and walks that edge in whichever
    /// direction continues the ring. The first point is appended again to close the ring, and the
    /// result is in GPS degrees.
    /// </summary>
    public void CalculateAlphaShapeBoundaryFromGPSPoints(float alpha, List<GridPoint> pointList) {
        var feeder = new List<AlphaShapePointF>();
        var count = 0;
        foreach (var pp in pointList) {
            feeder.Add(new AlphaShapePointF(Convert.ToSingle(pp.XGPS), Convert.ToSingle(pp.YGPS)));
            count++;
        }

        var alphaBorder = new AlphaShape(feeder, alpha);
        boundary = new List<ConvexHullSimplePoint>();

        var thisVector = 0;
        var thisPoint = alphaBorder.BorderEdges[0].A;
        // The loop runs one step fewer than there are edges, because the closing point is added
        // after it. A border that does not close makes FindNextVectorThatContainsThisPoint throw.
        for (var j = 0; j < alphaBorder.BorderEdges.Count() - 1; j++) {
            var v = alphaBorder.BorderEdges[thisVector];
            AlphaShapePointF thisAngle;

            if (thisVector == 0) {
                thisAngle = v.B;
                thisPoint = v.A;
                boundary.Add(new ConvexHullSimplePoint(v.A.X, v.A.Y));
            } else if (v.A == thisPoint) {
                thisAngle = v.B;
                boundary.Add(new ConvexHullSimplePoint(v.A.X, v.A.Y));
            } else {
                thisAngle = v.A;
                boundary.Add(new ConvexHullSimplePoint(v.B.X, v.B.Y));
            }

            thisVector = FindNextVectorThatContainsThisPoint(alphaBorder, thisVector, thisAngle);
            thisPoint = thisAngle;
        }

        // add the very first point to complete the boundary
        boundary.Add(
            new ConvexHullSimplePoint(alphaBorder.BorderEdges[0].A.X, alphaBorder.BorderEdges[0].A.Y));
    }

    /// <summary>
    /// Copies each point's X and Y into boundary unchanged and repeats the first point to close the
    /// ring. An empty list throws ArgumentOutOfRangeException at boundary[0].
    /// </summary>
    public void Make4326BoundaryFromPredefinedPoints(List<GridPoint> pointList) {
        boundary = new List<ConvexHullSimplePoint>();

        foreach (var pp in pointList) boundary.Add(new ConvexHullSimplePoint(pp.X, pp.Y));

        // add the very first point to complete the boundary
        boundary.Add(new ConvexHullSimplePoint(boundary[0].x, boundary[0].y));
    }

    /// <summary>
    /// Converts each point through CoordinateSharp, reading Y as latitude and X as longitude, and
    /// stores its UTM easting and northing, then closes the ring with a copy of the first point.
    /// This is the form of boundary the grid generators need.
    /// </summary>
    public void MakeUTMBoundaryFromPredefinedPoints(List<GridPoint> pointList) {

        boundary = new List<ConvexHullSimplePoint>();

        foreach (var pp in pointList) {
           
            var utmStart = new Coordinate(pp.Y, pp.X);

            var easting = utmStart.UTM.Easting;
            var northing = utmStart.UTM.Northing;
            boundary.Add(new ConvexHullSimplePoint(easting, northing ));
        }
        // add the very first point to complete the boundary
        boundary.Add(new ConvexHullSimplePoint(boundary[0].x, boundary[0].y));
    }
   

    /// <summary>
    /// Same border walk as CalculateAlphaShapeBoundaryFromGPSPoints, but fed easting/northing from
    /// listOfNorthingEasting, so the boundary comes out in UTM metres and alpha is in those units
    /// too. The point list must be built before this is called.
    /// </summary>
    public void CalculateAlphaShapeBoundaryOfCurrentShape(float alpha) {
        var feeder = new List<AlphaShapePointF>();
        var count = 0;
        foreach (var pp in listOfNorthingEasting) {
            feeder.Add(new AlphaShapePointF(Convert.ToSingle(pp.easting), Convert.ToSingle(pp.northing)));
            count++;
        }

        var alphaBorder = new AlphaShape(feeder, alpha);
        boundary = new List<ConvexHullSimplePoint>();

        var thisVector = 0;
        var thisPoint = alphaBorder.BorderEdges[0].A;
        for (var j = 0; j < alphaBorder.BorderEdges.Count() - 1; j++) {
            var v = alphaBorder.BorderEdges[thisVector];
            AlphaShapePointF thisAngle;

            if (thisVector == 0) {
                thisAngle = v.B;
                thisPoint = v.A;
                boundary.Add(new ConvexHullSimplePoint(v.A.X, v.A.Y));
            } else if (v.A == thisPoint) {
                thisAngle = v.B;
                boundary.Add(new ConvexHullSimplePoint(v.A.X, v.A.Y));
            } else {
                thisAngle = v.A;
                boundary.Add(new ConvexHullSimplePoint(v.B.X, v.B.Y));
            }

            thisVector = FindNextVectorThatContainsThisPoint(alphaBorder, thisVector, thisAngle);
            thisPoint = thisAngle;
        }

        // add the very first point to complete the boundary
        boundary.Add(
            new ConvexHullSimplePoint(alphaBorder.BorderEdges[0].A.X, alphaBorder.BorderEdges[0].A.Y));
    }

    /// <summary>
    /// Averages the values of points within distance of (xPosition, yPosition), both in
    /// easting/northing. A cheap test on each axis discards far points before the square-root
    /// distance is computed. Example: points at distances 3 and 6 with values 10 and 20, and
    /// distance 5, give 10. With no point in range it returns 0, which looks the same as a real
    /// average of 0.
    /// </summary>
    public double calculateAverageFromAllPointsInDistanceFrom(double xPosition, double yPosition, double distance) {
        var summation = 0.0;
        var count = 0;
        foreach (var item in listOfNorthingEasting)
        if (!(distance < Math.Abs(item.easting - xPosition)))
            if (!(distance < Math.Abs(item.northing - yPosition)))
                if (EuclideanDistance(item.easting, item.northing, xPosition, yPosition) <= distance) {
                    summation += item.value;
                    count++;
                }

        if (count == 0) return 0;

        return summation / count;
    }

    /// <summary>
    /// Exact match on both coordinates, and the first match wins; because the list never holds two
    /// points with the same pair, there is at most one match. No match throws.
    /// </summary>
    public double FindValueOfNorthingEasting(double northing, double easting) {
        foreach (var d in listOfNorthingEasting)
            if (d.easting == easting && d.northing == northing)
                return d.value;

        // if the value is not found, lets throw an error
        throw new InvalidOperationException("You searched for the value of northing =" + northing + ", easting=" + easting + " in the grid, but it was not found.");
    }

    /// <summary>
    /// Triangulates the points alone, with no segments or holes, using default constraint and
    /// quality options. The parameter hides the field of the same name, so the caller chooses which
    /// point list is meshed.
    /// </summary>
    private TriangleNet.Mesh CalcDelaunayTriangleMesh(List<WorkingNorthingEastingLookupPoint> listOfNorthingEasting) {
        IPolygon polygon = new TriangleNet.Geometry.Polygon();
        var points = polygon.Points;
        foreach (var datum in listOfNorthingEasting) points.Add(new Vertex(datum.easting, datum.northing));

        var constraints = new ConstraintOptions();
        var quality = new QualityOptions();
        var mesh = (TriangleNet.Mesh)polygon.Triangulate(constraints, quality);

        return mesh;
    }

    /// <summary>
    /// Fits the plane through A, B and C and evaluates it at the given x and y. (a1, b1, c1) is the
    /// plane normal, AB × AC, and d1 makes the plane pass through A. Example: A(0,0,1), B(1,0,2)
    /// and C(0,1,3) give a1 = -1, b1 = -2, c1 = 1 and d1 = -1, so at (0.5, 0.5) z = 2.5. Collinear
    /// corners make c1 zero, and the division then gives a non-finite value.
    /// </summary>
    public double GivenThreeXYZPointsDefiningAPlaneWhatIsZGivenXY(double Ax, double Ay, double Az, double Bx, double By, double Bz, double Cx, double Cy, double Cz, double xPosition, double yPosition) {
        // the plane through the three points is a*x + b*y + c*z + d = 0

        //equation 1
        double a1 = (By - Ay) * (Cz - Az) - (Cy - Ay) * (Bz - Az);
        double b1 = (Bz - Az) * (Cx - Ax) - (Cz - Az) * (Bx - Ax);
        double c1 = (Bx - Ax) * (Cy - Ay) - (Cx - Ax) * (By - Ay);

        double d1 = -1 * (a1 * Ax + b1 * Ay + c1 * Az);
        double interpolateValue = -1 * (a1 * xPosition + b1 * yPosition + d1) / c1;

        // The result is clamped to the lowest and highest corner values, so a point outside its
        // triangle never goes past the readings around it.
        var minZ = Az;
        if (Bz < minZ) minZ = Bz;

        if (Cz < minZ) minZ = Cz;

        var maxZ = Az;
        if (Bz > maxZ) maxZ = Bz;

        if (Cz > maxZ) maxZ = Cz;

        if (interpolateValue < minZ) return minZ;

        if (interpolateValue > maxZ) return maxZ;

        return interpolateValue;
    }

    public double EuclideanDistance(double x1, double y1, double x2, double y2) {
        return Math.Sqrt((x1 - x2) * (x1 - x2) + (y1 - y2) * (y1 - y2));
    }

    /// <summary>
    /// Every read rebuilds the point list and the whole grid; assigning to the property does
    /// nothing.
    /// </summary>
    public Grid GetShallowGrid {
        get => GenerateShallowOrDeepGridFromECShapeFile("Shallow");
        set { }
    }

    /// <summary>
    /// Deep-reading counterpart of GetShallowGrid, with the same full rebuild on every read.
    /// </summary>
    public Grid GetDeepGrid {
        get => GenerateShallowOrDeepGridFromECShapeFile("Deep");
        set { }
    }

    #endregion Specific Instances Of this Object Type Creation (interpolation)

    #region Standard Shape File Implementation

    public int Version {
        get => _Version;
        set => _Version = value;
    }

    public ShapeType ShapeType {
        get => _ShapeType;
        set => _ShapeType = value;
    }

    public double XminGPS {
        get => _XminGPS;
        set => _XminGPS = value;
    }

    public double YminGPS {
        get => _YminGPS;
        set => _YminGPS = value;
    }

    public double XmaxGPS {
        get => _XmaxGPS;
        set => _XmaxGPS = value;
    }

    public double YmaxGPS {
        get => _YmaxGPS;
        set => _YmaxGPS = value;
    }

    public double Zmin {
        get => _Zmin;
        set => _Zmin = value;
    }

    public double Zmax {
        get => _Zmax;
        set => _Zmax = value;
    }

    public double Mmin {
        get => _Mmin;
        set => _Mmin = value;
    }

    public double Mmax {
        get => _Mmax;
        set => _Mmax = value;
    }

    public List<ShapeFileRecord> Records {
        get => _Records;
        set => _Records = value;
    }

    public CR_GKT_VAF CR_GKT_VAF {
        get => _CR_GKT_VAF;
        set => _CR_GKT_VAF = value;
    }

    public CR_DBF CR_DBF {
        get => _CR_DBF;
        set => _CR_DBF = value;
    }

    /// <summary>
    /// Parses a whole .shp image. The 100-byte header holds the file code and file length
    /// big-endian, and the version, shape type and bounding box little-endian. BitConverter uses
    /// the machine's byte order, little-endian on common hardware, so the big-endian integers go
    /// through swapEndianness. A wrong file code returns Success false without throwing, while
    /// input of 100 bytes or fewer throws. Parsed records are appended to Records.
    /// </summary>
    public SetBytesResult SetBytes(ref byte[] Bytes) {
        var result = new SetBytesResult();

        if (Bytes.Count() > 100) {
            if (ShapeFileUtilityFunctions.swapEndianness(BitConverter.ToInt32(Bytes, 0)) != 9994) {
                result.Success = false;
                result.Errors.Add("Invalid File Code");
            } else {
                // The file length is counted in 16-bit words.
                var flen = BitConverter.ToInt32(Bytes, 24);

                _FileLength = ShapeFileUtilityFunctions.swapEndianness(flen);
                // The version and shape type are little-endian, so they are read without swapping.
                _Version = BitConverter.ToInt32(Bytes, 28);
                _ShapeType = (ShapeType)BitConverter.ToInt32(Bytes, 32);

                // Bounding box as x min, y min, x max and y max, followed by the Z and M ranges,
                // each an 8-byte double.
                _XminGPS = BitConverter.ToDouble(Bytes, 36);
                _YminGPS = BitConverter.ToDouble(Bytes, 44);
                _XmaxGPS = BitConverter.ToDouble(Bytes, 52);
                _YmaxGPS = BitConverter.ToDouble(Bytes, 60);
                _Zmin = BitConverter.ToDouble(Bytes, 68);
                _Zmax = BitConverter.ToDouble(Bytes, 76);
                _Mmin = BitConverter.ToDouble(Bytes, 84);
                _Mmax = BitConverter.ToDouble(Bytes, 92);

                // cycle records
                int RecordLength;
                // Each record is an 8-byte header (record number, then content length in words,
                // both big-endian) followed by its content, so the next record starts 8 + 2 ×
                // length bytes later. Example: a record at byte 100 with length 10 is followed by
                // the next record at byte 128. The loop stops once the next start is within two
                // bytes of the declared end.
                for (var CurrentIndex = 100; CurrentIndex + 2 < FileLength * 2; CurrentIndex += 8 + RecordLength * 2) {
                    RecordLength = ShapeFileUtilityFunctions.swapEndianness(BitConverter.ToInt32(Bytes, CurrentIndex + 4));

                    // A negative length would move the cursor backwards, so it throws.
                    if (RecordLength < 0)
                        throw new Exception("Content length on reading at CurrentIndex+4 (which is " + CurrentIndex + ") is not positive. It is " + RecordLength);

                    // Only null, point and polygon shapes are parsed; other types are skipped, but
                    // the loop still steps past them by their length. Each record's SetBytes
                    // receives the index of its 8-byte header.
                    var type = (ShapeType)BitConverter.ToInt32(Bytes, CurrentIndex + 8);
                    switch (type) {
                        case ShapeType.Null:
                            var nullh = new NullShapeRecord();
                            nullh.SetBytes(ref Bytes, CurrentIndex);
                            Records.Add(nullh);
                            break;
                        case ShapeType.Point:
                            var ph = new PointRecord();
                            ph.SetBytes(ref Bytes, CurrentIndex);
                            Records.Add(ph);
                            break;
                        case ShapeType.Polygon:
                            var plh = new PolygonRecord();
                            plh.SetBytes(ref Bytes, CurrentIndex);
                            Records.Add(plh);
                            break;
                    }
                }

                result.Success = true;
            }
        } else {
            throw new Exception("This is not a valid shapefile. Bytes < 1000 - not valid.");
        }

        return result;
    }

    /// <summary>
    /// Null or empty text keeps the existing object.
    /// </summary>
    public void SetGKVAF(string text) {
        if (text != null && text != "") _CR_GKT_VAF = new CR_GKT_VAF(text);
    }

    /// <summary>
    /// Loads into the existing table object instead of creating a new one.
    /// </summary>
    public void SetDBF(ref byte[] bytes) {
        _CR_DBF.Load(bytes);
    }

    /// <summary>
    /// Decides whether a ring is a hole by comparing it with the union of the rings already
    /// handled, through a PostGIS connection opened with the user's name and password hash. Ring 0
    /// is never a hole and starts the running shape. A later ring inside the running shape is a
    /// hole and is subtracted from it; otherwise it is merged in. The caller must pass each
    /// returned shape back with the next ring, in order.
    /// </summary>
    public (bool ringIsToBeMarkedAsOnlyAHoleInSurroundingRings, string resultantCombinedPolygonWKTWithRingSubtracted)
        DoesThisRingPreviouslyIntersectAnyOtherRingsAlreadyProcessedAndSoShouldBeRecordedAntiClockwiseAsAHole(IList<GeoLibrary.Model.Polygon> polygons, string summedWKT, int ringNumber, CropRecordsServer crs, IClientDeviceUser icdu) {
        var currentPolygonWKT = SimpleWKT.GetWKT(polygons[ringNumber]);

        // lets skip the first ring
        if (ringNumber == 0) {
            return (false, currentPolygonWKT);
        }


        var pg = new PostGIS(crs, icdu.UserName, icdu.PasswordSHA256);

        if (pg.ST_Contains(summedWKT, currentPolygonWKT)) {
            // then the current ring that we're onto is inside the polygon whose wkts we added together    
            summedWKT = pg.ST_Difference(summedWKT, currentPolygonWKT);
            return (true, summedWKT);
        }

        // add the current polygon to the wkt string.
        summedWKT = pg.ST_Union(summedWKT, currentPolygonWKT);
        return (false, summedWKT);
    }


    /// <summary>
    /// Midpoint of the stored bounds. It is only as current as those bounds, which SetBytes,
    /// GenerateXYMaxMinBasedOffGPSPoints and the writers set.
    /// </summary>
    public CRLatLon CenterPoint() {
        // Central Latitude
        var Latitude = (YmaxGPS + YminGPS) / 2;
        // Central Longitude
        var Longitude = (XmaxGPS + XminGPS) / 2;
        return new CRLatLon(Latitude, Longitude);
    }

    /// <summary>
    /// The WGS 84 geographic coordinate system text that SavePolygonShapefileToFile writes as the
    /// .prj file.
    /// </summary>
    public string exportWGS1984Projection() {
        return "GEOGCS[\"GCS_WGS_1984\",DATUM[\"D_WGS_1984\", SPHEROID[\"WGS_1984\",6378137.0,298.257223563]],PRIMEM[\"Greenwich\",0.0],UNIT[\"Degree\",0.0174532925199433]]";
    }

    /// <summary>
    /// Builds a .shp and a .shx holding one polygon record. With polygons empty, boundary becomes
    /// the single ring; otherwise each polygon's first line string becomes a part, largest area
    /// first, and each ring's direction depends on whether PostGIS finds it inside earlier rings.
    /// The instance's bounds, version and polygons list are overwritten along the way.
    /// </summary>
    public GetBytesResult GetPolygonTypeOfShapefileBytes(CropRecordsServer crs, IClientDeviceUser icdu) {
        var result = new GetBytesResult();
        result.shapefileProjection = exportWGS1984Projection();

        var bcount = 100;
        var xmcount = 100;

        if (polygons.Count == 0) {
            // Size for a boundary of n points: 100 + 16(n + 1) - 4, plus the 44 added below, comes
            // to 156 + 16n. That covers the 100-byte header, 8-byte record header, 4-byte shape
            // type, 32-byte box, part and point counts, one part offset and 16 bytes per point;
            // for n = 5 it is 236 bytes.
            bcount += (boundary.Count() + 1) * 8 * 2 - 4; // add in the points and the contentLength from the header so far.
            xmcount += 8;

            var xmpos = 100;
            var bmpos = 0;
            // Byte 112 is where the record's bounding box starts; the points begin 44 bytes later
            // at 156, after the box, the two counts and the single part offset.
            var i = 112; // initial position from the calculation above
            var filpos = i;
            if (ShapeType == ShapeType.Polygon || ShapeType == ShapeType.PolyLine) {
                var add = 44;
                i += add;
                bcount += add;
            }

            result.shpbytes = new byte[bcount]; // main file byte array
            result.shxbytes = new byte[xmcount]; // index array

            // The file code and file length are big-endian, and the length is given in words,
            // bcount / 2.
            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(9994)), 0, result.shpbytes, 0, 4);
            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(bcount / 2)), 0, result.shpbytes, 24, 4);
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Length being written to .shp file is " + bcount + ".");

            // The version is always written as 1000, the value the shapefile standard fixes.
            _Version = 1000;
            Array.Copy(BitConverter.GetBytes(_Version), 0, result.shpbytes, 28, 4);
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Version is " + _Version + ".");
            Array.Copy(BitConverter.GetBytes((int)_ShapeType), 0, result.shpbytes, 32, 4);
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Shape Type is " + (int)_ShapeType + ".");

            // bouding box defaults
            _XminGPS = double.MaxValue;
            _XmaxGPS = double.MinValue;
            _YminGPS = double.MaxValue;
            _YmaxGPS = double.MinValue;
            _Zmin = double.MaxValue;
            _Zmax = double.MinValue;

            // Points are written from the last boundary entry to the first, which reverses the
            // stored order. bmpos counts only point bytes, so bmpos / 16 is the point count.
            for (var j = boundary.Count() - 1; j >= 0; j--) {
                Array.Copy(BitConverter.GetBytes(boundary.ElementAt(j).x), 0, result.shpbytes, i, 8);
                i = i + 8;
                bmpos = bmpos + 8;

                Array.Copy(BitConverter.GetBytes(boundary.ElementAt(j).y), 0, result.shpbytes, i, 8);
                i = i + 8;
                bmpos = bmpos + 8;

                if (boundary.ElementAt(j).x > _XmaxGPS) _XmaxGPS = boundary.ElementAt(j).x;

                if (boundary.ElementAt(j).x < _XminGPS) _XminGPS = boundary.ElementAt(j).x;

                if (boundary.ElementAt(j).y > _YmaxGPS) _YmaxGPS = boundary.ElementAt(j).y;

                if (boundary.ElementAt(j).y < _YminGPS) _YminGPS = boundary.ElementAt(j).y;
            }

            // The record's box goes at byte 112, ahead of the points, once every point has widened
            // the bounds.
            Array.Copy(BitConverter.GetBytes(_XminGPS), 0, result.shpbytes, filpos, 8);
            Array.Copy(BitConverter.GetBytes(_YminGPS), 0, result.shpbytes, filpos + 8, 8);
            Array.Copy(BitConverter.GetBytes(_XmaxGPS), 0, result.shpbytes, filpos + 16, 8);
            Array.Copy(BitConverter.GetBytes(_YmaxGPS), 0, result.shpbytes, filpos + 24, 8);
            Array.Copy(BitConverter.GetBytes(1), 0, result.shpbytes, filpos + 32, 4); // 1 ring
            Array.Copy(BitConverter.GetBytes(bmpos / 16), 0, result.shpbytes, filpos + 36, 4); // lat-long pairs
            Array.Copy(BitConverter.GetBytes(0), 0, result.shpbytes, filpos + 40, 4); //polygon ring offset

            Array.Copy(BitConverter.GetBytes(100), 0, result.shxbytes, xmpos, 4);
            xmpos += 4;
            Array.Copy(BitConverter.GetBytes(bmpos), 0, result.shxbytes, xmpos, 4);

            // No Z values are written, so the Z bounds are still at their starting extremes and
            // are set to 0.
            if (_Zmin == double.MaxValue)
                _Zmin = 0;

            if (_Zmax == double.MinValue)
                _Zmax = 0;

            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": XMinGPS is " + _XminGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": XMaxGPS is " + _XmaxGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": YMinGPS is " + _YminGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": YMaxGPS is " + _YmaxGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ZMinGPS is " + _Zmin + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ZMaxGPS is " + _Zmax + ".");

            // The file header at byte 36 gets the same box as the single record.
            Array.Copy(BitConverter.GetBytes(_XminGPS), 0, result.shpbytes, 36, 8);
            Array.Copy(BitConverter.GetBytes(_YminGPS), 0, result.shpbytes, 44, 8);
            Array.Copy(BitConverter.GetBytes(_XmaxGPS), 0, result.shpbytes, 52, 8);
            Array.Copy(BitConverter.GetBytes(_YmaxGPS), 0, result.shpbytes, 60, 8);
            Array.Copy(BitConverter.GetBytes(_Zmin), 0, result.shpbytes, 68, 8);
            Array.Copy(BitConverter.GetBytes(_Zmax), 0, result.shpbytes, 76, 8);
            Array.Copy(BitConverter.GetBytes(_Mmin), 0, result.shpbytes, 84, 8);
            Array.Copy(BitConverter.GetBytes(_Mmax), 0, result.shpbytes, 92, 8);

            // Record number 1, big-endian, at the start of the record header.
            var ta = BitConverter.GetBytes(1);
            Array.Copy(new[] { ta[3], ta[2], ta[1], ta[0] }, 0, result.shpbytes, 100, 4);

            // For n = 5 points bmpos is 80, so the record length is 40 + 24 = 64 words, the 128
            // bytes from byte 108 to byte 236.
            var tb = BitConverter.GetBytes(bmpos / 2 + 24); // standard record length (byte) counts for the polygon, plus ten words (given the 1 ring case)
            Array.Copy(new[] { tb[3], tb[2], tb[1], tb[0] }, 0, result.shpbytes, 104, 4);

            Array.Copy(BitConverter.GetBytes(5), 0, result.shpbytes, 108, 4); // shape type again, in LE order though

            // copy the .shp header to the .shx header
            Array.Copy(result.shpbytes, 0, result.shxbytes, 0, 100);

            // copy over the .shx length
            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(xmcount / 2)), 0, result.shxbytes, 24, 4);

            // copy the content length for the record
            var cba = BitConverter.GetBytes(50); // this is constant
            // The .shx is 108 bytes: the copied header, whose length field now reads 54 words,
            // plus one 8-byte entry. The entry's offset of 50 words is byte 100, where the single
            // record begins in the .shp, and its length repeats the record's content length.
            Array.Copy(new[] { cba[3], cba[2], cba[1], cba[0] }, 0, result.shxbytes, 100, 4);

            Array.Copy(new[] { tb[3], tb[2], tb[1], tb[0] }, 0, result.shxbytes, 104, 4);
        } else {
            /* start by calculating the file length of the document. */
            var numpts = 0;
            // Sizing pass: each ring contributes 16 bytes per point of its first line string.
            foreach (var ring in polygons) {
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Length of Shape in Bytes 1 is " + bcount + ".");
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": This polygon has " + ring.LineStrings.ElementAt(0).Count + " points in it.");
                bcount += ring.LineStrings.ElementAt(0).Count * 8 * 2; // twice because there are lat/lons
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Length of Shape in Bytes 2 is " + bcount + ".");

                numpts += ring.LineStrings.ElementAt(0).Count;
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Length of Shape in Bytes 3 is " + bcount + ".");
            }

            // Size for two rings of 5 and 4 points: 100 + 144 for the points, then 44, 8, and 8
            // for the two part offsets, 304 bytes in all. The points then start at byte 160, after
            // the header, record header, shape type, box, the two counts and the two offsets.
            if (ShapeType == ShapeType.Polygon || ShapeType == ShapeType.PolyLine) {
                bcount += 44; // shape type (4) + Xmin + Xmax + Ymin + Ymax + numParts + numPoints
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Length of Shape in Bytes 4 is " + bcount + ".");
                bcount += 8; // for zmin and zmax.
                if (polygons.Count > 0) // shapes with parts
                {
                    bcount += 4 * polygons.Count; // add the parts
                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Length of Shape in Bytes 5 is " + bcount + ".");
                }
            }


            var xmpos = 100; //position in shx
            var bpos = 0; // bytes of point data written to the shp
            var filpos = 112; // position in shp of the record bounding box
            var bmpos = filpos + 32; // position in shp of the part and point counts
            xmcount = 108; // 100 byte header + 8 bytes (1 polyRecord)

            /* make the new shp byte array */
            result.shpbytes = new byte[bcount];
            result.shxbytes = new byte[xmcount];

            // generate the SHP file first
            // File code
            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(9994)), 0, result.shpbytes, 0, 4);

            // file length. The value, expressed as a 32 bit big endian integer.
            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(bcount / 2)), 0, result.shpbytes, 24, 4);
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Length being written to .shp file is " + bcount + ".");

            // Version
            _Version = 1000;
            Array.Copy(BitConverter.GetBytes(_Version), 0, result.shpbytes, 28, 4);
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": File Version is " + _Version + ".");

            // Shape Type
            Array.Copy(BitConverter.GetBytes((int)_ShapeType), 0, result.shpbytes, 32, 4);
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Shape Type is " + (int)_ShapeType + ".");

            // bouding box defaults
            _XminGPS = double.MaxValue;
            _XmaxGPS = double.MinValue;
            _YminGPS = double.MaxValue;
            _YmaxGPS = double.MinValue;
            _Zmin = double.MaxValue;
            _Zmax = double.MinValue;

            // numparts and numpoints
            Array.Copy(BitConverter.GetBytes(polygons.Count), 0, result.shpbytes, bmpos, 4);
            bmpos += 4;
            Array.Copy(BitConverter.GetBytes(numpts), 0, result.shpbytes, bmpos, 4);
            bmpos += 4;

            // record the polygon partPosition
            var recordPartPosition = bmpos;
            bmpos += 4 * polygons.Count; // for each of the parts.


            /* Now we cycle ring by ring and save the data. */
            var ringNumber = 0;

            // euclidDist counts the points written so far; it gives each ring's start index in the
            // part table and, at the end, the total point count.
            var euclidDist = 0;

            // go from rings with the most area to those with the least.
            var sortedPolygons = new List<GeoLibrary.Model.Polygon>();
            // Insertion sort by descending absolute Area, so larger rings come before the smaller
            // rings that may lie inside them. The hole test depends on this order, because it
            // compares each ring only with rings already processed. Rings with equal area keep
            // their input order. Example: areas 5, 9, 2 become [5], then [9, 5], then [9, 5, 2].
            sortedPolygons.Add(polygons[0]);
            // go through each entry and sort accordingly.
            for (var counterPolygons = 1; counterPolygons < polygons.Count; counterPolygons++) {
                var thisAreaPoints = Math.Abs(polygons[counterPolygons].Area);

                var isAdded = false;
                for (var innercounterPolygons = 0; innercounterPolygons < sortedPolygons.Count; innercounterPolygons++) {
                    var testingAreaPoints = Math.Abs(sortedPolygons[innercounterPolygons].Area);

                    if (!isAdded && (thisAreaPoints > testingAreaPoints)) {
                        sortedPolygons.Insert(innercounterPolygons, polygons[counterPolygons]);
                        isAdded = true;
                    }
                }

                if (!isAdded) sortedPolygons.Add(polygons[counterPolygons]);
            }

            // The instance's polygons list is replaced by the sorted copy.
            polygons = sortedPolygons;

            // The running shape starts empty and is only used from ring 1 onward, because ring 0
            // returns before any PostGIS call.
            var summedWKT = string.Empty;

            foreach (var ring in polygons) {
                // Swapping the value and then writing its bytes reversed cancels out, so the
                // part's start index is stored little-endian, as the standard stores part offsets.
                // Example: rings of 5 and 4 points get offsets 0 and 5.
                var ringNumberAsBytes = BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(euclidDist));
                Array.Copy(new[] { ringNumberAsBytes[3], ringNumberAsBytes[2], ringNumberAsBytes[1], ringNumberAsBytes[0] }, 0, result.shpbytes, recordPartPosition, 4);

                var ringIsToBeMarkedAsAHoleInSurroundingRings = false;

                var resultQueryingWhetherRingIntersectsOthers =
                    DoesThisRingPreviouslyIntersectAnyOtherRingsAlreadyProcessedAndSoShouldBeRecordedAntiClockwiseAsAHole(polygons, summedWKT,
                        ringNumber, crs, icdu);
                ringIsToBeMarkedAsAHoleInSurroundingRings = resultQueryingWhetherRingIntersectsOthers.ringIsToBeMarkedAsOnlyAHoleInSurroundingRings;
                summedWKT = resultQueryingWhetherRingIntersectsOthers.resultantCombinedPolygonWKTWithRingSubtracted;

                ringNumber++;

                // shift the part position pointer
                recordPartPosition = recordPartPosition + 4;

                bool thisRingHasBeenDrivenClockwise = false;
                double areaOfThisRing = CalcAreaOfPolygonAssuming2DPlanarXYSurface(ring); //positively signed for the clockwise order, negatively signed for anti-clockwise.
                if (areaOfThisRing > 0) {
                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Shapefile Polygon CLOCKWISE PositiveArea of " + areaOfThisRing);
                    thisRingHasBeenDrivenClockwise = true;
                } else {
                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Shapefile Polygon ANTICLOCKWISE NegativeArea of " + areaOfThisRing);
                    thisRingHasBeenDrivenClockwise = false;
                }

                // Outer rings are written clockwise and holes anticlockwise. A hole that is
                // already anticlockwise, or an outer ring that is already clockwise, is copied in
                // its stored order.
                if ((ringIsToBeMarkedAsAHoleInSurroundingRings && (thisRingHasBeenDrivenClockwise == false)) || ((ringIsToBeMarkedAsAHoleInSurroundingRings == false) && (thisRingHasBeenDrivenClockwise == true))) {
                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ThisRingHasBeenDrivenClockwise = " + thisRingHasBeenDrivenClockwise + ". ThisRingShouldBeRecordedAntiClockwiseBecauseItIsAHole = " + ringIsToBeMarkedAsAHoleInSurroundingRings + ". Ring " + (ringNumber - 1) + " is Not being reversed.");
                    for (var k = 0; k < ring.LineStrings.ElementAt(0).Count; k++) {
                        Array.Copy(BitConverter.GetBytes(ring.LineStrings.ElementAt(0)[k].Longitude), 0, result.shpbytes, bmpos, 8);

                        bmpos = bmpos + 8;
                        bpos = bpos + 8;
                        Array.Copy(BitConverter.GetBytes(ring.LineStrings.ElementAt(0)[k].Latitude), 0, result.shpbytes, bmpos, 8);
                        bmpos = bmpos + 8;
                        bpos = bpos + 8;

                        if (ring.LineStrings.ElementAt(0)[k].Longitude > _XmaxGPS) _XmaxGPS = ring.LineStrings.ElementAt(0)[k].Longitude;

                        if (ring.LineStrings.ElementAt(0)[k].Longitude < _XminGPS) _XminGPS = ring.LineStrings.ElementAt(0)[k].Longitude;

                        if (ring.LineStrings.ElementAt(0)[k].Latitude > _YmaxGPS) _YmaxGPS = ring.LineStrings.ElementAt(0)[k].Latitude;

                        if (ring.LineStrings.ElementAt(0)[k].Latitude < _YminGPS) _YminGPS = ring.LineStrings.ElementAt(0)[k].Latitude;

                        euclidDist++; // the count
                    }
                } else if (((ringIsToBeMarkedAsAHoleInSurroundingRings == true) && (thisRingHasBeenDrivenClockwise != false)) || ((ringIsToBeMarkedAsAHoleInSurroundingRings == false) && (thisRingHasBeenDrivenClockwise == false))) {
                    TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ThisRingHasBeenDrivenClockwise = " + thisRingHasBeenDrivenClockwise + ". ThisRingShouldBeRecordedAntiClockwiseBecauseItIsAHole = " + ringIsToBeMarkedAsAHoleInSurroundingRings + ". Ring " + (ringNumber - 1) + " is being reversed.");
                    // Any other ring is written from its last point to its first, which reverses
                    // its direction.
                    for (var k = ring.LineStrings.ElementAt(0).Count - 1; k >= 0; k--) {
                        Array.Copy(BitConverter.GetBytes(ring.LineStrings.ElementAt(0)[k].Longitude), 0, result.shpbytes, bmpos, 8);

                        bmpos = bmpos + 8;
                        bpos = bpos + 8;
                        Array.Copy(BitConverter.GetBytes(ring.LineStrings.ElementAt(0)[k].Latitude), 0, result.shpbytes, bmpos, 8);
                        bmpos = bmpos + 8;
                        bpos = bpos + 8;

                        if (ring.LineStrings.ElementAt(0)[k].Longitude > _XmaxGPS) _XmaxGPS = ring.LineStrings.ElementAt(0)[k].Longitude;

                        if (ring.LineStrings.ElementAt(0)[k].Longitude < _XminGPS) _XminGPS = ring.LineStrings.ElementAt(0)[k].Longitude;

                        if (ring.LineStrings.ElementAt(0)[k].Latitude > _YmaxGPS) _YmaxGPS = ring.LineStrings.ElementAt(0)[k].Latitude;

                        if (ring.LineStrings.ElementAt(0)[k].Latitude < _YminGPS) _YminGPS = ring.LineStrings.ElementAt(0)[k].Latitude;

                        euclidDist++; // the count
                    }
                } else {
                    throw new Exception("undetermined state.");
                }
            }

            // Record the Bounds for the Record
            Array.Copy(BitConverter.GetBytes(_XminGPS), 0, result.shpbytes, filpos, 8);
            Array.Copy(BitConverter.GetBytes(_YminGPS), 0, result.shpbytes, filpos + 8, 8);
            Array.Copy(BitConverter.GetBytes(_XmaxGPS), 0, result.shpbytes, filpos + 16, 8);
            Array.Copy(BitConverter.GetBytes(_YmaxGPS), 0, result.shpbytes, filpos + 24, 8);

            // Update the index
            Array.Copy(BitConverter.GetBytes(100), 0, result.shxbytes, xmpos, 4);
            xmpos = xmpos + 4;
            Array.Copy(BitConverter.GetBytes(bpos), 0, result.shxbytes, xmpos, 4);

            if (_Zmin == double.MaxValue)
                _Zmin = 0;

            if (_Zmax == double.MinValue)
                _Zmax = 0;

            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": XMinGPS is " + _XminGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": XMaxGPS is " + _XmaxGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": YMinGPS is " + _YminGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": YMaxGPS is " + _YmaxGPS + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ZMinGPS is " + _Zmin + ".");
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": ZMaxGPS is " + _Zmax + ".");

            // Update the Record Header
            Array.Copy(BitConverter.GetBytes(_XminGPS), 0, result.shpbytes, 36, 8);
            Array.Copy(BitConverter.GetBytes(_YminGPS), 0, result.shpbytes, 44, 8);
            Array.Copy(BitConverter.GetBytes(_XmaxGPS), 0, result.shpbytes, 52, 8);
            Array.Copy(BitConverter.GetBytes(_YmaxGPS), 0, result.shpbytes, 60, 8);
            Array.Copy(BitConverter.GetBytes(_Zmin), 0, result.shpbytes, 68, 8);
            Array.Copy(BitConverter.GetBytes(_Zmax), 0, result.shpbytes, 76, 8);
            Array.Copy(BitConverter.GetBytes(_Mmin), 0, result.shpbytes, 84, 8);
            Array.Copy(BitConverter.GetBytes(_Mmax), 0, result.shpbytes, 92, 8);

            // record number
            var ta = BitConverter.GetBytes(1);
            Array.Copy(new[] { ta[3], ta[2], ta[1], ta[0] }, 0, result.shpbytes, 100, 4);

            // content length of the record, as a 32 bit big endian integer.
            var tb = BitConverter.GetBytes(euclidDist * 8 + 16 + polygons.Count * 4 + (4 + (polygons.Count - 1) * -2));
            // tb works out to 22 + 2 × parts + 8 × points words, the record content after its
            // 8-byte header. Example: 2 parts and 9 points give 72 + 16 + 8 + 2 = 98 words, the
            // 196 bytes from byte 108 to byte 304.
            Array.Copy(new[] { tb[3], tb[2], tb[1], tb[0] }, 0, result.shpbytes, 104, 4);

            // shape type again, in LE order though
            Array.Copy(BitConverter.GetBytes(5), 0, result.shpbytes, 108, 4);

            // generate the shx file
            // copy the .shp header to the .shx header
            Array.Copy(result.shpbytes, 0, result.shxbytes, 0, 100);

            // copy over the .shx length
            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(xmcount / 2)), 0, result.shxbytes, 24, 4);

            // copy the content length for the record
            var cba = BitConverter.GetBytes(50); // this is constant
            // As in the boundary branch, the .shx entry points at byte 100 (50 words) and repeats
            // the content length.
            Array.Copy(new[] { cba[3], cba[2], cba[1], cba[0] }, 0, result.shxbytes, 100, 4);

            Array.Copy(new[] { tb[3], tb[2], tb[1], tb[0] }, 0, result.shxbytes, 104, 4);
        }

        return result;
    }

    /// <summary>
    /// Writes every record into a new .shp and .shx. The first pass counts 16-bit words: 50 for the
    /// header, plus each record's content length and 4 for its 8-byte header, and 4 words per .shx
    /// entry. Example: two records of 10 words each give 50 + 14 + 14 = 78 words, a 156-byte .shp,
    /// and a 58-word, 116-byte .shx. Records are renumbered from 1 in list order.
    /// </summary>
    public GetBytesResult GetBytes() {
        var result = new GetBytesResult();

        var byteCount = 50;
        var xmCount = 50;
        for (var i = 0; i < _Records.Count; i++) {
            var rec = _Records[i];
            rec.RefreshContentLength();
            rec.RecordNumber = i + 1;
            byteCount += rec.ContentLength + 4;
            xmCount += 4;
        }

        // The word counts are doubled to size the byte arrays.
        result.shpbytes = new byte[byteCount * 2];
        result.shxbytes = new byte[xmCount * 2];

        Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(9994)), 0, result.shpbytes, 0, 4);
        Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(byteCount)), 0, result.shpbytes, 24, 4);

        Array.Copy(BitConverter.GetBytes(_Version), 0, result.shpbytes, 28, 4);
        Array.Copy(BitConverter.GetBytes((int)_ShapeType), 0, result.shpbytes, 32, 4);

        // bouding box defaults
        _XminGPS = double.MaxValue;
        _XmaxGPS = double.MinValue;
        _YminGPS = double.MaxValue;
        _YmaxGPS = double.MinValue;
        _Zmin = double.MaxValue;
        _Zmax = double.MinValue;

        byteCount = 100; // start by copying stuff to the GPS location on byte 100
        xmCount = 100; // start by copying at position 100
        // Each record writes itself at its byte offset and receives this instance; its .shx entry
        // gets that offset in words and rec.Size, both big-endian.
        foreach (var rec in _Records) {
            rec.GetBytes(ref result.shpbytes, byteCount, this);

            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(byteCount / 2)), 0, result.shxbytes, xmCount, 4);
            Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(rec.Size)), 0, result.shxbytes, xmCount + 4, 4);

            byteCount = byteCount + 2 * rec.Size; // gets the Content length in bytes
            xmCount += 8;
        }

        // Z bounds still at their starting extremes are set to 0.
        if (_Zmin == double.MaxValue) _Zmin = 0;

        if (_Zmax == double.MinValue) _Zmax = 0;

        Array.Copy(BitConverter.GetBytes(_XminGPS), 0, result.shpbytes, 36, 8);
        Array.Copy(BitConverter.GetBytes(_YminGPS), 0, result.shpbytes, 44, 8);
        Array.Copy(BitConverter.GetBytes(_XmaxGPS), 0, result.shpbytes, 52, 8);
        Array.Copy(BitConverter.GetBytes(_YmaxGPS), 0, result.shpbytes, 60, 8);
        Array.Copy(BitConverter.GetBytes(_Zmin), 0, result.shpbytes, 68, 8);
        Array.Copy(BitConverter.GetBytes(_Zmax), 0, result.shpbytes, 76, 8);
        Array.Copy(BitConverter.GetBytes(_Mmin), 0, result.shpbytes, 84, 8);
        Array.Copy(BitConverter.GetBytes(_Mmax), 0, result.shpbytes, 92, 8);

        // copy the .shp header to the .shx header, but not the count
        Array.Copy(result.shpbytes, 0, result.shxbytes, 0, 100);

        // copy over the .shx length
        Array.Copy(BitConverter.GetBytes(ShapeFileUtilityFunctions.swapEndianness(xmCount)), 0, result.shxbytes, 24, 4);

        return result;
    }

    #region Temperature Compensation be here.

    /// <summary>
    /// Corrects EC readings for soil temperature in the given shapefile, which it changes and
    /// returns; the instance the method is called on is not used. Each reading has factor × (median
    /// temperature − row temperature) added and is stored in new _Co columns. Example: EC_Shallow
    /// 20, Temp05 10, median 15 and factor 0.5 give 22.5. EM38 uses Temp05 for shallow and Temp1
    /// for deep readings, TSM uses Temp for all four channels, and other types are returned
    /// unchanged.
    /// </summary>
    public ShapeFile
        TemperatureCompensateAccordingToValmeLiasCompensationMethod(ShapeFile shp, double
            TemperatureShapefileCompensationFactor) {
        if (shp.TypeOfShapeFile == "EM38") {
            var EC_Shal_Co = "EC_Shal_Co";
            var EC_Deep_Co = "EC_Deep_Co";

            if (shp.DoesColumnExist(EC_Shal_Co) || shp.DoesColumnExist(EC_Shal_Co))
                throw new Exception("This shapefile has already been compensated. Not proceeding.");

            {
                // The new columns are numeric, 20 wide with 8 decimals, and are added before any
                // row is written so that EditValue can find them by name.
                var NewCol = new CR_DBF_Column();
                NewCol.ColumnType = CR_DBF_ColumnType.Number;
                NewCol.DecimalCount = 8;
                NewCol.FieldLength = 20;
                NewCol.FieldName = EC_Shal_Co;
                var NewCol2 = new CR_DBF_Column();
                NewCol2.ColumnType = CR_DBF_ColumnType.Number;
                NewCol2.DecimalCount = 8;
                NewCol2.FieldLength = 20;
                NewCol2.FieldName = EC_Deep_Co;

                shp.AppendColumn(NewCol);
                shp.AppendColumn(NewCol2);
            }

            // Both medians are taken over all rows before any row is changed.
            var medT05 = shp.median("Temp05");
            var medT1 = shp.median("Temp1");

            for (var i = 0; i < shp.RowCount(); i++) {
                var T05 = shp.GetValue("Temp05", i);
                var T1 = shp.GetValue("Temp1", i);

                shp.EditValue(EC_Shal_Co,
                    i,
                    shp.GetValue("EC_Shallow", i) + TemperatureShapefileCompensationFactor *
                    (medT05 - T05));
                shp.EditValue(EC_Deep_Co,
                    i,
                    shp.GetValue("EC_Deep", i) + TemperatureShapefileCompensationFactor *
                    (medT1 - T1));
            }
        } else if (shp.TypeOfShapeFile == "TSM") {
            var TSM05_Co = "TSM05_Co";
            var TSM07_Co = "TSM07_Co";
            var TSM09_Co = "TSM09_Co";
            var TSM11_Co = "TSM11_Co";

            if (shp.DoesColumnExist(TSM05_Co) || shp.DoesColumnExist(TSM07_Co) || shp.DoesColumnExist(TSM09_Co) ||
                shp.DoesColumnExist(TSM11_Co))
                throw new Exception("This shapefile has already been compensated. Not proceeding.");

            {
                var NewCol = new CR_DBF_Column();
                NewCol.ColumnType = CR_DBF_ColumnType.Number;
                NewCol.DecimalCount = 8;
                NewCol.FieldLength = 20;
                NewCol.FieldName = TSM05_Co;
                var NewCol2 = new CR_DBF_Column();
                NewCol2.ColumnType = CR_DBF_ColumnType.Number;
                NewCol2.DecimalCount = 8;
                NewCol2.FieldLength = 20;
                NewCol2.FieldName = TSM07_Co;
                var NewCol3 = new CR_DBF_Column();
                NewCol3.ColumnType = CR_DBF_ColumnType.Number;
                NewCol3.DecimalCount = 8;
                NewCol3.FieldLength = 20;
                NewCol3.FieldName = TSM09_Co;
                var NewCol4 = new CR_DBF_Column();
                NewCol4.ColumnType = CR_DBF_ColumnType.Number;
                NewCol4.DecimalCount = 8;
                NewCol4.FieldLength = 20;
                NewCol4.FieldName = TSM11_Co;

                shp.AppendColumn(NewCol);
                shp.AppendColumn(NewCol2);
                shp.AppendColumn(NewCol3);
                shp.AppendColumn(NewCol4);
            }

            // One median of Temp applies to all four TSM channels.
            var medT = shp.median("Temp");

            for (var i = 0; i < shp.RowCount(); i++) {
                var T = shp.GetValue("Temp", i);
                shp.EditValue(TSM05_Co,
                    i,
                    shp.GetValue("TSMQP05", i) + TemperatureShapefileCompensationFactor * (medT - T));
                shp.EditValue(TSM07_Co,
                    i,
                    shp.GetValue("TSMQP07", i) + TemperatureShapefileCompensationFactor * (medT - T));
                shp.EditValue(TSM09_Co,
                    i,
                    shp.GetValue("TSMQP09", i) + TemperatureShapefileCompensationFactor * (medT - T));
                shp.EditValue(TSM11_Co,
                    i,
                    shp.GetValue("TSMQP11", i) + TemperatureShapefileCompensationFactor * (medT - T));
            }
        } else if (shp.TypeOfShapeFile == "VERIS") {
            // no temp compensation for VERIS yet because there is no body of work that I know of showing correlations between temperature and EC for an older tech machine such as the Veris mobile platform.
        }

        return shp;
    }
    #endregion

    /// <summary>
    /// This overload always overwrites existing files.
    /// </summary>
    public bool SaveToFile(ICRDataContext dataContext, FilePathApp shpFilePath) {
        return SaveToFile(dataContext, shpFilePath, true);
    }

    /// <summary>
    /// Writes the .shp, .shx and .dbf side by side. The sibling paths come from replacing every
    /// ".shp" in the path, ignoring case, so Field.SHP gives Field.shx and Field.dbf. With
    /// overwriteFile true the old files are deleted first; with false, any one of the three already
    /// existing makes it return false without writing. The .shp and .shx bytes come from GetBytes,
    /// which also resets the header bounds.
    /// </summary>
    public bool SaveToFile(ICRDataContext dataContext, FilePathApp shpFilePath, bool overwriteFile) {
        var shxpath = shpFilePath.Replace(".shp", ".shx", StringComparison.OrdinalIgnoreCase);
        var dbpath = shpFilePath.Replace(".shp", ".dbf", StringComparison.OrdinalIgnoreCase);

        if (overwriteFile == true) {
            if (dataContext.IO.File.Exists(shpFilePath)) dataContext.IO.File.Delete(shpFilePath);

            if (dataContext.IO.File.Exists(shxpath)) dataContext.IO.File.Delete(shxpath);

            if (dataContext.IO.File.Exists(dbpath)) dataContext.IO.File.Delete(dbpath);
        } else {
            if (dataContext.IO.File.Exists(shpFilePath)) return false;

            if (dataContext.IO.File.Exists(shxpath)) return false;

            if (dataContext.IO.File.Exists(dbpath)) return false;
        }

        var returned = GetBytes();
        dataContext.IO.File.WriteAllBytes(shpFilePath, returned.shpbytes);

        dataContext.IO.File.WriteAllBytes(shxpath, returned.shxbytes);

        dataContext.IO.File.WriteAllBytes(dbpath, _CR_DBF.Save());

        return true;
    }

    /// <summary>
    /// Polygon counterpart of SaveToFile. It always deletes any existing .shp, .shx, .dbf and .prj,
    /// then writes the output of GetPolygonTypeOfShapefileBytes, the table and the WGS 84 .prj
    /// text. It needs the server and the user so that the PostGIS hole checks can run.
    /// </summary>
    public bool SavePolygonShapefileToFile(ICRDataContext dataContext, FilePathApp shpFilePath, CropRecordsServer crs, IClientDeviceUser icdu) {
        try {
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Starting.");
            var shxpath = shpFilePath.Replace(".shp", ".shx", StringComparison.OrdinalIgnoreCase);
            var dbpath = shpFilePath.Replace(".shp", ".dbf", StringComparison.OrdinalIgnoreCase);
            var prjpath = shpFilePath.Replace(".shp", ".prj", StringComparison.OrdinalIgnoreCase);

            if (dataContext.IO.File.Exists(shpFilePath)) {
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Deleting pre-existing file " + shpFilePath + ".");
                dataContext.IO.File.Delete(shpFilePath);
            }

            if (dataContext.IO.File.Exists(shxpath)) {
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Deleting pre-existing file " + shxpath + ".");
                dataContext.IO.File.Delete(shxpath);
            }

            if (dataContext.IO.File.Exists(dbpath)) {
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Deleting pre-existing file " + dbpath + ".");
                dataContext.IO.File.Delete(dbpath);
            }

            if (dataContext.IO.File.Exists(prjpath)) {
                TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Deleting pre-existing file " + prjpath + ".");
                dataContext.IO.File.Delete(prjpath);
            }

            // All bytes are built before any file is written, but the old files have already been
            // deleted, so a failure here leaves none of them on disk.
            var returned = GetPolygonTypeOfShapefileBytes(crs, icdu);
            dataContext.IO.File.WriteAllBytes(shpFilePath, returned.shpbytes);

            dataContext.IO.File.WriteAllBytes(shxpath, returned.shxbytes);

            dataContext.IO.File.WriteAllBytes(dbpath, _CR_DBF.Save());

            dataContext.IO.File.WriteAllText(prjpath, returned.shapefileProjection);
            TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": SHP written to " + shpFilePath + ".");
            return true;
        }
        catch (Exception ex) {
            throw ex;
        }
    }

    #endregion Standard Shape File Implementation

    /// <summary>
    /// Finds the mesh triangle holding a point, in two passes. First it finds the closest mesh
    /// vertex by brute force, then tests the triangles that use that vertex and returns the first
    /// one that strictly contains the point, as three (x, y) corners. The mesh field must already
    /// be built.
    /// </summary>
    public (double p1x, double p1y, double p2x, double p2y, double p3x, double p3y) FindTriangleThatContains(double xPosition, double yPosition) {
        // first find the mesh vertex closest to the xPos and yPos.
        var closestDistance = double.MaxValue;
        var distance = double.MaxValue;
        var closestVertex = -1;

        var n = mesh.vertices.Count;
        for (var i = 0; i < n; i++) {
            var v = mesh.vertices[i];
            distance = EuclideanDistance(v.X, v.Y, xPosition, yPosition);
            if (distance < closestDistance) {
                closestDistance = distance;
                closestVertex = v.ID;
            }
        }

        foreach (var tri in mesh.Triangles) {
            if (tri.vertices[0].ID == closestVertex || tri.vertices[1].ID == closestVertex ||
                tri.vertices[2].ID == closestVertex) {
                var p1 = new TriangleNet.Geometry.Point();
                var p2 = new TriangleNet.Geometry.Point();
                var p3 = new TriangleNet.Geometry.Point();
                p1.X = tri.vertices[0].x;
                p1.Y = tri.vertices[0].y;
                p2.X = tri.vertices[1].x;
                p2.Y = tri.vertices[1].y;
                p3.X = tri.vertices[2].x;
                p3.Y = tri.vertices[2].y;
                var thisPoint = new TriangleNet.Geometry.Point();
                thisPoint.X = xPosition;
                thisPoint.Y = yPosition;
                if (IsPointInsideTriangle(p1, p2, p3, thisPoint)) return (p1.X, p1.Y, p2.X, p2.Y, p3.X, p3.Y);
            }
        }

        // else point is still outside triangle, lets
        // find the closest points to the target point that include vertexID as a point of one of the
        // triangles in the mesh.
        var closestInclusiveDistanceOfCoordinates = double.MaxValue;
        var closestInclusiveX1 = new TriangleNet.Geometry.Point();
        var closestInclusiveX2 = new TriangleNet.Geometry.Point();
        var closestInclusiveX3 = new TriangleNet.Geometry.Point();
        // Fallback pass over the same triangles, for a point on an edge or outside all of them:
        // the triangle whose three corners have the smallest summed distance to the point is used,
        // and the interpolator's clamp bounds the value taken from its plane.
        foreach (var tri in mesh.Triangles) {
            if (tri.vertices[0].ID == closestVertex || tri.vertices[1].ID == closestVertex ||
                tri.vertices[2].ID == closestVertex) {
                var p1 = new TriangleNet.Geometry.Point();
                var p2 = new TriangleNet.Geometry.Point();
                var p3 = new TriangleNet.Geometry.Point();
                p1.X = tri.vertices[0].x;
                p1.Y = tri.vertices[0].y;
                p2.X = tri.vertices[1].x;
                p2.Y = tri.vertices[1].y;
                p3.X = tri.vertices[2].x;
                p3.Y = tri.vertices[2].y;
                var thisPoint = new TriangleNet.Geometry.Point();
                thisPoint.X = xPosition;
                thisPoint.Y = yPosition;
                var dist1 = EuclideanDistance(p1.X, p1.Y, xPosition, yPosition);
                var dist2 = EuclideanDistance(p2.X, p2.Y, xPosition, yPosition);
                var dist3 = EuclideanDistance(p3.X, p3.Y, xPosition, yPosition);
                // keep the triangle whose vertices are closest in total
                var sumOfDist = dist1 + dist2 + dist3;
                if (sumOfDist < closestInclusiveDistanceOfCoordinates) {
                    closestInclusiveX1 = p1;
                    closestInclusiveX2 = p2;
                    closestInclusiveX3 = p3;
                    closestInclusiveDistanceOfCoordinates = sumOfDist;
                }
            }
        }

        return (closestInclusiveX1.X, closestInclusiveX1.Y, closestInclusiveX2.X, closestInclusiveX2.Y, closestInclusiveX3.X, closestInclusiveX3.Y);
    }

    /// <summary>
    /// Barycentric test: A is the triangle's signed area, and s and t are the point's unnormalised
    /// coordinates, multiplied by the sign of A so that either winding works. The point is inside
    /// when s &gt; 0, t &gt; 0 and s + t &lt; 2|A|, so a point on an edge or corner gives false.
    /// Example: corners (0,0), (1,0), (0,1) and point (0.25, 0.25) give A = 0.5 and s = t = 0.25,
    /// and 0.5 &lt; 1, so the result is true.
    /// </summary>
    public bool IsPointInsideTriangle(TriangleNet.Geometry.Point trianglePoint1, TriangleNet.Geometry.Point trianglePoint2, TriangleNet.Geometry.Point trianglePoint3, TriangleNet.Geometry.Point p) {
        var A = 0.5 * (-trianglePoint2.y * trianglePoint3.x +
                         trianglePoint1.y * (-trianglePoint2.x + trianglePoint3.x) +
                         trianglePoint1.x * (trianglePoint2.y - trianglePoint3.y) +
                         trianglePoint2.x * trianglePoint3.y);
        var sign = A < 0 ? -1 : 1;
        var s = (trianglePoint1.y * trianglePoint3.x - trianglePoint1.x * trianglePoint3.y +
                 (trianglePoint3.y - trianglePoint1.y) * p.x + (trianglePoint1.x - trianglePoint3.x) * p.y) *
                sign;
        var t = (trianglePoint1.x * trianglePoint2.y - trianglePoint1.y * trianglePoint2.x +
                 (trianglePoint1.y - trianglePoint2.y) * p.x + (trianglePoint2.x - trianglePoint1.x) * p.y) *
                sign;
        return s > 0 && t > 0 && s + t < 2 * A * sign;
    }

    /// <summary>
    /// Rebuilds listOfNorthingEasting from GPS points, with X as longitude, Y as latitude and Z as
    /// the value. The UTM zone number and letter come from the first point, so an empty list throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public void GenerateNorthingEastingPointsOnceFromGPS(List<CRPoint3D> gpsPoints) {

        listOfNorthingEasting = new List<WorkingNorthingEastingLookupPoint>();

        // take the UTM zone from the first point
        var zoneConverter = new LatLngUTMConverter();
        var firstPointUtm = zoneConverter.convertLatLngToUtm(gpsPoints[0].Y, gpsPoints[0].X);
        UTMZone = firstPointUtm.ZoneNumber;
        UTMZoneLetter = firstPointUtm.ZoneLetter;

        // do conversion of the gps points points
        foreach (var gpsPoint in gpsPoints) {
            var latitudeOneOfPoint = gpsPoint.Y;
            var longitudeOneOfPoint = gpsPoint.X;
            var valueOfPoint = gpsPoint.Z;
            
            var converter = new LatLngUTMConverter();
            var positionOfXYPointsFirst = converter.convertLatLngToUtm(latitudeOneOfPoint,
                    longitudeOneOfPoint);
            var northingOfXYPointsFirst = positionOfXYPointsFirst.Northing;
            var eastingOfXYPointsFirst = positionOfXYPointsFirst.Easting;

            var tmpOne = new WorkingNorthingEastingLookupPoint();
            tmpOne.latitude = latitudeOneOfPoint;
            tmpOne.longitude = longitudeOneOfPoint;
            tmpOne.value = valueOfPoint;
            tmpOne.easting = eastingOfXYPointsFirst;
            tmpOne.northing = northingOfXYPointsFirst;

            // so we don't have two points with the same easting/northing combination, lets loop through the current north/easting points and ensure that this one isn't a duplicate.
            var isPointUnique = true;
            // The comparison is exact: a point on the same easting and northing as an earlier one
            // is dropped and the first value is kept, while points any distance apart stay
            // separate. Each check scans the whole list, so cost grows with the square of the
            // point count.
            foreach (var d in listOfNorthingEasting)
                if (d.northing == tmpOne.northing && d.easting == tmpOne.easting)
                    isPointUnique = false;

            if (isPointUnique) {
                listOfNorthingEasting.Add(tmpOne);
            }
        }
    }

    /// <summary>
    /// Rebuilds listOfNorthingEasting from the table rows. The table's type chooses the columns:
    /// EM38, TSM and VERIS use fixed positions, with typeOfGridToGenerate "Shallow" or "Deep" in
    /// any letter case, while SWATCAM uses the numeric column whose name equals
    /// typeOfGridToGenerate exactly. Each row's latitude and longitude are converted to UTM and
    /// kept with its value, and a row on the same easting and northing as an earlier row is
    /// dropped.
    /// </summary>
    public void GenerateNorthingEastingPointsOnce(string typeOfGridToGenerate) {
        // initial conversion of the EC points to northing easting. This routine will convert all of the datapoints for the supplied shapefile.
        listOfNorthingEasting = new List<WorkingNorthingEastingLookupPoint>();

        if (TypeOfShapeFile == "EM38") CalculatedGridType = "EM38";

        if (TypeOfShapeFile == "VERIS") CalculatedGridType = "VERIS";

        if (TypeOfShapeFile == "TSM") CalculatedGridType = "TSM";

        // Each branch below either replaces these three indices or throws, so their starting
        // values are never used to index a row.
        var Latcol = -19012103;
        var Longcol = -19012104;
        var EC = -19012105;
        if (CalculatedGridType == "EM38") {
            Latcol = EM38LatitudeCol;
            Longcol = EM38LongitudeCol;
            if (typeOfGridToGenerate.ToLower() == "Shallow".ToLower())
                EC = EM38ShallowCol;
            else if (typeOfGridToGenerate.ToLower() == "Deep".ToLower())
                EC = EM38DeepCol;
            else throw new ArgumentException("Type is not either Shallow or Deep");
        } else if (CalculatedGridType == "TSM") {
            Latcol = TSMLatitudeCol;
            Longcol = TSMLongitudeCol;
            if (typeOfGridToGenerate.ToLower() == "Shallow".ToLower())
                EC = TSMShallowCol;
            else if (typeOfGridToGenerate.ToLower() == "Deep".ToLower())
                EC = TSMDeepCol;
            else throw new ArgumentException("Type is not either Shallow or Deep");
        } else if (CalculatedGridType == "VERIS") {
            Latcol = VerisLatitudeCol;
            Longcol = VerisLongitudeCol;
            if (typeOfGridToGenerate.ToLower() == "Shallow".ToLower())
                EC = VerisShallowCol;
            else if (typeOfGridToGenerate.ToLower() == "Deep".ToLower())
                EC = VerisDeepCol;
            else throw new ArgumentException("Type is not either Shallow or Deep");
        } else if (TypeOfShapeFile == "SWATCAM") {
            Latcol = SWATCAMLatitudeCol;
            Longcol = SWATCAMLongitudeCol;
            EC = 0;
            var isColumnDetected = false;
            // If several numeric columns have this name, the last one wins.
            for (var i = 0; i < CR_DBF.Columns.Count(); i++)
                if (CR_DBF.Columns[i].ColumnType == CR_DBF_ColumnType.Number &&
                    CR_DBF.Columns[i].FieldName == typeOfGridToGenerate) {
                    EC = i;
                    isColumnDetected = true; //found a number field column
                }

            if (isColumnDetected == false)
                throw new Exception("Error eCYcwXkDxYpq858W59fp: Didn't find a column with name " + typeOfGridToGenerate + " in the DBF table.");
        } else {
            throw new ArgumentException("Unknown Type of shape file.");
        }


        foreach (var df in _CR_DBF.Rows) {
            // Position and value cells are cast to number cells; an empty value cell counts as 0
            // instead of failing the parse.
            var latitudeOneOfPoint = Convert.ToDouble(((CR_DBF_Number_Cell)df.Cells[Latcol]).Value);
            var longitudeOneOfPoint = Convert.ToDouble(((CR_DBF_Number_Cell)df.Cells[Longcol]).Value);
            var cell = (CR_DBF_Number_Cell)df.Cells[EC];
            var valueOfPoint = 0.0;
            if (cell.Value== "")
            {
                valueOfPoint = 0;
            }
            else
            {
                valueOfPoint = Convert.ToDouble(cell.Value);
            }

            var converter = new LatLngUTMConverter();
            var tmpOne = new WorkingNorthingEastingLookupPoint();
            var positionOfXYPointsFirst = converter.convertLatLngToUtm(latitudeOneOfPoint,
                longitudeOneOfPoint);
            var northingOfXYPointsFirst = positionOfXYPointsFirst.Northing;
            var eastingOfXYPointsFirst = positionOfXYPointsFirst.Easting;

            tmpOne.latitude = latitudeOneOfPoint;
            tmpOne.longitude = longitudeOneOfPoint;
            tmpOne.value = valueOfPoint;
            tmpOne.easting = eastingOfXYPointsFirst;
            tmpOne.northing = northingOfXYPointsFirst;

            // so we don't have two points with the same easting/northing combination, lets loop through the current north/easting points and ensure that this one isn't a duplicate.
            var isPointUnique = true;
            System.Threading.Tasks.Parallel.ForEach(listOfNorthingEasting, p2 => {

                if (p2.northing == tmpOne.northing && p2.easting == tmpOne.easting)
                    isPointUnique = false;
            });
            if (isPointUnique) listOfNorthingEasting.Add(tmpOne);
        }
    }

    /// <summary>
    /// Shoelace sum over boundary that wraps from the last point to the first; in this sign
    /// convention a positive sum means clockwise. A closed ring, whose last point repeats the
    /// first, adds zero for the wrap. A sum of exactly zero, as for a degenerate ring, is reported
    /// as clockwise.
    /// </summary>
    public bool IsThisRingOrderedClockwise() {
        // use the Shoelace theorem 1/2 * [(x1-xn) * (y1 + yn) + (x2-x1)*(y2+y1) + (x3-x2)*(y3+y2) + ... (xn-xn-1)*(yn+yn-1)]
        var finalAnswer = 0.0;
        for (var i = 0; i < boundary.Count(); i++)
            if (i < boundary.Count() - 1)
                finalAnswer += (boundary[i + 1].x - boundary[i].x) * (boundary[i + 1].y + boundary[i].y);
            else
                finalAnswer += (boundary[0].x - boundary[i].x) * (boundary[0].y + boundary[i].y);

        if (finalAnswer < 0) return false; //counter clockwise.

        return true; //clockwise
    }

    /// <summary>
    /// Winding-angle test of a GeoLibrary point against the polygon's first line string, with
    /// longitude as x and latitude as y. It sums the signed angles that the ring's edges span as
    /// seen from the point; the total is about ±2π when the ring winds round the point and about 0
    /// when it does not, so any magnitude above 1e-6 counts as inside. The closing edge from the
    /// last vertex to the first is included, and it adds zero when the ring is already closed.
    /// </summary>
    public bool IsPointInsideBoundary(GeoLibrary.Model.Polygon polygon, GeoLibrary.Model.Point p) {
        var n = polygon.LineStrings[0].Count - 1;
        var angle = IsPointInsideBoundaryGetAngle(polygon.LineStrings[0].Coordinates[n].Longitude, polygon.LineStrings[0].Coordinates[n].Latitude, p.Longitude, p.Latitude,
            polygon.LineStrings[0].Coordinates[0].Longitude, polygon.LineStrings[0].Coordinates[0].Latitude);
        for (var i = 0; i < n; i++)
        {
            angle += IsPointInsideBoundaryGetAngle(polygon.LineStrings[0].Coordinates[i].Longitude, polygon.LineStrings[0].Coordinates[i].Latitude, p.Longitude,
                p.Latitude, polygon.LineStrings[0].Coordinates[i + 1].Longitude, polygon.LineStrings[0].Coordinates[i + 1].Latitude);
        }

        TimeStamped.WriteLine(MethodBase.GetCurrentMethod().DeclaringType.FullName + "." + System.Reflection.MethodBase.GetCurrentMethod().Name + ": Total Angle = " + angle);
        return Math.Abs(angle) > 0.000001;
    }

    /// <summary>
    /// Runs the same winding test against the boundary field. Example: a square boundary around the
    /// point gives four angles of ±π/2, totalling ±2π depending on direction. The boundary and (x,
    /// y) must be in the same coordinate system.
    /// </summary>
    public bool IsPointInsideBoundary(double x, double y) {
        // winding angle test, which also allows an alpha shaped boundary
        var n = boundary.Count() - 1;
        var angle = IsPointInsideBoundaryGetAngle(boundary[n].x, boundary[n].y, x, y, boundary[0].x,
            boundary[0].y);
        for (var i = 0; i < n; i++)
        {
            angle += IsPointInsideBoundaryGetAngle(boundary[i].x, boundary[i].y, x, y, boundary[i + 1].x,
                boundary[i + 1].y);
        }

        return Math.Abs(angle) > 0.000001;
    }

    //Calculate the angle between Vector BA and vector BC
    public static double IsPointInsideBoundaryGetAngle(double Ax, double Ay, double Bx, double By, double Cx,
        double Cy) {
        // Math.Atan2 of the cross product and the dot product of BA and BC gives the signed angle
        // from BA to BC at B, between -π and π, with the sign following the turning direction.
        var dotProd = IsPointInsideBoundaryDotProduct(Ax, Ay, Bx, By, Cx, Cy);
        // formula follows.
        return Math.Atan2(IsPointInsideBoundaryCrossProductLength(Ax, Ay, Bx, By, Cx, Cy),
            dotProd);
    }

    private static double IsPointInsideBoundaryDotProduct(double Ax, double Ay, double Bx, double By, double Cx,
        double Cy) {
        //Returns the dot product of BA and BC, that is
        // (Ax-Bx)(Cx-Bx) + (Ay-By)(Cy-By)
        //Create our vals.
        var BAx = Ax - Bx;
        var BAy = Ay - By;

        var BCx = Cx - Bx;
        var BCy = Cy - By;
        // formula follows.
        return BAx * BCx + BAy * BCy;
    }

    /// <summary>
    /// The z component of BA × BC, positive when C lies anticlockwise of A as seen from B.
    /// </summary>
    public static double IsPointInsideBoundaryCrossProductLength(double Ax, double Ay, double Bx, double By, double Cx,
        double Cy) {
        //Create our vals.
        var BAx = Ax - Bx;
        var BAy = Ay - By;

        var BCx = Cx - Bx;
        var BCy = Cy - By;

        // formula follows.
        return BAx * BCy - BAy * BCx;
    }
}
