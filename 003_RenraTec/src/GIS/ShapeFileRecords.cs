using System;
using System.Collections.Generic;

namespace RenraTec.GIS
{
    /// <summary>
    /// A record with no geometry: only its shape type (2 words of content).
    /// </summary>
    public class NullShapeRecord : ShapeFileRecord
    {
        public override ShapeType ShapeType { get { return ShapeType.Null; } }

        public override string ShapeTypeDescription { get { return "Null Shape"; } }

        /// <summary>Record header plus contents, in 16-bit words.</summary>
        public override int Size { get { return ContentLength + 4; } }

        public override void RefreshContentLength()
        {
            ContentLength = 2;
        }

        protected override void GetRecordContentsBytes(ref byte[] bytes, int currentIndex, ShapeFile shapeFile)
        {
            Array.Copy(BitConverter.GetBytes((int)ShapeType), 0, bytes, currentIndex, 4);
        }
    }

    /// <summary>
    /// A point: X (longitude) and Y (latitude), little-endian doubles after the shape type.
    /// </summary>
    public class PointRecord : ShapeFileRecord
    {
        public double X { get; set; }
        public double Y { get; set; }

        public override ShapeType ShapeType { get { return ShapeType.Point; } }

        public override string ShapeTypeDescription { get { return "Point"; } }

        public override int Size { get { return ContentLength + 4; } }

        public override void RefreshContentLength()
        {
            ContentLength = 10;
        }

        protected override bool SetRecordContentsBytes(ref byte[] Bytes, int CurrentIndex)
        {
            X = BitConverter.ToDouble(Bytes, CurrentIndex + 4);
            Y = BitConverter.ToDouble(Bytes, CurrentIndex + 12);
            return true;
        }

        protected override void GetRecordContentsBytes(ref byte[] bytes, int currentIndex, ShapeFile shapeFile)
        {
            Array.Copy(BitConverter.GetBytes((int)ShapeType), 0, bytes, currentIndex, 4);
            Array.Copy(BitConverter.GetBytes(X), 0, bytes, currentIndex + 4, 8);
            Array.Copy(BitConverter.GetBytes(Y), 0, bytes, currentIndex + 12, 8);
            shapeFile.XminGPS = Math.Min(shapeFile.XminGPS, X);
            shapeFile.XmaxGPS = Math.Max(shapeFile.XmaxGPS, X);
            shapeFile.YminGPS = Math.Min(shapeFile.YminGPS, Y);
            shapeFile.YmaxGPS = Math.Max(shapeFile.YmaxGPS, Y);
        }
    }

    public class PolygonPartPoint
    {
        public double X { get; set; }
        public double Y { get; set; }

        public PolygonPartPoint() { }

        public PolygonPartPoint(double x, double y)
        {
            X = x;
            Y = y;
        }
    }

    /// <summary>
    /// One ring of a polygon record. Shapefiles keep outer rings clockwise and holes anticlockwise.
    /// </summary>
    public class PolygonPart
    {
        public List<PolygonPartPoint> Points { get; set; } = new List<PolygonPartPoint>();

        public int NumPoints { get { return Points.Count; } }

        /// <summary>
        /// Sign of the shoelace sum over the ring, with X east and Y north.
        /// </summary>
        public bool IsClockwise()
        {
            double sum = 0;
            for (int i = 0; i < Points.Count; i++)
            {
                PolygonPartPoint a = Points[i];
                PolygonPartPoint b = Points[(i + 1) % Points.Count];
                sum += (b.X - a.X) * (b.Y + a.Y);
            }
            return sum > 0;
        }
    }

    /// <summary>
    /// A polygon: bounding box, part count, point count, the index of each part's first point,
    /// then all points.
    /// </summary>
    public class PolygonRecord : ShapeFileRecord
    {
        public List<PolygonPart> Parts { get; set; } = new List<PolygonPart>();

