/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using BelroVan.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FieldWorkOrder_Blend : ContentPage
    {
        public FieldWorkOrder_Blend()
        {
            // Builds the controls declared in XAML; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
