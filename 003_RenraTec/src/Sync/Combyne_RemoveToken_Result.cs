/*
 * Reports a token removal outcome as an error flag plus message text.
 */
namespace RenraTec.Sync
{
    public class Combyne_RemoveToken_Result
    {
        public bool Errors = false;
       
        public string ErrorMessage = "";
    }
}
