using System;

namespace BelroVan
{
    public static class CRPath
    {
        // After receiving from a .Net platform specific code, make it platform invariant
        public static string ToPlatformInvariantPath(string filePath)
        {
            // The app-wide form always uses backslashes, so "F1/f2" becomes "F1\f2" on every
            // device.
            return filePath.Replace("/", @"\");
        }

        // Before passing it to .Net platform specific code, make it .net platform specific
        public static string ToDeviceSpecificPath(string filePath)
        {
            // iOS and Android use forward slashes. Every other platform value is treated as
            // backslash-based.
            if (Global.platform == "iOS" || Global.platform == "Android")
                return filePath.Replace(@"\", "/");
            else
                return filePath.Replace("/", @"\");
        }
    }
}
