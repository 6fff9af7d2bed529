using System;
using Urho;

namespace RenraTec.TD
{
    /// <summary>
    /// A double-precision 3-vector. default(Vector3Double) is (0,0,0).
    /// </summary>
    public struct Vector3Double
    {
        public Vector3Double(double x, double y, double z)
        {
            X = x;
            Y = y;
            Z = z;
        }

        /// <summary>Gets or sets the first element of this vector.</summary>
        public double X { get; set; }

        /// <summary>Gets or sets the second element of this vector.</summary>
        public double Y { get; set; }

        /// <summary>Gets or sets the third element of this vector.</summary>
        public double Z { get; set; }

        /// <summary>
        /// Performs a vector addition and returns the sum of the two vectors.
        /// </summary>
        /// <param name="a">Augend vector</param>
        /// <param name="b">Addend vector</param>
        /// <returns>The sum of the two vectors</returns>
        public static Vector3Double operator +(Vector3Double a, Vector3Double b)
        {
            return new Vector3Double (
                a.X + b.X,
                a.Y + b.Y,
                a.Z + b.Z
            );
        }

        /// <summary>
        /// Performs a vector subtraction and returns the difference of the two vectors.
        /// </summary>
        /// <param name="a">Minuend vector</param>
        /// <param name="b">Subtrahend vector</param>
        /// <returns>The difference of the two vectors</returns>
        public static Vector3Double operator -(Vector3Double a, Vector3Double b)
        {
            return new Vector3Double (
                a.X - b.X,
                a.Y - b.Y,
                a.Z - b.Z
            );
        }

        /// <summary>
        /// Inverts the vector by unary negating the vector elements and returns the inversion of the vector.
        /// </summary>
        /// <param name="a">Vector</param>
        /// <returns>The inversion of the vector</returns>
        public static Vector3Double operator -(Vector3Double a)
        {
            return new Vector3Double(
                -a.X,
                -a.Y,
                -a.Z
            );
        }

        /// <summary>
        /// Multiplies a vector and a double precision floating point value and returns the scaled vector.
        /// </summary>
        /// <param name="a">Vector</param>
        /// <param name="d">Scale factor</param>
        /// <returns>The product of the vector and the scale factor</returns>
        public static Vector3Double operator *(Vector3Double a, double d)
        {
            return new Vector3Double(
                a.X * d,
                a.Y * d,
                a.Z * d
            );
        }

        /// <summary>
        /// Multiplies a double precision floating point value and a vector and returns the scaled vector.
        /// </summary>
        /// <param name="d">Scale factor</param>
        /// <param name="a">Vector</param>
        /// <returns>The product of the vector and the scale factor</returns>
        public static Vector3Double operator *(double d, Vector3Double a)
        {
            return new Vector3Double(
                a.X * d,
                a.Y * d,
                a.Z * d
            );
        }

        /// <summary>
        /// Divides a vector by a double precision floating point value and returns the resulting vector.
        /// </summary>
        /// <param name="a">Vector</param>
        /// <param name="d">Scale factor</param>
        /// <returns>The quotient of the vector and the scale factor</returns>
        public static Vector3Double operator /(Vector3Double a, double d)
        {
            // Dividing by zero produces infinities or NaN, not an exception.
            return new Vector3Double(
                a.X / d,
                a.Y / d,
                a.Z / d
            );
        }

        // NOTE: This could cause problems a Urho3d Vector3 is machine specific e.g. float on 64 bit or double on 32.  Urho3d relies on the compiler because its mostly pointers.
        public static explicit operator Vector3(Vector3Double vector3d)
        {
            // Each component is narrowed to float and loses precision. For example, 1.0000000001
            // becomes 1.
            return new Vector3((float)vector3d.X, (float)vector3d.Y, (float)vector3d.Z);
        }


