/*
 * Page whose code-behind loads its XAML layout and, each time the page appears, asks a bound view
 * model of the expected type to refresh its data.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.VRZoneObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VRZoneObservationViewOnly : ContentPage
    {
        public VRZoneObservationViewOnly()
        {
            InitializeComponent();
            
        }

        protected override void OnAppearing()
        {
            // The as-cast yields null when no binding context is set or it is another type, and
            // refreshing is then skipped.
            VRZoneObservationViewOnly_ViewModel viewModel = this.BindingContext as VRZoneObservationViewOnly_ViewModel;
            if (viewModel != null)
            {
                viewModel.RefreshData();
            }
        }
    }
}
