/*
 * Xamarin.Forms page built from compiled XAML that asks its GenericMenu_ViewModel binding context
 * to refresh data whenever the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Menu
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class GenericMenuPage : ContentPage
    {
        public GenericMenuPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // A null or differently typed binding context skips the refresh.
            if (BindingContext is GenericMenu_ViewModel vm)
            {
                vm.RefreshData();
            }
        }
    }
}
