namespace RenraTec.Helper
{
    public static class IntHelper
    {
        /// <summary>
        /// value held within min and max.
        /// </summary>
        public static int Clamp(int value, int min, int max)
        {
            return value < min ? min : (value > max ? max : value);
        }
    }
}
