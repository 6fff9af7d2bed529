/*
 * A Xamarin.Forms page that builds its XAML-defined layout, then asks its bound view model to
 * reload data each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CropPlantings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditCropVariety : ContentPage
    {
        public AddEditCropVariety()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The cast gives null when the page has no binding context or one of another type, and
            // then no refresh happens.
            AddEditCropVariety_ViewModel _vm = this.BindingContext as AddEditCropVariety_ViewModel;
            if (_vm != null)
            {
                _vm.RefreshData();
            }
        }
    }
}
