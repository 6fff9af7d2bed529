/*
 * Concrete time entry built from a server record. The constructor stores the services, loads the
 * fields and registers the object in the shared time-entry repository cache. Reload copies a
 * record's values into the object and raises PropertyChanged for each value that differs.
 */
using System.IO.Compression;
using System.Security.Cryptography;

using Newtonsoft.Json;
using RenraTec.Sync;

namespace RenraTec.Models.Bugs
{
    public class TimeEntry : ITimeEntry
    {
        private CropRecordsServer welteToServer;
        private IClientDeviceUser clientDeviceUser;
        private ICRDataContext dataContext;

        /// <summary>
        /// Holds the record passed to the constructor; a later Reload call does not replace it.
        /// </summary>
        private ServerSync_TimeEntry_Result_V1 timeEntryV1 = null;

        private ITimeEntry_Repository timeEntryRepository = null;

        /// <summary>
        /// A null record throws on the first comparison.
        /// </summary>
        public void Reload(ServerSync_TimeEntry_Result_V1 timeEntryV1)
        {
            if (TimeEntryID != timeEntryV1.TimeEntryID)
            {
                this.timeEntryID = timeEntryV1.TimeEntryID;
                RaisePropertyChanged("TimeEntryID");
            }

            if (CRBugID != timeEntryV1.CRBugID)
            {
                this.crBugID = timeEntryV1.CRBugID;
                RaisePropertyChanged("CRBugID");
            }

            if (ContactID != timeEntryV1.ContactID)
            {
                this.contactID = timeEntryV1.ContactID;
                RaisePropertyChanged("ContactID");
            }

            if (ContactName != timeEntryV1.ContactName)
            {
                this.contactName = timeEntryV1.ContactName;
                RaisePropertyChanged("ContactName");
            }

            if (this.hours != timeEntryV1.Hours)
            {
                this.hours = timeEntryV1.Hours;
                RaisePropertyChanged("Hours");
            }

            if (this.timeEntryYMD != timeEntryV1.TimeEntryYMD)
            {
                this.timeEntryYMD = timeEntryV1.TimeEntryYMD;
                RaisePropertyChanged("TimeEntryYMD");
            }

            // From here on the public setters are used, and they raise PropertyChanged themselves,
            // so each of these changes notifies listeners twice.
            if (this.SREDCode != timeEntryV1.SREDCode)
            {
                this.SREDCode = timeEntryV1.SREDCode;
                RaisePropertyChanged("SREDCode");
            }

            if (this.TimeCode != timeEntryV1.TimeCode)
            {
                this.TimeCode = timeEntryV1.TimeCode;
                RaisePropertyChanged("TimeCode");
            }

            if (this.Deleted != timeEntryV1.Deleted)
            {
                this.Deleted = timeEntryV1.Deleted;
                RaisePropertyChanged("Deleted");
            }
        }

        /// <summary>
        /// Standard Constructor
        /// </summary>
        public TimeEntry(CropRecordsServer welteToServer, IClientDeviceUser clientDeviceUser, ServerSync_TimeEntry_Result_V1 timeEntryV1)
        {
            this.welteToServer = welteToServer;
            this.clientDeviceUser = clientDeviceUser;
            this.dataContext = clientDeviceUser.DataContext();

            this.timeEntryV1 = timeEntryV1;

            // Needs the data context set just above, and must return a TimeEntry_Repository, or
            // the cast below throws InvalidCastException.
            this.timeEntryRepository = this.dataContext.GetTimeEntry_Repository();

            // Must run before AddToCache, because the cache key is TimeEntryID, which stays
            // Guid.Empty until Reload copies it in.
            Reload(timeEntryV1);

            ((TimeEntry_Repository)this.timeEntryRepository).AddToCache(this);
        }

    }
}
