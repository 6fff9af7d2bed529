/*
 * Holds a license string and its signature, or an error flag and message.
 */
namespace RenraTec.Sync
{
    public class GetVRLicenseResult
    {
        public bool Errors = false;

        public string ErrorMessage = "";

        public string License = "";
        public string Signature = "";
    }
}
