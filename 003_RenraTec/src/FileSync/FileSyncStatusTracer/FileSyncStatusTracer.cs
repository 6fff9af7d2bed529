/*
 * Tracks running file sync uploads and downloads, keeps a bounded history of finished ones and
 * serializes both on demand. Callers pass a request to an _Add method when it starts and to a
 * _Finish method when it ends. Finish moves the request from the active dictionary to the
 * completed one and queues its ID to record insertion order for trimming. Every public method
 * takes the one-slot semaphore first, and TakeSnapShot copies the data to lists under that lock
 * before producing JSON.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace RenraTec.FileSync.FileSyncStatusTracer
{
    /// <summary>
    /// With OptIn, only the [JsonProperty] members take part if this object itself is serialized,
    /// which leaves out the queues, the semaphore and the limit.
    /// </summary>
    [JsonObject(memberSerialization: MemberSerialization.OptIn)]
    public class FileSyncStatusTracer
    {
        [JsonProperty]
        public Dictionary<Guid, CRFileSyncUploadRequest> ActiveUploadRequests = new Dictionary<Guid, CRFileSyncUploadRequest>();

        [JsonProperty]
        public Dictionary<Guid, CRFileSyncUploadRequest> CompletedUploadRequests = new Dictionary<Guid, CRFileSyncUploadRequest>();

        Queue<Guid> UploadRequestIDs = new Queue<Guid>();

        [JsonProperty]
        public Dictionary<Guid, CRFileSyncDownloadRequest> ActiveDownloadRequests = new Dictionary<Guid, CRFileSyncDownloadRequest>();

        [JsonProperty]
        public Dictionary<Guid, CRFileSyncDownloadRequest> CompletedDownloadRequests = new Dictionary<Guid, CRFileSyncDownloadRequest>();

        Queue<Guid> DownloadRequestIDs = new Queue<Guid>();

        /// <summary>
        /// An initial and maximum count of 1 make this an awaitable mutex; every public method
        /// releases it in finally, so an exception cannot leave it held.
        /// </summary>
        SemaphoreSlim semaphoreSlim = new SemaphoreSlim(1, 1);

        /// <summary>
        /// The upper bound on each completed dictionary; once it is reached, the oldest entry is
        /// evicted before the next one is added.
        /// </summary>
        int MaxCompletedRequests = 5000;

        public async Task<string> TakeSnapShot()
        {
            string retval = "";
            await semaphoreSlim.WaitAsync();
            try
            {
                // Only the dictionary values are copied, so the JSON holds arrays of requests
                // rather than objects keyed by ID.
                FileSyncStatusTracerToSerialize to_serialize = new FileSyncStatusTracerToSerialize();
                {
                    to_serialize.ActiveDownloadRequests = ActiveDownloadRequests.Select(d => d.Value).ToList();
                    to_serialize.CompletedDownloadRequests = CompletedDownloadRequests.Select(d => d.Value).ToList();

                    to_serialize.ActiveUploadRequests = ActiveUploadRequests.Select(d => d.Value).ToList();
                    to_serialize.CompletedUploadRequests = CompletedUploadRequests.Select(d => d.Value).ToList();
                }
                retval=JsonConvert.SerializeObject(to_serialize);
            }
            finally
            {
                semaphoreSlim.Release();
            }
            return retval;
        }






        public async Task CRFileSyncDownloadRequest_Add(CRFileSyncDownloadRequest downloadRequest)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                // A duplicate ID is ignored, so the first request object added under an ID stays
                // in place.
                if (!ActiveDownloadRequests.Any(t => t.Key == downloadRequest.CRFileSyncDownloadRequestID))
                {
                    ActiveDownloadRequests.Add(downloadRequest.CRFileSyncDownloadRequestID, downloadRequest);
                }
            }
            finally
            {
                semaphoreSlim.Release();
            }

        }

        /// <summary>
        /// Works even if the request was never added as active. A request already in the completed
        /// set is not added or queued again, so repeated Finish calls only clear it from the active
        /// set.
        /// </summary>
        public async Task CRFileSyncDownloadRequest_Finish(CRFileSyncDownloadRequest downloadRequest)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                if (ActiveDownloadRequests.Any(t => t.Key == downloadRequest.CRFileSyncDownloadRequestID))
                {
                    ActiveDownloadRequests.Remove(downloadRequest.CRFileSyncDownloadRequestID);
                }

                if (!CompletedDownloadRequests.Any(t => t.Key == downloadRequest.CRFileSyncDownloadRequestID))
                {
                    // Trimming runs before the add: with 5000 completed entries, the oldest ID is
                    // dequeued and removed, and the new one brings the count back to 5000.
                    DeleteDownloadRequestsIfTooMany();

                    CompletedDownloadRequests.Add(downloadRequest.CRFileSyncDownloadRequestID, downloadRequest);
                    DownloadRequestIDs.Enqueue(downloadRequest.CRFileSyncDownloadRequestID);
                }
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }
        /// <summary>
        /// Must run while the caller holds the semaphore; it removes at most one entry per call.
        /// </summary>
        private void DeleteDownloadRequestsIfTooMany()
        {
            if (DownloadRequestIDs.Count >= MaxCompletedRequests)
            {
                var popped = DownloadRequestIDs.Dequeue();
                if (CompletedDownloadRequests.ContainsKey(popped))
                {
                    CompletedDownloadRequests.Remove(popped);
                }
            }

        }


        public async Task CRFileSyncUploadRequest_Add(CRFileSyncUploadRequest uploadRequest)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                if (!ActiveUploadRequests.Any(t => t.Key == uploadRequest.CRFileSyncUploadRequestID))
                {
                    ActiveUploadRequests.Add(uploadRequest.CRFileSyncUploadRequestID, uploadRequest);
                }
            }
            finally
            {
                semaphoreSlim.Release();
            }

        }

        /// <summary>
        /// Mirrors the download Finish, recording each upload ID once and trimming the oldest first
        /// when the limit is reached.
        /// </summary>
        public async Task CRFileSyncUploadRequest_Finish(CRFileSyncUploadRequest uploadRequest)
        {
            await semaphoreSlim.WaitAsync();
            try
            {
                if (ActiveUploadRequests.Any(t => t.Key == uploadRequest.CRFileSyncUploadRequestID))
                {
                    ActiveUploadRequests.Remove(uploadRequest.CRFileSyncUploadRequestID);
                }

                if (!CompletedUploadRequests.Any(t => t.Key == uploadRequest.CRFileSyncUploadRequestID))
                {
                    DeleteUploadRequestsIfTooMany();

                    CompletedUploadRequests.Add(uploadRequest.CRFileSyncUploadRequestID, uploadRequest);
                    UploadRequestIDs.Enqueue(uploadRequest.CRFileSyncUploadRequestID);
                }
            }
            finally
            {
                semaphoreSlim.Release();
            }
        }
        private void DeleteUploadRequestsIfTooMany()
        {
            if(UploadRequestIDs.Count>= MaxCompletedRequests)
            {
                var popped = UploadRequestIDs.Dequeue();
                if (CompletedUploadRequests.ContainsKey(popped))
                {
                    CompletedUploadRequests.Remove(popped);
                }
            }
        }

    }
    /// <summary>
    /// The flat list shape that TakeSnapShot fills and passes to JsonConvert.
    /// </summary>
    public class FileSyncStatusTracerToSerialize
    {
        public List<CRFileSyncDownloadRequest> ActiveDownloadRequests { get; set; }

        public List<CRFileSyncDownloadRequest> CompletedDownloadRequests { get; set; }

        public List<CRFileSyncUploadRequest> ActiveUploadRequests { get; set; }

        public List<CRFileSyncUploadRequest> CompletedUploadRequests { get; set; }
    }
}
