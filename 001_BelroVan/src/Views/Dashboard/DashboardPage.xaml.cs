using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Dashboard
{
    /// <summary>
    /// The Home tab: the active farm, the pending jobs and the buttons that open the menus.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DashboardPage : ContentPage
    {
        public DashboardPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as DashboardPage_ViewModel)?.RefreshData();
        }

        protected override bool OnBackButtonPressed()
        {
            // Like the other home tabs, the back button does not leave the home page.
            return true;
        }
    }
}
