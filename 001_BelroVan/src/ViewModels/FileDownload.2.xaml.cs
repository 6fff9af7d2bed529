/*
 * Xamarin.Forms page whose layout comes from compiled XAML.
 */
using BelroVan.Views.Components;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FileDownload : ContentPage
    {
        public FileDownload()
        {
            // Builds the XAML-declared controls; must run before named elements are used.
            InitializeComponent();
        }
    }
}
