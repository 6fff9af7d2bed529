/*
 * Xamarin.Forms page whose layout comes entirely from its XAML, compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.WeedObservations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectOverallRating : ContentPage
    {
        public SelectOverallRating()
        {
            // Loads the XAML-declared controls; named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
