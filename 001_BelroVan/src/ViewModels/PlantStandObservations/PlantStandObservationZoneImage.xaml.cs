/*
 * Code-behind for a Xamarin.Forms page whose content comes entirely from its compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class PlantStandObservationZoneImage : ContentPage
    {
        public PlantStandObservationZoneImage()
        {
            // Builds the XAML-declared controls, so it must run before any of them are used.
            InitializeComponent();
        }
    }
}
