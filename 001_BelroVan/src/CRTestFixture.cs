/*
 * Marks a class or struct that the test controller treats as a fixture.
 */
namespace BelroVan
{
    using System;

    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Struct)]
    public class CRTestFixture : System.Attribute
    {
        public CRTestFixture()
        {

        }
    }
}
