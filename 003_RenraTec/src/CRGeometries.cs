/*
 * Holds the 2D and 3D point types and the line and polygon shapes built from them, and turns those
 * shapes into SkiaSharp paths and drawings. Each shape computes its CRBounds once, in its
 * constructor, from the point list it receives, so later edits to that list are not reflected.
 * Paths are built either in bitmap space, by shifting points to the bounds and flipping Y, or in
 * the space of a target latitude/longitude box via TD.LayerUrho.GetUVAtRealWorldPosition. The
 * static Draw methods scale the canvas before drawing and leave that scale on it, and the
 * geographic CreatePath methods divide by the same factor they will be drawn with.
 */
using System;
using System.Collections.Generic;
using RenraTec.GIS;
using RenraTec.GIS.WKT;
using Newtonsoft.Json;
using SkiaSharp;
using Urho;

namespace RenraTec
{
    /// <summary>
    /// A single ring of points with no bounds or style of its own. The WKT reader stores outer
    /// rings and holes alike as separate instances.
    /// </summary>
    public class CRPolygon
    {
        public List<CRPoint> Points { get; set; } = new List<CRPoint>();
    }

    public class CRLineString
    {
        public List<CRPoint> Points { get; }
        public CRBounds Bounds { get; }

        /// <summary>
        /// Keeps the caller's list rather than a copy, and derives Bounds from it straight away.
        /// </summary>
        public CRLineString(List<CRPoint> points)
        {
            this.Points = points;
            this.Bounds = DetermineBounds();
        }

        /// <summary>
        /// Optional per-line style. Nothing in this class reads these values, so callers pass
        /// colour and width to DrawLineString themselves.
        /// </summary>
        public SKColor? StrokeColor { get; set; }
        public float? StrokeWidth { get; set; }

        private CRBounds DetermineBounds()
        {
            CRBounds b = new CRBounds();
            foreach (CRPoint point in Points)
            {
                b.AddPoint(point);
            }

            return b;
        }

        /// <summary>
        /// Strokes with bevel joins and butt caps, so the line ends flush at its first and last
        /// vertex. A width within float.Epsilon of zero skips the draw, because Skia renders width
        /// 0 as a hairline, but the canvas is still scaled.
        /// </summary>
        public static void DrawLineString(SKPath path, SKCanvas canvas, CRPoint scaleFactor, SKColor strokeColor, float strokeWidth,
                bool isAntiAlias)
        {
            using (var paintOutline = new SKPaint())
            {
                paintOutline.IsAntialias = isAntiAlias;
                paintOutline.Style = SKPaintStyle.Stroke;
                paintOutline.Color = strokeColor;
                paintOutline.StrokeJoin = SKStrokeJoin.Bevel;
                paintOutline.StrokeWidth = strokeWidth;
                paintOutline.StrokeCap = SKStrokeCap.Butt;

                // Scale multiplies the canvas matrix and is not undone here, so callers that need
                // the original matrix must Save and Restore around this call.
                canvas.Scale((float) scaleFactor.X, (float) scaleFactor.Y);
                if (Math.Abs(strokeWidth) > float.Epsilon)
                {
                    canvas.DrawPath(path, paintOutline);
                }
            }
        }

        /// <summary>
        /// Builds an open polyline with no Close: the first point starts the contour and each later
        /// point adds a segment. An empty list gives an empty path.
        /// </summary>
        public SKPath CreatePath(CRPoint scaleFactor, double targetLatitudeNorth, double targetLatitudeSouth,
                double targetLongitudeWest, double targetLongitudeEast,
                int targetWidth, int targetHeight)
        {
            var path = new SKPath()
            {
                FillType = SKPathFillType.EvenOdd
            };

            for (int i = 0; i < Points.Count; i++)
            {
                var p = TD.LayerUrho.GetUVAtRealWorldPosition(Points[i].X, Points[i].Y, false, targetLatitudeNorth,
                        targetLatitudeSouth, targetLongitudeWest, targetLongitudeEast, false);
                // Dividing by scaleFactor offsets the canvas scale applied later. For example, p.X
                // 0.25, width 1024 and factor 2 give 128, which the scaled canvas draws at 256 =
                // 0.25 × 1024.
                var point = new SKPoint((float) (p.X * targetWidth / scaleFactor.X), (float) (p.Y * targetHeight / scaleFactor.Y));
                if (i == 0)
                {
                    path.MoveTo(point);
                }
                else
                {
                    path.LineTo(point);
                }
            }

            return path;
        }
    }

