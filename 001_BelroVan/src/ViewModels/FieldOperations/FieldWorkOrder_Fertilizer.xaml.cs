/*
 * Code-behind for a compiled-XAML Xamarin.Forms page that only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;


namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder_Fertilizer : ContentPage
    {
        public FieldWorkOrder_Fertilizer()
        {
            // Builds the XAML-defined controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
