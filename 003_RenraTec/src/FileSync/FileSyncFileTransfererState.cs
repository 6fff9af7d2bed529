/*
 * A file transferer's state: running, finishing or finished.
 */
namespace RenraTec.FileSync
{
    public enum FileSyncFileTransfererState
    {
        Running,
        Finishing,
        Finished
    }
}
