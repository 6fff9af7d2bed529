/*
 * Picks the Incoming or the Outgoing template for each chat message from
 * ChatPagePostViewModel.IsIncoming; for any item that is not such a view model it returns null, so
 * no template is chosen.
 */
using Xamarin.Forms;

namespace BelroVan.Views.Messaging
{
    class ChannelMessageTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Incoming { get; set; }
        public DataTemplate Outgoing { get; set; }

        protected override DataTemplate OnSelectTemplate(object item, BindableObject container)
        {
            var channelMessage = item as ChatPagePostViewModel;
            if (channelMessage == null)
            {
                return null;
            }

            if (channelMessage.IsIncoming)
            {
                return Incoming;
            }
            else
            {
                return Outgoing;
            }
        }
    }
}
