/*
 * Code-behind for a XAML page whose constructor only loads the compiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Debug
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DebugFileViewer : ContentPage
    {
        public DebugFileViewer()
        {
            InitializeComponent();
        }

    }
}
