/*
 * Code-behind for a Xamarin.Forms page whose content is defined in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Fields {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddEditField : ContentPage {
        public AddEditField() {
            // Builds the XAML-defined controls; without this call the page shows nothing.
            InitializeComponent();
        }
    }
}
