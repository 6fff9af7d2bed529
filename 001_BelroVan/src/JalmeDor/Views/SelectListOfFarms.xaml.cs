/*
 * Code-behind for a Xamarin.Forms page laid out in compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace JalmeDor.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectListOfFarms : ContentPage
    {
        public SelectListOfFarms()
        {
            // Builds the XAML-defined controls, which stay null until this call.
            InitializeComponent();
        }
    }
}
