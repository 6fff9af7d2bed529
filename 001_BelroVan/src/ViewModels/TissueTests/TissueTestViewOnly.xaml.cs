/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.TissueTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TissueTestViewOnly : ContentPage
    {
        public TissueTestViewOnly()
        {
            // Builds the controls declared in the XAML; without this call the page stays empty.
            InitializeComponent();
        }
    }
}
