/*
 * Code-behind for a Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Login
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectCompanyPage : ContentPage
    {
        public SelectCompanyPage()
        {
            // Builds the XAML layout; named elements are null until this runs.
            InitializeComponent();
        }
    }
}
