/*
 * Code-behind for a reusable content view whose layout comes from XAML compiled at build time.
 */
using BelroVan.ViewModels.Login;
using BelroVan.Views;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class LoginTemplate : ContentView
    {
        public LoginTemplate()
        {
            // Builds the XAML-defined child elements.
            InitializeComponent();
        }
    }
}