        public static bool operator !=(Vector3Double lhs, Vector3Double rhs)
        {
            // == and != compare the sum of the per-axis differences with 1e-6. Example: 5e-7 on
            // each axis sums to 1.5e-6, so == is false.
            return lhs.ManhattanDistanceTo(rhs) >= Vector3Double.epsilon ;
        }
        public static bool operator ==(Vector3Double lhs, Vector3Double rhs)
        {
            return lhs.ManhattanDistanceTo(rhs) < Vector3Double.epsilon ;
        }
        public double ManhattanDistanceTo(Vector3Double a)
        {
            return Math.Abs(X - a.X) + Math.Abs(Y - a.Y) + Math.Abs(Z - a.Z);
        }
        /// <summary>
        /// Squared distance avoids a square root. Compare it against squared thresholds.
        /// </summary>
        public double DistanceToSquared(Vector3Double b)
        {
            var dx = X - b.X;
            var dy = Y - b.Y;
            var dz = Z - b.Z;

            return dx * dx + dy * dy + dz * dz;
        }

        public static double SquareMagnitude(Vector3Double a)
        {
            return a.X * a.X + a.Y * a.Y + a.Z * a.Z;
        }

        public static Vector3Double ToVector3Double(Vector3 v)
        {
            return new Vector3Double(v.X, v.Y, v.Z);
        }

        /// <summary>
        /// Example: (1,2,3)·(4,5,6) = 4 + 10 + 18 = 32.
        /// </summary>
        public static double Dot(Vector3Double v1,Vector3Double v2)
        {
            return v1.X * v2.X + v1.Y * v2.Y + v1.Z * v2.Z;
        }

        /// <summary>
        /// Example: (1,0,0) × (0,1,0) = (0,0,1).
        /// </summary>
        public static Vector3Double Cross(Vector3Double v1, Vector3Double v2)
        {
            return new Vector3Double
                (
                    v1.Y * v2.Z - v1.Z * v2.Y,
                    v1.Z * v2.X - v1.X * v2.Z,
                    v1.X * v2.Y - v1.Y * v2.X
                );
        }
        /// <summary>
        /// Tolerance shared by ==, != and Equals.
        /// </summary>
        private const double epsilon = .000001;

        /// <summary>
        /// Indicates whether this instance and a specified object are equal.
        /// </summary>
        /// <param name="obj">Another object to compare to.</param>
        /// <returns><c>true</c> if this instance and <paramref name="obj"/> have the same value; <c>false</c> otherwise.</returns>
        /// <seealso cref="http://stackoverflow.com/a/5562004/39876"/>
        public override bool Equals(object obj)
        {
            // Equals requires each axis to differ by less than 1e-6. A NaN component never
            // compares equal, not even to itself.
            if (obj is Vector3Double)
            {
                Vector3Double other = (Vector3Double)obj;
                //if each component differs by less than epsilon we can call it equal
                if (Math.Abs(X - other.X) < Vector3Double.epsilon)
                    if (Math.Abs(Y - other.Y) < Vector3Double.epsilon)
                        return Math.Abs(Z - other.Z) < Vector3Double.epsilon;
            }
            return false;
        }

        /// <summary>
        /// Returns the hash code for this instance.
        /// </summary>
        /// <returns>A 32-bit signed integer hash code.</returns>
        /// <seealso cref="http://stackoverflow.com/a/263416/39876"/>
        public override int GetHashCode()
        {
            // unchecked lets the multiply-and-add combination wrap instead of throwing in checked
            // builds. The hash uses the exact component values.
            unchecked
            {
                int hash = -307843816;
                hash = (hash * -1521134295) + X.GetHashCode();
                hash = (hash * -1521134295) + Y.GetHashCode();
                hash = (hash * -1521134295) + Z.GetHashCode();
                return hash;
            }
        }


        /// <summary>
        /// Returns the string representation of this vector.
        /// </summary>
        /// <returns>A <see cref="T:System.String"/> containing the vector elements.</returns>
        public override string ToString()
        {
            // Formatting goes through the float Vector3, so the output shows float precision.
            return ((Vector3)this).ToString();
        }


    }
}
