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
        Unknown = 3
    }
}
