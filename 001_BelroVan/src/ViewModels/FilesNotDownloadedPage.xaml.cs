/*
 * Page whose XAML layout is built on construction and which asks its bound view model to reload
 * data each time the page appears.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FilesNotDownloadedPage : ContentPage
    {
        public FilesNotDownloadedPage()
        {
            InitializeComponent();
        }


        protected override void OnAppearing()
        {
            // The as-cast gives null when no binding context is set or it holds another type, so
            // the refresh is then skipped.
            FileNotDownloaded_ViewModel viewModel = BindingContext as FileNotDownloaded_ViewModel;
            if (viewModel != null)
            {
                viewModel.RefreshData();
            }
        }
    }
}
