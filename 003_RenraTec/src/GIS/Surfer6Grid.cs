using System;
using System.Text;

namespace RenraTec.GIS
{
    /// <summary>
    /// A Surfer 6 binary grid ("DSBB"): column and row counts, the X, Y and Z ranges, then one
    /// float per node, row by row from the bottom (Ylo) row up.
    /// </summary>
    public class Surfer6Grid
    {
        public string Id { get; set; } = "DSBB";
        public short Nx { get; set; }
        public short Ny { get; set; }
        public double Xlo { get; set; }
        public double Xhi { get; set; }
        public double Ylo { get; set; }
        public double Yhi { get; set; }
        public double Zlo { get; set; }
        public double Zhi { get; set; }
        public float[] Values { get; set; } = new float[0];

        public void SetBytes(ref byte[] bytes)
        {
            Id = Encoding.ASCII.GetString(bytes, 0, 4);
            if (Id != "DSBB")
            {
                throw new Exception("Not a Surfer 6 binary grid. ID = " + Id);
            }
            Nx = BitConverter.ToInt16(bytes, 4);
            Ny = BitConverter.ToInt16(bytes, 6);
            Xlo = BitConverter.ToDouble(bytes, 8);
            Xhi = BitConverter.ToDouble(bytes, 16);
            Ylo = BitConverter.ToDouble(bytes, 24);
            Yhi = BitConverter.ToDouble(bytes, 32);
            Zlo = BitConverter.ToDouble(bytes, 40);
            Zhi = BitConverter.ToDouble(bytes, 48);
            Values = new float[Nx * Ny];
            for (int i = 0; i < Values.Length; i++)
            {
                Values[i] = BitConverter.ToSingle(bytes, 56 + 4 * i);
            }
        }

        /// <summary>
        /// The node at column x, row y (row 0 is the bottom row).
        /// </summary>
        public float GetValue(int x, int y)
        {
            return Values[y * Nx + x];
        }
    }
}
