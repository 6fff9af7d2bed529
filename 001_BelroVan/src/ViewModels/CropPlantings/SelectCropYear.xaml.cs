/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
namespace BelroVan.ViewModels.CropPlantings
{
    using Xamarin.Forms;
    using Xamarin.Forms.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCropYear : ContentPage
    {
        public SelectCropYear()
        {
            // Builds the controls declared in the page's XAML.
            this.InitializeComponent();
        }
    }
}
