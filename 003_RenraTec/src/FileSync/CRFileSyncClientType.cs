namespace RenraTec.FileSync
{
    /// <summary>
    /// The kind of device a sync client runs on.
    /// </summary>
    public enum CRFileSyncClientType
    {
        Android,
        iOS,
        Desktop,
        Windows64
    }
}
