/*
 * Code-behind for a content page with build-time compiled XAML; its constructor only loads the
 * markup.
 */
using BelroVan.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FertilityPlanListPage : ContentPage
    {
        public FertilityPlanListPage()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
