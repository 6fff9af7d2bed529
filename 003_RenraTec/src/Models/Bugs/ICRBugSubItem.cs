/*
 * Base class for one sub-item of a bug. CRBugID, ChildCRBugID and SortOrder have private setters,
 * so only this class can set them. The type, the section and the Delete flag are public, and no
 * property raises PropertyChanged.
 */
using RenraTec.Sync;
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace RenraTec.Models.Bugs
{
    public abstract class ICRBugSubItem : INotifyPropertyChanged
    {
        public long CRBugID { get; private set; }
        public long ChildCRBugID { get; private set; }
        public long SortOrder { get; private set; }
        public string SubItemType { get; set; }
        public Guid CRBugSection { get; set; }

        public bool Delete { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void RaisePropertyChanged([CallerMemberName] string propertyName = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }


    }
}
