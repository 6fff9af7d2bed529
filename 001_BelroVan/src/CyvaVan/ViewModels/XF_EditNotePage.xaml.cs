/*
 * Code-behind for a ContentPage whose XAML is compiled at build time; construction only loads that
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using CyvaVan.ViewModels;
using Xamarin.Forms.GoogleMaps;

namespace CyvaVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XF_EditNotePage : ContentPage
    {
        public XF_EditNotePage()
        {
            // Builds the XAML-declared elements; code touching named elements must run after this.
            InitializeComponent();
        }
    }
}
