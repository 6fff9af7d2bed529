/*
 * Code-behind for the image page; it only loads the page's compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Image {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageDisplay : ContentPage {

        public ImageDisplay() {
            InitializeComponent();


        }

    }
}
