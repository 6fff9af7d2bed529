/*
 * A Xamarin.Forms page that asks its bound view model to reload data each time it appears, and
 * consumes the hardware back button.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelroVan.Views.Jobs
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class JobsPage : ContentPage
    {        
        public JobsPage()
        {
			InitializeComponent();
        }
        protected override void OnAppearing()
        {
            JobsPage_ViewModel vm = this.BindingContext as JobsPage_ViewModel;
            // With no binding context, or one of another type, nothing is refreshed.
            if (vm != null) vm.RefreshData();
        }
        protected override bool OnBackButtonPressed()
        {
            // Returning true marks the press as handled, so back never pops this page.
            return true;
        }

    }
}
