/*
 * Xamarin.Forms page whose layout comes from XAML compiled at build time.
 */
namespace BelroVan.Views.UserSettings {
    [global::Xamarin.Forms.Xaml.XamlCompilationAttribute(global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
    public partial class UserSettingsPage : global::Xamarin.Forms.ContentPage {
        
        public UserSettingsPage() {
            // Builds the XAML-defined controls; without it the page stays empty.
            this.InitializeComponent();
        }
    }
}
