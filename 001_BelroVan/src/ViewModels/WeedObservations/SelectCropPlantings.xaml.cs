/*
 * Xamarin.Forms page whose XAML is compiled at build time; its constructor only loads that layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCropPlantings : ContentPage
    {
        public SelectCropPlantings()
        {
            InitializeComponent();
        }
    }
}
