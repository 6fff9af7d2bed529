using Xamarin.Forms;

namespace BelroVan.ViewModels.WeedObservations
{
    public partial class WeedObservation : ContentPage
    {
    }
}
