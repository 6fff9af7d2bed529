/*
 * Compiled XAML page that asks its binding context to reload its data each time the page appears.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.CommunityToolkit.Extensions;
using Plugin.Media;
using Plugin.Media.Abstractions;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class XF_ViewOnlyNotePage : ContentPage
    {
        public XF_ViewOnlyNotePage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();

            // The as-cast gives null when no binding context is set or it is another type, so the
            // refresh is skipped instead of throwing.
            XF_ViewOnlyNotePage_ViewModel viewModel = this.BindingContext as XF_ViewOnlyNotePage_ViewModel;

            if (viewModel != null)
            {
                viewModel.RefreshData();
            }
        }
    }
}
