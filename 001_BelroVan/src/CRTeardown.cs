/*
 * Declares a method-only marker attribute that carries no data or behavior.
 */
namespace BelroVan
    {
    using System;

    [AttributeUsage(AttributeTargets.Method)]
    public class CRTeardown : System.Attribute
    {
        public CRTeardown()
        {

        }
    }
}
