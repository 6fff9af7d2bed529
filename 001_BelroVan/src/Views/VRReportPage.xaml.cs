/*
 * Code-behind for a compiled XAML page; its constructor only loads the layout defined in markup.
 */
using BelroVan.Themes;
using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VRReportPage : ContentPage
    {
        public VRReportPage()
        {
            // Without this call, the controls declared in the page's XAML are never created.
            InitializeComponent();
        }
    }
}
