/*
 * Pairs an email address and its verified flag with the owning user, and lets callers ask that
 * user's Hub to resend the verification email.
 */
using System.Threading.Tasks;

namespace MiveNex.Models
{
    public class EmailAddress
    {
        internal CropRecordsUser cropRecordsUser;
        public string Email { get; set; } = "";
        public bool Verified { get; set; } = false;
        internal EmailAddress(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
    }

    public static class EmailAddress_Manager
    {
        public static async Task<bool> ResendVerifyAccountEmail(this EmailAddress emailAddress)
        {
            bool retval = false;
            // Verified addresses skip the Hub call entirely, so the result is false for them.
            if (!emailAddress.Verified)
            {
                retval = await emailAddress.cropRecordsUser.Hub.ResendVerifyAccountEmail(emailAddress.Email);
            }
            return retval;
        }
    }
}
