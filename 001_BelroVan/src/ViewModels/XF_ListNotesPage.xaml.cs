/*
 * Compiled XAML page that refreshes its bound view model each time it appears and blocks the
 * hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XF_ListNotesPage : ContentPage
    {
        public XF_ListNotesPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Refresh is skipped when the binding context is null or another type.
            if (this.BindingContext is XF_ListNotesPage_ViewModel viewModel)
            {
                viewModel.RefreshData();
            }
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page stays open.
            return true;
        }
    }
}
