/*
 * Shows one single-label button cell per contact, labelled with its company name, and hands the
 * chosen contact back through the awaitable CompletionResult. The constructor copies the given
 * list and builds the cells at once. Each cell carries its contact as its Tag, which the
 * SelectCompany command receives and uses to complete the task.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using RenraTec;
using System.Windows.Input;
using Xamarin.Forms;
using RenraTec.Models;
using RenraTec.Sync;

namespace BelroVan.ViewModels
{
    public class SelectCompanyPage_ViewModel : ViewModel_Base
    {
        List<ServerSync_GetUserContacts_Contact_V1> _contactList = new List<ServerSync_GetUserContacts_Contact_V1>();
        public Task<ServerSync_GetUserContacts_Contact_V1> CompletionResult { get { return _CompletionSource.Task; } }
        System.Threading.Tasks.TaskCompletionSource<ServerSync_GetUserContacts_Contact_V1> _CompletionSource = new TaskCompletionSource<ServerSync_GetUserContacts_Contact_V1>();

        public SelectCompanyPage_ViewModel(NavigationState navigationState, List<ServerSync_GetUserContacts_Contact_V1> contactList) : base(navigationState)
        {
            _contactList.AddRange(contactList);
            LoadData();
        }

        private void LoadData()
        {
            foreach (ServerSync_GetUserContacts_Contact_V1 _contact in _contactList)
            {
                CRCell_SingleLabelButton _cell = new CRCell_SingleLabelButton();
                _cell.label = _contact.CompanyName;
                _cell.Tag = _contact;
                _cells.Add(_cell);
            }
        }

        public ICommand SelectCompany { get { return new Command<object>((tag) =>
        {
            ServerSync_GetUserContacts_Contact_V1 clickedTag = tag as ServerSync_GetUserContacts_Contact_V1;
            // TrySetResult lets only the first valid selection complete the task, and later taps
            // are ignored without throwing. A tag that is not a contact, including null, leaves
            // the task pending.
            if (clickedTag != null)
                _CompletionSource.TrySetResult(clickedTag);
        }
        ); } }
    }
}
