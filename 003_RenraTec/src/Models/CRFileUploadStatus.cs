namespace RenraTec.Models
{
    /// <summary>
    /// Returned at once by ICRDataContext.UploadFileAsync for the upload it starts.
    /// </summary>
    public class CRFileUploadStatus
    {
    }
}
