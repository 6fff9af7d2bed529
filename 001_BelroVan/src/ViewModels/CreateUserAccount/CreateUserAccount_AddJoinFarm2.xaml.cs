/*
 * A Xamarin.Forms page whose constructor only builds its XAML-compiled layout.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.CreateUserAccount
{
		[XamlCompilation(XamlCompilationOptions.Compile)]
		public partial class CreateUserAccount_AddJoinFarm2 : ContentPage
		{

        public CreateUserAccount_AddJoinFarm2 ()
		{
			// Creates the controls declared in XAML, so it must run before they are used.
			InitializeComponent ();
		}

    }
	
}
