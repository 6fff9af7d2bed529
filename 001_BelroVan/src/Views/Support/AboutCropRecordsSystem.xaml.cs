using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Support
{
    /// <summary>
    /// Shows the bound AboutText of AboutCropRecordsSystem_ViewModel.
    /// </summary>
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AboutCropRecordsSystem : ContentPage
    {
        public AboutCropRecordsSystem()
        {
            InitializeComponent();
        }
    }
}
