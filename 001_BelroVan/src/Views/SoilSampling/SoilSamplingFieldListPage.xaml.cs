/*
 * Code-behind for a XAML-compiled content page; the constructor only loads its layout through
 * InitializeComponent.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.SoilSampling
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilSamplingFieldListPage : ContentPage
    {
        public SoilSamplingFieldListPage()
        {
            InitializeComponent();
        }
    }
}
