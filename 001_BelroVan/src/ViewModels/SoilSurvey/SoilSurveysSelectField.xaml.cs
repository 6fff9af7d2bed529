/*
 * Code-behind for a XAML page whose constructor only loads the UI defined in its markup.
 */
using BelroVan.Models;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.SoilSurvey
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilSurveysSelectField : ContentPage
    {
        public SoilSurveysSelectField()
        {
            // Builds the controls declared in XAML, so named elements stay null until this call
            // runs.
            InitializeComponent();
        }
    }
}
