/*
 * Code-behind for a Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CRPicker : ContentPage
    {
        public CRPicker()
        {
            // Builds the controls declared in XAML, so they exist only after this call.
            InitializeComponent();
        }
    }
}
