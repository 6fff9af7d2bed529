/*
 * Carries a login URL, or an error flag with a message, all starting empty or false.
 */
namespace RenraTec.Sync
{
    public class Combyne_GetLoginURL_Result
    {
        public bool Errors = false;
       
        public string ErrorMessage = "";
        public string LoginURL = "";
    }
}
