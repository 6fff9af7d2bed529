/*
 * Code-behind for a XAML page; the constructor only loads the compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Map3D
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class Map3DViewOnly : ContentPage
	{
		public Map3DViewOnly ()
		{
			InitializeComponent ();
		}
	}
}