    public class CRMultiPolygon
    {
        public CRMultiPolygon(List<CRPolygon> polygons)
        {
            this.Polygons = polygons;
            this.Bounds = DetermineBounds();
        }

        /// <summary>
        /// Accepts only multipolygon WKT. Any other geometry makes the cast yield null, which
        /// leaves Polygons empty and Bounds in its inverted, empty state.
        /// </summary>
        public CRMultiPolygon(string wellKnownText)
        {
            Polygons = new List<CRPolygon>();
            CRWKT_MultiPolygon multiPolygon = CRWKT.GetWKT(wellKnownText) as CRWKT_MultiPolygon;
            if (multiPolygon != null)
            {
                foreach (var wktPolygon in multiPolygon.Polygons)
                {
                    // Every ring, outer or hole, becomes its own CRPolygon. The even-odd fill used
                    // by the paths is what renders a ring lying inside another as a gap.
                    foreach (var wktRing in wktPolygon.Rings)
                    {
                        var ring = new CRPolygon();
                        foreach (var wktPoint in wktRing.Points)
                        {
                            // X holds longitude and Y latitude, which is the order
                            // ConvertLatLonToUTM expects when it reads Y as latitude.
                            ring.Points.Add(new CRPoint(wktPoint.Longitude, wktPoint.Latitude));
                        }
                        Polygons.Add(ring);
                    }
                }
            }

            this.Bounds = DetermineBounds();
        }

        public SKColor? FillColor { get; set; }
        public SKColor? StrokeColor { get; set; }
        public int? StrokeWidth { get; set; }
        public List<CRPolygon> Polygons { get; }
        public CRBounds Bounds { get; }

        private CRBounds DetermineBounds()
        {
            CRBounds b = new CRBounds();
            foreach (CRPolygon c in Polygons)
            {
                foreach (CRPoint point in c.Points)
                {
                    b.AddPoint(point);
                }
            }

            return b;
        }

        /// <summary>
        /// Renders the shape into a new bitmap that the caller owns. With stretch, X and Y scale
        /// independently to fill the area inside the border; otherwise a single scale keeps the
        /// aspect ratio and centres the shape. For example, an area of 200×100 in a 300×300 image
        /// with border 10 gives extents 280×280, scale min(1.4, 2.8) = 1.4, a drawn size of 280×140
        /// and an offset of (10, 80).
        /// </summary>
        public SKBitmap CreateSKBitmap(SKImageInfo imageInfo, SKColor baseColor, SKColor fillColor, SKColor strokeColor, float strokeWidth, int border = 0, 
            bool isAntiAlias = true, bool stretch = false)
        {
            SKBitmap image = new SKBitmap(imageInfo);
            CRPoint sizeOfArea = this.Bounds.GetSize();
            CRPoint scale, offset;
            if (stretch)
            {
                scale = new CRPoint((imageInfo.Width - border * 2) / sizeOfArea.X, (imageInfo.Height - border * 2) / sizeOfArea.Y);
                offset = new CRPoint((border * 1.0), (border * 1.0));
            }
            else
            {
                var uniformScale = CalculateScaleFactor(sizeOfArea, new CRPoint(imageInfo.Width - border * 2, imageInfo.Height - border * 2));
                scale = new CRPoint(uniformScale, uniformScale);
                offset = new CRPoint((imageInfo.Width / 2.0 - scale.X * sizeOfArea.X / 2.0), (imageInfo.Height / 2.0 - scale.Y * sizeOfArea.Y / 2.0));
            }
            var path = CreatePath(scale, offset);

            using (SKCanvas canvas = new SKCanvas(image))
            {
                canvas.Clear(baseColor);

                // The path is already in pixel coordinates, so it is drawn with a unit scale. The
                // canvas is disposed when the block ends; the bitmap is not.
                CRMultiPolygon.DrawPolygon(path, canvas, new CRPoint(1, 1), fillColor, strokeColor, strokeWidth, isAntiAlias);
            }

            return image;
        }

