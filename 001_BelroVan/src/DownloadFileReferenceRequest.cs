/*
 * Holds a file reference's download state as three independent flags, and notifies any subscribed
 * listeners when that state changes.
 */
namespace BelroVan
{
    public class DownloadFileReferenceRequest
    {
        public FileReferenceDB fileReferenceDB;
        public event DownloadFileReferenceRequest_StatusChangedEvent onRequestStatusChanged;
        public bool Success = false;
        public bool Failure = false;
        public bool Downloading = false;
        public void RaiseRequestChangedEvent()
        {
            // With no subscribers the event is null, so the check skips the call.
            if (onRequestStatusChanged != null)
            {
                onRequestStatusChanged(this);
            }
        }
    }
}
