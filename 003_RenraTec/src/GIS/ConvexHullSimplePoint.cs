/*
 * A mutable point struct ordered by x first, with ties broken by y, so sorting gives ascending x
 * and then ascending y.
 */
using System;

namespace RenraTec.GIS
{
    public struct ConvexHullSimplePoint:IComparable<ConvexHullSimplePoint>
    {
        public double x;
        public double y;

        public ConvexHullSimplePoint(double x, double y)
        {
            this.x = x;
            this.y = y;
        }

        public int CompareTo(ConvexHullSimplePoint otherPoint)
        {
            if (x < otherPoint.x)
                return -1;
            if (x > otherPoint.x)
                return 1;
            // This is reached only when the x values are equal; for example, (1,5) sorts before
            // (1,7).
            if (y < otherPoint.y)
                return -1;
            if (y > otherPoint.y)
                return 1;
            return 0;
        }

    }
}
