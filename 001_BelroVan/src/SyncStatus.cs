/*
 * Holds the progress of a sync session as mutable values. The sync logic writes them while it runs
 * and a display reads them. Two read-only properties turn the overall and file-sync states into
 * labels, and any state without a case shows as "Unknown".
 */
namespace BelroVan
{
    public class SyncStatus
    {

        /// <summary>
        /// Overall stage of the record sync. Its terminal values are Done, ErroredDone or Complete,
        /// or a mid-stage value if cancelled.
        /// </summary>
        public SyncState state { get; set; }
        /// <summary>
        /// The sync logic sets this only to Stopped at reset and to Starting when file sync begins.
        /// Stopped has no case in FileSyncStateString, so it reads "Unknown".
        /// </summary>
        public SyncState fileSyncState { get; set; }
        //records upload progress
        public int recordsUploadPending { get; set; }
        /// <summary>
        /// Raised by the sync server, not by the logic that resets it.
        /// </summary>
        public int recordsUploaded { get; set; }
        public int recordsDownloaded { get; set; }
        //note we processed all records and they may not all uploaded
        public int recordsProcessed { get; set; }
        
        /// <summary>
        /// Not reset at the start of a run, unlike the other counters.
        /// </summary>
        public int filesToUploadPending { get; set; }
        public int filesUploaded { get; set; }
        /// <summary>
        /// Set from a count before the sync and set again just before files download.
        /// </summary>
        public int filesDownloadPending { get; set; }
        public int filesDownloaded { get; set; }

        /// <summary>
        /// For example, FilesDownloading reads "Files Downloading" and ErroredDone reads "Sync
        /// Failed". Any state without a case falls through to "Unknown".
        /// </summary>
        public string stateString
        {
            get
            {
                string r = "Unknown";

                switch(state)
                {
                    case SyncState.Initializing:
                        r = "Initializing";
                        break;
                    case SyncState.Error:
                        r = "Error";
                        break;
                    case SyncState.ErroredDone:
                        r = "Sync Failed";
                        break;
                    case SyncState.Idle:
                        r = "Idle";
                        break;
                    case SyncState.Starting:
                        r = "Starting";
                        break;
                    case SyncState.Registered:
                        r = "Registered";
                        break;
                    case SyncState.RemoteSyncing:
                        r = "Transferring Data";
                        break;
                    case SyncState.RemoteSynced:
                        r = "Transfer Complete";
                        break;
                    case SyncState.LocalSyncing:
                        r = "Processing Data";
                        break;
                    case SyncState.LocalSynced:
                        r = "Data Processed";
                        break;
                    case SyncState.UploadingChanges:
                        r = "Uploading Changes";
                        break;
                    case SyncState.ChangesUploaded:
                        r = "Changes Uploaded";
                        break;
                    case SyncState.DownloadingChanges:
                        r = "Downloading Changes";
                        break;
                    case SyncState.FilesUploading:
                        r = "Files Uploading";
                        break;
                    case SyncState.FilesUploaded:
                        r = "Files Uploaded";
                        break;
                    case SyncState.FilesDownloading:
                        r = "Files Downloading";
                        break;
                    case SyncState.FilesDownloaded:
                        r = "Files Downloaded";
                        break;
                    case SyncState.Done:
                        r = "Done";
                        break;
                    case SyncState.Complete:
                        r = "Complete";
                        break;                    
                    default:
                        r = "Unknown";
                        break;
                }

                return r;
            }

        }


        /// <summary>
        /// Covers only six states. Record-sync stages such as RemoteSyncing, and the Stopped value
        /// set at reset, all read "Unknown".
        /// </summary>
        public string FileSyncStateString
        {
            get
            {
                string r = "Unknown";

                switch (fileSyncState)
                {
                    case SyncState.Initializing:
                        r = "Initializing";
                        break;
                    case SyncState.Starting:
                        r = "Starting";
                        break;
                    case SyncState.Error:
                        r = "Error";
                        break;
                    case SyncState.ErroredDone:
                        r = "Sync Failed";
                        break;
                    case SyncState.Done:
                        r = "Done";
                        break;
                    case SyncState.Complete:
                        r = "Complete";
                        break;
                    default:
                        r = "Unknown";
                        break;
                }

                return r;
            }

        }
    }
}
