using System;

namespace RenraTec.Models
{
    /// <summary>
    /// A path in the app's form: backslash-separated and relative to the app's data folder.
    /// ICRPathIO turns it into a FilePathDevice and back.
    /// </summary>
    public class FilePathApp : ExtendableString
    {
        public FilePathApp(string str) : base(str)
        {
        }

        public FilePathApp Replace(string oldValue, string newValue, StringComparison comparisonType = StringComparison.Ordinal)
        {
            return new FilePathApp(_str.Replace(oldValue, newValue, comparisonType));
        }
    }
}
