/*
 * Base class for bug comments with change notification. Every public setter stores its value and
 * raises PropertyChanged with the property's name, even when the value is unchanged. Subclasses
 * assign the protected fields directly to skip that, then notify through RaisePropertyChanged.
 */
using RenraTec.Sync;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBugComment : INotifyPropertyChanged
    {
        /// <summary>
        /// IDs start as Guid.Empty and the text fields as empty strings, so a new object exposes no
        /// null text.
        /// </summary>
        protected Guid crBugCommentID = Guid.Empty;
        protected long crBugID;
        protected Guid contactID = Guid.Empty;
        protected string createdBy = "";
        protected string commentText = "";
        protected long createdTimeStamp;
        protected bool adminOnly;
        protected bool deleted;

        public Guid CRBugCommentID { get { return crBugCommentID; } set { crBugCommentID = value; RaisePropertyChanged("CRBugCommentID"); } }
        public long CRBugID { get { return crBugID; } set { crBugID = value; RaisePropertyChanged("CRBugID"); } }
        public Guid ContactID { get { return contactID; } set { contactID = value; RaisePropertyChanged("ContactID"); } }
        public string CreatedBy { get { return createdBy; } set { createdBy = value; RaisePropertyChanged("CreatedBy"); } }
        public string CommentText { get { return commentText; } set { commentText = value; RaisePropertyChanged("CommentText"); } }
        public long CreatedTimeStamp { get { return createdTimeStamp; } set { createdTimeStamp = value; RaisePropertyChanged("CreatedTimeStamp"); } }
        public bool AdminOnly { get { return adminOnly; } set { adminOnly = value; RaisePropertyChanged("AdminOnly"); } }
        public bool Deleted { get { return deleted; } set { deleted = value; RaisePropertyChanged("Deleted"); } }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// When called without an argument, CallerMemberName supplies the calling member's name.
        /// The ?. skips the invocation when no handler is attached.
        /// </summary>
        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
