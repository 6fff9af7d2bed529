/*
 * Keeps a local bug object in step with the server. The constructor copies one server bug record
 * into fields and registers the object in the bug repository's cache. Update compares each field
 * with a newer record, assigns only the values that changed and raises a change notification for
 * each one. Save, Delete and the child add, attach and remove calls send the user's credentials
 * and device ID. When the reply has no errors, they pass the returned bug records through Update.
 * Child bugs, comments and time entries are merged with server lists: known items are updated, new
 * ones added and absent ones removed.
 */
using RenraTec.Sync;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using TimeZoneConverter;

namespace RenraTec.Models.Bugs
{
    public class CRBug : ICRBug
    {
        /// <summary>
        /// cropRecordsServer and clientDeviceUser are passed on unchanged to every child bug,
        /// comment and time entry this object constructs, so all of them use the same server and
        /// credentials.
        /// </summary>
        private CropRecordsServer cropRecordsServer;
        private IClientDeviceUser clientDeviceUser;
        /// <summary>
        /// The data context and the three repositories are resolved once, in the constructor. Later
        /// casts to CRBug_Repository, CRBugComment_Repository and TimeEntry_Repository require
        /// those concrete types.
        /// </summary>
        private ICRDataContext dataContext;
        private ICRBugCommentRepository cRBugCommentRepository;
        private ICRBug_Repository crBugRepository;
        private ITimeEntry_Repository timeEntryRepository;

        /// <summary>
        /// Only the child and parent counts are copied from the record, not its ChildBugs list.
        /// Child objects are added later, through Update and AddOrUpdateChildBug.
        /// </summary>
        public CRBug(CropRecordsServer cropRecordsServer, IClientDeviceUser clientDeviceUser, ServerSync_GetBugsList_Bug_Result_V1 bug)
        {
            this.cropRecordsServer = cropRecordsServer;
            this.clientDeviceUser = clientDeviceUser;
            this.dataContext = clientDeviceUser.DataContext();
            this.cRBugCommentRepository = this.dataContext.GetCRBugCommentRepository();
            this.crBugRepository = this.dataContext.GetCRBugRepository();
            this.timeEntryRepository = this.dataContext.GetTimeEntry_Repository();

            this.crBugID = bug.CRBugID;
            this.createdBy = bug.CreatedBy;
            this.title = bug.Title;
            this.description = bug.Description;
            this.priority = bug.Priority;
            this.status = bug.Status;
            this.createdTimeStampTicks = bug.CreatedTicks;
            this.completedTimeStampTicks = bug.CompletedTicks;
            this.dueDateTimeStampTicks = bug.DueDateTicks;
            this.locked = bug.Locked;
            this.os = bug.OS;
            this.osVersion = bug.OSVersion;
            this.programVersion = bug.ProgramVersion;
            this.category1 = bug.Category1;
            this.category2 = bug.Category2;
            this.category3 = bug.Category3;
            this.crViewed = bug.CRViewed;
            this.childBugsCount = bug.ChildBugsCount;
            // The cache registration comes after every field copy, so the cached object is already
            // complete. AddNewChildBug relies on this to find a freshly built child by its ID.
            this.parentBugsCount = bug.ParentBugsCount;
            (this.crBugRepository as CRBug_Repository).AddToCache(this);
        }

