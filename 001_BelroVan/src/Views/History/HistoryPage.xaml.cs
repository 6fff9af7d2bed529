/*
 * Code-behind for a XAML-compiled page whose constructor only loads the page's markup.
 */
using BelroVan.Models;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.History
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HistoryPage : ContentPage
    { 
        public HistoryPage()
        {
            // Builds the controls declared in the page's XAML, so named elements exist only after
            // this call.
            InitializeComponent();
        }
    }
}
