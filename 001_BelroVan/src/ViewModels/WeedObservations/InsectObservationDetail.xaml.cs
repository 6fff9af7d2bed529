/*
 * Code-behind for a XAML page whose markup is compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class InsectObservationDetail : ContentPage
    {
        public InsectObservationDetail()
        {
            // Builds the controls declared in XAML; they don't exist before this call.
            InitializeComponent();
        }
    }
}
