/*
 * Provides static assertion checks for test methods: each one compares its arguments and, when the
 * check fails, throws a CRUnitException whose message shows the values involved and whose
 * ExceptionTag carries the caller's Tag string. Nothing is returned on success, so a test stops at
 * its first failing assertion. The test controller then reads the message and tag to build its
 * result text. Int and double values are formatted with the invariant culture, so those messages
 * read the same on any device.
 */
namespace BelroVan
    {
    using System;
    using System.Runtime.CompilerServices;
    using System.Runtime.ExceptionServices;
    using System.Globalization;

    public static class CRAssert
    {
        /// <summary>
        /// Fails on any non-null reference. The message holds no value, so the Tag is the only
        /// pointer back to the failing call.
        /// </summary>
        public static void IsNull(object o1, string Tag)
        {
            if (o1 != null)
            {
                throw new CRUnitException("CRAssert.IsNull Expected null but found object ", Tag);
            }
        }
        public static void IsNotNull(object o1, string Tag)
        {
            if (o1 == null)
            {
                throw new CRUnitException("CRAssert.IsNotNull Expected object but found null ", Tag);
            }
        }
        /// <summary>
        /// Throws when the flag is false, and the message reports the value that was found.
        /// </summary>
        public static void True(bool i1, string Tag)
        {
            if (i1 != true)
            {
                throw new CRUnitException("CRAssert.AreEqual Expected true but found " + i1.ToString(), Tag);
            }
        }
        public static void False(bool i1, string Tag)
        {
            if (i1 != false)
            {
                throw new CRUnitException("CRAssert.AreEqual Expected false but found " + i1.ToString(), Tag);
            }
        }
        /// <summary>
        /// i1 is the expected value and i2 the actual one, so AreEqual(10, 9, "t") throws "Expected
        /// 10 but found 9" with tag "t".
        /// </summary>
        public static void AreEqual(int i1, int i2, string Tag)
        {
            if (i1 != i2)
            {
                throw new CRUnitException("CRAssert.AreEqual Expected " + i1.ToString(CultureInfo.InvariantCulture) + " but found " + i2.ToString(CultureInfo.InvariantCulture), Tag);
            }
        }
        /// <summary>
        /// Fails when both ints are the same, and the message shows the shared value twice.
        /// </summary>
        public static void AreNotEqual(int i1, int i2, string Tag)
        {
            if (i1 == i2)
            {
                throw new CRUnitException("CRAssert.AreNotEqual Expected " + i1.ToString(CultureInfo.InvariantCulture) + " and found " + i2.ToString(CultureInfo.InvariantCulture), Tag);
            }
        }
        /// <summary>
        /// Uses C# string equality, which compares contents ordinally and case-sensitively, so "a"
        /// and "A" fail. Two null strings count as equal and pass.
        /// </summary>
        public static void AreEqual(string s1, string s2, string Tag)
        {
            if (s1 != s2)
            {
                throw new CRUnitException("CRAssert.AreEqual Expected " + s1.ToString() + " but found " + s2.ToString(), Tag);
            }
        }
        public static void AreNotEqual(string s1, string s2, string Tag)
        {
            if (s1 == s2)
            {
                throw new CRUnitException("CRAssert.AreNotEqual Expected " + s1.ToString() + " and found " + s2.ToString(), Tag);
            }
        }
        /// <summary>
        /// Compares exactly, with no tolerance, so 0.1 + 0.2 checked against 0.3 fails. NaN never
        /// equals itself, so AreEqual(NaN, NaN) throws.
        /// </summary>
        public static void AreEqual(double d1, double d2, string Tag)
        {
            if (d1 != d2)
            {
                throw new CRUnitException("CRAssert.AreEqual Expected " + d1.ToString(CultureInfo.InvariantCulture) + " but found " + d2.ToString(CultureInfo.InvariantCulture), Tag);
            }
        }
        public static void AreNotEqual(double d1, double d2, string Tag)
        {
            if (d1 == d2)
            {
                throw new CRUnitException("CRAssert.AreNotEqual Expected " + d1.ToString(CultureInfo.InvariantCulture) + " and found " + d2.ToString(CultureInfo.InvariantCulture), Tag);
            }
        }
        public static void AreEqual(bool b1, bool b2, string Tag)
        {
            if (b1 != b2)
            {
                throw new CRUnitException("CRAssert.AreEqual Expected " + b1.ToString(CultureInfo.InvariantCulture) + " but found " + b2.ToString(), Tag);
            }
        }
        public static void AreNotEqual(bool b1, bool b2, string Tag)
        {
            if (b1 == b2)
            {
                throw new CRUnitException("CRAssert.AreNotEqual Expected " + b1.ToString(CultureInfo.InvariantCulture) + " and found " + b2.ToString(), Tag);
            }
        }
        /// <summary>
        /// Compares the full 128-bit Guid value, and both values appear in their default hyphenated
        /// text form.
        /// </summary>
        public static void AreEqual(Guid g1,Guid g2, string Tag)
        {
            if (g1 != g2)
            {
                throw new CRUnitException("CRAssert.AreEqual Expected " + g1.ToString() + " but found " + g2.ToString(), Tag);
            }
        }
        public static void AreNotEqual(Guid g1, Guid g2, string Tag)
        {
            if (g1 == g2)
            {
                throw new CRUnitException("CRAssert.AreNotEqual Expected " + g1.ToString() + " and found " + g2.ToString(), Tag);
            }
        }

        /// <summary>
        /// Passes when the tick counts match, or when they differ but both values print the same
        /// down to the millisecond. A tick is 100 ns, so 10,000 ticks make one millisecond.
        /// DateTime.Kind plays no part, because neither Ticks nor this format includes it.
        /// </summary>
        public static void AreEqual(DateTime dt1, DateTime dt2, string Tag)
        {
            if (dt1.Ticks != dt2.Ticks)
            {
                // Example: two values inside the same millisecond that are 4,000 ticks apart
                // format to the same text and pass. Values 20,000 ticks apart differ by 2 ms in
                // the text and throw.
                string d1 = dt1.ToString("yyyy-MM-dd HH:mm:ss.fff");
                string d2 = dt2.ToString("yyyy-MM-dd HH:mm:ss.fff");
                if(d1 != d2)
                {
                    throw new CRUnitException("CRAssert.AreEqual Expected Ticks" + dt1.Ticks.ToString(CultureInfo.InvariantCulture) + " but found Ticks" + dt2.Ticks.ToString(), Tag);

                }
            }
        }
        /// <summary>
        /// Fails only on identical ticks. Two values a fraction of a millisecond apart therefore
        /// pass here, even though AreEqual would also accept them.
        /// </summary>
        public static void AreNotEqual(DateTime dt1, DateTime dt2, string Tag)
        {
            if (dt1.Ticks == dt2.Ticks)
            {
                throw new CRUnitException("CRAssert.AreNotEqual Expected Ticks" + dt1.Ticks.ToString(CultureInfo.InvariantCulture) + " and found Ticks" + dt2.Ticks.ToString(), Tag);
            }
        }
    }
}
