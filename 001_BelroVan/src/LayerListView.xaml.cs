/*
 * Xamarin.Forms view whose layout is defined in its paired XAML.
 */
using CyvaVan.ViewModels;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.WindowsSpecific;
using Xamarin.Forms.Xaml;

namespace BelroVan
{
    public partial class LayerListView : ContentView
    {

        public LayerListView()
        {
            // Builds that XAML, and named elements stay null until this runs.
            InitializeComponent();
        }
    }
}
