/*
 * A Xamarin.Forms page whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations.BatchFieldWork
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class BatchFieldWork : ContentPage
    {
        public BatchFieldWork()
        {
            // Builds the XAML-declared controls, which are unusable before this call.
            InitializeComponent();
        }

    }
}
