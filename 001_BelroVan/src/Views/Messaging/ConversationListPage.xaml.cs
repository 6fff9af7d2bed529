
/*
 * Conversation list page that asks its view model to reload data every time the page is shown.
 */
using Xamarin.Forms;

namespace BelroVan.Views.Messaging
{
    public partial class ConversationListPage : ContentPage
    {
        public ConversationListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Null or other binding contexts skip the refresh.
            if (this.BindingContext is ConversationListPage_ViewModel viewModel)
            {
                viewModel.RefreshData();
            }
        }
    }
}
