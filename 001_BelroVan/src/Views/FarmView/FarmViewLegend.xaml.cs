/*
 * Legend page whose layout comes from compiled XAML, built by InitializeComponent in the
 * constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.FarmView
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FarmViewLegend : ContentPage
    {
        public FarmViewLegend()
        {
            InitializeComponent();
        }
    }
}
