/*
 * Holds an update check's outcome in plain fields that start false or empty until a caller sets
 * them.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class CheckForUpdatesResult
    {
        public bool UpdatesAvailable = false;
        public bool Errors = false;
        public bool UpdateRequired = false;
        public string ErrorMessage = "";
        public string StatusMessage = "";
        public string FileName = "";
    }
}
