/*
 * Code-behind for a Xamarin.Forms page whose layout is compiled from XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.SoilSurvey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilSurveyComponentLayer : ContentPage
    {
        public SoilSurveyComponentLayer()
        {
            // Builds the page's content from its XAML markup.
            InitializeComponent();
        }
    }
}
