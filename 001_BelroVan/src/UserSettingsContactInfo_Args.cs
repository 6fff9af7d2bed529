/*
 * Argument holder for the contact view model's constructor, carrying one ContactDB.
 */
namespace BelroVan
{
    public class UserSettingsContactInfo_Args
    {
        public ContactDB contactDB { get; set; }
    }
}
