namespace RenraTec.Sync
{
    public enum ChangesType
    {
        /// <summary>
        /// Both is 0, so an unset value asks for both kinds of changes.
        /// </summary>
        Both = 0,
        GeneralInformation = 1,
        UserSpecific = 2,
        Unknown = 3,
        // The app's names: General and Agronomic are the two kinds above, All and MostChanges
        // ask for both, Images is a download of its own.
        General = GeneralInformation,
        Agronomic = UserSpecific,
        All = Both,
        MostChanges = Both,
        Images = 4
    }
}
