/*
 * Code-behind for a Xamarin.Forms content page that builds its layout from XAML.
 */
using Xamarin.Forms.Xaml;

namespace CyvaVan.ViewModels
{
    public partial class SoilSamplingPage : global::Xamarin.Forms.ContentPage
    {
        public SoilSamplingPage()
        {
            InitializeComponent();
        }
    }
}
