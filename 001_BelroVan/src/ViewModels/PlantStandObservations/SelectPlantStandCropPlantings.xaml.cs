/*
 * Code-behind for a compiled-XAML Xamarin.Forms page whose constructor only builds the view
 * declared in markup.
 */
using Xamarin.Forms;
using Font = Xamarin.Forms.Font;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.PlantStandObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectPlantStandCropPlantings : ContentPage
    {
        public SelectPlantStandCropPlantings()
        {
            // Builds the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();

        }
    }
}
