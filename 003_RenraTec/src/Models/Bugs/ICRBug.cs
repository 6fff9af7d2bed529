/*
 * Defines the abstract bug model that views bind to. Every property is backed by a protected
 * field, and its setter raises PropertyChanged with the property's name. Subclasses can write the
 * fields directly to change state without raising events, or go through the properties to notify
 * listeners. Related items (child and parent bugs, comments, contacts, time entries) are held in
 * collections, most with a separate Loaded flag and some with a count field, so a view can tell
 * unloaded data from empty data. The abstract methods define the async operations a concrete bug
 * implements.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBug : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        /// <summary>
        /// Raised by every property setter below, including when the new value equals the old one.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// An empty name, the default, tells bound listeners that all properties may have changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName = "") 
        {
            // When the property value is set we will raise the event for all listeners.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Standard Properties
        /// <summary>
        /// 0 is the ID of a bug not yet saved; the repository sends 0 when it creates one.
        /// </summary>
        protected long crBugID = 0;
        public long CRBugID
        {
            get
            {
                return this.crBugID;
            }

            set
            {
                this.crBugID = value;
                RaisePropertyChanged("CRBugID");
            }
        }

        protected string createdBy = "";
        public string CreatedBy
        {
            get
            {
                return this.createdBy;
            }

            set
            {
                this.createdBy = value;
                RaisePropertyChanged("CreatedBy");
            }
        }

        protected string title = "";
        public string Title
        {
            get
            {
                return this.title;
            }

            set
            {
                this.title = value;
                RaisePropertyChanged("Title");
            }
        }

        protected string description = "";
        public string Description
        {
            get
            {
                return this.description;
            }

            set
            {
                this.description = value;
                RaisePropertyChanged("Description");
            }
        }

        /// <summary>
        /// Like the other tick fields, this starts at the construction time in UTC ticks
        /// (100-nanosecond units), so two objects built one second apart differ by 10,000,000.
        /// </summary>
        protected long priority = DateTime.UtcNow.Ticks;
        public long Priority
        {
            get
            {
                return this.priority;
            }

            set
            {
                this.priority = value;
                RaisePropertyChanged("Priority");
            }
        }

        protected string status = "";
        public string Status
        {
            get
            {
                return this.status;
            }

            set
            {
                this.status = value;
                RaisePropertyChanged("Status");
            }
        }

        /// <summary>
        /// Holds the moment the object was built until a subclass or caller assigns another value.
        /// </summary>
        protected long createdTimeStampTicks = DateTime.UtcNow.Ticks;
        public long CreatedTimeStampTicks
        {
            get
            {
                return this.createdTimeStampTicks;
            }

            set
            {
                this.createdTimeStampTicks = value;
                RaisePropertyChanged("CreatedTimeStampTicks");
            }
        }

        /// <summary>
        /// Defaults to the same construction time as the created stamp, so its value alone does not
        /// show whether the bug is finished.
        /// </summary>
        protected long completedTimeStampTicks = DateTime.UtcNow.Ticks;
        public long CompletedTimeStampTicks
        {
            get
            {
                return this.completedTimeStampTicks;
            }

            set
            {
                this.completedTimeStampTicks = value;
                RaisePropertyChanged("CompletedTimeStampTicks");
            }
        }

        /// <summary>
        /// Also defaults to the construction time, not to an empty or far-off value.
        /// </summary>
        protected long dueDateTimeStampTicks = DateTime.UtcNow.Ticks;
        public long DueDateTimeStampTicks
        {
            get
            {
                return this.dueDateTimeStampTicks;
            }

            set
            {
                this.dueDateTimeStampTicks = value;
                RaisePropertyChanged("DueDateTimeStampTicks");
            }
        }

        /// <summary>
        /// A flag only; the setter does not block changes to other properties.
        /// </summary>
        protected bool locked = false;
        public bool Locked
        {
            get
            {
                return this.locked;
            }

            set
            {
                this.locked = value;
                RaisePropertyChanged("Locked");
            }
        }

        /// <summary>
        /// OS, OSVersion and ProgramVersion start empty and hold whatever a subclass or caller
        /// assigns.
        /// </summary>
        protected string os = "";
        public string OS
        {
            get
            {
                return this.os;
            }

            set
            {
                this.os = value;
                RaisePropertyChanged("OS");
            }
        }

        protected string osVersion = "";
        public string OSVersion
        {
            get
            {
                return this.osVersion;
            }

            set
            {
                this.osVersion = value;
                RaisePropertyChanged("OSVersion");
            }
        }

        protected string programVersion = "";
        public string ProgramVersion
        {
            get
            {
                return this.programVersion;
            }

            set
            {
                this.programVersion = value;
                RaisePropertyChanged("ProgramVersion");
            }
        }

        /// <summary>
        /// Separate from Priority; when left unset, both default to construction ticks, so objects
        /// created later hold larger values.
        /// </summary>
        protected long welteToPriority = DateTime.UtcNow.Ticks;
        public long WelteToPriority
        {
            get
            {
                return this.welteToPriority;
            }

            set
            {
                this.welteToPriority = value;
                RaisePropertyChanged("WelteToPriority");
            }
        }

        protected long welteToSortOrder = DateTime.UtcNow.Ticks;
        public long WelteToSortOrder
        {
            get
            {
                return this.welteToSortOrder;
            }

            set
            {
                this.welteToSortOrder = value;
                RaisePropertyChanged("WelteToSortOrder");
            }
        }

        /// <summary>
        /// The only category the repository sets when it creates a bug.
        /// </summary>
        protected string category1 = "";
        public string Category1
        {
            get
            {
                return this.category1;
            }

            set
            {
                this.category1 = value;
                RaisePropertyChanged("Category1");
            }
        }

        protected string category2 = "";
        public string Category2
        {
            get
            {
                return this.category2;
            }

            set
            {
                this.category2 = value;
                RaisePropertyChanged("Category2");
            }
        }

        protected string category3 = "";
        public string Category3
        {
            get
            {
                return this.category3;
            }

            set
            {
                this.category3 = value;
                RaisePropertyChanged("Category3");
            }
        }
        #endregion
        #region Events and Actions
        /// <summary>
        /// A flag only; setting it removes nothing from any list.
        /// </summary>
        protected bool deleted = false;
        public bool Deleted
        {
            get
            {
                return this.deleted;
            }

            set
            {
                this.deleted = value;
                RaisePropertyChanged("Deleted");
            }
        }

        protected bool crViewed = false;
        public bool CRViewed
        {
            get
            {
                return this.crViewed;
            }

            set
            {
                this.crViewed = value;
                RaisePropertyChanged("CRViewed");
            }
        }
        #endregion

        #region Secondary Related files that are not always brought in
        /// <summary>
        /// BindingList raises list-change events on add and remove, unlike the plain List
        /// collections below; replacing the whole list through the setter raises no event.
        /// </summary>
        public BindingList<ICRBug> ChildBugs { get; set; } = new BindingList<ICRBug>();

        /// <summary>
        /// Distinguishes children not yet fetched from an empty ChildBugs list.
        /// </summary>
        protected bool childBugsLoaded = false;
        public bool ChildBugsLoaded
        {
            get
            {
                return this.childBugsLoaded;
            }

            set
            {
                this.childBugsLoaded = value;
                RaisePropertyChanged("ChildBugsLoaded");
            }
        }

        /// <summary>
        /// Kept apart from ChildBugs.Count so that a count can be shown before the children are
        /// loaded; nothing here keeps the two in step.
        /// </summary>
        protected long childBugsCount = 0;
        public long ChildBugsCount
        {
            get
            {
                return this.childBugsCount;
            }

            set
            {
                this.childBugsCount = value;
                RaisePropertyChanged("ChildBugsCount");
            }
        }

        /// <summary>
        /// A plain List, so adding or removing parents notifies no one.
        /// </summary>
        public List<ICRBug> ParentBugs { get; set; } = new List<ICRBug>();

        protected bool parentBugsLoaded = false;
        public bool ParentBugsLoaded
        {
            get
            {
                return this.parentBugsLoaded;
            }

            set
            {
                this.parentBugsLoaded = value;
                RaisePropertyChanged("ParentBugsLoaded");
            }
        }

        protected long parentBugsCount = 0;
        public long ParentBugsCount
        {
            get
            {
                return this.parentBugsCount;
            }

            set
            {
                this.parentBugsCount = value;
                RaisePropertyChanged("ParentBugsCount");
            }
        }


        /// <summary>
        /// Also a plain List; BugCommentsLoaded tells whether it has been filled.
        /// </summary>
        public List<ICRBugComment> BugComments { get; set; } = new List<ICRBugComment>();

        protected bool bugCommentsLoaded = false;
        public bool BugCommentsLoaded
        {
            get
            {
                return this.bugCommentsLoaded;
            }

            set
            {
                this.bugCommentsLoaded = value;
                RaisePropertyChanged("BugCommentsLoaded");
            }
        }


        public List<ICRBugContact> BugContacts { get; set; } = new List<ICRBugContact>();

        protected bool bugContactsLoaded = false;
        public bool BugContactsLoaded
        {
            get
            {
                return this.bugContactsLoaded;
            }

            set
            {
                this.bugContactsLoaded = value;
                RaisePropertyChanged("BugContactsLoaded");
            }
        }

        /// <summary>
        /// A BindingList with no Loaded flag or count, unlike the other related collections.
        /// </summary>
        public BindingList<ITimeEntry> TimeEntries { get; set; } = new BindingList<ITimeEntry>();

        #endregion
        #region Methods and Procedures
        /// <summary>
        /// Each Task&lt;bool&gt; method reports success through its result.
        /// </summary>
        public abstract Task<bool> RefreshBugComments();

        public abstract Task<bool> RefreshTimeEntries();

        public abstract Task<bool> Reload();

        public abstract Task<bool> Save();

        public abstract Task<bool> Delete();


        /// <summary>
        /// Creation returns the new object itself, while attaching an existing bug reports only
        /// success or failure.
        /// </summary>
        public abstract Task<ICRBug> AddNewChildBug(string category1);

        public abstract Task<bool> AttachChildBug(ICRBug childBug);


        public abstract Task<ICRBugComment> AddBugComment(string commentText, bool AdminOnly);

        public abstract Task<bool> AddToBug(ICRBug otherBug);

        public abstract Task<bool> RemoveFromBug(ICRBug otherBug);
        #endregion
    }
}
