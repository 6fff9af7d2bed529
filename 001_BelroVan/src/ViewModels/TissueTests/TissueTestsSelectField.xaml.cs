/*
 * Code-behind for a XAML-compiled Xamarin.Forms page whose constructor only loads its markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.TissueTests
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TissueTestsSelectField : ContentPage
    {
        public TissueTestsSelectField()
        {
            // Named XAML elements stay null until this call returns.
            InitializeComponent();
        }
    }
}
