/*
 * Empty argument object: it has only a parameterless constructor and no data.
 */
namespace BelroVan
{
	public class UserSettingsFileStorage_ViewModel_Args
	{
		public UserSettingsFileStorage_ViewModel_Args()
		{
		}
	}
}
