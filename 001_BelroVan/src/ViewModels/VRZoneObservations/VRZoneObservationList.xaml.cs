/*
 * Code-behind for a XAML page that asks its bound view model to reload whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.VRZoneObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VRZoneObservationList : ContentPage
    {
        public VRZoneObservationList()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The as-cast yields null if the binding context is unset or of another type, so no
            // refresh happens.
            var viewModel = BindingContext as VRZoneObservationList_ViewModel;
            if (viewModel != null)
            {
                viewModel.RefreshData();
            }
        }
    }
}
