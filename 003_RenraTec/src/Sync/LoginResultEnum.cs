namespace RenraTec.Sync
{
    /// <summary>
    /// Login will always end in one of these three possible ending conditions.
    /// The android and ios apps will take two different courses of action
    /// based on which of these values are returned.
    /// </summary>
    public enum LoginResultEnum
    {
        /// <summary>
        /// Values are numbered, so keep them fixed for callers that compare them.
        /// </summary>
        Success = 0,
        Failure = 1,
        ConnectionError = 2,
        ChangePasswordRequired = 3
    }
}
