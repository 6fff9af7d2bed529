/*
 * Xamarin.Forms page code-behind that asks its bound view model to reload data every time the page
 * appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.EquipmentMaintenance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentList : ContentPage
    {
        public EquipmentList()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The "as" cast yields null when BindingContext is unset or of another type, and then
            // no refresh happens.
            EquipmentList_ViewModel viewModel = BindingContext as EquipmentList_ViewModel;
            if (viewModel != null) viewModel.RefreshData();
        }
    }
}
