using Newtonsoft.Json;

namespace RenraTec.Sync
{
    /// <summary>
    /// Gets the list of bugs
    /// </summary>
    public class GetBugsList_Result
    {
        /// <summary>
        /// Errors and NoInternetAccess are separate, so an offline failure can be told apart from a
        /// server error.
        /// </summary>
        public bool Errors;
        public bool NoInternetAccess;
        public ServerSync_GetBugsList_Result_V1 Result;
        public string ErrorMessage = "";
    }
}
