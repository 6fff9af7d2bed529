/*
 * Code-behind for a content view whose layout is defined in its paired, precompiled XAML markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TwoButtonBottomBar : ContentView
    {
        public TwoButtonBottomBar()
        {
            // Builds the child elements from the XAML, so named children only exist after this
            // call.
            InitializeComponent();
        }
    }
}
