/*
 * Code-behind for a page whose layout comes from XAML compiled at build time; the constructor only
 * loads it.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CropIntelligenceSettingsPage : Xamarin.Forms.ContentPage
    {
        public CropIntelligenceSettingsPage()
        {
            InitializeComponent();
        }
    }
}
