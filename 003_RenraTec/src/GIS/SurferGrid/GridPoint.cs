using System;


namespace RenraTec.GIS.SurferGrid {
    /// <summary>
    /// This simply holds information about a single point being put onto (or taken off) the grid
    /// </summary>
    [System.Serializable]
    public class GridPoint {
        #region Properties

        /// <summary>
        /// Every property is a plain field with no checks, so any value, including negative radii
        /// or grid positions, is stored as given.
        /// </summary>
        private double x;
        /// <summary>
        /// The x coordinate of this point.
        /// </summary>
        public double X {
            get { return x; }
            set { x = value; }
        }
        private double y;
        /// <summary>
        /// The y coordinate of this point.
        /// </summary>
        public double Y {
            get { return y; }
            set { y = value; }
        }
         private double z;
        /// <summary>
        /// The z coordinate of this point.  Note that in many cases this is the same as the value.
        /// </summary>
        public double Z {
            get { return z; }
            set { z = value; }
        }
        private double xGPS;
        /// <summary>
        /// The x coordinate of this point in GPS coordinates.
        /// </summary>
        public double XGPS {
            get { return xGPS; }
            set { xGPS = value; }
        }
        private double yGPS;
        /// <summary>
        /// The y coordinate of this point in GPS coordinates.
        /// </summary>
        public double YGPS {
            get { return yGPS; }
            set { yGPS = value; }
        }
        private double value;
        /// <summary>
        /// The value of this point at the location (x, y).
        /// </summary>
        public double Value {
            get { return value; }
            set { this.value = value; }
        }
        private PointTypes type;
        /// <summary>
        /// The type of point.
        /// </summary>
        public PointTypes TypeOfPoint {
            get { return type; }
            set { type = value; }
        }
        private int xpos;
        /// <summary>
        /// The x position of the point on the grid.
        /// </summary>
        public int XPos {
            get { return xpos; }
            set { xpos = value; }
        }
        private int ypos;
        /// <summary>
        /// The y position of the point on the grid.
        /// </summary>
        public int YPos {
            get { return ypos; }
            set { ypos = value; }
        }
        private double xradius;
        /// <summary>
        /// The radius of the point in the x direction.
        /// </summary>
        public double XRadius {
            get { return xradius; }
            set { xradius = value; }
        }
        private double yradius;
        /// <summary>
        /// The radius of the point in the y direction.
        /// </summary>
        public double YRadius {
            get { return yradius; }
            set { yradius = value; }
        }
        #endregion

        #region Constructors
        /// <summary>
        /// The fully populated constructor.
        /// 
        /// <p></p>Right now TypeOfPoint is set to PointTypes.Rectangle.  If you're using this
        /// constructor, you should change this value after you've constructed the value.
        /// </summary>
        /// <param name="x">The x value of the point</param>
        /// <param name="y">The y value of the point</param>
        /// <param name="z">The z value of the point</param>
        /// <param name="value">The value of the point</param>
        /// <param name="xPos">The x position of the point on the grid</param>
        /// <param name="yPos">The y position of the point on the grid</param>
        /// <param name="xRadius">The radius of the point in the x direction</param>
        /// <param name="yRadius">The radius of the point in the y direction</param>
        public GridPoint(double x, double y, double z, double value,
            int xPos, int yPos, double xRadius, double yRadius) {
            X = x;
            Y = y;
            Z = z;
            Value = value;
            XPos = xPos;
            YPos = yPos;
            XRadius = xRadius;
            YRadius = yRadius;
            // This constructor always sets Rectangle, unlike the other two, which set Point;
            // change TypeOfPoint after construction if another shape is meant.
            TypeOfPoint = PointTypes.Rectangle;
            // NaN marks "no GPS location known"; IsIdenticalTo treats two NaN values as matching,
            // so keep NaN rather than zero for an absent location.
            XGPS = double.NaN;
            YGPS = double.NaN;
        }

        /// <summary>
        /// This is the fast constructor - X, Y and value are needed (Z is set equal to value).
        /// </summary>
        /// <param name="x">The x value of the point</param>
        /// <param name="y">The y value of the point</param>
        /// <param name="value">The value (and z value) of the point</param>
        public GridPoint(double x, double y, double value) {
            X = x;
            Y = y;
            // Z mirrors the value here, so a point made this way has Z == Value until either is
            // changed.
            Z = value;
            Value = value;
            XPos = 0;
            YPos = 0;
            XRadius = 0;
            YRadius = 0;
            TypeOfPoint = PointTypes.Point;
            XGPS = double.NaN;
            YGPS = double.NaN;
        }

