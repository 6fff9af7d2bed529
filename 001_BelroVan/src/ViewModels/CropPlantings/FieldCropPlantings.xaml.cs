/*
 * A Xamarin.Forms page whose view model, when it is the binding context, reloads its data each
 * time the page appears.
 */
using BelroVan.ResX;
using BelroVan.ViewModels.CropPlantings;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CropPlantings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldCropPlantings : ContentPage
    {
        public FieldCropPlantings()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // When no binding context is set, or it holds another type, the cast yields null and
            // no refresh happens.
            var vm = BindingContext as FieldCropPlantings_ViewModel;
            if (vm != null)
            {
                vm.RefreshData();
            }
        }
    }
}
