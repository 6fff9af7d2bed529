/*
 * A XAML-compiled page that asks its bound crop planting view model to reload its data each time
 * the page appears.
 */
using Xamarin.CommunityToolkit.ObjectModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.ViewModels.CropPlantings;
using SkiaSharp.Views.Forms;
using SkiaSharp;
using Xamarin.Essentials;
using ImageCircle.Forms.Plugin.Abstractions;

namespace BelroVan.ViewModels.CropPlantings
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CropPlantingPage : ContentPage
    {
        public CropPlantingPage()
        {
            InitializeComponent();
        }

        protected override void OnAppearing()
        {
            // The safe cast yields null when no binding context is set or it is another type, and
            // the refresh is then skipped.
            CropPlanting_ViewModel viewModel = this.BindingContext as CropPlanting_ViewModel;
            if (viewModel != null)
            {
                viewModel.RefreshData();
            }
        }
    }

}
