/*
 * Holds a user name and password, both empty by default.
 */
namespace BelroVan
{
    public class LoginInfo
    {
        public string UserName = "";
        public string Password = "";

        public LoginInfo()
        {
        }
    }
}
