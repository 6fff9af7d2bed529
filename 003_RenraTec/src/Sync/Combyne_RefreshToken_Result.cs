/*
 * Reports a token refresh outcome as an error flag plus message text.
 */
namespace RenraTec.Sync
{
    public class Combyne_RefreshToken_Result
    {
        public bool Errors = false;

        public string ErrorMessage = "";
    }
}
