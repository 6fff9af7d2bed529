/*
 * Tracks one file download's destination, byte count, status, UTC start time and an attached
 * processor. Changes are not announced automatically: OnChanged fires only when RaiseChangedEvent
 * is called, so callers update the properties first and then raise it.
 */
using System;
namespace RenraTec.Models
{
    public class CRFileDownloadStatus
    {
        private long bytesDownloaded = 0;
        public string DestinationFileName { get; set; } = "";

        /// <summary>
        /// Captured when the object is constructed, not when the download begins, unless
        /// StartTimeStamp is reassigned.
        /// </summary>
        private DateTime startTimeStamp = DateTime.UtcNow;
        public long BytesDownloaded { get { return this.bytesDownloaded; } set { this.bytesDownloaded = value; } }

        private CRFileDownloadStatusEnum status = CRFileDownloadStatusEnum.NotStarted;
        public CRFileDownloadStatusEnum Status { get { return this.status; } set { this.status = value; } }

        public DateTime StartTimeStamp { get { return this.startTimeStamp; } set { this.startTimeStamp = value; } }
        public void Cancel()
        {
        }
        public delegate void CRFileDownloadStatusChangedEventHandler();
        public event CRFileDownloadStatusChangedEventHandler OnChanged;
        public void RaiseChangedEvent()
        {
            OnChanged?.Invoke();
        }
        private CRFileDownloadProcessor processor;
        public CRFileDownloadProcessor Processor { get { return this.processor; } set { this.processor = value; } }
    }
    public class CRFileDownloadProcessor
    {
        /// <summary>
        /// The base implementation does nothing; subclasses override it to act on the status
        /// object.
        /// </summary>
        public virtual void Process(CRFileDownloadStatus crFileDownloadStatus)
        {

        }
    }
}
