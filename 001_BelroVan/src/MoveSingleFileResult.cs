namespace BelroVan
{
    /// <summary>
    /// Outcome of moving one file in CRDirectoryIO: Success when it moved; AccessDenied or
    /// DestinationFileLocked say why it did not.
    /// </summary>
    public class MoveSingleFileResult
    {
        public bool Success;
        public bool AccessDenied;
        public bool DestinationFileLocked;
    }
}
