/*
 * Defines a XAML-compiled content page that ignores the back button, keeping users on it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldOperation_Product : ContentPage
    {
        public FieldOperation_Product()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so navigation never pops this page.
            return true;
        }
    }
}
