/*
 * Code-behind for a Xamarin.Forms page whose constructor only loads its XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.MapsAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FarmFieldListPage: ContentPage
    {
        public FarmFieldListPage()
        {
            InitializeComponent();
        }
    }
}
