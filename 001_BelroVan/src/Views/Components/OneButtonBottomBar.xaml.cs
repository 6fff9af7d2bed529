/*
 * Content view with no code-behind logic; its layout comes entirely from compiled XAML loaded in
 * the constructor.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.Components {
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OneButtonBottomBar : ContentView {
        public OneButtonBottomBar() {
            InitializeComponent();
        }
    }

}
