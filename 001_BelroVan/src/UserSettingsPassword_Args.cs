/*
 * Empty argument object for the password screen, with no data.
 */
namespace BelroVan
{
	public class UserSettingsPassword_Args
	{
		public UserSettingsPassword_Args()
		{
		}
	}
}
