/*
 * Tracks live time entries in a weak-reference cache keyed by their Guid, so an entry created
 * elsewhere can be found again while something still uses it. TimeEntry objects register
 * themselves here when they are constructed.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO.Compression;
using System.Security.Cryptography;

using Newtonsoft.Json;
using RenraTec.Sync;

namespace RenraTec.Models.Bugs
{
    public class TimeEntry_Repository:ITimeEntry_Repository
    {

        private CropRecordsServer welteToServer;
        private IClientDeviceUser clientDeviceUser;

        // we do not have a CRTimeEntry table on the server that we can get them in bulk
        // So we cannot support a GetByID() for a bulk collection of TimeEntries
        private Dictionary<Guid, WeakReference<ITimeEntry>> cachedTimeEntries = new Dictionary<Guid, WeakReference<ITimeEntry>>();
        
        public TimeEntry_Repository(CropRecordsServer welteToServer, IClientDeviceUser clientDeviceUser)
        {
            this.welteToServer = welteToServer;
            this.clientDeviceUser = clientDeviceUser;
        }
        public override Task<ITimeEntry> GetByID(Guid timeEntryID)
        {
            return null;
        }

        /// <summary>
        /// Returns the live entry or null; the key of a collected entry is removed along the way.
        /// </summary>
        public async Task<ITimeEntry> GetFromCache (Guid crTimeEntryID)
        {
            this.cachedTimeEntries.TryGetValue(crTimeEntryID, out WeakReference<ITimeEntry> weakRef);
            if (weakRef != null)
            {
                ITimeEntry timeEntry;
                if (weakRef.TryGetTarget(out timeEntry))
                {
                    return timeEntry;
                }
                this.cachedTimeEntries.Remove(crTimeEntryID);
            }
            return null;
        }

        public void AddToCache (ITimeEntry timeEntry)
        {
            // Only the first entry for an ID is stored; a later one with the same ID is not added,
            // even when the stored entry has been collected.
            if (this.cachedTimeEntries.ContainsKey(timeEntry.TimeEntryID) == false)
            {
                this.cachedTimeEntries.Add(timeEntry.TimeEntryID, new WeakReference<ITimeEntry>(timeEntry));
            }
        }
    }
}
