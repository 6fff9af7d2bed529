/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FertilityPlanPage : ContentPage
    {
        public FertilityPlanPage()
        {
            // Builds the page's controls from its XAML markup.
            InitializeComponent();
        }
    }
}
