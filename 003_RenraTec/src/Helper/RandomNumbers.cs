/*
 * Returns a random int from min up to, but excluding, max. A min greater than max throws.
 */
using System;

namespace RenraTec.Helper
{
    public static class RandomNumbers
    {
        public static int RandomIntBetween(int min, int max)
        {
            Random rnd = new Random();
            return rnd.Next(min, max);
        }
    }
}
