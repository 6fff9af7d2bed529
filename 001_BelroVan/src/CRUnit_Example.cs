/*
 * Shows CRAssert checks made against a small data class, plus two empty sample classes.
 */
namespace BelroVan {
    public class CRUnit_Example
    {
        public CRUnit_Example() { }


        /// <summary>
        /// Trace with i = 10: the first two checks pass, and AreNotEqual(10, 10) throws with tag
        /// "line3". The method therefore always ends in a CRUnitException.
        /// </summary>
        public void RunTest1()
        {
            TestClass1 tc1 = new TestClass1() { i = 10 };
            CRAssert.AreEqual(tc1.i, 10, "line1");
            CRAssert.AreNotEqual(tc1.i, 9, "line2");
            CRAssert.AreNotEqual(tc1.i, 10, "line3");
        }
    }

    public class CRUnit_Example1
    {
        public CRUnit_Example1()
        {
        }
    }

    public class CRUnit_Example2
    {
        public CRUnit_Example2()
        {
        }

    }

    public class TestClass1
    {
        public int i { get; set; }

        public TestClass1()
        {
        }
    }

}
