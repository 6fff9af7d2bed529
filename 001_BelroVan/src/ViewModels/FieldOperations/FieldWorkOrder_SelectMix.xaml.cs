/*
 * A Xamarin.Forms page whose layout comes from compiled XAML, with no logic beyond building that
 * layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder_SelectMix : ContentPage
    {
        public FieldWorkOrder_SelectMix()
        {
            // Must run before touching any XAML-named element, since those stay unset until it
            // builds the page.
            InitializeComponent();
        }
    }
}
