/*
 * Xamarin.Forms page code-behind that asks its view model to reload data every time the page
 * appears on screen.
 */
using BelroVan.ViewModels.PlantStandObservations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantStandObservationList : ContentPage
    {
        public PlantStandObservationList()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The "as" cast yields null when no binding context is set or it is another type, so
            // the refresh is skipped instead of throwing.
            var vm = (BindingContext as PlantStandObservationList_ViewModel);
            if (vm != null)
            {
                vm.RefreshData();
            }
        }
    }
}
