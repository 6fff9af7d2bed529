/*
 * Xamarin.Forms page built from compiled XAML that stays open when the hardware back button is
 * pressed.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Sync
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectFarmsToSync : ContentPage
    {
        public SelectFarmsToSync()
        {
            InitializeComponent ();
        }
        
        /// <summary>
        /// Returning true marks the press as handled, so navigation does not pop this page.
        /// </summary>
        protected override bool OnBackButtonPressed()
        {
            return true; // Disable native back button
        }
    }
}
