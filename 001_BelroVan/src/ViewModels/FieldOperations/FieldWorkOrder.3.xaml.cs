/*
 * A Xamarin.Forms content page whose layout is defined in XAML and compiled at build time.
 */
using BelroVan.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations {
    [XamlCompilation (XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder : ContentPage {
        public FieldWorkOrder () {
            // Builds the XAML-defined controls, so named elements stay null until this call runs.
            InitializeComponent ();
        }
    }
}