        /// <summary>
        /// The default constructor.  This sets all values equal to zero, except for Type of Point,
        /// which is set to PointTypes.Point, and the GPS coordinates, which are set to NaN.
        /// </summary>
        public GridPoint() {
            // Zero is only a default, not "no data"; only the GPS coordinates use NaN to mean
            // unset.
            X = 0;
            Y = 0;
            Z = 0;
            Value = 0;
            XPos = 0;
            YPos = 0;
            XRadius = 0;
            YRadius = 0;
            TypeOfPoint = PointTypes.Point;
            XGPS = double.NaN;
            YGPS = double.NaN;
        }
        #endregion
        
        /// <summary>
        /// This is a fast way to create a clone of any GridPoint
        /// </summary>
        /// <returns>a deep copy of this GridPoint</returns>
        public GridPoint Clone() {
            // Starting from the default constructor leaves GPS as NaN, then every field is copied
            // over; all fields are value types, so the copy shares nothing with this point.
            GridPoint gp = new GridPoint();
            gp.TypeOfPoint = this.TypeOfPoint;
            gp.Value = this.Value;
            gp.X = this.X;
            gp.XPos = this.XPos;
            gp.XRadius = this.XRadius;
            gp.Y = this.Y;
            gp.YPos = this.YPos;
            gp.YRadius = this.YRadius;
            gp.Z = this.Z;
            gp.XGPS = this.XGPS;
            gp.YGPS = this.YGPS;
            gp.Z = this.Z;

            return gp;
        }

        /// <summary>
        /// This is a fast way of comparing two GridPoints.
        /// </summary>
        /// <param name="p">the GridPoint to compare to</param>
        /// <returns>whether or not the two points are identical or not:  all doubles are
        /// identic and all enums are equal
        /// </returns>
        public bool IsIdenticalTo(GridPoint p) {
            // Doubles are compared exactly, so values that differ only by rounding make the points
            // count as different.
            if (TypeOfPoint != p.TypeOfPoint) { return false; }
            if (Value != p.Value) { return false; }
            if (X != p.X) { return false; }
            if (XPos != p.XPos) { return false; }
            if (XRadius != p.XRadius) { return false; }
            if (Y != p.Y) { return false; }
            if (YPos != p.YPos) { return false; }
            if (YRadius != p.YRadius) { return false; }
            if (Z != p.Z) { return false; }
            // NaN never equals NaN, so a plain comparison would call a point without GPS different
            // from its own clone; these branches count two missing GPS values as equal and one
            // missing as different.
            if (double.IsNaN(XGPS)) {
                if (!double.IsNaN(p.XGPS)) { return false; }
            }
            else {
                if (double.IsNaN(p.XGPS)) { return false; }
                if (XGPS != p.XGPS) { return false; }
            }
            if (double.IsNaN(YGPS)) {
                if (!double.IsNaN(p.YGPS)) { return false; }
            }
            else {
                if (double.IsNaN(p.YGPS)) { return false; }
                if (YGPS != p.YGPS) { return false; }
            }
            return true;
        }
    }
    /// <summary>
    /// This holds ONLY extension methods, right now
    /// </summary>
    public static class GridPoint_Manager {
        /// <summary>
        /// An instance method with the same signature wins over an extension method, so
        /// p.IsIdenticalTo(q) on a GridPoint calls the instance method; this one compares only the
        /// fields listed, not the GPS coordinates, and checks them all rather than stopping at the
        /// first difference.
        /// </summary>
        public static bool IsIdenticalTo(this GridPoint p1, GridPoint p2) {
            bool isCopy = true;
            if (p1.TypeOfPoint != p2.TypeOfPoint) { isCopy = false; }
            if (p1.Value != p2.Value) { isCopy = false; }
            if (p1.X != p2.X) { isCopy = false; }
            if (p1.XPos != p2.XPos) { isCopy = false; }
            if (p1.XRadius != p2.XRadius) { isCopy = false; }
            if (p1.Y != p2.Y) { isCopy = false; }
            if (p1.YPos != p2.YPos) { isCopy = false; }
            if (p1.YRadius != p2.YRadius) { isCopy = false; }
            if (p1.Z != p2.Z) { isCopy = false; }
            return isCopy;
        }
    }
}
