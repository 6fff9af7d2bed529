/*
 * Code-behind for a compiled-XAML page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.SoilTests {
    
    
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilTestsList : ContentPage
    {
        public SoilTestsList()
        {
            // Skipping this leaves the page empty.
            this.InitializeComponent();
        }
    }
}
