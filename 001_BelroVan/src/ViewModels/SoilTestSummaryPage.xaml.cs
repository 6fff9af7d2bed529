/*
 * Code-behind for a compiled-XAML page whose constructor only loads its markup-defined layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SoilTestSummaryPage : ContentPage
    {
        public SoilTestSummaryPage()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent() ;
        }
    }
}