        public override ShapeType ShapeType { get { return ShapeType.Polygon; } }

        public override string ShapeTypeDescription { get { return "Polygon"; } }

        public override int Size { get { return ContentLength + 4; } }

        int NumPoints
        {
            get
            {
                int n = 0;
                foreach (PolygonPart part in Parts) n += part.NumPoints;
                return n;
            }
        }

        public override void RefreshContentLength()
        {
            ContentLength = (44 + 4 * Parts.Count + 16 * NumPoints) / 2;
        }

        protected override bool SetRecordContentsBytes(ref byte[] Bytes, int CurrentIndex)
        {
            int numParts = BitConverter.ToInt32(Bytes, CurrentIndex + 36);
            int numPoints = BitConverter.ToInt32(Bytes, CurrentIndex + 40);
            int pointsIndex = CurrentIndex + 44 + 4 * numParts;
            Parts = new List<PolygonPart>();
            for (int p = 0; p < numParts; p++)
            {
                int start = BitConverter.ToInt32(Bytes, CurrentIndex + 44 + 4 * p);
                int end = p + 1 < numParts ? BitConverter.ToInt32(Bytes, CurrentIndex + 48 + 4 * p) : numPoints;
                PolygonPart part = new PolygonPart();
                for (int i = start; i < end; i++)
                {
                    part.Points.Add(new PolygonPartPoint(BitConverter.ToDouble(Bytes, pointsIndex + 16 * i), BitConverter.ToDouble(Bytes, pointsIndex + 16 * i + 8)));
                }
                Parts.Add(part);
            }
            return true;
        }

        protected override void GetRecordContentsBytes(ref byte[] bytes, int currentIndex, ShapeFile shapeFile)
        {
            double xmin = double.MaxValue, ymin = double.MaxValue, xmax = double.MinValue, ymax = double.MinValue;
            int pointsIndex = currentIndex + 44 + 4 * Parts.Count;
            int pointNumber = 0;
            for (int p = 0; p < Parts.Count; p++)
            {
                Array.Copy(BitConverter.GetBytes(pointNumber), 0, bytes, currentIndex + 44 + 4 * p, 4);
                foreach (PolygonPartPoint point in Parts[p].Points)
                {
                    Array.Copy(BitConverter.GetBytes(point.X), 0, bytes, pointsIndex + 16 * pointNumber, 8);
                    Array.Copy(BitConverter.GetBytes(point.Y), 0, bytes, pointsIndex + 16 * pointNumber + 8, 8);
                    xmin = Math.Min(xmin, point.X);
                    xmax = Math.Max(xmax, point.X);
                    ymin = Math.Min(ymin, point.Y);
                    ymax = Math.Max(ymax, point.Y);
                    pointNumber++;
                }
            }
            Array.Copy(BitConverter.GetBytes((int)ShapeType), 0, bytes, currentIndex, 4);
            Array.Copy(BitConverter.GetBytes(xmin), 0, bytes, currentIndex + 4, 8);
            Array.Copy(BitConverter.GetBytes(ymin), 0, bytes, currentIndex + 12, 8);
            Array.Copy(BitConverter.GetBytes(xmax), 0, bytes, currentIndex + 20, 8);
            Array.Copy(BitConverter.GetBytes(ymax), 0, bytes, currentIndex + 28, 8);
            Array.Copy(BitConverter.GetBytes(Parts.Count), 0, bytes, currentIndex + 36, 4);
            Array.Copy(BitConverter.GetBytes(pointNumber), 0, bytes, currentIndex + 40, 4);
            shapeFile.XminGPS = Math.Min(shapeFile.XminGPS, xmin);
            shapeFile.XmaxGPS = Math.Max(shapeFile.XmaxGPS, xmax);
            shapeFile.YminGPS = Math.Min(shapeFile.YminGPS, ymin);
            shapeFile.YmaxGPS = Math.Max(shapeFile.YmaxGPS, ymax);
        }
    }
}
