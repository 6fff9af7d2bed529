/*
 * Page code-behind that hands lifecycle events to its bound VRZoneObservation_ViewModel, which
 * refreshes on appearing and handles the back button.
 */
using BelroVan.ViewModels.VRZoneObservations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.VRZoneObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VRZoneObservation : ContentPage
    {
        public VRZoneObservation()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // A missing or other-typed BindingContext yields null, so no refresh happens.
            var viewmodel = this.BindingContext as VRZoneObservation_ViewModel;

            if (viewmodel != null)
            {
                viewmodel.RefreshData();
            }

        }

        protected override bool OnBackButtonPressed()
        {
            var v = this.BindingContext as VRZoneObservation_ViewModel;
            if (v != null)
            {
                v.BackButtonPressed();
                // Returning true stops the platform's own back navigation; the view model decides
                // what happens.
                return true;
            }
            else
            {
                // True here as well, so back is suppressed even without a view model.
                return true;
            }



        }
    }
}
