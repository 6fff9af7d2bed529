/*
 * Code-behind for a XAML page whose markup is compiled at build time; it adds no behavior of its
 * own.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.ViewModels;
using BelroVan.ResX;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Essentials;


namespace BelroVan.Views.MapsAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldFileListPage : ContentPage
    {
        public FieldFileListPage()
        {
            // Builds the controls declared in the page's XAML, so it must run before they are
            // used.
            InitializeComponent();
        }
    }
}
