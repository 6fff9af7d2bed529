namespace RenraTec.FileSync
{
    /// <summary>
    /// How one file's upload ended.
    /// </summary>
    public enum CRFileSyncUploadRequestStatus
    {
        Success,
        FileAlreadyUploaded,
        FileDoesNotExist,
        FailedToUpload,
        FailedToConfirm,
        Errors
    }
}
