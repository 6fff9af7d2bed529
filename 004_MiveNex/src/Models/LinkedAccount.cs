/*
 * Holds a linked account's type and user name with its owning user; the internal constructor keeps
 * creation inside this assembly.
 */
namespace MiveNex.Models
{
    public class LinkedAccount
    {
        internal CropRecordsUser cropRecordsUser;
        public string LinkedAccountType { get; set; } = "";
        public string LinkedAccountUserName { get; set; } = "";
        internal LinkedAccount(CropRecordsUser cropRecordsUser)
        {
            this.cropRecordsUser = cropRecordsUser;
        }
        public void Save()
        {

        }
    }
}
