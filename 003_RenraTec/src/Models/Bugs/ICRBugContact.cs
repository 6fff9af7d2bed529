/*
 * Base class for a bug-contact link with change notification. Each setter stores its value and
 * raises PropertyChanged under the property's name, whether or not the value changed. The
 * protected fields let subclasses assign without notifying.
 */
using RenraTec.Sync;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBugContact : INotifyPropertyChanged
    {
        protected long crBugID;
        protected Guid contactID = Guid.Empty;
        protected string role = "";
        protected bool notify;
        protected bool deleted;

        public long CRBugID { get { return crBugID; } set { crBugID = value; RaisePropertyChanged("CRBugID"); } }
        public Guid ContactID { get { return contactID; } set { contactID = value; RaisePropertyChanged("ContactID"); } }
        public string Role { get { return role; } set { role = value; RaisePropertyChanged("Role"); } }
        public bool Notify { get { return notify; } set { notify = value; RaisePropertyChanged("Notify"); } }
        public bool Deleted { get { return deleted; } set { deleted = value; RaisePropertyChanged("Deleted"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called without an argument, CallerMemberName supplies the calling member's name.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
