/*
 * Code-behind for a XAML page that asks its BatchCropPlanting_ViewModel binding context to refresh
 * its data whenever the page appears.
 */
using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CropPlantings.BatchCropPlanting
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchCropPlanting
    {
        public BatchCropPlanting ()
        {
            InitializeComponent ();
        }
        protected override void OnAppearing()
        {
            // If the binding context is unset or another type, vm is null and the refresh is
            // skipped.
            var vm = BindingContext as BatchCropPlanting_ViewModel;
            vm?.RefreshData();
        }
    }
}
