
/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelroVan.ViewModels.SoilTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilTestViewOnly : ContentPage
    {
        public SoilTestViewOnly()
        {
            // Builds the controls declared in the XAML.
            InitializeComponent();
        }
    }
}
