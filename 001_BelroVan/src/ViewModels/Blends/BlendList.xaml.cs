/*
 * Page code-behind that builds its compiled XAML and, whenever the page appears, asks a
 * BlendList_ViewModel binding context to reload its data.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Blends
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BlendList : ContentPage
    {

        public BlendList()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {

            //Refreshes the page each time it appears.
            var viewModel = BindingContext as BlendList_ViewModel;
            // A missing or differently typed binding context makes the cast yield null, so nothing
            // reloads.
            if (viewModel != null)
            {
                viewModel.RefreshData();
            }
        }

    }

}
