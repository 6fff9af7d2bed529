/*
 * Wraps one shared Random instance to give floats and ints in a requested range; every overload
 * draws from the same sequence.
 */
using System;

namespace RenraTec.TD
{
    public static class RandomHelper
    {
        private static readonly Random random = new Random();

        public static float NextRandom()
        {
            return (float)random.NextDouble();
        }

        public static float NextRandom(float range)
        {
            return ((float)random.NextDouble()) * range;
        }

        public static float NextRandom(float min, float max)
        {
            return (float)(random.NextDouble() * (max-min) + min);
        }

        /// <summary>
        /// As with Random.Next, min is inclusive and max is exclusive.
        /// </summary>
        public static int NextRandom(int min, int max)
        {
            return random.Next(min, max);
        }
    }
}