        /// <summary>
        /// Each field is compared with the record and, if different, assigned and announced by
        /// name, so listeners hear only of real changes. For example, a record that differs only in
        /// Status raises just "Status"; an identical record raises nothing.
        /// </summary>
        public void Update(ServerSync_GetBugsList_Bug_Result_V1 bug)
        {
            // CRBugID is compared too, so applying another bug's record changes which bug this
            // object represents.
            if (this.crBugID != bug.CRBugID)
            {
                this.crBugID = bug.CRBugID;
                RaisePropertyChanged("CRBugID");
            }
            if (this.createdBy != bug.CreatedBy)
            {

                this.createdBy = bug.CreatedBy;
                RaisePropertyChanged("CreatedBy");
            }
            if (this.title != bug.Title)
            {
                this.title = bug.Title;
                RaisePropertyChanged("Title");
            }
            if (this.description != bug.Description)
            {
                this.description = bug.Description;
                RaisePropertyChanged("Description");
            }
            if (this.priority != bug.Priority)
            {
                this.priority = bug.Priority;
                RaisePropertyChanged("Priority");
            }
            if (this.status != bug.Status)
            {
                this.status = bug.Status;
                RaisePropertyChanged("Status");
            }
            // The timestamps are compared as raw tick counts; no time-zone conversion happens
            // here.
            if (this.createdTimeStampTicks != bug.CreatedTicks)
            {
                this.createdTimeStampTicks = bug.CreatedTicks;
                RaisePropertyChanged("CreatedTimeStampTicks");
            }
            if (this.completedTimeStampTicks != bug.CompletedTicks)
            {
                this.completedTimeStampTicks = bug.CompletedTicks;
                RaisePropertyChanged("CompletedTimeStampTicks");
            }
            if (this.dueDateTimeStampTicks != bug.DueDateTicks)
            {
                this.dueDateTimeStampTicks = bug.DueDateTicks;
                RaisePropertyChanged("DueDateTimeStampTicks");
            }

            if (this.locked != bug.Locked)
            {
                this.locked = bug.Locked;
                RaisePropertyChanged("Locked");
            }
            if (this.os != bug.OS)
            {
                this.os = bug.OS;
                RaisePropertyChanged("OS");
            }
            if (this.osVersion != bug.OSVersion)
            {
                this.osVersion = bug.OSVersion;
                RaisePropertyChanged("OSVersion");
            }
            if (this.programVersion != bug.ProgramVersion)
            {
                this.programVersion = bug.ProgramVersion;
                RaisePropertyChanged("ProgramVersion");
            }
            if (this.category1 != bug.Category1)
            {
                this.category1 = bug.Category1;
                RaisePropertyChanged("Category1");
            }
            if (this.category2 != bug.Category2)
            {
                this.category2 = bug.Category2;
                RaisePropertyChanged("Category2");
            }
            if (this.category3 != bug.Category3)
            {
                this.category3 = bug.Category3;
                RaisePropertyChanged("Category3");
            }
            if (this.crViewed != bug.CRViewed)
            {
                this.crViewed = bug.CRViewed;
                RaisePropertyChanged("CRViewed");
            }

            // Every child in the reply is merged before any removal, so a child present in both
            // lists is updated in place rather than replaced. AddOrUpdateChildBug has no await in
            // its body, so each call finishes before the loop moves on.
            foreach (var childBug in bug.ChildBugs)
            {
                AddOrUpdateChildBug(childBug);
            }

            // Removal runs only when the reply marks its child list as complete. Example: local
            // children 5 and 7, and a reply listing only 7 with ChildBugsIncluded true: 7 is
            // updated and 5 is removed. With the flag false, 5 would stay.
            if (bug.ChildBugsIncluded)
            {
                // remove children that are not in childBugs

                List<ICRBug> removeChildBugs = new List<ICRBug>();
                // Removals are collected first and applied in a second loop, because removing from
                // ChildBugs while enumerating it would invalidate the enumerator.
                foreach (var childBug in ChildBugs)
                {
                    if (!bug.ChildBugs.Any(t => t.CRBugID == childBug.CRBugID))
                    {
                        removeChildBugs.Add(childBug);
                    }
                }
                foreach (var removeChildBug in removeChildBugs)
                {
                    ChildBugs.Remove(removeChildBug);
                }
            }
            if (this.parentBugsCount != bug.ParentBugsCount)
            {
                this.parentBugsCount = bug.ParentBugsCount;
                RaisePropertyChanged("ParentBugsCount");
            }
        }

        /// <summary>
        /// Looks for the child by CRBugID among this bug's ChildBugs only. A match is refreshed
        /// through Update, which recurses into that child's own children. Otherwise a new CRBug is
        /// constructed, which caches itself, and is appended.
        /// </summary>
        public async Task AddOrUpdateChildBug(ServerSync_GetBugsList_Bug_Result_V1 childBug)
        {
            ICRBug crBug = ChildBugs.FirstOrDefault(t => t.CRBugID == childBug.CRBugID);
            if (crBug != null)
            {
                (crBug as CRBug).Update(childBug);
            }
            else
            {
                var newCrBug = new CRBug(cropRecordsServer, clientDeviceUser, childBug);
                ChildBugs.Add(newCrBug);
            }
        }

        /// <summary>
        /// Builds a new record from the current properties and sends it. CreatedBy, the child list
        /// and the counts are not included. On success, the server's returned bug goes through
        /// Update, so server values overwrite local ones. On an error reply, false is returned and
        /// local edits stay as they are.
        /// </summary>
        public override async Task<bool> Save()
        {
            ServerSync_GetBugsList_Bug_Result_V1 bugSave = new ServerSync_GetBugsList_Bug_Result_V1();
            bugSave.CRBugID = this.CRBugID;
            bugSave.Title = this.Title;
            bugSave.Description = this.Description;
            bugSave.Priority = this.Priority;
            bugSave.Status = this.Status;
            bugSave.CreatedTicks = this.CreatedTimeStampTicks;
            bugSave.CompletedTicks = this.CompletedTimeStampTicks;
            bugSave.DueDateTicks = this.DueDateTimeStampTicks;
            bugSave.Locked = this.Locked;
            bugSave.OS = this.OS;
            bugSave.OSVersion = this.OSVersion;
            bugSave.ProgramVersion = this.ProgramVersion;
            bugSave.Category1 = this.category1;
            bugSave.Category2 = this.category2;
            bugSave.Category3 = this.category3;
            bugSave.CRViewed = this.CRViewed;
            bugSave.Deleted = this.deleted;
            // The fourth argument is an empty string here, where the other server calls pass the
            // client device version.
            var result = cropRecordsServer.SaveBug(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), "", bugSave);
            if (!result.Errors)
            {
                Update(result.Result.Bug);
                return true;
            }
            return false;
        }

