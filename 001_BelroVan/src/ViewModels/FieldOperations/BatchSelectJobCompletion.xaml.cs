/*
 * Code-behind for a Xamarin.Forms page whose layout is defined in XAML compiled at build time.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchSelectJobCompletion : ContentPage
    {
        public BatchSelectJobCompletion()
        {
            // Builds the XAML-defined controls, so code using them must run after this call.
            InitializeComponent();
        }
    }
}
