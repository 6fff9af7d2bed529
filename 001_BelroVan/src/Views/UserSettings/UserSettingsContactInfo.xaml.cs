/*
 * Code-behind for a Xamarin.Forms page whose XAML is compiled at build time.
 */
using BelroVan.ResX;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.UserSettings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserSettingsContactInfo : ContentPage
	{
        public UserSettingsContactInfo()
		{
			// Builds the page's XAML-declared controls, which must exist before code touches named
			// elements.
			InitializeComponent();
		}
	}
}
