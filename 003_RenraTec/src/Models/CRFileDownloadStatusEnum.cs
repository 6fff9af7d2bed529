/*
 * Download states; Stopped is 0, so an unset value reads as Stopped, not NotStarted.
 */
namespace RenraTec.Models
{
    public enum CRFileDownloadStatusEnum
    {
        Stopped,
        Downloading,
        Errors,
        Processing,
        Done,
        NotStarted
    }
}
