/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations.BatchSeed
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchSeed : ContentPage
    {
        public BatchSeed()
        {
            // Builds the controls declared in the page's XAML.
            InitializeComponent();
        }
    }
}