        /// <summary>
        /// Picks the smaller of the two ratios so the scaled size fits within both destination
        /// extents. For example, 200×100 into 280×280 gives ratios 1.4 and 2.8, so the result is
        /// 1.4.
        /// </summary>
        public static double CalculateScaleFactor(CRPoint currentSize, CRPoint destinationExtents)
        {
            double xRatio = destinationExtents.X / currentSize.X;
            double yRatio = destinationExtents.Y / currentSize.Y;
            return Math.Min(xRatio, yRatio);
        }

        /// <summary>
        /// Fills first and strokes second, so the outline lies over the edge of the fill. Round
        /// joins replace pointed corners, and a near-zero width skips only the outline, not the
        /// fill.
        /// </summary>
        public static void DrawPolygon(SKPath path, SKCanvas canvas, CRPoint scaleFactor, SKColor fillColor, SKColor strokeColor, float strokeWidth,
            bool isAntiAlias)
        {
            using (var paintFill = new SKPaint())
            {
                paintFill.IsAntialias = isAntiAlias;
                paintFill.Color = fillColor;
                paintFill.StrokeCap = SKStrokeCap.Round;
                paintFill.Style = SKPaintStyle.Fill;

                using (var paintOutline = new SKPaint())
                {
                    paintOutline.IsAntialias = isAntiAlias;
                    paintOutline.Style = SKPaintStyle.Stroke;
                    paintOutline.Color = strokeColor;
                    paintOutline.StrokeJoin = SKStrokeJoin.Round;
                    paintOutline.StrokeWidth = strokeWidth;

                    canvas.Scale((float) scaleFactor.X, (float) scaleFactor.Y);
                    canvas.DrawPath(path, paintFill);
                    if (Math.Abs(strokeWidth) > float.Epsilon)
                    {
                        canvas.DrawPath(path, paintOutline);
                    }
                }
            }
        }

        /// <summary>
        /// Behaves like the full overload with a unit scale, so in effect the canvas matrix is left
        /// as it was.
        /// </summary>
        public static void DrawPolygon(SKPath path, SKCanvas canvas, SKColor fillColor, SKColor strokeColor, float strokeWidth, bool isAntiAlias)
        {
            DrawPolygon(path, canvas, new CRPoint(1, 1), fillColor, strokeColor, strokeWidth, isAntiAlias);
        }

        /// <summary>
        /// Fills and outlines in one pass using a one-pixel, non-antialiased stroke in the same
        /// colour. The shape therefore grows half a pixel past its path on every side and keeps
        /// hard edges, and no canvas scaling is applied.
        /// </summary>
        public static void DrawPolygon(SKPath path, SKCanvas canvas, SKColor color)
        {
            using (var paintFill = new SKPaint())
            {
                paintFill.IsAntialias = false;
                paintFill.Color = color;
                paintFill.StrokeCap = SKStrokeCap.Butt;
                paintFill.Style = SKPaintStyle.StrokeAndFill;
                paintFill.StrokeJoin = SKStrokeJoin.Miter;
                paintFill.StrokeWidth = 1;

                canvas.DrawPath(path, paintFill);
            }
        }

