/*
 * Code-behind for a Xamarin.Forms page whose layout is declared in XAML compiled at build time.
 */
using System.Runtime.CompilerServices;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CreateUserAccount
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CreateUserAccount_AddFarm2 : ContentPage
	{
		public CreateUserAccount_AddFarm2()
		{
			// Builds the controls declared in the page's XAML.
			InitializeComponent();
		}
	}
}
