/*
 * Page code-behind that clears its view model's map-loading flag whenever the page appears.
 */
using JalmeDor.View_Models;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalmeDor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FarmViewPage : ContentPage
    {
        public FarmViewPage()
        {
            InitializeComponent();
        }
        protected override void OnAppearing()
        {
            // The as cast gives null for a missing or different binding context, which leaves the
            // flag unchanged.
            var context = BindingContext as FarmViewPage_ViewModel;
            if (context != null)
            {
                context.MapLoading = false;
            }
        }
    }
}
