/*
 * A Xamarin.Forms page, built from compiled XAML, that asks its bound view model to reload data
 * whenever the page comes into view.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantStandObservationViewOnly : ContentPage {
        public PlantStandObservationViewOnly() {
            this.InitializeComponent ();
        }

        protected override void OnAppearing() {
            // probably want to make sure we have the latest data
            PlantStandObservationViewOnly_ViewModel observationViewOnlyPlantStandVM = this.BindingContext as PlantStandObservationViewOnly_ViewModel;
            // The cast yields null when no binding context is set or it is another type, so the
            // refresh is skipped.
            if (observationViewOnlyPlantStandVM != null) {
                observationViewOnlyPlantStandVM.RefreshData ();
            }
        }

    }
}
