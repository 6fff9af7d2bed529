/*
 * Argument object holding a single fromLogin flag for database options.
 */
namespace BelroVan
{
    public class UserSettingsDatabaseOptions_ViewModel_Args
    {
        public bool fromLogin
        {
            get;
            set;
        }
    }
}
