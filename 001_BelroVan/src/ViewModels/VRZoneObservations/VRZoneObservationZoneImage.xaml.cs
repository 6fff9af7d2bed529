/*
 * Xamarin.Forms page code-behind with no logic; the constructor only builds the layout compiled
 * from its XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelroVan.ViewModels.VRZoneObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VRZoneObservationZoneImage : ContentPage
    {
        public VRZoneObservationZoneImage()
        {
            InitializeComponent();
        }
    }
}
