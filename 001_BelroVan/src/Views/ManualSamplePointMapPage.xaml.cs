/*
 * A Xamarin.Forms page that asks its bound view model to load the field map whenever it appears,
 * and to save and exit on the hardware back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ManualSamplePointMapPage : ContentPage
    {
        public ManualSamplePointMapPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // Each appearance reloads the map, but only when the binding context is that view
            // model type.
            var vm = BindingContext as global::JalmeDor.ViewModels.ManualSamplePointMapPage_ViewModel;
            if (vm != null)
                vm.LoadFieldMap();
        }

        protected override bool OnBackButtonPressed()
        {
            var vm = BindingContext as global::JalmeDor.ViewModels.ManualSamplePointMapPage_ViewModel;
            if (vm != null)
                vm.SaveAndExit(true);
            // Returning true marks the back press as handled, so Xamarin.Forms does not pop the
            // page itself.
            return true; // don’t close automatically
        }
    }
}
