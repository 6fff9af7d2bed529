/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantStandObservation_CountOptions : ContentPage
    {
        public PlantStandObservation_CountOptions()
        {
            // Builds the XAML-defined content; named elements are unusable before this runs.
            InitializeComponent();
        }
    }
}
