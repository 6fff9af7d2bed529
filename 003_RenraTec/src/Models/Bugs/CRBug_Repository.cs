/*
 * Keeps the bug list for one signed-in device user, loading bugs from the server with that user's
 * credentials and exposing them through the inherited Bugs list. A dictionary of weak references
 * lets bug objects that are already alive elsewhere be found by ID without keeping them alive.
 * GetByID and AddOrUpdateBugList consult it before they create new objects. The server calls are
 * synchronous even inside the async methods. Responses that are null or flagged with Errors end as
 * a null result or no change.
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
    public class CRBug_Repository : ICRBug_Repository
    {
        private CropRecordsServer welteToServer;
        private IClientDeviceUser clientDeviceUser;
        private ICRDataContext dataContext;
        
        /// <summary>
        /// Weak references let a bug the UI has dropped be garbage-collected; dead entries are
        /// removed lazily when they are looked up.
        /// </summary>
        private Dictionary<long, WeakReference<ICRBug>> cachedCRBugs = new Dictionary<long, WeakReference<ICRBug>>();

        public CRBug_Repository(CropRecordsServer welteToServer, IClientDeviceUser clientDeviceUser)
        {
            this.welteToServer = welteToServer;
            this.clientDeviceUser = clientDeviceUser;
            this.dataContext = clientDeviceUser.DataContext();
        }

        /// <summary>
        /// Returns the live bug for the ID, or null when it was never cached or has been collected;
        /// in the second case the dead entry is removed.
        /// </summary>
        public async Task<ICRBug> GetFromCache(long crBugID)
        {
            this.cachedCRBugs.TryGetValue(crBugID, out WeakReference<ICRBug> weakRef);
            if (weakRef != null)
            {
                ICRBug crBug;
                if (weakRef.TryGetTarget(out crBug))
                {
                    return crBug;
                }
                this.cachedCRBugs.Remove(crBugID);
            }
            return null;
        }

        public override async Task<ICRBug> GetByID(long crBugID)
        {
            ICRBug crBug = await this.GetFromCache(crBugID);
            if (crBug != null)
            {
                return crBug;
            }
            // On a cache miss the bug is fetched from the server; the new CRBug is returned but is
            // not added to Bugs here.
            GetBugDetails_Result result = this.welteToServer.GetBugDetails(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), "", crBugID);
            if (result != null && !result.Errors)
            {
                ServerSync_GetBugsList_Bug_Result_V1 bugTicket = result.Result.Bug;
                return new CRBug(this.welteToServer, this.clientDeviceUser, bugTicket);
            }
            return null;
        }

        public override async Task RefreshBugs()
        {
            GetBugsList_Result result = null;
            bool returnAllData = true;
            result = this.welteToServer.GetBugsList(this.clientDeviceUser.UserID, this.clientDeviceUser.PasswordSHA256, this.clientDeviceUser.ClientDeviceID.ToString(), "", returnAllData);
            if ((result != null) && (!result.Errors))
            {
                // Each ticket either updates an existing live object or becomes a new one; bugs
                // missing from the response stay in Bugs.
                foreach (ServerSync_GetBugsList_Bug_Result_V1 bugTicket in result.Result.Bugs)
                {
                    AddOrUpdateBugList(bugTicket);
                }
            }
        }

        private void AddOrUpdateBugList(ServerSync_GetBugsList_Bug_Result_V1 bugTicket)
        {

            ICRBug crBug = null;
            this.cachedCRBugs.TryGetValue(bugTicket.CRBugID, out WeakReference<ICRBug> weakRef);
            // When the entry exists but its target has been collected, crBug stays null and the
            // stale key is dropped.
            if ((weakRef != null) && (!weakRef.TryGetTarget(out crBug)))
            {
                // no longer a valid weak reference so remove it.
                this.cachedCRBugs.Remove(bugTicket.CRBugID);
            }

            // The cast assumes that every cached bug is a CRBug; updating in place keeps existing
            // bindings to that object current.
            if (crBug != null)
            {
                ((CRBug)crBug).Update(bugTicket);
            }
            else
            {
                crBug = new CRBug(this.welteToServer, this.clientDeviceUser, bugTicket);
            }
            // This check keeps a refreshed bug from appearing twice in the list.
            if (!this.Bugs.Contains(crBug)) this.Bugs.Add(crBug);
        }

        public override async Task<ICRBug> AddNewBug(string category1, long parentCRBugID)
        {
            SaveBug_Result saveBug_Result = null;

            ServerSync_GetBugsList_Bug_Result_V1 bugTicket = new ServerSync_GetBugsList_Bug_Result_V1();
            // ID 0 marks an unsaved bug; the bug in the server's reply is what gets wrapped and
            // added.
            bugTicket.CRBugID = 0;
            bugTicket.CreatedTicks = DateTime.UtcNow.Ticks;
            bugTicket.Status = "Open";
            bugTicket.Category1 = category1;
            saveBug_Result = this.welteToServer.SaveBug(this.clientDeviceUser.UserID, this.clientDeviceUser.PasswordSHA256, this.clientDeviceUser.ClientDeviceID.ToString(), this.dataContext.GetClientDeviceVersion(), bugTicket);
            if (saveBug_Result != null)
            {
                if (saveBug_Result.Errors == false)
                {
                    if (saveBug_Result.Result.Bug != null)
                    {
                        ICRBug crBug = new CRBug(this.welteToServer, this.clientDeviceUser, saveBug_Result.Result.Bug);
                        Bugs.Add(crBug);
                        return crBug;
                    }
                }
            }
            // Reached when the call returns null, reports errors or returns no bug; nothing is
            // added in that case.
            return null;
        }

        public void AddToCache (ICRBug crBug)
        {
            // The first object registered for an ID wins; a later call with the same ID leaves the
            // entry unchanged, even if its stored target has been collected.
            if (this.cachedCRBugs.ContainsKey(crBug.CRBugID) == false)
            {
                this.cachedCRBugs.Add(crBug.CRBugID, new WeakReference<ICRBug>(crBug));
            }
        }

    }
}
