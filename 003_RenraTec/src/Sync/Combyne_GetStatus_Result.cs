/*
 * Carries token validity and expiry text with an error flag and message; ValidToken starts false.
 */
namespace RenraTec.Sync
{
    public class Combyne_GetStatus_Result
    {
        public bool Errors = false;

        public string ErrorMessage = "";
        public bool ValidToken = false;
        public string TokenExpiry = "";
    }
}
