/*
 * Keeps a contact's time entries and bug-contact links in step with the server. Each refresh calls
 * the server with the device user's ID, password hash, device ID and client version and the
 * contact's ID. It then merges the returned rows into the matching BindingList inherited from
 * IContact2. For each row it reuses an item already in the list, or else one from the repository
 * cache, and reloads it from the row; if neither is found it builds a new item from the row. Items
 * that are not yet listed are added, and listed items missing from the response are removed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using RenraTec.Sync;

namespace RenraTec.Models.Bugs
{
    public class Contact2 : IContact2
    {
        private CropRecordsServer cropRecordsServer;
        private IClientDeviceUser clientDeviceUser;
        private ICRDataContext dataContext;
        private IContact contact;
        private ITimeEntry_Repository timeEntryRepository;
        private ICRBugContact_Repository bugContactRepository;
        
        /// <summary>
        /// Resolves the data context and both repositories once, from the device user, so every
        /// later refresh works against that same context.
        /// </summary>
        public Contact2(CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser,IContact contact)
        {
            this.cropRecordsServer = cropRecordsServer;
            this.clientDeviceUser = clientDeviceUser;
            dataContext = clientDeviceUser.DataContext();
            this.contact = contact;
            timeEntryRepository = dataContext.GetTimeEntry_Repository();
            bugContactRepository = dataContext.GetCRBugContact_Repository();
        }

        /// <summary>
        /// Items are matched by TimeEntryID. The task result is false in every path, so callers can
        /// see the outcome only through TimeEntries.
        /// </summary>
        public override async Task<bool> RefreshTimeEntries()
        {
            GetUserTimeEntries_Result result = null;
            // The server call is made synchronously; the only awaits in this method are the cache
            // lookups below.
            result = cropRecordsServer.GetUserTimeEntries(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256,
            clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), contact.ContactID );
            // A null result, a result flagged with errors or a null list leaves TimeEntries
            // untouched. An empty list does pass this check, though, and the removal pass below
            // then clears every entry.
            if ((result != null) && (result.Errors == false) && (result.Result.TimeEntries != null))
            {
                var resultTimeEntries = result.Result.TimeEntries;
                foreach (var timeEntryV1 in resultTimeEntries)
                {
                    var timeEntry =
                        TimeEntries.FirstOrDefault(t => t.TimeEntryID == timeEntryV1.TimeEntryID);
                    // Captured before the cache fallback, because an item that is found only in
                    // the cache still has to be added to the list.
                    bool existsInList = timeEntry != null;
                    if (timeEntry == null)
                    {
                        // The repository is cast to its concrete type to reach GetFromCache, which
                        // looks an entry up by its ID alone.
                        timeEntry = await (timeEntryRepository as TimeEntry_Repository)
                            .GetFromCache(timeEntryV1.TimeEntryID);
                       
                    }
                    if (timeEntry != null)
                    {
                        (timeEntry as TimeEntry).Reload(timeEntryV1);
                    }
                    else
                    {
                        timeEntry = new TimeEntry(cropRecordsServer, clientDeviceUser, timeEntryV1);
                    }

                    if (!existsInList)
                    {
                        TimeEntries.Add(timeEntry);
                    }
                }

                // Removals are collected first and applied afterwards, because removing from
                // TimeEntries while enumerating it would throw.
                var deleteTheseTimeEntries = new List<ITimeEntry>();

                foreach (var timeEntry in TimeEntries)
                {
                    // Example: the list holds IDs A, B and C and the server returns A and C, so B
                    // is collected here and removed below.
                    bool existsInResults = resultTimeEntries.Any(t => t.TimeEntryID == timeEntry.TimeEntryID);
                    if (!existsInResults)
                    {
                        deleteTheseTimeEntries.Add(timeEntry);
                    }
                }
                
                foreach(var deleteThisTimeEntry in deleteTheseTimeEntries)
                {
                    TimeEntries.Remove(deleteThisTimeEntry);
                }
            }

            return false;
        }

        /// <summary>
        /// Works like RefreshTimeEntries, but a bug contact is identified by the pair CRBugID and
        /// ContactID. That pair is used when matching the list, the cache and the response. The
        /// task result is likewise false in every path.
        /// </summary>
        public override async Task<bool> RefreshCRBugContacts()
        {
            GetUserBugContacts_Result result = null;
            result = cropRecordsServer.GetUserBugContacts(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256,
            clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), contact.ContactID );
            if ((result != null) && (result.Errors == false) && (result.Result.BugContacts != null))
            {
                var resultBugContacts = result.Result.BugContacts;
                foreach (var bugContactV1 in resultBugContacts)
                {
                    // Both IDs must match. A row with the same bug but a different contact counts
                    // as a separate item.
                    var bugContact =
                        CRBugContacts.FirstOrDefault(t => 
                        ((t.CRBugID == bugContactV1.CRBugID) && (t.ContactID == bugContactV1.ContactID) ));
                    bool existsInList = bugContact != null;
                    if (bugContact == null)
                    {
                        bugContact = await (bugContactRepository as CRBugContact_Repository)
                            .GetFromCache(bugContactV1.CRBugID, bugContactV1.ContactID);
                       
                    }
                    if (bugContact != null)
                    {
                        (bugContact as CRBugContact).Reload(bugContactV1);
                    }
                    else
                    {
                        bugContact = new CRBugContact(cropRecordsServer, clientDeviceUser, bugContactV1);
                    }

                    if (!existsInList)
                    {
                        CRBugContacts.Add(bugContact);
                    }
                }

                var deleteTheseBugContacts = new List<ICRBugContact>();

                foreach (var bugContact in CRBugContacts)
                {
                    // A listed row is kept only if some response row has both the same bug and the
                    // same contact; sharing just one of the two IDs is not enough.
                    bool existsInResults = resultBugContacts.Any(t =>
                        ((t.CRBugID == bugContact.CRBugID) && (t.ContactID == bugContact.ContactID)));
                    if (!existsInResults)
                    {
                        deleteTheseBugContacts.Add(bugContact);
                    }
                }
                
                foreach(var deleteThisBugContact in deleteTheseBugContacts)
                {
                    CRBugContacts.Remove(deleteThisBugContact);
                }
            }

            return false;
        }
    }
}
