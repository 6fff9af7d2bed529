/*
 * A Xamarin.Forms page with XAML compiled at build time, whose constructor only loads its markup
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;

namespace BelroVan.ViewModels.SoilTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilTestByNutrientViewOnly : ContentPage
    {
        public SoilTestByNutrientViewOnly()
        {
            // Builds the controls declared in the paired XAML; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
