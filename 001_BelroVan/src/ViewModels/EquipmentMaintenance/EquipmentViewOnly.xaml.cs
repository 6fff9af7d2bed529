/*
 * Code-behind for a read-only equipment page that loads its compiled XAML and has its bound view
 * model reload data whenever the page is shown.
 */
using MiveNex;
using System.ComponentModel.Design;
using BelroVan.ViewModels;
using BelroVan.ViewModels.EquipmentMaintenance;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.EquipmentMaintenance
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EquipmentViewOnly : ContentPage
    {
        public EquipmentViewOnly()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // This method is called when the page appears
            var viewModel = BindingContext as EquipmentViewOnly_ViewModel;
            // If the BindingContext is unset or of another type, the cast gives null and no
            // refresh happens.
            if (viewModel != null)
            {
                viewModel.RefreshData();
            }

        }
    }
}
