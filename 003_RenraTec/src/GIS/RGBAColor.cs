/*
 * A serializable color of four public int channels, all zero by default, with field-by-field
 * equality.
 */
using System;

namespace RenraTec.GIS
{
    [Serializable]
    public class RGBAColor
    {
        public int red;
        public int green;
        public int blue;
        public int alpha;

        public RGBAColor()
        {
            this.red = 0;
            this.green = 0;
            this.blue = 0;
            this.alpha = 0;
        }

        public RGBAColor(int red, int green, int blue, int alpha)
        {
            this.red = red;
            this.green = green;
            this.blue = blue;
            this.alpha = alpha;
        }

        /// <summary>
        /// Returns false at the first channel that differs and true only when all four match. A
        /// null otherColor throws on the first comparison. Values are not clamped, so 300 and 300
        /// compare equal.
        /// </summary>
        public bool IsIdenticalTo(RGBAColor otherColor)
        {
            if (this.red != otherColor.red)
                return false;
            if (this.green != otherColor.green)
                return false;
            if (this.blue != otherColor.blue)
                return false;
            if (this.alpha != otherColor.alpha)
                return false;
            return true;
        }
    }
}
