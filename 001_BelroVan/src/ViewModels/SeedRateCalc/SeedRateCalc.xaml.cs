/*
 * Backs a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.SeedRateCalc
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SeedRateCalc : ContentPage
    {
        public SeedRateCalc()
        {
            // Builds the page's XAML-declared content.
            InitializeComponent();
        }
    }
}
