/*
 * Xamarin.Forms page code-behind whose constructor only loads the page's compiled XAML layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class QualeVexDravinixPage : ContentPage
    {
        public QualeVexDravinixPage()
        {
            InitializeComponent();
        }
    }
}
