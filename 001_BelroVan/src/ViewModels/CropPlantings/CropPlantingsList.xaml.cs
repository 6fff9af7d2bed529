/*
 * Xamarin.Forms page built from compiled XAML that has its bound list view model reload data each
 * time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CropPlantings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CropPlantingsList : ContentPage
    {
        public CropPlantingsList()
        {
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            // Skips the refresh when the binding context is null or another type.
            if (BindingContext is CropPlantingsList_ViewModel viewModel)
            {
                viewModel.RefreshData();
            }
        }
    }
}
