/*
 * Holds a completion flag, an error flag and an error message.
 */
namespace RenraTec.Sync
{
    public class FarmSubscriptionCompletionResult
    {
        public bool Complete;
        public string ErrorMessage = "";
        public bool Errors;
    }
}
