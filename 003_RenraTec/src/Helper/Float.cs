/*
 * Swaps the two 2-byte halves of a float's bytes, so bytes b0 b1 b2 b3 are reinterpreted as b2 b3
 * b0 b1.
 */
using System;
using System.Text;

namespace RenraTec.Helper
{
    public class Float
    {

        public static float swapWordOfFloat(float floatIn)
        {
            byte[] floatVals = BitConverter.GetBytes(floatIn);

            var doubleconv = BitConverter.ToSingle(new byte[] { floatVals[2], floatVals[3], floatVals[0], floatVals[1] }, 0);
            return Convert.ToSingle(doubleconv);
        }
    }
}
