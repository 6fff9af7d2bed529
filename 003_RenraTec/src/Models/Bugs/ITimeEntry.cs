/*
 * Abstract time-entry model for binding. Each property is backed by a protected field, and its
 * setter raises PropertyChanged with the property's name, even when the value does not change.
 * Subclasses such as TimeEntry write the fields directly to control when notifications fire.
 */
using System;
using System.ComponentModel;

namespace RenraTec.Models.Bugs
{
    public abstract class ITimeEntry : INotifyPropertyChanged
    {
        #region INotifyPropertyChanged Members
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// An empty name, the default, signals that all properties may have changed.
        /// </summary>
        protected void RaisePropertyChanged(string propertyName = "")
        {
            // When the property value is set we will raise the event for all listeners.
            if (PropertyChanged != null) PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        #region Standard Properties
        /// <summary>
        /// Stays Guid.Empty until set; TimeEntry_Repository keys its cache on this value, so it
        /// must be filled before an entry is cached.
        /// </summary>
        protected Guid timeEntryID = Guid.Empty;
        public Guid TimeEntryID
        {
            get
            {
                return this.timeEntryID;
            }

            set
            {
                this.timeEntryID = value;
                RaisePropertyChanged("TimeEntryID");
            }
        }

        /// <summary>
        /// Has no initializer, so it starts at 0.
        /// </summary>
        protected long crBugID;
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

        protected Guid contactID = Guid.Empty;
        public Guid ContactID
        {
            get
            {
                return this.contactID;
            }

            set
            {
                this.contactID = value;
                RaisePropertyChanged("ContactID");
            }
        }

        protected string contactName = "";
        public string ContactName
        {
            get
            {
                return this.contactName;
            }

            set
            {
                this.contactName = value;
                RaisePropertyChanged("ContactName");
            }
        }

        /// <summary>
        /// A double, so fractional hours such as 1.5 are allowed; no range check is made.
        /// </summary>
        protected double hours = 0;
        public double Hours
        {
            get
            {
                return this.hours;
            }

            set
            {
                this.hours = value;
                RaisePropertyChanged("Hours");
            }
        }

        /// <summary>
        /// A plain string whose format is not checked here.
        /// </summary>
        protected string timeEntryYMD = "";
        public string TimeEntryYMD
        {
            get
            {
                return this.timeEntryYMD;
            }

            set
            {
                this.timeEntryYMD = value;
                RaisePropertyChanged("TimeEntryYMD");
            }
        }

        protected string sredCode = "";
        public string SREDCode
        {
            get
            {
                return this.sredCode;
            }

            set
            {
                this.sredCode = value;
                RaisePropertyChanged("SREDCode");
            }
        }

        protected string timeCode = "";
        public string TimeCode
        {
            get
            {
                return this.timeCode;
            }

            set
            {
                this.timeCode = value;
                RaisePropertyChanged("TimeCode");
            }
        }

        /// <summary>
        /// A flag only; nothing here removes a deleted entry.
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
#endregion
    }
}
