/*
 * Xamarin.Forms page code-behind with XAML compiled at build time and no logic beyond loading it.
 */
using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Reports
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VRReportFieldAndCropListPage : ContentPage
    {
        public VRReportFieldAndCropListPage()
        {
            // Builds the page from its XAML, so named elements are null until this call returns.
            InitializeComponent();
        }
    }
}
