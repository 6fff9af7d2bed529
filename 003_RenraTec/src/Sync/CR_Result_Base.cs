/*
 * Holds the common outcome of a server call: an error flag, a message and a no-connection flag.
 */
namespace RenraTec.Sync
{
    public class CR_Result_Base
    {
        public bool Errors;
        public string ErrorMessage = "";
        public bool NoInternetAccess;
    }
}
