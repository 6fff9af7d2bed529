/*
 * Code-behind for a XAML page whose constructor only loads its compiled markup.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Map3D
{
	[XamlCompilation (XamlCompilationOptions.Compile)]
	public partial class SelectMap3DCropPlantings : ContentPage
	{
		public SelectMap3DCropPlantings ()
		{
			InitializeComponent ();
		}
	}
}
