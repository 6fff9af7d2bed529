/*
 * Code-behind for a compiled-XAML content page that does nothing beyond loading its markup when
 * constructed.
 */
using BelroVan.ViewModels;
using BelroVan.ViewModels.FieldOperations;
using CyvaVan;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;
using Xamarin.Forms.Xaml;

namespace BelroVan.ViewModels.FieldOperations
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class BatchSelectCropPlanting : ContentPage
	{
		public BatchSelectCropPlanting()
		{
			// Builds the controls declared in the page's XAML, which don't exist before this call.
			InitializeComponent();
		}
	}
}
