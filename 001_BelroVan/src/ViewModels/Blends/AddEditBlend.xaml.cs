/*
 * Xamarin.Forms page whose layout comes from compiled XAML.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.Blends
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class AddEditBlend : ContentPage
	{
		public AddEditBlend()
		{
			// Builds the XAML-defined controls.
			InitializeComponent();
		}
	}
}
