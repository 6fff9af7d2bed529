/*
 * Code-behind for a Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations.BatchSpray {
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BatchSpray : ContentPage {

        public BatchSpray() {
            // Builds the XAML-defined controls; skipping it leaves the page empty.
            InitializeComponent();
        }
    }
}