        /// <summary>
        /// Maps shape coordinates to pixels: X is measured from Bounds.MinX and Y from Bounds.MaxY
        /// downward, because pixel rows grow down, and each is then scaled and offset. Each polygon
        /// begins a new contour with MoveTo, and the single Close at the end closes only the last
        /// contour.
        /// </summary>
        public SKPath CreatePath(CRPoint scaleFactor, CRPoint offset)
        {
            var path = new SKPath()
            {
                FillType = SKPathFillType.EvenOdd
            };

            foreach (var polygon in Polygons)
            {
                for (int i = 0; i < polygon.Points.Count; i++)
                {
                    // For example, MinX 100, MaxY 50, point (110, 40), scale 1.4 and offset (10,
                    // 80) give (24, 94).
                    var point = new SKPoint((float) ((polygon.Points[i].X - Bounds.MinX) * scaleFactor.X + offset.X),
                            (float) ((Bounds.MaxY - polygon.Points[i].Y) * scaleFactor.Y + offset.Y));
                    if (i == 0)
                    {
                        path.MoveTo(point);
                    }
                    else
                    {
                        path.LineTo(point);
                    }
                }
            }

            path.Close();

            return path;
        }

        /// <summary>
        /// Builds contours the same way as the line string's geographic CreatePath, for every
        /// polygon, followed by one Close. Drawing the result with DrawPolygon and the same
        /// scaleFactor brings it back to the full target size.
        /// </summary>
        public SKPath CreatePath(CRPoint scaleFactor, double targetLatitudeNorth, double targetLatitudeSouth, double targetLongitudeWest, double targetLongitudeEast, int targetWidth, int targetHeight)
        {
            var path = new SKPath()
            {
                FillType = SKPathFillType.EvenOdd
            };

            foreach (var polygon in Polygons)
            {
                for (int i = 0; i < polygon.Points.Count; i++)
                {
                    var p = TD.LayerUrho.GetUVAtRealWorldPosition(polygon.Points[i].X, polygon.Points[i].Y, false, targetLatitudeNorth, targetLatitudeSouth, targetLongitudeWest, targetLongitudeEast, false);
                    var point = new SKPoint((float) (p.X * targetWidth / scaleFactor.X), (float) (p.Y * targetHeight / scaleFactor.Y));
                    if (i == 0)
                    {
                        path.MoveTo(point);
                    }
                    else
                    {
                        path.LineTo(point);
                    }
                }
            }

            path.Close();

            return path;
        }

        /// <summary>
        /// Builds a new multipolygon in UTM: each point's Y is passed as latitude and X as
        /// longitude, and easting and northing become the new X and Y. Bounds are recomputed for
        /// the result, but fill and stroke settings are not carried over.
        /// </summary>
        public static CRMultiPolygon ConvertLatLonToUTM(CRMultiPolygon multiPolygon)
        {
            var converter = new LatLngUTMConverter();
            List<CRPolygon> utmPolygon = new List<CRPolygon>();
            foreach (var c in multiPolygon.Polygons)
            {
                var p = new CRPolygon();
                foreach (var point in c.Points)
                {
                    UTMPoint utmPoint = converter.convertLatLngToUtm(point.Y, point.X);
                    CRPoint crPoint = new CRPoint(utmPoint.Easting, utmPoint.Northing);
                    p.Points.Add(crPoint);
                }
                utmPolygon.Add(p);
            }

            return new CRMultiPolygon(utmPolygon);
        }
    }

