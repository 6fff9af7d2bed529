
/*
 * Xamarin.Forms page code-behind that hands lifecycle events to its
 * PlantStandObservation_ViewModel: each appearance refreshes the view model's data, and the back
 * button calls the view model's handler.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantStandObservation : ContentPage
    {
        public PlantStandObservation()
        {
          InitializeComponent();
        }

       

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // The "as" cast yields null when BindingContext is unset or another type, so the
            // refresh is skipped.
            PlantStandObservation_ViewModel bindingContext = BindingContext as PlantStandObservation_ViewModel;
            if(bindingContext != null)
            {
               bindingContext.RefreshData();
            }
        } 

        protected override bool OnBackButtonPressed()
        {
            PlantStandObservation_ViewModel vm = BindingContext as PlantStandObservation_ViewModel;
            if (vm != null)
            {
                vm.BackButtonPressed();
                // Returning true consumes the press, so the page's default back navigation does
                // not run.
                return true;
            }
            // Also true without a view model, so the back button never triggers default
            // navigation.
            return true;
        }
    }
}
