/*
 * Defines the CropSummary page as a Xamarin.Forms content page whose XAML is compiled ahead of
 * time.
 */
using global::Xamarin.Forms;

namespace BelroVan.ViewModels.CropSummary
{
	[global::Xamarin.Forms.Xaml.XamlCompilationAttribute (global::Xamarin.Forms.Xaml.XamlCompilationOptions.Compile)]
	public partial class CropSummary : global::Xamarin.Forms.ContentPage
	{
public CropSummary ()
		{
			// Builds the page's XAML-defined content; it must run before any named elements are
			// used.
			InitializeComponent ();
		}
	}
}
