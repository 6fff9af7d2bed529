/*
 * Abstract base that holds a contact's time entries and bug-contact links as BindingLists, which
 * raise list-change events on add and remove, and declares the refresh methods that fill them.
 */
using System.ComponentModel;
using System.Threading.Tasks;

namespace RenraTec.Models.Bugs
{
    public abstract class IContact2 : INotifyPropertyChanged
    {
        public abstract Task<bool> RefreshTimeEntries();
        public abstract Task<bool> RefreshCRBugContacts();
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// When propertyName is omitted, the calling member's name is supplied. The event is copied
        /// to a local first so that it cannot become null between the check and the call.
        /// </summary>
        protected void RaisePropertyChanged([System.Runtime.CompilerServices.CallerMemberName]string propertyName = "")
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        
        public BindingList<ITimeEntry> TimeEntries
        {
            get;
            set;
        } = new BindingList<ITimeEntry>();

        public BindingList<ICRBugContact> CRBugContacts
        {
            get;
            set;
        } = new BindingList<ICRBugContact>();
    
    
    }
}
