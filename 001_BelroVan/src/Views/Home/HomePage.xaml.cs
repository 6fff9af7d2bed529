/*
 * Sets up the app's tabbed home page, putting its tabs at the bottom on Android and, each time the
 * page appears, coloring the navigation bar to match the device's light or dark theme.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using Xamarin.Essentials;

namespace BelroVan.Views.Home
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : TabbedPage
    {
        public HomePage()
        {
            InitializeComponent();
            // This setting is Android-specific, so on other platforms tab placement is left
            // unchanged.
            Xamarin.Forms.PlatformConfiguration.AndroidSpecific.TabbedPage.SetToolbarPlacement(this.On<Xamarin.Forms.PlatformConfiguration.Android>(), Xamarin.Forms.PlatformConfiguration.AndroidSpecific.ToolbarPlacement.Bottom);
        }

        protected override void OnAppearing()
        {
            // The theme is read only when the page appears. The app's MainPage must be a
            // NavigationPage, or the casts throw.
            if (AppInfo.RequestedTheme == AppTheme.Dark)
            {
                ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("292728");
                ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.FromHex("FFFFFF");
            }
            else
            {
                
                ((NavigationPage)Application.Current.MainPage).BarBackgroundColor = Color.FromHex("FFFFFF");
                ((NavigationPage)Application.Current.MainPage).BarTextColor = Color.FromHex("292728");
            }
        }
    }
}
