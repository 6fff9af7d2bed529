/*
 * Tracks the axis-aligned box around a set of 2D points. Each added point or box can only widen
 * the four extremes, and the center, size and half size are worked out from them when asked for.
 */
namespace RenraTec
{
    public class CRBounds
    {
        /// <summary>
        /// The extremes start inverted so the first AddPoint sets all four. If nothing is ever
        /// added, GetSize overflows to negative infinity and GetCenter gives (0, 0).
        /// </summary>
        public CRBounds()
        {
            MaxY = double.MinValue;
            MinY = double.MaxValue;
            MaxX = double.MinValue;
            MinX = double.MaxValue;
        }

        public double MaxY { get; set; }

        public double MinY { get; set; }

        public double MaxX { get; set; }

        public double MinX { get; set; }

        public CRPoint Min { get { return new CRPoint(MinX, MinY); } }

        public CRPoint Max { get { return new CRPoint(MaxX, MaxY); } }

        public void AddPoint(CRPoint point)
        {
            if (point.Y > MaxY) MaxY = point.Y;
            if (point.Y < MinY) MinY = point.Y;
            if (point.X > MaxX) MaxX = point.X;
            if (point.X < MinX) MinX = point.X;
        }

        /// <summary>
        /// Merging in a fresh, empty box changes nothing, because its inverted extremes lose every
        /// comparison.
        /// </summary>
        public void AddBounds(CRBounds bounds)
        {
            if (bounds.MaxY > MaxY) MaxY = bounds.MaxY;
            if (bounds.MinY < MinY) MinY = bounds.MinY;
            if (bounds.MaxX > MaxX) MaxX = bounds.MaxX;
            if (bounds.MinX < MinX) MinX = bounds.MinX;
        }

        public CRPoint GetCenter()
        {
            return new CRPoint((MinX + MaxX)/2.0, (MinY + MaxY)/2.0);
        }

        public CRPoint GetSize()
        {
            return new CRPoint(MaxX - MinX, MaxY - MinY);
        }

        public CRPoint GetHalfSize()
        {
            return new CRPoint((MaxX - MinX)/2.0, (MaxY - MinY)/2.0);
        }
    }
}
