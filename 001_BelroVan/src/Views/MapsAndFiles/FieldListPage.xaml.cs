/*
 * Code-behind for a Xamarin.Forms page whose layout is XAML compiled at build time; it only loads
 * that markup.
 */
using System.Diagnostics.Contracts;
using BelroVan.Services;
using BelroVan.Views.MapsAndFiles;
using BelroVan.Views.Templates;
using Xamarin.CommunityToolkit.Extensions;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.MapsAndFiles
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldListPage : ContentPage
    {
        public FieldListPage()
        {
            // Builds the controls declared in the XAML, so named elements stay unset until this
            // returns.
            InitializeComponent();
        }
    }
}
