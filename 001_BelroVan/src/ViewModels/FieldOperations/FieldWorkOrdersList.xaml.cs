/*
 * Xamarin.Forms page that, whenever it appears, asks its bound FieldWorkOrdersList_ViewModel to
 * reload its data.
 */
using BelroVan.ViewModels.FieldOperations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrdersList : ContentPage
    {
        FieldWorkOrdersList_ViewModel vm;

        public FieldWorkOrdersList()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The cast gives null when the binding context is unset or of another type, and the
            // refresh is then skipped.
            vm = BindingContext as FieldWorkOrdersList_ViewModel;
            if (vm != null)
            {
                vm.RefreshData();
            }
        }
    }
}
