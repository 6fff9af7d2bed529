/*
 * Marks a method that the test controller runs as a test.
 */
namespace BelroVan
    {
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public class CRTest : System.Attribute
    {
        public CRTest()
        {

        }
    }
}
