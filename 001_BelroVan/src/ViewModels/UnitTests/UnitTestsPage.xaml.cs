/*
 * Xamarin.Forms page code-behind whose constructor only builds the XAML-compiled layout, adding no
 * behavior.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
namespace BelroVan.ViewModels.UnitTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class UnitTestsPage : ContentPage
    {
        public UnitTestsPage()
        {
            InitializeComponent();
        }
    }
}
