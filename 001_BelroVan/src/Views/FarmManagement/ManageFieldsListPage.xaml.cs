/*
 * Page code-behind that reloads its view model's data every time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.FarmManagement
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManageFieldsListPage : ContentPage
    {
        public ManageFieldsListPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            ManageFieldsList_ViewModel viewModel = BindingContext as ManageFieldsList_ViewModel;

            // If BindingContext is unset or not a ManageFieldsList_ViewModel, the as-cast gives
            // null and no refresh happens.
            if(viewModel != null)
            {
                viewModel.RefreshData();
            }
        }
    }
}
