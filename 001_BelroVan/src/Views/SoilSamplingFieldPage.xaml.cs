/*
 * Code-behind for a XAML page that refreshes its bound view model's data whenever the page
 * appears.
 */
using BelroVan.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilSamplingFieldPage : ContentPage
    {
        public SoilSamplingFieldPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // A missing or differently typed binding context yields null, so no refresh happens.
            var viewModel = this.BindingContext as SoilSamplingFieldPage_ViewModel;
            viewModel?.RefreshData();
        }
    }
}