    /// <summary>
    /// A mutable 2D value type whose copies are independent. Setting X or Y on a copy held in a
    /// local variable changes only that copy.
    /// </summary>
    public struct CRPoint
    {
        public CRPoint(double x, double y) : this()
        {
            this.X = x;
            this.Y = y;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public static CRPoint operator +(CRPoint a, CRPoint b)
        {
            return new CRPoint(a.X + b.X, a.Y + b.Y);
        }

        public static CRPoint operator -(CRPoint a, CRPoint b)
        {
            return new CRPoint(a.X - b.X, a.Y - b.Y);
        }

        public static CRPoint operator -(CRPoint a)
        {
            return new CRPoint(-a.X, -a.Y);
        }

        public static CRPoint operator *(CRPoint a, double d)
        {
            return new CRPoint(a.X * d, a.Y * d);
        }

        public static CRPoint operator *(double d, CRPoint a)
        {
            return new CRPoint(a.X * d, a.Y * d);
        }

        public static CRPoint operator /(CRPoint a, double d)
        {
            return new CRPoint(a.X / d, a.Y / d);
        }

        /// <summary>
        /// Narrows both coordinates to float. For example, a northing of 5,432,109.87 becomes a
        /// float whose step at that size is 0.5.
        /// </summary>
        public static explicit operator Vector2(CRPoint vector3d)
        {
            return new Vector2((float) vector3d.X, (float) vector3d.Y);
        }

        /// <summary>
        /// Absolute tolerance used by ==, != and Equals. Because it is absolute, it is as strict
        /// for large UTM values as for small degree values.
        /// </summary>
        private const double Epsilon = .000001; // See http://msdn.microsoft.com/en-us/library/system.double.epsilon.aspx

        public static bool operator !=(CRPoint lhs, CRPoint rhs)
        {
            return lhs.ManhattanDistanceTo(rhs) >= Epsilon;
        }

        /// <summary>
        /// Two points are equal when the summed axis differences are below Epsilon. Offsets of
        /// 0.0000004 on each axis sum to 0.0000008 and compare equal, while 0.0000006 on each sums
        /// to 0.0000012 and does not.
        /// </summary>
        public static bool operator ==(CRPoint lhs, CRPoint rhs)
        {
            return lhs.ManhattanDistanceTo(rhs) < Epsilon;
        }

        public double ManhattanDistanceTo(CRPoint a)
        {
            return Math.Abs(X - a.X) + Math.Abs(Y - a.Y);
        }

        /// <summary>
        /// Squared length without a square root, which is enough for comparing lengths.
        /// </summary>
        public static double SquareMagnitude(CRPoint a)
        {
            return a.X*a.X + a.Y*a.Y;
        }

        public static CRPoint ToCRPoint(Vector2 v)
        {
            return new CRPoint(v.X, v.Y);
        }

        /// <summary>
        /// Checks each axis against Epsilon on its own, so an offset of 0.0000006 on both axes
        /// still counts as equal here. Any argument that is not a CRPoint returns false.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CRPoint)
            {
                var point = (CRPoint) obj;
                if (Math.Abs(this.X - point.X) < Epsilon)
                {
                    return (Math.Abs(this.Y - point.Y) < Epsilon);
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = -307843816;
            hashCode = hashCode*-1521134295 + X.GetHashCode();
            hashCode = hashCode*-1521134295 + Y.GetHashCode();
            return hashCode;
        }

        /// <summary>
        /// Formats through the float Vector2 conversion, so printed values carry only float
        /// precision.
        /// </summary>
        public override string ToString()
        {
            return ((Vector2) this).ToString();
        }

        /// <summary>
        /// Draws a filled ellipse centred on (x, y), with its X and Y radii taken from
        /// scaledPointSize.
        /// </summary>
        public static void DrawPoint(double x, double y, SKCanvas canvas, CRPoint scaledPointSize, SKColor color, bool isAntiAlias)
        {
            using (var paintFill = new SKPaint())
            {
                paintFill.IsAntialias = isAntiAlias;
                paintFill.Color = color;
                paintFill.StrokeCap = SKStrokeCap.Round;
                paintFill.Style = SKPaintStyle.Fill;

                canvas.DrawOval((float) x, (float) y, (float) scaledPointSize.X, (float) scaledPointSize.Y, paintFill);
            }
        }
    }

    /// <summary>
    /// The 3D counterpart of CRPoint, with the same tolerance-based comparisons plus dot and cross
    /// products.
    /// </summary>
    public struct CRPoint3D
    {
        public CRPoint3D(double x, double y, double z)
        {
            this.X = x;
            this.Y = y;
            this.Z = z;
        }

        public double X { get; set; }

        public double Y { get; set; }

        public double Z { get; set; }

        public static CRPoint3D operator +(CRPoint3D a, CRPoint3D b)
        {
            return new CRPoint3D(a.X + b.X, a.Y + b.Y, a.Z + b.Z);
        }

        public static CRPoint3D operator -(CRPoint3D a, CRPoint3D b)
        {
            return new CRPoint3D(a.X - b.X, a.Y - b.Y, a.Z - b.Z);
        }

        public static CRPoint3D operator -(CRPoint3D a)
        {
            return new CRPoint3D(-a.X, -a.Y, -a.Z);
        }

        public static CRPoint3D operator *(CRPoint3D a, double d)
        {
            return new CRPoint3D(a.X * d, a.Y * d, a.Z * d);
        }

        public static CRPoint3D operator *(double d, CRPoint3D a)
        {
            return new CRPoint3D(a.X * d, a.Y * d, a.Z * d);
        }

        public static CRPoint3D operator /(CRPoint3D a, double d)
        {
            return new CRPoint3D(a.X / d, a.Y / d, a.Z / d);
        }

        public static explicit operator Vector3(CRPoint3D vector3d)
        {
            return new Vector3((float) vector3d.X, (float) vector3d.Y, (float) vector3d.Z);
        }

        private const double Epsilon = .000001; // See http://msdn.microsoft.com/en-us/library/system.double.epsilon.aspx

        public static bool operator !=(CRPoint3D lhs, CRPoint3D rhs)
        {
            return lhs.ManhattanDistanceTo(rhs) >= Epsilon;
        }

        public static bool operator ==(CRPoint3D lhs, CRPoint3D rhs)
        {
            // Uses the sum of the three axis differences, so a point offset by (0.0000004,
            // 0.0000004, 0.0000004) sums to 0.0000012 and is not equal.
            return lhs.ManhattanDistanceTo(rhs) < Epsilon;
        }

        public double ManhattanDistanceTo(CRPoint3D a)
        {
            return Math.Abs(X - a.X) + Math.Abs(Y - a.Y) + Math.Abs(Z - a.Z);
        }

        public static double SquareMagnitude(CRPoint3D a)
        {
            return a.X*a.X + a.Y*a.Y + a.Z*a.Z;
        }

        public static CRPoint3D ToCRPoint3D(Vector3 v)
        {
            return new CRPoint3D(v.X, v.Y, v.Z);
        }

        public static double Dot(CRPoint3D v1, CRPoint3D v2)
        {
            return (v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z);
        }

        /// <summary>
        /// Right-handed cross product: (1,0,0) × (0,1,0) gives (0,0,1), and swapping the arguments
        /// flips the sign.
        /// </summary>
        public static CRPoint3D Cross(CRPoint3D v1, CRPoint3D v2)
        {
            return new CRPoint3D(v1.Y*v2.Z - v1.Z*v2.Y, v1.Z*v2.X - v1.X*v2.Z, v1.X*v2.Y - v1.Y*v2.X);
        }

        /// <summary>
        /// Per-axis check like CRPoint.Equals, extended to Z.
        /// </summary>
        public override bool Equals(object obj)
        {
            if (obj is CRPoint3D)
            {
                var point = (CRPoint3D) obj;
                if (Math.Abs(this.X - point.X) < Epsilon && Math.Abs(this.Y - point.Y) < Epsilon)
                {
                    return (Math.Abs(this.Z - point.Z) < Epsilon);
                }
            }

            return false;
        }

        public override int GetHashCode()
        {
            var hashCode = -307843816;
            hashCode = hashCode*-1521134295 + X.GetHashCode();
            hashCode = hashCode*-1521134295 + Y.GetHashCode();
            hashCode = hashCode*-1521134295 + Z.GetHashCode();
            return hashCode;
        }

        public override string ToString()
        {
            return ((Vector3) this).ToString();
        }
    }
}
