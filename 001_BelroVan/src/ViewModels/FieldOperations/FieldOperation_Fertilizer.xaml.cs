using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldOperation_Fertilizer : ContentPage
    {
        public FieldOperation_Fertilizer()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returning true marks the press as handled, so the page is not popped; with the toolbar
        /// back button hidden, Cancel and Accept are the only exits.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            // Blocks the device back button on this screen.
            // ***********************************
            // DO NOT REMOVE THIS OVERRIDE !!!!!!!
            // ***********************************
            return true;
        }
    }
}
