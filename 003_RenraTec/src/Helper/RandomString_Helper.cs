/*
 * Builds random strings of a requested length by drawing characters uniformly from a fixed
 * alphabet. One method uses the 52 letters; the other uses 69 characters: digits, letters and
 * seven symbols.
 */
using System;

namespace RenraTec.Helper
{
    public static class RandomString_Helper
    {
        public static String RandomStringLettersOnly(int length)
        {
            const string valid = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";
            // Seeding from a new GUID's hash gives each call its own seed, rather than relying on
            // the parameterless constructor's seed.
            System.Random rnd = new Random(System.Guid.NewGuid().GetHashCode());
            // A length of 0 returns an empty string. A negative length makes the array allocation
            // throw.
            char[] outputString = new char[length];
            int maxNumberPossible = valid.Length;
            for (int c_n = 0; c_n < length; ++c_n)
            {
                outputString[c_n] = valid[rnd.Next(maxNumberPossible)];
            }

            return new string(outputString, 0, length);
        }


        public static String RandomString(int length)
        {
            const string valid = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz#@$^*()";
            // Same seeding and same indexing as above; rnd.Next(maxNumberPossible) stays within 0
            // to 68, so every index is valid.
            System.Random rnd = new Random(System.Guid.NewGuid().GetHashCode());
            char[] outputString = new char[length];
            int maxNumberPossible = valid.Length;
            for (int c_n = 0; c_n < length; ++c_n)
            {
                outputString[c_n] = valid[rnd.Next(maxNumberPossible)];
            }

            return new string(outputString, 0, length);
        }
    }
}
