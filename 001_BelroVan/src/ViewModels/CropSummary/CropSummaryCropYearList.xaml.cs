/*
 * Backs a Xamarin.Forms page whose XAML markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CropSummary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CropSummaryCropYearList : ContentPage
    {
        public CropSummaryCropYearList()
        {
            // Builds the XAML-declared controls.
            InitializeComponent();
        }
    }
}
