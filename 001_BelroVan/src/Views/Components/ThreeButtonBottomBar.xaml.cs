/*
 * Code-behind for a Xamarin.Forms content view whose layout comes from its compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ThreeButtonBottomBar : ContentView
    {
        public ThreeButtonBottomBar()
        {
            // Builds the XAML-declared children.
            InitializeComponent();
        }
    }
}
