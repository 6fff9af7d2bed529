/*
 * Code-behind for a Xamarin.Forms page that builds its compiled XAML layout and stops the hardware
 * back button from leaving the page.
 */
using BelroVan.Helper;
using BelroVan.Services;
using SlideOverKit;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldOperation : ContentPage
    {
		public FieldOperation()
        {
            InitializeComponent();

        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the back press as handled, so the default navigation that would
            // pop this page does not run.
            return true;
        }

    }
}
