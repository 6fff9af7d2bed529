/*
 * An immutable 2D point with value equality on X and Y. It also has helpers for Euclidean
 * distance, the midpoint and a unit direction vector toward another point.
 */
using System;

namespace RenraTec.GIS
{
    public struct ASCPoint: IEquatable<ASCPoint>
    {
        public bool Equals(ASCPoint other)
        {
            // double.Equals treats NaN as equal to NaN, unlike ==, so a point with NaN coordinates
            // still equals itself.
            return X.Equals(other.X) && Y.Equals(other.Y);
        }

        public override bool Equals(object obj)
        {
            if(Object.ReferenceEquals(obj,null))
                return false;

            return obj is ASCPoint && Equals((ASCPoint) obj);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // X's hash is multiplied by 397 before the XOR, so swapped coordinates such as
                // (1,2) and (2,1) usually hash differently. The unchecked block lets the product
                // wrap instead of throwing.
                return (X.GetHashCode()*397) ^ Y.GetHashCode();
            }
        }

        public static bool operator ==(ASCPoint left, ASCPoint right)
        {
            return left.Equals(right);
        }

        public static bool operator !=(ASCPoint left, ASCPoint right)
        {
            return !left.Equals(right);
        }

        public double X { get; private set; }

        public double Y { get; private set; }

        /// <summary>
        /// The this() call initializes the struct so the auto-properties can be assigned inside the
        /// constructor.
        /// </summary>
        public ASCPoint(double x, double y)
            : this()
        {
            X = x;
            Y = y;
        }

        public override string ToString()
        {
            return string.Format("X={0}; Y={1}", X, Y);
        }

        public double DistanceTo(ASCPoint p)
        {
            return Math.Sqrt((X - p.X) * (X - p.X) + (Y - p.Y) * (Y - p.Y));
        }

        public ASCPoint CenterTo(ASCPoint p)
        {
            return new ASCPoint((X + p.X) / 2.0, (Y + p.Y) / 2.0);
        }

        public ASCPoint VectorTo(ASCPoint p)
        {
            var d = DistanceTo(p);
            // Divides the offset by the distance to get a unit vector from this point toward p.
            // For (0,0) to (3,4), d is 5 and the result is (0.6, 0.8). When the points coincide, d
            // is 0 and both components come out NaN.
            return new ASCPoint((p.X - X) / d, (p.Y - Y) / d);
        }
    }
}
