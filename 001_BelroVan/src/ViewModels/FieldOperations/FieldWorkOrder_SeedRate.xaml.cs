/*
 * A Xamarin.Forms page that asks its bound view model to reload data every time the page appears,
 * so returning to it shows current values.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.ResX;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder_SeedRate : ContentPage
    {
        public FieldWorkOrder_SeedRate()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The as cast gives null when BindingContext is unset or of another type, so the
            // refresh is skipped instead of throwing.
            FieldWorkOrder_SeedRate_ViewModel viewmodel = BindingContext as FieldWorkOrder_SeedRate_ViewModel;
            if (viewmodel != null)
            {
                viewmodel.RefreshData();
            }
        }
    }
}
