/*
 * Code-behind for a Xamarin.Forms page that reloads its list view model's data each time the page
 * appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.SeedRateCalc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeedRateCalcList : ContentPage
    {
        public SeedRateCalcList()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // A binding context that is unset or of another type gives null here, so no refresh
            // happens.
            var vm = BindingContext as SeedRateCalcList_ViewModel;

            if (vm != null)
            {
                vm.RefreshData();
            }
        }
    }
}
