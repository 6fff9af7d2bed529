/*
 * Code-behind for a compiled XAML page that asks its view model to reload data each time the page
 * appears.
 */
using SQLite;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CropPlantings.BatchCropPlanting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchCropPlantingSelectFields : ContentPage
    {
        public BatchCropPlantingSelectFields()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // A null or differently typed BindingContext skips the refresh without error.
            if (BindingContext is BatchCropPlantingSelectFields_ViewModel viewModel)
            {
                viewModel.RefreshData();
            }
        }
    }
}
