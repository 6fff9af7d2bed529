/*
 * Holds a device initialization outcome and its error state, false or empty until set.
 */
using Newtonsoft.Json;

namespace RenraTec.Sync
{
    public class ClientDeviceInitializationResult
    {
        public bool Initialized = false;
        public bool Errors = false;
        public string ErrorMessage = "";
    }
}
