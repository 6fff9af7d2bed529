/*
 * A Xamarin.Forms page whose layout is defined in its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder_Product : ContentPage
    {
        public FieldWorkOrder_Product()
        {
            // Loads the XAML-declared controls; the page is empty until this runs.
            InitializeComponent ();
        }
    }
}
