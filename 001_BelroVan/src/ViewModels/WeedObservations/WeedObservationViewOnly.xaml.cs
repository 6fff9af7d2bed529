/*
 * Shows a compiled XAML page whose code reloads its bound view model's data each time the page
 * appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BelroVan.ViewModels.WeedObservations
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeedObservationViewOnly : ContentPage
    {
		public WeedObservationViewOnly()
		{
			InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The "as" cast gives null when no binding context is set or it is another type, so
            // the refresh is skipped.
            WeedObservationViewOnly_ViewModel VM = this.BindingContext as WeedObservationViewOnly_ViewModel;
            if (VM != null)
            {
                VM.RefreshData();
            }
        }
	}
}
