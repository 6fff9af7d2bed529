/*
 * Code-behind for a Xamarin.Forms page with compiled XAML, whose constructor only loads that
 * markup.
 */
using BelroVan.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CropHealthObservationDetail : ContentPage
    {
        public CropHealthObservationDetail()
        {
            // Builds the controls declared in the paired XAML; without this call the page shows
            // nothing.
            InitializeComponent();
        }
    }
}
