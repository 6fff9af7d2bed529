/*
 * Declares a marker attribute allowed only on classes and structs; it holds no data.
 */
namespace BelroVan
    {
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class CRTestFixture_Setup : System.Attribute
    {
        public CRTestFixture_Setup()
        {

        }
    }
}
