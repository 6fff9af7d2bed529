/*
 * A Xamarin.Forms page whose content is defined in XAML and compiled at build time.
 */
namespace BelroVan.ViewModels.FieldOperations
{
    [Xamarin.Forms.Xaml.XamlCompilation(Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class FieldOperation_Yield : Xamarin.Forms.ContentPage
    {
        public FieldOperation_Yield()
        {
            // Builds the XAML layout; named elements stay null until this call.
            InitializeComponent();
        }
    }
}
