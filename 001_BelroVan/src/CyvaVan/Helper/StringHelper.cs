using System;

namespace CyvaVan.Helper
{
    public static class StringHelper
    {
        /// <summary>
        /// Whether value occurs in source under the given comparison; false for a null source.
        /// </summary>
        public static bool Contains(string source, string value, StringComparison comparisonType)
        {
            return source != null && source.IndexOf(value, comparisonType) >= 0;
        }
    }
}
