/*
 * Compiled XAML page that the user cannot leave with the device back button.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Farm
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectFarm : ContentPage
    {
        public SelectFarm()
        {
            InitializeComponent();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so the page is not popped.
            return true;
        }
    }
}
