/*
 * Compiled XAML page that reloads its bound view model's data each time it appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Blends {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlendViewOnly : ContentPage {
        public BlendViewOnly() {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // A null or differently typed BindingContext skips the refresh.
            if (BindingContext is BlendViewOnly_ViewModel viewModel) viewModel.RefreshData();
        }
    }
}
