using BelroVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Support
{
    /// <summary>
    /// The Help tab, also opened from the login screen: the about pages, support e-mails, error
    /// logs and removing all data.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SupportPage : ContentPage
    {
        public SupportPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            (this.BindingContext as SupportPage_ViewModel)?.RefreshData();
        }
    }
}
