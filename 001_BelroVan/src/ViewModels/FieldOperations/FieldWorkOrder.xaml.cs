/*
 * Code-behind for a XAML page that loads its compiled markup and recolors the app-wide navigation
 * bar, which stays recolored for other pages in that navigation page.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder : ContentPage
    {
        public FieldWorkOrder()
        {
            // The next lines cast MainPage to NavigationPage, so constructing this page throws
            // InvalidCastException when the main page is any other type.
            InitializeComponent();
            ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).BarBackgroundColor = Color.FromHex("EA5725");
            ((NavigationPage)Xamarin.Forms.Application.Current.MainPage).BarTextColor = Color.FromHex("FFFFFF");
        }
    }
}
