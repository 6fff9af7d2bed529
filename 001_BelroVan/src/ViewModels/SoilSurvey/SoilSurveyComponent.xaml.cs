/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.SoilSurvey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilSurveyComponent : ContentPage
    {
        public SoilSurveyComponent()
        {
            // Loads the controls declared in the paired XAML; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
