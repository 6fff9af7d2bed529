/*
 * Code-behind for a Xamarin.Forms page with build-time compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.Views.Components;

namespace BelroVan.ViewModels.CropSummary
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class VarietySummary : ContentPage
    {
        public VarietySummary()
        {
            // Builds the XAML-defined controls; run before touching named elements.
            InitializeComponent();
        }
    }
}
