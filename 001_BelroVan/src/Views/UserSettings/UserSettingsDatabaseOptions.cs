/*
 * Code-behind for a Xamarin.Forms page whose XAML layout is compiled at build time.
 */
using Xamarin.Forms.Xaml;

namespace BelroVan.Views.UserSettings
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UserSettingsDatabaseOptions : global::Xamarin.Forms.ContentPage
	{
		public UserSettingsDatabaseOptions ()
		{
			// Builds the controls declared in XAML; they are unusable before this call.
			InitializeComponent ();
		}
	}
}
