/*
 * Groups conversation entry view models under a name and an IsChannel string, so a grouped list
 * can show each group's entries beneath one header.
 */
using System.Collections.ObjectModel;
using Xamarin.Forms;



namespace BelroVan
{
    public class ConversationGroup : ObservableCollection<ConversationEntryViewModel>
    {
        public string GroupName { get; private set; }
        public string IsChannel { get; private set; }

        public ConversationGroup(string name, string isChannel, ObservableCollection<ConversationEntryViewModel> conversations) : base(conversations)
        {
            this.GroupName = name;
            this.IsChannel = isChannel;
        }

    }

}
