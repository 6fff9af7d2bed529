/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NutrientHistoryPage : ContentPage {
        public NutrientHistoryPage() {
            // Builds the XAML-defined controls; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
