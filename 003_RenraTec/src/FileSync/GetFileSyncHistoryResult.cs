/*
 * Three outcomes of a sync-history fetch; UpToDate is kept apart from Success.
 */
namespace RenraTec.FileSync
{
    public enum GetFileSyncHistoryResult
    {
        Success,
        Failure,
        UpToDate
    }
}
