/*
 * Code-behind for a compiled-XAML page whose only logic is loading its markup at construction.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using BelroVan.Models;
using BelroVan.Services;

namespace BelroVan.ViewModels.WeedObservations
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class WeedObservationCropStage : ContentPage
	{
		public WeedObservationCropStage ()
		{
			// Builds the controls declared in the XAML; without this call the page shows nothing.
			InitializeComponent ();
		}
	}
}
