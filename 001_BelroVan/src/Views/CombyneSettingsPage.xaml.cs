/*
 * Xamarin.Forms content page whose XAML layout is compiled at build time.
 */
namespace BelroVan.Views {
    
    
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class CombyneSettingsPage : global::Xamarin.Forms.ContentPage {
        
        public CombyneSettingsPage() {
            // Builds the page's XAML-declared controls; it must run before they are used.
            this.InitializeComponent();
        }
    }
}
