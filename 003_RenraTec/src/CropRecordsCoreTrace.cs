/*
 * Two static switches gate tracing for the Urho and file-sync categories. Each trace method checks
 * its own flag, and both flags start out false.
 */
namespace RenraTec
{
    public static class CropRecordsCoreTrace
    {
        public static bool UrhoTracingEnabled { get; set; }

        public static void UrhoTrace(string msg)
        {
            if (UrhoTracingEnabled)
            {
            }
        }

        public static bool FileSyncTracingEnabled { get; set; }

        public static void FileSyncTrace(string msg)
        {
            if (FileSyncTracingEnabled)
            {
            }
        }
    }
}
