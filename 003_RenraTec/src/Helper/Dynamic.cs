using System.Collections.Generic;

namespace RenraTec.Helper
{
    public static class Dynamic
    {
        /// <summary>
        /// Whether a dynamic object (an ExpandoObject read from JSON, or any other object) has a
        /// property of that name.
        /// </summary>
        public static bool IsPropertyExtant(object dynamicObject, string name)
        {
            if (dynamicObject is IDictionary<string, object> properties)
                return properties.ContainsKey(name);
            return dynamicObject?.GetType().GetProperty(name) != null;
        }
    }
}