        /// <summary>
        /// The deletion reaches the server only as the Deleted flag inside Save. If Save returns
        /// false, Deleted stays true on this object.
        /// </summary>
        public override async Task<bool> Delete()
        {
            this.Deleted = true;
            return await Save();
        }

        /// <summary>
        /// The reply's AddedToBug is this parent's new record. Passing it through Update constructs
        /// the new child when that record lists it, and the constructor caches the child, so
        /// GetFromCache can then find it by the new bug's ID. The child is also added to the
        /// repository's Bugs list. Returns null when the reply is null or has errors.
        /// </summary>
        public override async Task<ICRBug> AddNewChildBug(string category1)
        {
            ICRBug childBug = null;
            var result = cropRecordsServer.AddNewBug(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), category1, "", this.crBugID);
            if (result != null && !result.Errors)
            {
                Update(result.Result.AddedToBug);
                childBug = await (crBugRepository as CRBug_Repository).GetFromCache(result.Result.Bug.CRBugID);
                crBugRepository.Bugs.Add(childBug);
            }
            return childBug;
        }

        /// <summary>
        /// Links an existing bug as a child on the server, then refreshes this bug from the reply's
        /// Bug and the child from its ChildBug. The child must be a CRBug for that cast.
        /// </summary>
        public override async Task<bool> AttachChildBug(ICRBug childBug)
        {
            bool success = false;
            var result = cropRecordsServer.AddBugChild(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), this.crBugID, childBug.CRBugID);
            if (result != null && !result.Errors)
            {
                Update(result.Result.Bug);
                (childBug as CRBug).Update(result.Result.ChildBug);
            }
            return success;
        }

        public override async Task<ICRBugComment> AddBugComment(string commentText, bool adminOnly)
        {

            ServerSync_GetBugCommentsList_Comment_Result_V1 crBugCommentV1 = new ServerSync_GetBugCommentsList_Comment_Result_V1();
            // The comment's GUID is generated on the client, and CreatedTicks is the current UTC
            // tick count.
            crBugCommentV1.CRBugCommentID = Guid.NewGuid();
            crBugCommentV1.CRBugID = this.crBugID;
            crBugCommentV1.ContactID = clientDeviceUser.IContact().ContactID;
            crBugCommentV1.CommentText = commentText;
            crBugCommentV1.CreatedTicks = DateTime.UtcNow.Ticks;
            crBugCommentV1.AdminOnly = adminOnly;
            crBugCommentV1.Deleted = false;
            var result = cropRecordsServer.SaveBugComment(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), crBugCommentV1);
            if (result != null && !result.Errors)
            {
                // The server's copy is wrapped in a CRBugComment but not added to BugComments or
                // to the comment cache. The comment enters BugComments when a later
                // RefreshBugComments returns it.
                CRBugComment comment = new CRBugComment(this.cropRecordsServer, this.clientDeviceUser, result.Result.Comment);
            }
            return null;
        }
        /// <summary>
        /// Fetches this bug's details by crBugID and merges them through Update. Returns false,
        /// with nothing changed, when the reply is null or has errors.
        /// </summary>
        public override async Task<bool> Reload()
        {
            GetBugDetails_Result result = null;
            result = cropRecordsServer.GetBugDetails(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), "", crBugID);
            if (result != null && !result.Errors)
            {
                var bugV1 = result.Result.Bug;
                Update(bugV1);
                return true;
            }
            return false;
        }

        /// <summary>
        /// For each comment in the reply, it looks first in BugComments, then in the repository's
        /// weak cache, and otherwise builds and caches a new CRBugComment. A comment that is found
        /// is refreshed with Reload. If the reply is null, has errors or has no comment list,
        /// BugComments is left untouched.
        /// </summary>
        public override async Task<bool> RefreshBugComments()
        {
            GetBugCommentsList_Result result = null;
            result = cropRecordsServer.GetBugCommentsList(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), CRBugID);
            if (result != null && !result.Errors)
            {
                List<ServerSync_GetBugCommentsList_Comment_Result_V1> resultComments = result.Result.Comments;
                if (resultComments != null)
                {
                    foreach (var commentv1 in resultComments)
                    {
                        var bugComment = BugComments.FirstOrDefault(t => t.CRBugCommentID == commentv1.CRBugCommentID);
                        // existsInList is fixed before the cache lookup, so a comment taken from
                        // the cache or newly built is still appended below.
                        bool existsInList = (bugComment != null);
                        if (bugComment == null)
                        {
                            // GetByID returns only comments still alive in the weak cache; a
                            // collected one yields null and is rebuilt from the record.
                            bugComment = await cRBugCommentRepository.GetByID(commentv1.CRBugCommentID);
                        }
                        if (bugComment != null)
                        {
                            (bugComment as CRBugComment).Reload(commentv1);
                        }
                        else
                        {
                            // Caching the new object lets later lookups of this ID return the same
                            // instance while it is alive.
                            bugComment = new CRBugComment(this.cropRecordsServer, this.clientDeviceUser, commentv1);
                            (cRBugCommentRepository as CRBugComment_Repository).AddToCache(bugComment);
                        }
                        if (!existsInList)
                        {
                            BugComments.Add(bugComment);
                        }
                    }


                    // Example: BugComments holds A and B and the reply holds B and C. B is
                    // reloaded, C is built and added, then A is removed, leaving B and C.
                    List<ICRBugComment> deleteItems = new List<ICRBugComment>();
                    foreach (var bc in BugComments)
                    {
                        if (!resultComments.Any(t => t.CRBugCommentID == bc.CRBugCommentID))
                        {
                            deleteItems.Add(bc);
                        }
                    }
                    foreach (var deleteBugComment in deleteItems)
                    {
                        BugComments.Remove(deleteBugComment);
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Makes this bug a child of otherBug by calling otherBug.AttachChildBug. Returns true
        /// whatever that call's result.
        /// </summary>
        public override async Task<bool> AddToBug(ICRBug otherBug)
        {
            await otherBug.AttachChildBug(this);

            return true;
        }

        /// <summary>
        /// Unlinks this bug from parentBug on the server. The reply's ChildBug is applied to this
        /// object and its Bug to the parent, which must be a CRBug.
        /// </summary>
        public override async Task<bool> RemoveFromBug(ICRBug parentBug)
        {
            bool success = false;
            var result = cropRecordsServer.RemoveBugChild(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), parentBug.CRBugID, crBugID);
            if (result != null && !result.Errors)
            {
                Update(result.Result.ChildBug);
                (parentBug as CRBug).Update(result.Result.Bug);
            }
            return success;
        }
        /// <summary>
        /// Uses the same merge as RefreshBugComments, on TimeEntries. The cache lookup goes through
        /// TimeEntry_Repository.GetFromCache, and this method itself does not add a newly built
        /// TimeEntry to any cache.
        /// </summary>
        public override async Task<bool> RefreshTimeEntries()
        {
            GetBugTimeEntries_Result result = null;
            result = cropRecordsServer.GetBugTimeEntries(clientDeviceUser.UserID, clientDeviceUser.PasswordSHA256, clientDeviceUser.ClientDeviceID.ToString(), dataContext.GetClientDeviceVersion(), CRBugID);
            if (result != null && !result.Errors)
            {
                List<ServerSync_TimeEntry_Result_V1> resultTimeEntries = result.Result.TimeEntries;
                if (resultTimeEntries != null)
                {
                    foreach (var timeEntryV1 in resultTimeEntries)
                    {
                        var timeEntry = TimeEntries.FirstOrDefault(t => t.TimeEntryID == timeEntryV1.TimeEntryID);
                        bool existsInList = (timeEntry != null);
                        if (timeEntry == null)
                        {
                            timeEntry = await (timeEntryRepository as TimeEntry_Repository).GetFromCache(timeEntryV1.TimeEntryID);
                        }
                        if (timeEntry != null)
                        {
                            (timeEntry as TimeEntry).Reload(timeEntryV1);
                        }
                        else
                        {
                            timeEntry = new TimeEntry(this.cropRecordsServer, this.clientDeviceUser, timeEntryV1);
                        }
                        if (!existsInList)
                        {
                            TimeEntries.Add(timeEntry);
                        }
                    }


                    // Entries whose IDs are absent from the reply are collected, then removed in a
                    // separate loop, because removing during enumeration would break it.
                    List<ITimeEntry> deleteItems = new List<ITimeEntry>();
                    foreach (var timeEntry in TimeEntries)
                    {
                        if (!resultTimeEntries.Any(t => t.TimeEntryID == timeEntry.TimeEntryID))
                        {
                            deleteItems.Add(timeEntry);
                        }
                    }
                    foreach (var deleteTimeEntry in deleteItems)
                    {
                        TimeEntries.Remove(deleteTimeEntry);
                    }
                }
            }
            return false;
        }
    }
}
