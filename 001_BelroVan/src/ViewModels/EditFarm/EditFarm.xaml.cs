/*
 * Xamarin.Forms page that hands the hardware back button to its EditFarm_ViewModel binding
 * context, when one is set.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.EditFarm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EditFarm : ContentPage
    {
        public EditFarm()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            var vm = BindingContext as EditFarm_ViewModel;

            if (vm != null)
            {
                vm.BackButtonPressed();
                return true;
            }

            // Returning true in both branches consumes the back press, so default navigation never
            // pops this page itself.
            return true;
        }
    }
}
