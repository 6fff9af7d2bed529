/*
 * Xamarin.Forms page whose layout comes from compiled XAML; constructing it loads that layout.
 */
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations.BatchFertilize
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchFertilize : ContentPage
    {
        public BatchFertilize()
        {
            // Creates the XAML-declared controls, so none exist before this call.
            InitializeComponent();
        }
    }
}
