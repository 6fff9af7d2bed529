/*
 * Wraps the John Deere configuration result with an error flag and message; Result starts null.
 */
namespace RenraTec.Sync
{
    public class JohnDeere_GetConfiguration_Result
    {
        public bool Errors = false;
        public ServerSync_JohnDeere_GetConfiguration_Result_V1 Result = null;
        public string ErrorMessage = "";
    }
}
