/*
 * Code-behind for a XAML page that only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Navigation
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class Navigation_Farm : ContentPage
    {
        public Navigation_Farm()
        {
            // Builds the controls declared in the page's XAML; without it the page stays empty.
            InitializeComponent();
        }
    }
}
